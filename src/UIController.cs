/*
 * Keeps the battle HUD's panels, which other code reaches through the read-only properties, and
 * fills its own texts from the cell grid and the selected unit. Setting SelectedUnit or calling
 * SetWeaponPanelCanEnable runs RefreshUI, which updates the bottom panel, the loot counter and the
 * weapon panel together. The weapon panel shows only while the flag allows it, a unit is selected
 * and that unit has a weapon. Each avatar is made from a prefab and stored on its unit, so
 * deleting goes through that link.
 */
using GarlaNo;
using TbsFramework.Grid;
using TbsFramework.Units;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle HUD: it holds the panels, shows whose turn it is, the team's collected loot, the
/// selected unit's weapon and an avatar for each character, and refreshes them on request.
/// </summary>
public class UIController : MonoBehaviour
{
    [SerializeField] private CellGrid _cellGrid;

    [Header("Panels")]
    [SerializeField] private BottomPanelController _bottomPanel;
    [SerializeField] private ChooseWeaponController _chooseWeaponController;
    [SerializeField] private FloatingUnitStatsController _floatingUnitStats;
    [SerializeField] private FloatingHitInfoController _floatingHitInfo;
    [SerializeField] private WinConditionsPanelController _winConditionsPanelController;
    [SerializeField] private GameEndPanelController _gameEndPanelController;
    [SerializeField] private PopUpController _popUpController;

    [Header("Turn")]
    [SerializeField] private TextMeshProUGUI _whoseTurnText;
    [Tooltip("Localization key of each player's turn, by player number")]
    [SerializeField] private string[] _turnKeys = new string[0];

    [Header("Loot")]
    [SerializeField] private TextMeshProUGUI _collectedLootsText;
    /// <summary>
    /// Size of the loot counter's punch: with 0.5, a gain punches the scale by +0.5 on each axis
    /// and a drop by -0.5.
    /// </summary>
    [SerializeField] private float _lootZoom = 0.5f;

    [Header("Selected unit's weapon")]
    [SerializeField] private GameObject _weaponPanel;
    [SerializeField] private TextMeshProUGUI _weaponNameText;
    [SerializeField] private TextMeshProUGUI _ammoText;
    [SerializeField] private TextMeshProUGUI _ammoInInventoryText;

    [Header("End turn")]
    [SerializeField] private Button _endTurnButton;

    [Header("Avatars")]
    [SerializeField] private Transform _avatarsParent;
    [SerializeField] private GameObject _avatarPrefab;

    private CharacterUnit _selectedUnit;
    /// <summary>
    /// Starts true, so the weapon panel can show until SetWeaponPanelCanEnable(false) is called.
    /// </summary>
    private bool _weaponPanelCanEnable = true;

    public CellGrid CellGrid { get { return _cellGrid; } }
    public ChooseWeaponController ChooseWeaponController { get { return _chooseWeaponController; } }
    public FloatingUnitStatsController FloatingUnitStats { get { return _floatingUnitStats; } }
    public FloatingHitInfoController FloatingHitInfo { get { return _floatingHitInfo; } }
    public WinConditionsPanelController WinConditionsPanelController { get { return _winConditionsPanelController; } }
    public GameEndPanelController GameEndPanelController { get { return _gameEndPanelController; } }
    public PopUpController PopUpController { get { return _popUpController; } }

    public CharacterUnit SelectedUnit
    {
        get { return _selectedUnit; }
        set
        {
            _selectedUnit = value;
            RefreshUI();
        }
    }

    public void ShowWhoseTurn(int playerNumber)
    {
        _whoseTurnText.text = LocalizationManager.GetTextForKey(_turnKeys[playerNumber]);
    }

    public void RefreshUI()
    {
        _bottomPanel.UpdateUI();
        _collectedLootsText.text = _cellGrid.CollectedLoots.ToString();

        _weaponPanel.SetActive(_weaponPanelCanEnable && _selectedUnit != null && _selectedUnit.Weapon != null);
        // The texts are filled only when the panel was just switched on, which guarantees a
        // selected unit with a weapon to read from.
        if (_weaponPanel.activeSelf)
        {
            var weapon = _selectedUnit.Weapon;
            _weaponNameText.text = LocalizationManager.GetTextForKey(weapon.Stats.WeaponNameKey);
            // A weapon using ammo with 3 of 6 rounds loaded shows "3/6"; one without ammo shows
            // "-".
            _ammoText.text = weapon.Stats.IsUsingAmmo ? $"{weapon.AmmoInMagazine}/{weapon.Stats.MaxAmmoInMagazine}" : "-";
            _ammoInInventoryText.text = _selectedUnit.AmmoInInventory.ToString();
        }
    }

    /// <summary>
    /// While it cannot enable, the selected unit's weapon panel stays hidden.
    /// </summary>
    public void SetWeaponPanelCanEnable(bool canEnable)
    {
        _weaponPanelCanEnable = canEnable;
        RefreshUI();
    }

    public void SetEndTurnButtonCanEnable(bool canEnable)
    {
        _endTurnButton.interactable = canEnable;
    }

    public void SetClickToHealInfo(bool condition)
    {
        _bottomPanel.SetClickToHealInfo(condition);
    }

    /// <summary>
    /// The loot counter grows for a moment when loot was gained and shrinks when it was dropped.
    /// </summary>
    public void ZoomCollectedLoots(bool gained)
    {
        // The text is set here because this method does not run RefreshUI, so the punch shows the
        // new total.
        _collectedLootsText.text = _cellGrid.CollectedLoots.ToString();
        _collectedLootsText.transform.DOPunchScale(Vector3.one * (gained ? _lootZoom : -_lootZoom), 0.5f);
    }

    public void AddUnitAvatar(CharacterUnit unit)
    {
        var avatar = Instantiate(_avatarPrefab, _avatarsParent).GetComponent<UnitUIAvatar>();
        avatar.Initialize(unit);
        // The avatar is stored on the unit so DeleteUnitAvatar can find and destroy it later.
        unit.unitUIAvatar = avatar;
    }

    public void DeleteUnitAvatar(CharacterUnit unit)
    {
        if (unit.unitUIAvatar != null)
        {
            Destroy(unit.unitUIAvatar.gameObject);
            // Cleared after destroying, so a second delete for the same unit does nothing.
            unit.unitUIAvatar = null;
        }
    }
}
