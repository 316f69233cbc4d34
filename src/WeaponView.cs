using UnityEngine;

/// <summary>
/// Models from WeaponViewFactory are of this type. It adds nothing to ItemView.
/// </summary>
public class WeaponView : ItemView {
    // Start is called before the first frame update
    private void Start() { }

    // Update is called once per frame
    private void Update() { }
}
