/*
 * Concrete serializable int-to-GameObject form of SerializableDictionary for Unity.
 */
using UnityEngine;

[System.Serializable]
public class IntGameobjectDictionary : SerializableDictionary<int, GameObject>
{
}
