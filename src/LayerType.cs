/// <summary>
/// Integer layer indices with matching layer names. getLayerNameByType maps each listed index to
/// its name string; any unlisted index, such as 3 or 6, returns "Default", the same as index 0.
/// OBSTACLES_LAYER_TYPE is an alias of CITY_LAYER, so both give 10 and "CityLayer", and changing
/// CITY_LAYER moves the obstacle layer with it.
/// </summary>
public class LayerType
{
    public const int DEFAULT = 0;
    public const int TRANSPARENT_FX = 1;
    public const int IGNORE_RAYCAST = 2;
    public const int WATER = 4;
    public const int UI = 5;
    public const int POST_PROCESSING = 8;
    public const int CHARACTERS_LEVEL = 9;
    public const int CITY_LAYER = 10;
    public const int NATURE = 11;
    public const int MAP_UI = 12;
    public const int ANIMAL = 20;
    // The buildings are what blocks a unit's sight.
    public const int OBSTACLES_LAYER_TYPE = CITY_LAYER;
    
    
    public static string getLayerNameByType(int type)
    {
        switch (type)
        {
            case DEFAULT:
                return "Default";
            case TRANSPARENT_FX:
                return "TransparentFX";
            case IGNORE_RAYCAST:
                return "Ignore Raycast";
            case WATER:
                return "Water";
            case UI:
                return "UI";
            case POST_PROCESSING:
                return "Post-processing";
            case CHARACTERS_LEVEL:
                return "Characters Level";
            case CITY_LAYER:
                return "CityLayer";
            case NATURE:
                return "Nature";
            case ANIMAL:
                return "Animal";
            case MAP_UI:
                return "MapUI";
            default:
                return "Default";
        }   
    }
}
