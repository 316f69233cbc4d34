/*
 * Fills the panel and shows it, then leaves through the scene's SceneFader, either to the menu
 * scene or back into the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The panel at the end of a mission: won or lost, and the stars earned (none for a loss).
/// </summary>
public class GameEndPanelController : MonoBehaviour
{
    [SerializeField] private CanvasGroupFader _panel;
    [SerializeField] private GameObject _wonTitle;
    [SerializeField] private GameObject _lostTitle;
    [SerializeField] private Image[] _stars = new Image[0];
    [SerializeField] private Sprite _earnedStar;
    [SerializeField] private Sprite _missingStar;
    [SerializeField] private SceneFader _sceneFader;
    [SerializeField] private string _menuSceneName;

    public void ShowGameEndPanel(int stars)
    {
        FlyCamera.DoHideUI();
        // Any positive count counts as won and exactly zero as lost, so both titles are set on
        // every call.
        _wonTitle.SetActive(stars > 0);
        _lostTitle.SetActive(stars == 0);
        for (int i = 0; i < _stars.Length; i++)
        {
            // With three images and stars 2, images 0 and 1 get the earned sprite and image 2 the
            // missing one.
            _stars[i].sprite = i < stars ? _earnedStar : _missingStar;
        }
        _panel.ShowGroup();
    }

    public void GoToMainMenu()
    {
        _sceneFader.FadeOutTo(_menuSceneName);
    }

    public void PlayAgain()
    {
        // Reloads the current scene by its name, which starts the same mission over.
        _sceneFader.FadeOutTo(SceneManager.GetActiveScene().name);
    }
}
