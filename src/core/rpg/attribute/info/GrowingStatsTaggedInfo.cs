/*
 * Extends InfoWithAttributes with a second AttributeList. deserialize reads the base fields and
 * attributes first, then the increments from the same Pack, so the pack must hold them in that
 * order.
 */
using com.galmetia.utils.serialization;
using com.quarevex;
using UnityEngine;

namespace core.rpg.attribute.info {
public class GrowingStatsTaggedInfo : InfoWithAttributes {
    AttributeList _increments;

    public GrowingStatsTaggedInfo() {
        _increments = new AttributeList();
    }

    public override void destroy() {
    }

    public override void deserialize(Pack pack) {
        base.deserialize(pack);
        _increments.deserialize(pack);
    }

    public AttributeList increments {
        get => _increments;
    }
}
}
