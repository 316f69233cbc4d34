/*
 * MonoBehaviour for a building prefab that keeps a cell footprint and places a wrapper container
 * in the world. The footprint is built from the serialized 3D Bounds, using the x and z sizes
 * rounded to cells and anchored at the cell position. Those sizes are swapped for front directions
 * 2 and 3 so the Rect matches the rotated house. initContainer must come before setFrontDirection,
 * setParent and updateWorldPosition, which use the container, and info must be set before
 * updateWorldPosition reads it.
 */
using UnityEngine;
using Unity.Collections;

namespace worldGenerator.city.building
{
    public class BuildingView : MonoBehaviour
    {
        /// <summary>
        /// Hidden 3D bounds from which the cell footprint is rebuilt on every updateBounds.
        /// </summary>
        [SerializeField, HideInInspector]
        private Bounds _bounds;
        /// <summary>
        /// Footprint in grid cells, with min at the bottom corner (_x, _y).
        /// </summary>
        [SerializeField, ReadOnly]
        private Rect _boundsRect;
        private int _id;
        private GameObject _container;
        //bottom corner
        private int _x;
        private int _y;
        private BuildingInfo _info;
        /// <summary>
        /// Default 4 is the unrotated case (angle 0), so width and length are not swapped until
        /// another direction is set.
        /// </summary>
        private int _frontDirection = 4;

        /// <summary>
        /// Setter only; assigning recomputes the footprint at the current cell and direction.
        /// </summary>
        public Bounds initialBounds
        {
            set
            {
                _bounds = value;
                updateBounds();
            }
        }

        public Rect bounds
        {
            get
            {
                return _boundsRect;
            }
        }

        /// <summary>
        /// Creates the wrapper only while none exists, so the model's offset is applied once. The
        /// model is shifted by minus half its footprint in x and z, e.g. a 4 by 2 footprint moves
        /// it by (-2, 0, -1).
        /// </summary>
        public void initContainer(int id)
        {
            if (_container == null)
            {
                _container = new GameObject("House " + id);     
                transform.SetParent(_container.transform);
                transform.localPosition -= new Vector3(_boundsRect.size.x / 2, 0, _boundsRect.size.y / 2);
            }
        }

        public void setCellPosition(Vector2Int position)
        {
            _x = position.x;
            _y = position.y;
            updateBounds();
        }

        /// <summary>
        /// Rotation changes which info dimension runs along world x: size.x for fronts 4 and 5,
        /// size.y for fronts 2 and 3.
        /// </summary>
        public void updateWorldPosition(City city)
        {
            Vector2 pos = city.getCellCoordRelativeToCityCenter(_x, _y);
            int buildWidth = (_frontDirection == 4 || _frontDirection == 5) ?
                    _info.size.x : _info.size.y;
            int buildLength = (_frontDirection == 4 || _frontDirection == 5) ?
                    _info.size.y : _info.size.x;
            // Moves to the footprint centre. Width 4 gives +1.5, width 3 gives +1.
            pos.x += buildWidth / 2f - 0.5f;
            pos.y += buildLength / 2f - 0.5f;
            _container.transform.localPosition = new Vector3(pos.x, -0.2f, pos.y);
        }

        public void setParent(Transform parent)
        {
            _container.transform.SetParent(parent);
        }
        
        /// <summary>
        /// Any direction other than 2, 3, 4 or 5 logs an error and uses 45 degrees. The footprint
        /// is recomputed afterwards because 2 and 3 swap width and height.
        /// </summary>
        public void setFrontDirection(int direction)
        {
            _frontDirection = direction;
            int angle;
            switch (direction)
            {
                case 5:
                    angle = 180;
                    break;
                case 4:
                    angle = 0;
                    break;
                case 2:
                    angle = 90;
                    break;
                case 3:
                    angle = -90;
                    break;
                default:
                    Debug.LogError("build area rotation error!");
                    angle = 45;
                    break;
            }
            _container.transform.localRotation = Quaternion.Euler(0, angle, 0);
            updateBounds();
        }

        /// <summary>
        /// min is set first because setting Rect.min keeps the old max; the later width and height
        /// assignments then fix the size from the new corner. E.g. bounds 3.8 by 2.2 with front 2
        /// give width 2 and height 4.
        /// </summary>
        public void updateBounds()
        {
            _boundsRect.min = new Vector2Int(_x, _y);
            int boundsWidth = (int)Mathf.Round(_bounds.size.x);
            int boundsLength = (int)Mathf.Round(_bounds.size.z);
            if (_frontDirection == 4 || _frontDirection == 5)
            {
                _boundsRect.width = boundsWidth;
                _boundsRect.height = boundsLength;
            } else
            {
                _boundsRect.width = boundsLength;
                _boundsRect.height = boundsWidth;
            }

        }

        public BuildingInfo info
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
            }
        }

        /// <summary>
        /// Draws the footprint as a green wire box centred on it: half the size minus half a cell
        /// from the corner cell's world coordinate. Gizmos draw only inside Unity's gizmo
        /// callbacks.
        /// </summary>
        public void visualize(City city)
        {
            Gizmos.color = Color.gray;

            Vector2 coord = city.getCellWorldCoordAt(_x, _y);
            float x1 = coord.x + ((int)_boundsRect.width / 2f) - 0.5f;
            float y1 = coord.y + ((int)_boundsRect.height / 2f) - 0.5f;
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(new Vector3(x1, 0, y1), new Vector3((int)_boundsRect.width, 0.55f, (int)_boundsRect.height));

        }
    }
}
