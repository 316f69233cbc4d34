/*
 * Drives world creation: Generate picks the settings for the chosen size and creates the WorldMap.
 * It then obtains map data either through MapGenerator's request callback or directly on the
 * calling thread. OnMapDataReceived runs the pipeline in a fixed order, because later steps read
 * what earlier ones produce: draw or mesh the terrain, build the flat map, initialise every
 * manager with the same seed and flat map, place cities, outposts and nature objects, split
 * regions from the placed settlements, add spawning points, and finally scan the pathfinding
 * graph. Update forwards each frame to MapGenerator and the WorldMap.
 */
using System.Collections;
using UnityEngine;
using worldGenerator.city;
using worldGenerator.terrain;
using worldGenerator.terrain.mapGenerator;
using worldGenerator.terrain.mesh;

namespace worldGenerator
{
    public class WorldGenerator : MonoBehaviour
    {
        public const int CHUNK_SIZE = 96;

        /// <summary>
        /// A chunk of 96 cells has 97 vertices per side, one more than its cells.
        /// </summary>
        public const int numVerticesPerChunk =
            CHUNK_SIZE + 1;

        [SerializeField] private DrawMode _drawMode = DrawMode.Mesh;
        [SerializeField] private MeshSettings _meshSettings;

        public NatureObjectsManager NatureObjectsManager { get; private set; } = new NatureObjectsManager();
        public RegionManager RegionManager { get; private set; } = new RegionManager();
        public CityManager CityManager { get; private set; }
        public OutpostManager OutpostManager { get; private set; }

        [SerializeField] private bool _isInNewThread = true;

        [HideInInspector] public WorldSettings WorldSettings;
        [HideInInspector] public Texture2D WorldTexture;

        [SerializeField] private WorldSettings _worldSettingsSmall;
        [SerializeField] private WorldSettings _worldSettingsMedium;
        [SerializeField] private WorldSettings _worldSettingsLarge;
        [SerializeField] private BuildingsFactory _buildingsFactory;

        private MapGenerator _mapGenerator = new MapGenerator();
        private map.WorldMap _map;
        private TerrainGenerator _terrainGenerator = new TerrainGenerator();
        private ZombieSpawningManager _zombieSpawningManager = new ZombieSpawningManager();
        private AnimalSpawningManager _animalSpawningManager = new AnimalSpawningManager();
        private NpcSpawningManager _npcSpawningManager = new NpcSpawningManager();
        private LootSpawningManager _lootSpawningManager = new LootSpawningManager();
        private HorseSpawningManager _horseSpawningManager = new HorseSpawningManager();

        private MapData _mapData;
        private FlatMapContainer _flatMap;

        public bool IsInitialized()
        {
            // True once map data carrying a height map has been received.
            return _mapData.heightMap != null;
        }

        public void Generate(WorldSize worldSize)
        {
            ChooseWorldSettings(worldSize);
            _map = new map.WorldMap();
            _map.Init(WorldSettings);
            // In threaded mode the data arrives later through OnMapDataReceived, so nothing after
            // this call may rely on it.
            if (_isInNewThread)
            {
                _mapGenerator.RequestMapData(OnMapDataReceived, WorldSettings);
                return;
            }

            OnMapDataReceived(_mapGenerator.GenerateMapData(WorldSettings));
        }

        private void ChooseWorldSettings(WorldSize worldSize)
        {
            switch (worldSize)
            {
                case WorldSize.SMALL:
                    WorldSettings = _worldSettingsSmall;
                    break;
                case WorldSize.MEDIUM:
                    WorldSettings = _worldSettingsMedium;
                    break;
                case WorldSize.LARGE:
                    WorldSettings = _worldSettingsLarge;
                    break;
                // An unknown size only logs; WorldSettings keeps its previous value.
                default:
                    Debug.LogError("Unknown world size!");
                    break;
            }
        }

        public void GenerateMesh()
        {
            if (_mapData.colorMap is null)
            {
                Debug.Log("There is no _mapData in WorldGenerator");
                return;
            }

            // Sized one larger in each direction to match the vertex grid of the color map.
            WorldTexture = TextureGenerator.TextureFromColorMap(_mapData.colorMap, _mapData.width + 1,
                _mapData.height + 1);
            WorldTexture.name = "WorldTexture";
            _meshSettings.Material.SetTexture("_MainTex", WorldTexture);

            WorldTerrain terrain = _terrainGenerator.generateTerrain(_mapData, _meshSettings, WorldSettings);
            // Each chunk is handed to the WorldMap's chunk manager before NatureObjectsManager
            // receives the map.
            foreach (TerrainChunk chunk in terrain.chunksByGridPos.Values)
            {
                _map.addUnitToChunkManager(chunk);
            }

            NatureObjectsManager.WorldMap = _map;
        }

        private void Awake()
        {
            // Created here rather than in field initializers because _buildingsFactory is a
            // serialized field, filled in by Unity after construction and before Awake; Generate
            // must therefore run after Awake.
            CityManager = new CityManager(_buildingsFactory);
            OutpostManager = new OutpostManager(CityManager.Cities);
        }

        private void Update()
        {
            _mapGenerator.Update();
            if (_map != null)
            {
                _map.Update();
            }
        }

        private void OnGUI()
        {
            if (_map is null)
            {
                return;
            }
        }

        private void OnDrawGizmos()
        {
            // Gizmos are drawn only once settings are chosen, and each manager's only when that
            // manager is present.
            if (WorldSettings == null) return;

            Vector3 pos = transform.position;
            pos.x = WorldSettings.MapWidth / 2;
            pos.z = WorldSettings.MapHeight / 2;
            if (NatureObjectsManager != null)
            {
                NatureObjectsManager.drawGizmo();
            }

            if (CityManager != null)
            {
                CityManager.visualize();
            }

            if (_map != null)
            {
                _map.drawGizmos();
            }

            if (RegionManager != null)
            {
                RegionManager.visualize();
            }
        }

        private void OnMapDataReceived(MapData mapData)
        {
            _mapData = mapData;
            var display = FindObjectOfType<MapDisplay>();
            // NoiseMap and ColorMap only show a flat texture on the MapDisplay; only Mesh builds
            // terrain chunks, while the placement steps below run in every mode.
            if (_drawMode == DrawMode.NoiseMap)
            {
                display.DrawTexture(TextureGenerator.TextureFromHeightMap(mapData));
            }
            else if (_drawMode == DrawMode.ColorMap)
            {
                display.DrawTexture(TextureGenerator.TextureFromColorMap(mapData.colorMap, mapData.width + 1,
                    mapData.height + 1));
            }
            else if (_drawMode == DrawMode.Mesh)
            {
                GenerateMesh();
            }

            // The flat map uses the same mesh settings as the terrain, so its zero-height points
            // follow the same flattening boundary.
            _flatMap = new FlatMapContainer(mapData, _meshSettings, WorldSettings.IsRoundWorld);

            CityManager.init(_flatMap, WorldSettings.CitiesSettings, WorldSettings.IsRoundWorld,
                WorldSettings.Seed);
            OutpostManager.init(WorldSettings.OutpostsSettings, _flatMap, WorldSettings.IsRoundWorld,
                WorldSettings.Seed);

            NatureObjectsManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);
            // Every spawning manager gets the same seed, flat map and managers as
            // NatureObjectsManager.
            _zombieSpawningManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);
            _animalSpawningManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);
            _npcSpawningManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);
            _lootSpawningManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);
            _horseSpawningManager.init(_mapData, _meshSettings, WorldSettings.Seed, _flatMap, CityManager,
                OutpostManager, RegionManager);

            // OutpostManager holds CityManager.Cities from Awake, and outposts are placed after
            // the cities.
            CityManager.placeCities();
            OutpostManager.placeOutpost();

            NatureObjectsManager.placeRocks(WorldSettings.WorldObjectsSettings);
            NatureObjectsManager.placeStones(WorldSettings.WorldObjectsSettings);
            NatureObjectsManager.placePlants(WorldSettings.WorldObjectsSettings);

            // Regions are built from the cities and outposts already placed, so this must follow
            // their placement.
            RegionManager.init(
                WorldSettings.MapWidth, WorldSettings.MapHeight, WorldSettings.IsRoundWorld,
                CityManager.Cities, OutpostManager.Outposts
            );
            RegionManager.separate();

            // Spawning points come after regions are separated; each spawning manager was given
            // the RegionManager during init.
            _zombieSpawningManager.placeZombiesSpawningPointsOnStart(WorldSettings.WorldObjectsSettings);
            _animalSpawningManager.placeAnimalSpawningPointsOnStart(WorldSettings.WorldObjectsSettings);
            _npcSpawningManager.placeNpcSpawningPointsOnStart();
            _lootSpawningManager.placeLootSpawningPointsOnStart();
            _horseSpawningManager.placeHorsesSpawningPointsOnStart(WorldSettings.WorldObjectsSettings);

            StartCoroutine(ScanGraph());
        }

        private IEnumerator ScanGraph()
        {
            var worldNavigator = WorldNavigator.instance;

            // WaitForSeconds defers the scan to a later frame than the one that built the terrain
            // colliders and placed objects.
            yield return new WaitForSeconds(0.2f);
            AstarPath.active.Scan();
            worldNavigator.onWorldgenerated(this);

            // Relies on scene objects named Main Camera1 and Main Camera: the first becomes the
            // map's camera and the second is switched off.
            _map.Camera = GameObject.Find("Main Camera1").GetComponent<Camera>();
            var camComponent = GameObject.Find("Main Camera").GetComponent<Camera>();
            camComponent.gameObject.SetActive(false);
        }

        public enum DrawMode
        {
            NoiseMap,
            ColorMap,
            Mesh
        };
    }
}
