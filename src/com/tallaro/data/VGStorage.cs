/*
 * Static facade over one lazily created VGSharedObject, forwarding typed save, load, flush and
 * clear calls to it. The shared instance is created for the file named by STORAGE_FILE_NAME on
 * first use unless initCustomStorageFile has already replaced it. Calls made after a replacement
 * go to the custom file. Pack values are wrapped in a new Pack built from the given one on both
 * save and load, so the caller never holds the stored instance itself.
 */
using System.Collections.Generic;
using com.galmetia.utils.serialization;
using com.quarevex.data;
using UnityEngine;

namespace com.tallaro.data
{
	public class VGStorage
	{
		public const string STORAGE_FILE_NAME = "vgstorage.dat";
		public const string EDITOR_STORAGE_FILE_NAME = "editor-vgstorage.dat";
	
		/// <summary>
		/// Shared by every method; null until first use or until initCustomStorageFile sets it.
		/// </summary>
		private static VGSharedObject _sharedObject;

		/// <summary>
		/// Creates the default-file object only when none exists yet, so a custom file set earlier
		/// is kept.
		/// </summary>
		private static VGSharedObject getDefaultSharedObject()
		{
			if (_sharedObject == null)
			{
				_sharedObject = new VGSharedObject(STORAGE_FILE_NAME);
			}
            
			return _sharedObject;
		}

		/// <summary>
		/// Replaces the current instance outright without flushing the previous one first.
		/// </summary>
		public static void initCustomStorageFile(string customName)
		{
			_sharedObject = new VGSharedObject(customName);
		}

		public static void flush()
		{
			getDefaultSharedObject().flush();
		}

		public static void clear()
		{
			getDefaultSharedObject().clear();
		}
    
		public static bool hasKey(string key)
		{
			return getDefaultSharedObject().hasKey(key);
		}

		public static void saveInt(string key, int value)
		{
			getDefaultSharedObject().saveInt(key, value);
		}

		public static void saveFloat(string key, double value)
		{
			getDefaultSharedObject().saveFloat(key, value);
		}

		public static void saveString(string key, string value)
		{
			getDefaultSharedObject().saveString(key, value);
		}

		public static void saveLong(string key, long value)
		{
			getDefaultSharedObject().saveLong(key, value);
		}

		public static void saveVectorString(string key, List<string> value)
		{
			getDefaultSharedObject().saveVectorString(key, value);
		}

		public static void saveVectorInt(string key, List<int> value)
		{
			getDefaultSharedObject().saveVectorInt(key, value);
		}
	
		/// <summary>
		/// Stored through the generic saveValue, so loadPack reads it back with
		/// loadCustomValue&lt;Pack&gt;.
		/// </summary>
		public static void savePack(string key, Pack value)
		{
			// de referenced copy
			getDefaultSharedObject().saveValue(key, new Pack(value));
		}

		/// <summary>
		/// Generic path for any type; read it back with loadCustomValue using the same TValue.
		/// </summary>
		public static void saveCustomValue<TValue>(string key, TValue value)
		{
			getDefaultSharedObject().saveValue<TValue>(key, value);
		}

		public static string loadString(string key)
		{
			return getDefaultSharedObject().loadString(key);
		}
	
		public static int loadInt(string key)
		{
			return getDefaultSharedObject().loadInt(key);
		}
	
		public static double loadFloat(string key)
		{
			return getDefaultSharedObject().loadFloat(key);
		}
	
		public static long loadLong(string key)
		{
			return getDefaultSharedObject().loadLong(key);
		}

		public static List<string> loadVectorString(string key)
		{
			return getDefaultSharedObject().loadVectorString(key);
		}

		public static List<int> loadVectorInt(string key)
		{
			return getDefaultSharedObject().loadVectorInt(key);
		}

		/// <summary>
		/// Loads with a null default; a found Pack is returned as a new Pack built from the stored
		/// one, otherwise null.
		/// </summary>
		public static Pack loadPack(string key)
		{
			Pack p = loadCustomValue<Pack>(key, null);
			if (p != null)
				return new Pack(p);
			return null;
		}

		/// <summary>
		/// defaultValue is passed straight through to the shared object's loadValue.
		/// </summary>
		public static TValue loadCustomValue<TValue>(string key, TValue defaultValue)
		{
			return getDefaultSharedObject().loadValue<TValue>(key, defaultValue);
		}
	}
}
