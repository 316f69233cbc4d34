/*
 * Unity component that keeps a bounds rectangle on a scene object. The field is serialized, so it
 * is saved with the object but hidden in the inspector.
 */
using UnityEngine;

namespace worldGenerator.rock
{
    public class SceneObjectView : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private Rect _bounds;

        public Rect bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }
    }
}
