// Stands in for the SerializableDictionary package: a dictionary that the inspector can fill.
using System.Collections.Generic;

[System.Serializable]
public partial class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }
