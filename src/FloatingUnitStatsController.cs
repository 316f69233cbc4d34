/*
 * Shows a panel with the name, type, hit points, action points and defence of one unit. Activate
 * stores the unit and fills the panel. RefreshCanvas redraws the panel or hides it. LateUpdate
 * pins the panel to the unit's screen position each frame. Deactivate drops the unit.
 */
using TbsFramework.Units;
using TMPro;
using UnityEngine;

/// <summary>
/// The stats of the unit under the cursor, floating over it.
/// </summary>
public class FloatingUnitStatsController : MonoBehaviour
{
    [SerializeField] private GameObject _panel;
    [SerializeField] private TextMeshProUGUI _nameText;
    [SerializeField] private TextMeshProUGUI _typeText;
    [SerializeField] private TextMeshProUGUI _hitPointsText;
    [SerializeField] private TextMeshProUGUI _actionPointsText;
    [SerializeField] private TextMeshProUGUI _defenceText;

    private Unit _unit;

    public bool IsActive { get { return _panel.activeSelf; } }

    public void Activate(Unit unit)
    {
        _unit = unit;
        RefreshCanvas(true);
    }

    public void Deactivate()
    {
        _unit = null;
        _panel.SetActive(false);
    }

    /// <summary>
    /// Shows the unit's current stats, or hides the panel.
    /// </summary>
    public void RefreshCanvas(bool show)
    {
        // Shown only when asked and a unit is set, so RefreshCanvas(true) after Deactivate leaves
        // the panel hidden and skips the text updates.
        _panel.SetActive(show && _unit != null);
        if (!_panel.activeSelf) return;

        _nameText.text = _unit.CharacterName;
        _typeText.text = _unit.CharacterType;
        // Negative hit points are clamped for display: -3 of 10 shows "0/10".
        _hitPointsText.text = $"{Mathf.Max(_unit.HitPoints, 0)}/{_unit.TotalHitPoints}";
        _actionPointsText.text = $"{_unit.ActionPoints}/{_unit.TotalActionPoints}";
        _defenceText.text = _unit.DefenceFactor.ToString();
    }

    private void LateUpdate()
    {
        if (_unit != null && _panel.activeSelf)
        {
            // Runs in LateUpdate, after the unit has moved this frame, and converts the unit's
            // world position to screen pixels through Camera.main.
            _panel.transform.position = Camera.main.WorldToScreenPoint(_unit.transform.position);
        }
    }
}
