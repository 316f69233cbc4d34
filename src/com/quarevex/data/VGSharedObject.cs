/*
 * A persistent key-value store kept in one file under the persistent data path, read and written
 * with BinaryFormatter. Every accessor first calls checkedAndLoadData, so the file is read lazily
 * on first use and at most once per instance. Save methods change only the in-memory store;
 * nothing reaches disk until flush. Load methods return a fixed default when a key is missing or
 * holds a unit of a different type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary ;
using System.IO ;
using com.quarevex.util;
using com.quarevex.data.dataUnit;

using UnityEngine;

namespace com.quarevex.data
{
	/// <summary>
	/// Rework shread object. on pure c#
	/// </summary>
	public class VGSharedObject
	{
		/// <summary>
		/// Null until the first accessor or clear runs; flush relies on this to skip writing when
		/// the store was never touched.
		/// </summary>
		private VGSerializableObject _sharedObject;	
		
		/// <summary>
		/// Default integer value.
		/// </summary>
		public const int DEFAULT_INT = -1; 		
		
		/// <summary>
		/// Default double value
		/// </summary>
		public const double DEFAULT_FLOAT = -1; 	
		
		/// <summary>
		/// Default string value
		/// </summary>
		public const string DEFAULT_STRING = ""; 	
		
		
		/// <summary>
		/// Name of file with data
		/// </summary>
		private string _dataFileName = "";
		
		/// <summary>
		/// Create new object and connect it to file with name passed as argument
		/// </summary>
		public VGSharedObject (string name) {
			// Only records the name; no file access happens here.
			_dataFileName = name;
		}
		
		
		/// <summary>
		/// Returns at once once the store exists. A missing file yields an empty store rather than
		/// an error.
		/// </summary>
		private void checkedAndLoadData() {
			if (_sharedObject != null) {
			    return;
			}
			
			String fileName = Application.persistentDataPath + "/" + _dataFileName;

			if (File.Exists(fileName)) {
				BinaryFormatter bf = new BinaryFormatter();
				using FileStream file = File.Open (fileName, FileMode.Open);
				
				// The file must hold a serialized VGSerializableObject; other content makes
				// Deserialize or the cast throw.
				_sharedObject = (VGSerializableObject) bf.Deserialize(file);
				file.Close();
			}
			else {
				_sharedObject = new VGSerializableObject();
			}
		}
		
		/// <summary>
		/// Creates or truncates the file and writes the whole in-memory store over it.
		/// </summary>
		public void flush() {
			if (_sharedObject == null) return;
			
			BinaryFormatter bf = new BinaryFormatter();
			
			FileStream file = File.Create 
				(Application.persistentDataPath + "/" + _dataFileName);
			
			
			
			
			bf.Serialize(file, _sharedObject);
			file.Close();
			
		}
		
		/// <summary>
		/// Affects memory only: the file keeps its old content until flush. Because the store is
		/// now non-null, later accessors will not reload the file.
		/// </summary>
		public void clear() {
			_sharedObject = new VGSerializableObject();
		}
		
		public bool hasKey(string key) {
			checkedAndLoadData(); 
			return _sharedObject.hasKey(key);
		}
		
		/// <summary>
		/// Updates the existing unit in place when the key already holds a DataUnitInt; any other
		/// case hands a new unit to put. The other typed save methods follow the same pattern.
		/// </summary>
		public void saveInt(string key, int value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitInt) {
				(unit as DataUnitInt).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitInt(key, value));
		}
		
		public void saveFloat(string key, double value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitFloat) {
				(unit as DataUnitFloat).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitFloat(key, value));
		}
		
		public void saveString(string key, string value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitString) {
				(unit as DataUnitString).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitString(key, value));
		}
		
		public void saveLong(string key, long value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitLong) {
				(unit as DataUnitLong).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitLong(key, value));	
		}
		
		public void saveVectorString(string key, List<string> value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitStringVector) {
				(unit as DataUnitStringVector).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitStringVector(key, value));	
		}
		
		public void saveVectorInt(string key, List<int> value) {
			checkedAndLoadData(); 
			
			DataUnit unit;
			unit = _sharedObject.get(key);
				
			if (unit != null && unit is DataUnitIntVector) {
				(unit as DataUnitIntVector).value = value;
				return;
			} 
			
			_sharedObject.put(new DataUnitIntVector(key, value));
		}
		
		/// <summary>
		/// An absent key and a stored empty string both return "", so the result cannot tell them
		/// apart.
		/// </summary>
		public string loadString(string key) {
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitString) {
				return (unit as DataUnitString).value;
			} 
			
			return VGSharedObject.DEFAULT_STRING;
		}
		
		public int loadInt(string key) {
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitInt) {
				return (unit as DataUnitInt).value ;
			} 
			
			return VGSharedObject.DEFAULT_INT;
		}
		
		public double loadFloat(string key) {
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitFloat) {
				return (unit as DataUnitFloat).value ;
			} 
			
			return VGSharedObject.DEFAULT_FLOAT;
		}
		
		public long loadLong(string key) {
			
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitLong) {
				return (unit as DataUnitLong).value;
			} 
			
			// A missing key gives -1, the int default widened to long.
			return DEFAULT_INT;
		}
		
		/// <summary>
		/// Returns null, not an empty list, when the key is missing or holds another type.
		/// </summary>
		public List<string> loadVectorString(string key) {
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitStringVector) {
				return (unit as DataUnitStringVector).value;
			} 
			
			return null;
		}
		
		public List<int> loadVectorInt(string key) {
			checkedAndLoadData(); 
			DataUnit unit;
			unit = _sharedObject.get(key);
			
			if (unit != null && unit is DataUnitIntVector) {
				return (unit as DataUnitIntVector).value;
			} 
			
			return null;
		}

		/// <summary>
		/// Load object of specified type. Type must have [Serializable] attribute
		/// </summary>
		public TValue loadValue<TValue> (string key, TValue defaultValue) {
			checkedAndLoadData();

			// The as cast yields null for any unit that is not a DataUnit of this exact TValue,
			// including a DataUnit with a different type argument, so defaultValue is returned
			// then.
			DataUnit<TValue> unit = _sharedObject.get(key) as DataUnit<TValue>;
			if (unit != null) {
				return unit.value;
			}

			return defaultValue;
		}

		/// <summary>
		/// Save object to this storage. Object of any type can be serialized, but object must be marked by special
		/// attribute [Serializable] .
		/// </summary>
		public void saveValue<TValue> (string key, TValue value) {
			// Serializes the value to a throwaway stream first, so a type that BinaryFormatter
			// cannot handle is logged and rejected here instead of entering the store, where it
			// would make a later flush throw.
			try {
				UnitySerializationCheckerUtil.Serialize (value);
			}
			catch (Exception e) {
				Debug.LogException (e);
				Debug.Log ("Cant save \"" + value.GetType().Name + "\" class, something is not serializable");
				return;
			}

			checkedAndLoadData();

			DataUnit<TValue> unit = _sharedObject.get(key) as DataUnit<TValue>;
			if (unit != null) {
				unit.value = value;
				return;
			}

			// Built with the parameterless constructor and then init, which sets the same name and
			// value as the two-argument constructor would.
			unit = new DataUnit<TValue>();
			unit.init (key, value);
			_sharedObject.put (unit);

		}
		
	}
}
