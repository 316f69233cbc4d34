/*
 * Base for deserialized info records. deserialize reads a single int from the Pack as the type
 * code, which type exposes read-only. Subclasses can override it to read further fields.
 */
using com.quarevex;
using UnityEngine;
using com.galmetia.utils.serialization;

namespace core.common.infos
{
    public class Info : VGObject
    {
        protected int _type;
        public Info() { }

        public virtual void destroy() {

        }

        public virtual void deserialize(Pack pack)
        {
            _type = pack.getInt();
        }

        public int type
        {
            get { return _type; }
        }
    }
}
