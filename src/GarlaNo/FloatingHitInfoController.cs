/*
 * Spawns floating hit labels under this object that show a damage number or a localized miss text,
 * track the target's cell in screen space each frame, and are destroyed after a set lifetime.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace GarlaNo
{
    public class FloatingHitInfoController : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private float infoObjectLifetime = 3.0f;

        public void CreateInstance(IAttackable target, int damage, bool isCritical)
        {
            GameObject instance = Instantiate(prefab, transform);
            // Sets the start position now, so the label does not show at the prefab's default spot
            // before the coroutine's first update.
            instance.transform.position = Camera.main.WorldToScreenPoint(target.Cell.transform.position);
            StartCoroutine(StartUpdatingInstancePosition(instance, target));
            GameObject.Destroy(instance, infoObjectLifetime);
            TextMeshProUGUI textComponent = instance.GetComponentInChildren<TextMeshProUGUI>();
            if (textComponent != null)
            {
                // A damage of zero is shown as a miss, not as "0".
                if (damage == 0)
                {
                    textComponent.text = LocalizationManager.GetTextForKey("Missed");
                }
                else
                {
                    textComponent.text = damage.ToString();
                }
                if (isCritical)
                {
                    textComponent.text += isCritical ? "!" : string.Empty;
                    // Critical hits are drawn at 1.5 times the prefab's scale.
                    instance.transform.localScale *= 1.5f;
                }
            }
        }

        private IEnumerator StartUpdatingInstancePosition(GameObject instance, IAttackable target)
        {
            // A destroyed Unity object compares equal to null, so this loop ends once Destroy
            // removes the label after its lifetime.
            while (instance != null)
            {
                instance.transform.position = Camera.main.WorldToScreenPoint(target.Cell.transform.position);
                yield return null;
            }
        }
    }
}
