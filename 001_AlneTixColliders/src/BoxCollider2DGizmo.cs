/*
 * Holds two editable colors tied to a required BoxCollider2D on the same object.
 */
using UnityEngine;

namespace AlneTix.Colliders
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class BoxCollider2DGizmo : MonoBehaviour
    {
        /// <summary>
        /// An alpha of 0.7 leaves the default black box partly see-through.
        /// </summary>
        public Color BoxColor = new Color(0, 0, 0, 0.7f);

        public Color HandlesColor = Color.black;
    }
}
