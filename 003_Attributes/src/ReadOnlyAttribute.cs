/*
 * Data-free Unity field marker declared in the global namespace, outside AlneTix.Attributes.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
