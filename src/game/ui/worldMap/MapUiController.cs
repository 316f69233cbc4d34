using UnityEngine;
using UnityEngine.UI;
using worldGenerator;

namespace game.ui.worldMap
{
    /// <summary>
    /// The world map of map mode: a panel under the canvas showing the world texture, and the map
    /// icons, world objects on the MapUI layer hovering WorldNavigator.MAP_ICON_LAYER_HEIGHT above
    /// what they mark. The panel starts inactive; show and hide turn it and the map layer of the
    /// main camera on and off.
    /// </summary>
    public class MapUiController : MonoBehaviour
    {
        [SerializeField] private RawImage _worldImage;

        private WorldGenerator _worldGenerator;
        private CanvasUIController _canvas;

        public void init(WorldGenerator worldGenerator, CanvasUIController canvas)
        {
            _worldGenerator = worldGenerator;
            _canvas = canvas;
        }

        public void show()
        {
            _worldImage.texture = _worldGenerator.WorldTexture;
            gameObject.SetActive(true);
            _canvas.WorldNavigator.WorldSceneObjectsAccessor.MainCamera.cullingMask |= 1 << LayerType.MAP_UI;
        }

        public void hide()
        {
            gameObject.SetActive(false);
            _canvas.WorldNavigator.WorldSceneObjectsAccessor.MainCamera.cullingMask &= ~(1 << LayerType.MAP_UI);
        }

        public void addIcon(GameObject icon, MapObject target)
        {
            placeIcon(icon, new Vector3(target.position.x, 0, target.position.y));
        }

        /// <summary>
        /// A unit's icon is placed once here; the unit view keeps it above itself as it moves.
        /// </summary>
        public void addIcon(GameObject icon, UnitView target)
        {
            placeIcon(icon, target.transform.position);
        }

        private void placeIcon(GameObject icon, Vector3 groundPosition)
        {
            icon.transform.SetParent(_canvas.WorldNavigator.WorldSceneObjectsAccessor.World.transform);
            icon.transform.position = groundPosition + Vector3.up * WorldNavigator.MAP_ICON_LAYER_HEIGHT;
            icon.SetLayer(LayerType.MAP_UI, true);
        }
    }
}
