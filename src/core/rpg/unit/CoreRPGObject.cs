using com.galmetia.geometry;
using com.galmetia.types;
using core.rpg.attribute;
using core.rpg.attribute.info;

namespace core.rpg.unit
{
    /// <summary>
    /// Base of units, items and perks: a type, the type's info and the object's own attribute
    /// values. An attribute reads the object's own value, else its info's, else -1 (unset). The
    /// modified value is the base value after innate (own, e.g. per level) and then external (e.g.
    /// perks) modification.
    /// </summary>
    public class CoreRPGObject : ObjectInSpace
    {
        protected int _type;
        protected InfoWithAttributes _info;
        protected AttributeList _attributes = new AttributeList();
        /// <summary>
        /// Seeded source for perk rolls, so that replicas draw the same numbers.
        /// </summary>
        protected IControlledRandom _controlledRandom;

        public virtual void destroy()
        {
        }

        public virtual int type
        {
            get { return _type; }
            set { _type = value; }
        }

        public virtual InfoWithAttributes info
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>
        /// The list that holds the attribute: the object's own, else its info's, else its own
        /// (which then reads -1).
        /// </summary>
        private AttributeList attributesWith(int attribute)
        {
            if (!_attributes.hasAttribute(attribute) && _info != null && _info.attributes.hasAttribute(attribute))
                return _info.attributes;
            return _attributes;
        }

        public virtual int getAttributeInt(int attribute)
        {
            return attributesWith(attribute).getInt(attribute);
        }

        public virtual void setAttributeInt(int attribute, int value)
        {
            _attributes.setInt(attribute, value);
        }

        public virtual int modifyAttributeInt(int attribute, int increment)
        {
            int value = getAttributeInt(attribute) + increment;
            setAttributeInt(attribute, value);
            return value;
        }

        /// <summary>
        /// The unmodified value. Attributes of a float or double type in Attribute.instance read
        /// the double store; the others read getAttributeInt.
        /// </summary>
        public double getAttributeBaseValue(int attribute)
        {
            switch (Attribute.instance.getType(attribute))
            {
                case PrimitiveType.TYPE_FLOAT:
                case PrimitiveType.TYPE_DOUBLE:
                    return attributesWith(attribute).getDouble(attribute);
            }
            return getAttributeInt(attribute);
        }

        public double getModifiedAttribute(int attribute)
        {
            return externalModification(attribute, innateModification(attribute, getAttributeBaseValue(attribute)));
        }

        protected virtual double innateModification(int attribute, double value)
        {
            return value;
        }

        protected virtual double externalModification(int attribute, double value)
        {
            return value;
        }

        public bool hasTag(int tag)
        {
            return _attributes.hasTag(tag) || (_info != null && _info.attributes.hasTag(tag));
        }
    }
}
