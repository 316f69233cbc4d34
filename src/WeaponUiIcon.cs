using UnityEngine;

/// <summary>
/// Adds no behaviour of its own: Start and Update are empty.
/// </summary>
public class WeaponUiIcon : MonoBehaviour {
    // Start is called before the first frame update
    private void Start() { }

    // Update is called once per frame
    private void Update() { }
}
