/*
 * A VGObject base class with a parameterless constructor and a protected checkLength helper that
 * subclasses can call.
 */
using UnityEngine;
using com.quarevex;

namespace core.common.cop
{
    public class COPBase : VGObject
    {

        public COPBase()
        {
        }

        protected void checkLength(int length)
        {
            if (length > -1)
            { }
        }
    }
}
