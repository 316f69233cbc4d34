using com.galmetia.types;
using com.quarevex;

namespace core.rpg.attribute {
/// <summary>
/// Base attribute table. When no instance is set, every attribute reports TYPE_INT and is read as
/// an int.
/// </summary>
public class Attribute : VGObject {
    static Attribute _instance;

    public Attribute() {}

    public virtual VGVector<int> getAttributeList() {
        return new VGVector<int>();
    }

    public virtual int getType(int attribute) {
        return PrimitiveType.TYPE_INT;
    }

    /// <summary>
    /// While unset, the getter returns a new Attribute on each call and never stores it.
    /// </summary>
    public static Attribute instance {
        get {
            if (_instance != null) {
                return _instance;
            }
            return new Attribute();
        }

        set => _instance = value;
    }
}
}
