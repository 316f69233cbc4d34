/*
 * Provides a shared AttributeCOP on demand: the getter creates and keeps a default instance on
 * first access when none was set, logging that it did so, and the setter replaces the shared
 * instance.
 */
using com.quarevex;
using UnityEngine;

using core.common.cop;

namespace core.rpg.attribute.info {
	public class AttributeCOP : COPBase {
		static AttributeCOP _instance;

		public AttributeCOP() {}

		public AttributeInfo getAttributeInfo(int attribute) {
			return null;
		}

		public static AttributeCOP instance {
			get {
				if (_instance == null) {
					_instance = new AttributeCOP();
					Debug.Log("Instance for AttributeCOP is not set! Using default instance");
				}
				return _instance;
			}

			set => _instance = value;
		}
	}
}
