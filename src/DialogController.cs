/*
 * Base dialog with a title, info text and an optional close button. Starting it enters interface
 * mode, and closing it leaves interface mode and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour {
    [SerializeField] protected Text _title;

    [SerializeField] protected Text _infoText;

    [SerializeField] protected Button _close;

    protected WorldNavigator _worldNavigator;

    public Text Title {
        get { return _title; }
        set { _title = value; }
    }

    public Text InfoText {
        get { return _infoText; }
        set { _infoText = value; }
    }


    /// <summary>
    /// Start is not virtual, so subclasses that declare their own Start must call base.Start to get
    /// the navigator, interface mode and close wiring.
    /// </summary>
    public void Start() {
        _worldNavigator = WorldNavigator.instance;
        _worldNavigator.IsInterfaceMode = true;

        // The close button is optional; without one, closing is up to the dialog's other buttons.
        if (_close != null) {
            _close.onClick.AddListener(OnCloseButtonClicked);
        }
    }


    /// <summary>
    /// Virtual, so subclasses can add to the closing behaviour.
    /// </summary>
    public virtual void OnCloseButtonClicked() {
        _worldNavigator.IsInterfaceMode = false;
        Destroy(gameObject);
    }
}
