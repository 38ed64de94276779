/*
 * Clip asset whose playable is built from a TweenMoveBehaviour template.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenMoveAsset : TweenAsset<TweenMoveBehaviour>
    {
    }
}
