// Stands in for Malbers' Horse AnimSet Pro (MalbersAnimations, MalbersAnimations.HAP): the animal, its
// mount point and the rider, who finds the mount in reach, mounts and dismounts over the mount's time
// with the start and end events of each, and rides at the animal's position.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PlayerLoop;

namespace MalbersAnimations
{
    public partial class Animal : MonoBehaviour { }
}

namespace MalbersAnimations.HAP
{
    /// <summary>The animal's mount point; the rider who sits on it.</summary>
    public partial class Mountable : MonoBehaviour
    {
        public float MountTime = 0.5f;
        public Rider3rdPerson Rider { get; internal set; }
        public Animal Animal => GetComponent<Animal>() ?? GetComponentInParent<Animal>();
    }

    public partial class Rider3rdPerson : MonoBehaviour
    {
        /// <summary>How near a free mount must be for the rider to take it as the mount in reach.</summary>
        public float MountReach = 2.5f;
        public UnityEvent OnStartMounting = new UnityEvent();
        public UnityEvent OnEndMounting = new UnityEvent();
        public UnityEvent OnStartDismounting = new UnityEvent();
        public UnityEvent OnEndDismounting = new UnityEvent();

        public Mountable Montura { get; private set; }
        public bool Mounted { get; private set; }
        bool _busy;

        public bool CanMount => !Mounted && !_busy && findMount() != null;

        Mountable findMount()
        {
            Mountable nearest = null;
            float best = MountReach;
            foreach (Mountable m in FindObjectsOfType<Mountable>())
            {
                float d = Vector3.Distance(m.transform.position, transform.position);
                if (m.Rider == null && d <= best) { best = d; nearest = m; }
            }
            return nearest;
        }

        public void MountAnimal()
        {
            if (!CanMount) return;
            Montura = findMount();
            Montura.Rider = this;
            _busy = true;
            EngineLoop.Schedule(0f, () =>
            {
                OnStartMounting.Invoke();
                EngineLoop.Schedule(Montura.MountTime, () => { Mounted = true; _busy = false; OnEndMounting.Invoke(); });
            });
        }

        public void DismountAnimal()
        {
            if (!Mounted || _busy) return;
            _busy = true;
            EngineLoop.Schedule(0f, () =>
            {
                OnStartDismounting.Invoke();
                EngineLoop.Schedule(Montura.MountTime, () =>
                {
                    Mounted = false; _busy = false; Montura.Rider = null;
                    OnEndDismounting.Invoke();
                });
            });
        }

        void LateUpdate()
        {
            if (Mounted) transform.position = Montura.transform.position;
        }
    }
}
