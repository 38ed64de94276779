/*
 * Empty Unity field marker; it carries no data, only its presence.
 */
using UnityEngine;

namespace AlneTix.Attributes
{
    public class UniqueIdentifierAttribute : PropertyAttribute
    {
    }
}
