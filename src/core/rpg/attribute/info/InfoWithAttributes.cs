/*
 * Adds an AttributeList to Info. deserialize reads the base Info fields and then the attribute and
 * tag sections from the same Pack, and attributes exposes the list for reading.
 */
using com.galmetia.utils.serialization;

using core.common.infos;
using core.rpg.attribute;

namespace core.rpg.attribute.info {
public class InfoWithAttributes : Info {
    protected AttributeList _attributes;

    public InfoWithAttributes() {
        _attributes = new AttributeList();
    }

    public override void destroy() {
    }

    public override void deserialize(Pack pack) {
        base.deserialize(pack);
        _attributes.deserialize(pack);
    }

    public AttributeList attributes => _attributes;
}
}
