/*
 * Plays one weapon's attack and reload feedback and starts its hit. Attack plays a random sound.
 * Weapons without ammo report the hit at once; ammo weapons restart their particles and spawn
 * Bullet prefabs that carry the hit callback. The magazine starts full from the stats asset.
 */
using UnityEngine;

namespace GarlaNo
{
    public class Weapon : MonoBehaviour
    {
        [SerializeField] public WeaponStats Stats = default;

        [Header("SFX")]
        [SerializeField] private AudioSource _audioSource = default;
        [SerializeField] private AudioClip[] _attackSounds = default;
        [SerializeField] private AudioClip[] _reloadSounds = default;

        [Header("VFX")]
        [SerializeField] private Transform _attackEffectPosition = default;
        [SerializeField] private GameObject _attackEffectPrefab = default;
        [SerializeField] private ParticleSystem[] _attackParticles = default;

        [HideInInspector] public int AmmoInMagazine = 0;

        private void Awake()
        {
            // Fills the magazine from the stats asset when the object awakes.
            AmmoInMagazine = Stats.MaxAmmoInMagazine;
        }

        public void PlayReloadSound()
        {
            if (_audioSource != null)
            {
                // The int overload of Random.Range excludes its maximum, so any clip index
                // 0..Length-1 can be picked.
                _audioSource.PlayOneShot(_reloadSounds[Random.Range(0, _reloadSounds.Length)]);
            }
        }

        public void SpawnAttackEffectPrefab(Transform position)
        {
            Instantiate(_attackEffectPrefab, position);
        }

        /// <summary>
        /// For weapons with IsUsingAmmo false, onTargetReached is invoked at once with no
        /// projectile.
        /// </summary>
        public void Attack(Transform target, System.Action onTargetReached)
        {
            PlayAttackSound();

            if (!Stats.IsUsingAmmo)
            {
                onTargetReached?.Invoke();
                return;
            }

            PlayAttackParticles(target, onTargetReached);
        }

        private void PlayAttackSound()
        {
            if (_audioSource != null)
            {
                _audioSource.PlayOneShot(_attackSounds[Random.Range(0, _attackSounds.Length)]);
            }
        }

        private void PlayAttackParticles(Transform target, System.Action onTargetReached)
        {
            for (int i = 0; i < _attackParticles.Length; i++)
            {
                ParticleSystem particle = _attackParticles[i];
                // Stopping first makes Play restart particles that are still running from the
                // previous shot.
                if (particle.isPlaying)
                    particle.Stop();
                particle.Play();
            }

            int bulletsCount;
            // A shotgun spawns 5 bullets and every other type spawns 1.
            if (Stats.Type == WeaponType.Shotgun)
                bulletsCount = 5;
            else
                bulletsCount = 1;
            for (int i = 0; i < bulletsCount; i++)
            {
                // Spawn bullet effect
                GameObject spawnedAttackEffect = Instantiate(_attackEffectPrefab,
                                                             _attackEffectPosition.position,
                                                             Quaternion.identity,
                                                             null);

                // Pass the target and the damage logic to the new prefab
                Vector3 offset = Random.Range(1.2f, 1.8f) * Vector3.up + Random.Range(-0.3f, 0.3f) * Vector3.left;
                // Only the first bullet gets onTargetReached, so a shotgun's five bullets hand the
                // callback to one bullet only. Each bullet aims 1.2 to 1.8 units above the target
                // and up to 0.3 units to either side of it.
                if (i == 0)
                    spawnedAttackEffect.GetComponent<Bullet>().Initialize(target.position + offset, onTargetReached);
                else
                    spawnedAttackEffect.GetComponent<Bullet>().Initialize(target.position + offset, null);
            }
        }
    }
}
