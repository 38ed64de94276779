/*
 * Data-free Unity field marker; only its being applied to a field matters.
 */
using UnityEngine;

namespace AlneTix.Attributes
{
    public class UnityTagAttribute : PropertyAttribute
    {
    }
}
