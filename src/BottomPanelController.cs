/*
 * Runs the battle screen's bottom action bar, which holds the reload, heal, defend, weapon-change
 * and end-turn buttons for the unit that the UI controller has selected. UpdateUI recomputes a
 * UiActionMessage and the interactable state of each action button from the selected unit's own
 * checks, gated by usability flags that SetButtonsUsable sets from outside. Hovering a button, or
 * pressing its hotkey in Update, first refreshes that state and then shows a tinted info panel
 * next to the button with the message. A hotkey press also schedules the panel to fade after 1.5
 * real seconds, and any later hover cancels that pending fade so the new message stays up.
 */
using System.Collections;
using TbsFramework.Grid.GridStates;
using TbsFramework.Units;
using TeamAndControllersVariables;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BottomPanelController : MonoBehaviour {
    /// <summary>
    /// Supplies SelectedUnit and CellGrid, which every check and action reads at call time, so a
    /// change of selection is picked up on the next refresh.
    /// </summary>
    [SerializeField] private UIController _uiController;

    [SerializeField] private TextMeshProUGUI infoText;
    [SerializeField] private Image infoImage;
    [SerializeField] private GameObject info;
    /// <summary>
    /// Fades the info panel in and out; infoCG is the canvas group whose alpha DisplayActionMessage
    /// resets before each fade-in.
    /// </summary>
    [SerializeField] private CanvasGroupFader infoCGF;

    [SerializeField] private CanvasGroup infoCG;

    /// <summary>
    /// Distance along the hovered button's up axis at which the panel sits, multiplied by the UI
    /// controller's local scale magnitude.
    /// </summary>
    [SerializeField] private float infoOffset;

    /// <summary>
    /// Tint of the info image: the first when the action can be clicked, the second when it cannot.
    /// </summary>
    [SerializeField] private Color infoClickableColor = Color.green;
    [SerializeField] private Color infoNotClickableColor = Color.red;

    [Header("Buttons")]
    [SerializeField] private Button _changeWeaponButton;

    [SerializeField] private Button _reloadButton;
    [SerializeField] private Button _defenceButton;
    [SerializeField] private Button _healButton;
    [SerializeField] private Button _endTurnButton;

    /// <summary>
    /// Localization keys: the first gives the message shown when no unit is selected, the second
    /// the message for an action switched off through SetButtonsUsable.
    /// </summary>
    [Header("Texts")]
    [SerializeField] private string _noSelectedUnitKey = string.Empty;

    [SerializeField] private string _canNotUseNowKey = string.Empty;

    [Space]
    [SerializeField] private CanvasGroupFader clickUnitToHealCGF;

    /// <summary>
    /// Last computed state of each action, written only by UpdateUI and read by the hover methods
    /// to fill the info panel.
    /// </summary>
    private UiActionMessage _canReload;
    private UiActionMessage _canHeal;
    private UiActionMessage _canDefend;
    private UiActionMessage _canChangeWeapon;

    //not serialize
    private bool _canUseReloadButton = true;
    /// <summary>
    /// While one of these is false, its button stays disabled with the can-not-use-now message,
    /// whatever the unit's own check says; all of them start true.
    /// </summary>
    private bool _canUseHealButton = true;
    private bool _canUseDefendButton = true;
    private bool _canUseChangeWeaponButton = true;

    /// <summary>
    /// Hides the panel when the pointer leaves this object, unless it has moved onto a UI element.
    /// </summary>
    private void OnMouseExit() {
        if (!FlyCamera.IsPointerOverUIObject()) {
            HideInfoPanel();
        }
    }

    private void Start() {
        UpdateUI();
    }

    /// <summary>
    /// Refreshing on every enable picks up a selection that changed while the bar was hidden.
    /// </summary>
    private void OnEnable() {
        UpdateUI();
    }

    /// <summary>
    /// With no selected unit, all four action buttons are disabled with the no-selection message
    /// and nothing else is checked; the end-turn button is never touched here. Otherwise each
    /// action follows the same pattern: the usability flag wins, then the unit's own check, and the
    /// button's interactable state copies AbleToClick.
    /// </summary>
    public void UpdateUI() {
        if (_uiController.SelectedUnit == null) {
            _reloadButton.interactable = false;
            _canReload = new UiActionMessage(false, LocalizationManager.GetTextForKey(_noSelectedUnitKey));

            _healButton.interactable = false;
            _canHeal = new UiActionMessage(false, LocalizationManager.GetTextForKey(_noSelectedUnitKey));

            _defenceButton.interactable = false;
            _canDefend = new UiActionMessage(false, LocalizationManager.GetTextForKey(_noSelectedUnitKey));

            _changeWeaponButton.interactable = false;
            _canChangeWeapon = new UiActionMessage(false, LocalizationManager.GetTextForKey(_noSelectedUnitKey));

            return;
        }

        //set reload button
        if (!_canUseReloadButton) {
            // For example, SetButtonsUsable(false, true, true, true) lands here for reload even
            // when the unit could reload.
            _canReload = new UiActionMessage(false, LocalizationManager.GetTextForKey(_canNotUseNowKey));
        }
        else {
            _canReload = _uiController.SelectedUnit.CanReload();
        }

        _reloadButton.interactable = _canReload.AbleToClick;

        //set heal button
        if (!_canUseHealButton) {
            _canHeal = new UiActionMessage(false, LocalizationManager.GetTextForKey(_canNotUseNowKey));
        }
        else {
            _canHeal = _uiController.SelectedUnit.CanHeal();
        }

        _healButton.interactable = _canHeal.AbleToClick;

        //set defend button
        if (!_canUseDefendButton) {
            _canDefend = new UiActionMessage(false, LocalizationManager.GetTextForKey(_canNotUseNowKey));
        }
        else {
            _canDefend = _uiController.SelectedUnit.CanSetDefend();
        }

        _defenceButton.interactable = _canDefend.AbleToClick;

        //set weapon change button
        if (!_canUseChangeWeaponButton) {
            _canChangeWeapon = new UiActionMessage(false, LocalizationManager.GetTextForKey(_canNotUseNowKey));
        }
        else {
            _canChangeWeapon = _uiController.SelectedUnit.CanChangeWeapon();
        }

        _changeWeaponButton.interactable = _canChangeWeapon.AbleToClick;
    }

    /// <summary>
    /// Sets all four flags together and refreshes at once, so the buttons reflect the new flags
    /// immediately.
    /// </summary>
    public void SetButtonsUsable(bool reload, bool heal, bool defence, bool changeWeapon) {
        _canUseReloadButton = reload;
        _canUseHealButton = heal;
        _canUseDefendButton = defence;
        _canUseChangeWeaponButton = changeWeapon;
        UpdateUI();
    }

    /// <summary>
    /// Called through the reload button, which UpdateUI enables only while a unit is selected.
    /// </summary>
    public void Reload() {
        _uiController.SelectedUnit.ReloadWeapon();
        HideInfoPanel();
    }

    /// <summary>
    /// Shows or fades the hint that asks the player to click a unit to heal.
    /// </summary>
    public void SetClickToHealInfo(bool condition) {
        if (condition) {
            clickUnitToHealCGF.ShowGroup();
        }
        else {
            clickUnitToHealCGF.HideGroup();
        }
    }

    /// <summary>
    /// Heals nothing directly: it puts the grid into an action-selected state with the unit and its
    /// BandageUseRange, which leaves the choice of target to that grid state.
    /// </summary>
    public void Heal() {
        CharacterUnit selectedUnit = _uiController.SelectedUnit;
        var grid = _uiController.CellGrid;
        grid.CellGridState = new CellGridStateActionSelected(grid, selectedUnit, selectedUnit.BandageUseRange);
    }

    public void Defend() {
        // Marks the selected unit as defending.
        _uiController.SelectedUnit.SetDefending(true);
    }

    public void ChangeWeapon() {
        _uiController.SelectedUnit.ChangeWeapon(true);
        
    }

    /// <summary>
    /// Pending delayed hide, set by HideInfoPanelAfterTime and cleared by the coroutine when it
    /// finishes; the hover methods stop it so it cannot fade a newer message.
    /// </summary>
    private IEnumerator hideInfoPanelAfterTimeCoroutine;

    /// <summary>
    /// Every hover method refreshes first, so the message reflects the current unit and flags, then
    /// cancels any pending fade before showing the panel.
    /// </summary>
    public void HoverChangeWeapon() {
        UpdateUI();
        if (hideInfoPanelAfterTimeCoroutine != null) {
            StopCoroutine(hideInfoPanelAfterTimeCoroutine);
        }

        DisplayActionMessage(_canChangeWeapon, _changeWeaponButton);
    }

    public void HoverReload() {
        UpdateUI();
        if (hideInfoPanelAfterTimeCoroutine != null) {
            StopCoroutine(hideInfoPanelAfterTimeCoroutine);
        }

        DisplayActionMessage(_canReload, _reloadButton);
    }

    public void HoverDefence() {
        UpdateUI();
        if (hideInfoPanelAfterTimeCoroutine != null) {
            StopCoroutine(hideInfoPanelAfterTimeCoroutine);
        }

        DisplayActionMessage(_canDefend, _defenceButton);
    }

    public void HoverHeal() {
        UpdateUI();
        if (hideInfoPanelAfterTimeCoroutine != null) {
            StopCoroutine(hideInfoPanelAfterTimeCoroutine);
        }

        DisplayActionMessage(_canHeal, _healButton);
    }

    /// <summary>
    /// Hotkeys C, R, G and H show the action's message and schedule its fade, then click the button
    /// only if it is interactable, so a blocked action still shows why. N tries to end the turn.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.C)) {
            // When the weapon chooser is already open, C closes it instead of opening it again.
            if (_uiController.ChooseWeaponController.Visible) {
                _uiController.ChooseWeaponController.HidePanel();
            }
            else {
                HoverChangeWeapon();
                HideInfoPanelAfterTime();
                if (_changeWeaponButton.interactable) {
                    // Invoking onClick runs the same listeners as a mouse click on the button.
                    _changeWeaponButton.onClick?.Invoke();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.R)) {
            HoverReload();
            // The hover call has already stopped any earlier fade, so only this newly started fade
            // is pending.
            HideInfoPanelAfterTime();
            if (_reloadButton.interactable) {
                _reloadButton.onClick?.Invoke();
            }
        }

        if (Input.GetKeyDown(KeyCode.G)) {
            HoverDefence();
            HideInfoPanelAfterTime();
            if (_defenceButton.interactable) {
                _defenceButton.onClick?.Invoke();
            }
        }

        if (Input.GetKeyDown(KeyCode.H)) {
            HoverHeal();
            HideInfoPanelAfterTime();
            if (_healButton.interactable) {
                _healButton.onClick?.Invoke();
            }
        }

        if (Input.GetKeyDown(KeyCode.N)) {
            TryToEndTurn();
        }
    }

    /// <summary>
    /// Activates the panel, sets its text and tint, and places it rotated like the button and
    /// pushed along the button's up axis. For example, infoOffset 40 with a local scale of (1,1,1),
    /// whose magnitude is about 1.732, puts the panel about 69.3 units above the button.
    /// </summary>
    private void DisplayActionMessage(UiActionMessage uiActionMessage, Button button) {
        info.SetActive(true);
        infoText.text = uiActionMessage.Message;
        infoImage.color = uiActionMessage.AbleToClick ? infoClickableColor : infoNotClickableColor;

        // Starting from alpha 0 makes every show fade in from invisible, even when the panel was
        // already visible.
        infoCG.alpha = 0;
        infoCGF.ShowGroup();

        info.transform.rotation = button.transform.rotation;
        info.transform.position = ((RectTransform) button.transform).position +
                                  ((RectTransform) button.transform).up *
                                  (infoOffset * _uiController.transform.localScale.magnitude);
    }

    public void HideInfoPanel() {
        infoCGF.HideGroup(false);
    }

    private void HideInfoPanelAfterTime() {
        hideInfoPanelAfterTimeCoroutine = HideInfoPanelAfterTimeCoroutine();
        StartCoroutine(hideInfoPanelAfterTimeCoroutine);
    }

    private IEnumerator HideInfoPanelAfterTimeCoroutine() {
        // Realtime waiting keeps the 1.5 seconds independent of Time.timeScale.
        yield return new WaitForSecondsRealtime(1.5f);
        infoCGF.HideGroup(false);
        // Clearing the handle stops later hovers from stopping a coroutine that has already
        // finished.
        hideInfoPanelAfterTimeCoroutine = null;
    }

    public void TryToEndTurn() {
        // The N hotkey ends the turn only when the end-turn button is both active in the hierarchy
        // and interactable, which are the same limits a click on it has.
        if (_endTurnButton.gameObject.activeInHierarchy && _endTurnButton.interactable) {
            _uiController.CellGrid.EndTurn();
        }
    }
}
