/*
 * Pair of RectTransform anchor corners that the anchor tween mixer interpolates and blends.
 */
namespace AlneTix.Timeline
{
    public struct Anchor
    {
        public UnityEngine.Vector2 AnchorMin;
        public UnityEngine.Vector2 AnchorMax;
    }
}
