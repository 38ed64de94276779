/*
 * Tags a GameObject with a TransformId asset so TransformId.TryFindTransformOnScene can find its
 * transform.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class TransformIdentifier : MonoBehaviour
    {
        [SerializeField]
        private TransformId _id;

        public TransformId id => _id;

        private void OnValidate()
        {
        }
    }
}
