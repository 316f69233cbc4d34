using TbsFramework.Units;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A character's portrait in the HUD with its hit points, action points, loot and bandages.
/// Clicking it selects the character.
/// </summary>
public class UnitUIAvatar : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image _avatar;
    [SerializeField] private TextMeshProUGUI _nameText;
    [SerializeField] private TextMeshProUGUI _hitPointsText;
    [SerializeField] private TextMeshProUGUI _actionPointsText;
    [SerializeField] private TextMeshProUGUI _lootText;
    [SerializeField] private TextMeshProUGUI _bandagesText;
    [SerializeField] private GameObject _selectedMark;

    private CharacterUnit _unit;

    public void Initialize(CharacterUnit unit)
    {
        _unit = unit;
        name = unit.name;
        _avatar.sprite = unit.avatar;
        Refresh();
    }

    private void LateUpdate()
    {
        Refresh();
    }

    private void Refresh()
    {
        _nameText.text = _unit.CharacterName;
        _hitPointsText.text = $"{Mathf.Max(_unit.HitPoints, 0)}/{_unit.TotalHitPoints}";
        _actionPointsText.text = $"{_unit.ActionPoints}/{_unit.TotalActionPoints}";
        _lootText.text = $"{_unit.Loot}/{_unit.LootCapacity}";
        _bandagesText.text = _unit.Bandages.ToString();
        _selectedMark.SetActive(_unit.UiController.SelectedUnit == _unit);
    }

    /// <summary>
    /// The click is on the HUD, so it is passed on as a forced click on the unit.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        _unit.UnitClick(true);
    }
}
