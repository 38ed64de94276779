/*
 * Clip asset whose playable is built from a TweenScaleBehaviour template.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenScaleAsset : TweenAsset<TweenScaleBehaviour>
    {
    }
}
