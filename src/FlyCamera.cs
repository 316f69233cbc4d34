using System;
using System.Collections;
using DG.Tweening;
using TbsFramework.Grid.GridStates;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The battle camera: a rig the player flies over the board with the arrow keys, which the game
/// also moves on its own (to a place, following a unit, the close-ups of reloads and attacks).
/// While it moves on its own it is blocked, and the board takes no clicks. It also shows and
/// hides the player's HUD.
/// </summary>
public class FlyCamera : MonoBehaviour
{
    public static FlyCamera Instance { get; private set; }

    /// <summary>The camera is moving on its own (or a pop-up holds it).</summary>
    public static bool IsBlocked { get; set; }

    [SerializeField] private Camera _camera;
    [SerializeField] private GameObject _ui;
    [SerializeField] private float _flySpeed = 8f;
    [SerializeField] private float _turnSpeed = 90f;
    [SerializeField] private float _closeUpMoveTime = 0.5f;
    [SerializeField] private float _attackTime = 2f;
    [SerializeField] private float _reloadTime = 1.5f;
    [SerializeField] private float _cinematicTime = 4f;

    private Transform _following;
    private bool _playerCanFly;

    private void Awake()
    {
        Instance = this;
        IsBlocked = false;
    }

    public static bool IsPointerOverUIObject()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    public static void DoShowUI()
    {
        Instance._ui.SetActive(true);
    }

    public static void DoHideUI()
    {
        Instance._ui.SetActive(false);
    }

    /// <summary>
    /// The player flies the camera only while the board waits for the player.
    /// </summary>
    public void OnCellGridChanged(CellGridState state)
    {
        _playerCanFly = !(state is CellGridStateAiTurn);
    }

    /// <summary>
    /// Moves the rig to the position, keeping its own height unless useTargetHeight, and then
    /// calls onComplete.
    /// </summary>
    public void MoveTo(Vector3 position, bool useTargetHeight, Action onComplete, float duration)
    {
        if (!useTargetHeight) position.y = transform.position.y;
        IsBlocked = true;
        transform.DOMove(position, duration).OnComplete(() =>
        {
            IsBlocked = false;
            onComplete?.Invoke();
        });
    }

    public void StartFollowing(Transform target)
    {
        _following = target;
    }

    public void StopFollowing()
    {
        _following = null;
    }

    /// <summary>
    /// A close-up of the reloading unit: onArrived is called when the camera is there; it comes
    /// back after the reload.
    /// </summary>
    public void StartReloadMove(Vector3 cameraPosition, Vector3 lookAt, Action onArrived)
    {
        StartCoroutine(CloseUp(cameraPosition, cameraPosition, lookAt, _reloadTime, onArrived, null));
    }

    /// <summary>
    /// A close-up of an attack: the camera goes to the first point, onAttack starts the attack,
    /// the camera drifts to the second point while the shot flies, comes back, and onEnd is called.
    /// </summary>
    public void StartAttackMove(Vector3 cameraPosition, Vector3 cameraPosition2, Vector3 aimPoint, Transform attacker, Action onAttack, Action onEnd)
    {
        StartCoroutine(CloseUp(cameraPosition, cameraPosition2, aimPoint, _attackTime, onAttack, onEnd));
    }

    /// <summary>
    /// A cinematic: the camera goes to the first point looking at lookAt, drifts to the second,
    /// comes back, and onEnd is called.
    /// </summary>
    public void StartCinematicMove(Vector3 cameraPosition, Vector3 cameraPosition2, Vector3 lookAt, Action onEnd)
    {
        StartCoroutine(CloseUp(cameraPosition, cameraPosition2, lookAt, _cinematicTime, null, onEnd));
    }

    private IEnumerator CloseUp(Vector3 from, Vector3 to, Vector3 lookAt, float holdTime, Action onArrived, Action onEnd)
    {
        IsBlocked = true;
        Vector3 localPosition = _camera.transform.localPosition;
        Quaternion localRotation = _camera.transform.localRotation;

        yield return _camera.transform.DOMove(from, _closeUpMoveTime).WaitForCompletion();
        _camera.transform.LookAt(lookAt);
        onArrived?.Invoke();
        yield return _camera.transform.DOMove(to, holdTime).WaitForCompletion();

        yield return _camera.transform.DOLocalMove(localPosition, _closeUpMoveTime).WaitForCompletion();
        _camera.transform.localRotation = localRotation;
        IsBlocked = false;
        onEnd?.Invoke();
    }

    private void LateUpdate()
    {
        if (_following != null)
        {
            transform.position = new Vector3(_following.position.x, transform.position.y, _following.position.z);
        }
        else if (_playerCanFly && !IsBlocked)
        {
            var direction = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
            transform.position += transform.TransformDirection(direction) * _flySpeed * Time.unscaledDeltaTime;
            // Q and E turn the rig about the vertical axis; flying follows the turned rig.
            float turn = (Input.GetKey(KeyCode.E) ? 1 : 0) - (Input.GetKey(KeyCode.Q) ? 1 : 0);
            transform.Rotate(new Vector3(0, turn * _turnSpeed * Time.unscaledDeltaTime, 0), Space.World);
        }
    }
}
