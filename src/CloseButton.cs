/*
 * Hooks its button to destroy the game object of the assigned parent panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour {
    public Button _closeButton;
    public CanvasGroup _parentPanelToClose;

    void Start() {
        _closeButton.onClick.AddListener(OnCloseButtonClicked);
    }

    public void OnCloseButtonClicked() {
        Destroy(_parentPanelToClose.gameObject);
    }
}
