/*
 * Clip asset whose playable is built from a TweenAnchorsBehaviour template.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenAnchorsAsset : TweenAsset<TweenAnchorsBehaviour>
    {
    }
}
