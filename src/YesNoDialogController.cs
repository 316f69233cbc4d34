/*
 * Base for two-button dialogs. init stores the unit and navigator and upper-cases the title and
 * text. Yes does nothing unless a subclass overrides it, while No leaves interface mode and
 * destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using rpg.model;

public class YesNoDialogController : DialogController
{
    [SerializeField]
    protected Button _yesButton;
    [SerializeField]
    protected Button _noButton;

    protected UnitView _unit;



    public void Start()
    {
        base.Start();

        _yesButton.onClick.AddListener(YesButtonClicked);
        _noButton.onClick.AddListener(NoButtonClicked);
    }

    /// <summary>
    /// Subclasses such as StoryDialog read _unit directly, so it must be set before their handlers
    /// run.
    /// </summary>
    public UnitView Unit { get => _unit; set => _unit = value; }

    public virtual void init(UnitView unit, string title, string infoText, WorldNavigator worldNavigator)
    {
        _worldNavigator = worldNavigator;

        _unit = unit;

        _title.text = title.ToUpper();
        _infoText.text = infoText.ToUpper();
    }

    public virtual void YesButtonClicked()
    {
    }

    public virtual void NoButtonClicked()
    {
        _worldNavigator.IsInterfaceMode = false;
        MonoBehaviour.Destroy(this.gameObject);
    }
}
