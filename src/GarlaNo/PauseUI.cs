/*
 * Escape toggles a pause overlay that freezes time while it is up. While open, the overlay
 * switches between a main pause menu, settings and an exit dialog. currentCGF tracks which child
 * is shown: each switch hides it and shows the next one in the hide's completion callback. Closing
 * the pause hides all children and clears currentCGF so the next pause opens straight on the main
 * menu.
 */
using UnityEngine;

namespace GarlaNo
{
    public class PauseUI : MonoBehaviour
    {
        #region Private Fields

        [SerializeField] private CanvasGroupFader parentCGF;
        [SerializeField] private string _menuName;
        [SerializeField] private SceneFader _sceneFader;

        [Header("Child canvas groups")]
        [SerializeField] private CanvasGroupFader mainPauseMenuCGF;
        [SerializeField] private CanvasGroupFader settingsCGF;
        [SerializeField] private CanvasGroupFader exitDialogCGF;

        /// <summary>
        /// Null while no child is open, set by each GoTo method and cleared by
        /// TurnOffChildCanvasGroups.
        /// </summary>
        private CanvasGroupFader currentCGF;

        private bool _isPauseUIVisible;
        /// <summary>
        /// Time scale captured at the moment of pausing, given back on resume.
        /// </summary>
        private float _timeScaleBeforePause = 1;
        #endregion

        #region Visibility control methods

        public void SwitchPauseUI(bool condition)
        {
            if (condition)
            {
                _timeScaleBeforePause = Time.timeScale;
                parentCGF.ShowGroup();
            } else
            {
                parentCGF.HideGroup();
            }
            // A time scale of 0 freezes gameplay while paused. Resuming gives back the value from
            // before pausing (0 while a pop-up froze time), unless the pause's 0 was changed
            // meanwhile.
            Time.timeScale = condition ? 0 : (Time.timeScale == 0 ? _timeScaleBeforePause : Time.timeScale);
            _isPauseUIVisible = condition;
        }

        public void GoToMainPauseMenu()
        {
            // Null right after pausing, or already on the main menu: nothing needs hiding first.
            if (currentCGF == null || currentCGF == mainPauseMenuCGF )
            {
                mainPauseMenuCGF.ShowGroup();
            } else
            {
                currentCGF.HideGroup(true, () => mainPauseMenuCGF.ShowGroup());
            }
            
            currentCGF = mainPauseMenuCGF;
        }

        public void GoToSettings()
        {
            // Relies on a child already being current, as after GoToMainPauseMenu has opened the
            // menu.
            currentCGF.HideGroup(true, ()=> settingsCGF.ShowGroup());
            currentCGF = settingsCGF;
        }

        public void GoToExitDialog()
        {
            currentCGF.HideGroup(true, () => exitDialogCGF.ShowGroup());
            currentCGF = exitDialogCGF;
        }
        #endregion
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // SwitchPauseUI updates _isPauseUIVisible, so the check below sees the new state.
                SwitchPauseUI(!_isPauseUIVisible);
                if (_isPauseUIVisible)
                {
                    GoToMainPauseMenu();
                }
                else
                {
                    TurnOffChildCanvasGroups();
                }   
            } 
        }

        private void TurnOffChildCanvasGroups()
        {
            mainPauseMenuCGF?.HideGroup();
            settingsCGF?.HideGroup();
            exitDialogCGF?.HideGroup();
            currentCGF = null;
        }

        //Used to overwrite default animation from CanvasGroupFader
        private void TurnCanvasGroup(CanvasGroup cg, bool condition)
        {
            cg.alpha = condition ? 1 : 0;
            cg.interactable = condition;
            cg.blocksRaycasts = condition;
        }

        public void GoToMainMenuScene()
        {
            // Time runs again in the menu; the pause's time scale would stay on across the load.
            Time.timeScale = 1;
            _sceneFader.FadeOutTo(_menuName);
        }


    }
}
