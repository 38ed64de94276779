/*
 * Clip asset whose playable is built from a TweenRotateBehaviour template.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenRotateAsset : TweenAsset<TweenRotateBehaviour>
    {
    }
}
