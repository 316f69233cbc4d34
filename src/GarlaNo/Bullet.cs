/*
 * After Initialize, it steps toward a fixed point at a constant speed each frame, aiming only once
 * at the start; within 0.01 units it calls the callback and destroys itself.
 */
using System;
using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// A shot flying to its target point. On arrival it reports and is gone.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        [SerializeField] private float _speed = 30f;

        private Vector3 _target;
        private Action _onTargetReached;
        private bool _flying;

        public void Initialize(Vector3 target, Action onTargetReached)
        {
            _target = target;
            _onTargetReached = onTargetReached;
            transform.LookAt(target);
            _flying = true;
        }

        private void Update()
        {
            if (!_flying) return;

            transform.position = Vector3.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, _target) < 0.01f)
            {
                // Cleared first so the arrival is reported only once, since Destroy removes the
                // object only after this frame.
                _flying = false;
                _onTargetReached?.Invoke();
                Destroy(gameObject);
            }
        }
    }
}
