/*
 * ScriptableObject used as an identifier whose asset name is matched against the ids on
 * TransformIdentifier components. _designerNotes is not read by this class.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
    [CreateAssetMenu(fileName = "DoorIdentifier", menuName = "ScriptableObjects/" + nameof(TransformId))]
    public class TransformId : ScriptableObject
    {
        [SerializeField, TextArea]
        private string _designerNotes = "";

        /// <summary>
        /// Scans every TransformIdentifier, inactive ones included, and returns the first whose id
        /// has the same name by ordinal comparison. Otherwise it returns null and false.
        /// </summary>
        public bool TryFindTransformOnScene(out Transform transform)
        {
            var transformIdentifiers = FindObjectsOfType<TransformIdentifier>(true);

            var thisUniqueId = this.name;

            foreach (var transformIdentifier in transformIdentifiers)
            {
                if (string.Equals(transformIdentifier.id.name, thisUniqueId))
                {
                    transform = transformIdentifier.transform;
                    return true;
                }
            }

            transform = null;
            return false;
        }
    }
}
