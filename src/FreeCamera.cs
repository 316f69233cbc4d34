using UnityEngine;

/// <summary>
/// A free-flying camera for looking around the scene: while enabled it flies its own object with
/// the movement axes and turns it with Q and E, apart from the fly camera's rig.
/// </summary>
public class FreeCamera : MonoBehaviour
{
    [SerializeField] private float _speed = 10f;
    [SerializeField] private float _turnSpeed = 90f;

    private void Update()
    {
        var direction = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
        transform.position += transform.TransformDirection(direction) * _speed * Time.unscaledDeltaTime;

        float turn = (Input.GetKey(KeyCode.E) ? 1 : 0) - (Input.GetKey(KeyCode.Q) ? 1 : 0);
        transform.Rotate(new Vector3(0, turn * _turnSpeed * Time.unscaledDeltaTime, 0), Space.World);
    }
}
