/*
 * Fills a panel with one button per weapon in a list and shows it. A click hides the panel and
 * gives that weapon to whichever unit the UI controller has selected at that moment.
 */
using System.Collections.Generic;
using GarlaNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel where the selected character picks one of its weapons: a button for each, coloured
/// by the weapon's type.
/// </summary>
public class ChooseWeaponController : MonoBehaviour
{
    [SerializeField] private UIController _uiController;
    [SerializeField] private GameObject _panel;
    [SerializeField] private Transform _buttonsParent;
    [SerializeField] private Button _weaponButtonPrefab;
    [SerializeField] private WeaponTypeColors _weaponTypeColors;

    public bool Visible { get { return _panel.activeSelf; } }

    public void ShowPanel(List<GarlaNo.Weapon> weapons)
    {
        _panel.SetActive(true);
        // Clears the buttons from the last ShowPanel. Destroy is deferred to the end of the frame,
        // so the old buttons are still children of _buttonsParent until then.
        foreach (Transform button in _buttonsParent)
        {
            Destroy(button.gameObject);
        }

        foreach (var weapon in weapons)
        {
            var button = Instantiate(_weaponButtonPrefab, _buttonsParent);
            // The button's object name is the raw name key, while its visible text is that key
            // looked up through LocalizationManager.
            button.name = weapon.Stats.WeaponNameKey;
            button.GetComponent<Image>().color = _weaponTypeColors.GetWeaponBackgroundColor(weapon.Stats);
            button.GetComponentInChildren<TextMeshProUGUI>().text = LocalizationManager.GetTextForKey(weapon.Stats.WeaponNameKey);
            // Each foreach iteration has its own weapon variable, so each lambda keeps the weapon
            // of its own button.
            button.onClick.AddListener(() => ChooseWeapon(weapon));
        }
    }

    public void HidePanel()
    {
        _panel.SetActive(false);
    }

    private void ChooseWeapon(GarlaNo.Weapon weapon)
    {
        HidePanel();
        // Reads SelectedUnit at click time, so a selection changed while the panel is open
        // receives the weapon.
        _uiController.SelectedUnit.ChangeWeapon(weapon);
    }
}
