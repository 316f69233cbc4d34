/*
 * Shows a mission-goals panel built from the level's CellGrid. Start shows only the goal rows
 * whose conditions the grid enables, and later calls recolor each row's mark and rewrite its
 * counter. Refresh and ActivateGoal push grid state into the rows, and any row whose mark changes
 * opens the panel briefly through one shared coroutine, then makes those marks blink. Custom goals
 * are created at runtime, tracked in a list, and marked or removed through the handle
 * AddCustomGoal returns. The openAndCloseCoroutine field also acts as a lock: while the timed
 * open-and-close runs, manual open and close requests are ignored.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using System.Collections.Generic;
using TbsFramework.Grid;
using TbsFramework.Units;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static ShaderExtension.Shader_Extension;

namespace GarlaNo {
    /// <summary>
    /// Awake must run before Start and before any public method, since all of them read grid state
    /// through _cellGrid.
    /// </summary>
    public class WinConditionsPanelController : MonoBehaviour {

        // ***** SerializeFields ***** //

        [SerializeField] private UIController uiController = default;
        [SerializeField] private Animator winConditionsAnimator = default;
        [SerializeField] private Transform _grid = default;

        [SerializeField] private AudioSource _audioSource = default;
        [SerializeField] private AudioClip _openPanelSound = default;
        [SerializeField] private AudioClip _closePanelSound = default;
        /// <summary>
        /// Seconds that must pass between two manual open sounds, or between two manual close
        /// sounds; the timed coroutine's sounds do not check it.
        /// </summary>
        [SerializeField] private float _minDelayBetweenSameSounds = default;

        [Header("Mission goals")]
        [SerializeField] private GameObject _missionGoalPrefab = default;
        /// <summary>
        /// Fixed rows for the base win conditions; each needs a Mark image and a TextValue, and its
        /// Mark needs a CanvasGroupFader for blinking.
        /// </summary>
        [SerializeField] private MissionGoal _killAllEnemiesGoal = default;
        [SerializeField] private MissionGoal _destroyAllSpawnersGoal = default;
        [SerializeField] private MissionGoal _collectLootGoal = default;
        [SerializeField] private MissionGoal _reachEndPointGoal = default;
        [SerializeField] private MissionGoal _defendBuildingsGoal = default;
        [SerializeField] private MissionGoal _surviveWavesGoal = default;

        [Header("Mission Goals +1 Star")]
        [SerializeField] private GameObject _plusOneStar_header = default;
        [SerializeField] private MissionGoal _plusOneStar_surviveMoreUnits = default;
        [SerializeField] private MissionGoal _plusOneStar_collectLoot = default;
        [SerializeField] private MissionGoal _plusOneStar_defendAllBuildings = default;

        [Header("Mission Goals +2 Star")]
        [SerializeField] private GameObject _plusTwoStars_header = default;
        [SerializeField] private MissionGoal _plusTwoStars_surviveMoreUnits = default;
        [SerializeField] private MissionGoal _plusTwoStars_collectLoot = default;
        [SerializeField] private MissionGoal _plusTwoStars_defendAllBuildings = default;

        [Header("Colors")]
        [SerializeField] private Color markedColor = Color.green;
        [SerializeField] private Color unmarkedColor = Color.red;

        [Header("Time and speed")]
        [SerializeField] private float holdTime = 2f;
        [SerializeField] private float speedOfBlinkingMultipler = 1f;

        // ***** Fields ***** //

        private IEnumerator openAndCloseCoroutine;

        private CellGrid _cellGrid;

        /// <summary>
        /// Custom goals in creation order; entries leave the list only through RemoveCustomGoal.
        /// </summary>
        private List<MissionGoal> _customMissionGoals = new List<MissionGoal>();

        /// <summary>
        /// Both start at 0, so a manual sound plays only once Time.time exceeds
        /// _minDelayBetweenSameSounds.
        /// </summary>
        private float lastOpenedTime = 0f;
        private float lastClosedTime = 0f;


        /// <summary>
        /// Caches the grid from uiController, which must already expose it when this object wakes.
        /// </summary>
        private void Awake() {
            _cellGrid = uiController.CellGrid;
        }

        /// <summary>
        /// Sets the initial visibility of every fixed row; counts such as CollectLoots use zero to
        /// mean that goal is off.
        /// </summary>
        private void Start() {
            // Mission goals
            _killAllEnemiesGoal.gameObject.SetActive(_cellGrid.KillAllEnemiesCondition);
            _destroyAllSpawnersGoal.gameObject.SetActive(_cellGrid.DestroyAllSpawnersCondition);
            _collectLootGoal.gameObject.SetActive(_cellGrid.CollectLoots != 0);
            _reachEndPointGoal.gameObject.SetActive(_cellGrid.ReachEndPointCondition);
            _defendBuildingsGoal.gameObject.SetActive(_cellGrid.DefendBuildingsCondition);
            _surviveWavesGoal.gameObject.SetActive(_cellGrid.ClearWavesCondition);

            // +1 Star
            _plusOneStar_header.gameObject.SetActive(_cellGrid.ArePlusOneStarGoalsActive);
            // Exactly one of these two children is active: the first when BaseStarsCount is 1, the
            // second for any other count.
            _plusOneStar_header.transform.GetChild(1).GetChild(0).gameObject.SetActive(_cellGrid.BaseStarsCount == 1);
            _plusOneStar_header.transform.GetChild(1).GetChild(1).gameObject.SetActive(!(_cellGrid.BaseStarsCount == 1));
            _plusOneStar_surviveMoreUnits.gameObject.SetActive(_cellGrid.PlusOneStar_SurviveMoreUnits != 0);
            _plusOneStar_collectLoot.gameObject.SetActive(_cellGrid.PlusOneStar_CollectMoreLoots != 0);
            _plusOneStar_defendAllBuildings.gameObject.SetActive(_cellGrid.PlusOneStar_DefendAllBuildingsCondition);

            // +2 Star
            _plusTwoStars_header.gameObject.SetActive(_cellGrid.ArePlusTwoStarsGoalsActive);
            _plusTwoStars_surviveMoreUnits.gameObject.SetActive(_cellGrid.PlusTwoStars_SurviveMoreUnits != 0);
            _plusTwoStars_collectLoot.gameObject.SetActive(_cellGrid.PlusTwoStars_CollectMoreLoots != 0);
            _plusTwoStars_defendAllBuildings.gameObject.SetActive(_cellGrid.PlusTwoStars_DefendAllBuildingsCondition);
        }



        // ***** UI elements show/hide methods ***** //

        public void Refresh() {
            // GetImagesToUpdate recolors marks and rewrites counters as a side effect, even when
            // it returns an empty array.
            var imagesToUpdate = GetImagesToUpdate();
            // Nothing opens or blinks unless at least one mark changed color; OpenAndClosePanel
            // gets no images here, so the changed marks blink through the next line.
            if (imagesToUpdate.Length > 0) {
                OpenAndClosePanel();
                AnimateChangedConditions(imagesToUpdate);
            }
        }

        /// <summary>
        /// Returns the new row so the caller can later pass it to MarkCustomGoalAsCompleted or
        /// RemoveCustomGoal.
        /// </summary>
        public MissionGoal AddCustomGoal(string labelKey, bool showPanel) {
            var missionGoal = Instantiate(_missionGoalPrefab, _grid).GetComponent<MissionGoal>();
            // Being the first sibling places the new row before every existing row under _grid, so
            // the latest custom goal is listed first.
            missionGoal.transform.SetAsFirstSibling();
            missionGoal.Label.text = LocalizationManager.GetTextForKey(labelKey);
            // The label text and the LocalizedText key both come from the same key.
            missionGoal.GetComponentInChildren<LocalizedText>().SetLocalizationKey(labelKey);
            _customMissionGoals.Add(missionGoal);
            // With showPanel set, the new mark blinks while the panel opens; its color stays
            // whatever the prefab gives it.
            if (showPanel) OpenAndClosePanel(missionGoal.Mark);
            return missionGoal;
        }

        /// <summary>
        /// Sets the color directly instead of going through CheckMark, so the panel opens and
        /// blinks even if the goal was already marked.
        /// </summary>
        public void MarkCustomGoalAsCompleted(MissionGoal missionGoal) {
            missionGoal.Mark.color = markedColor;
            OpenAndClosePanel(missionGoal.Mark);
        }

        public void RemoveCustomGoal(MissionGoal missionGoal) {
            _customMissionGoals.Remove(missionGoal);
            Destroy(missionGoal.gameObject);
        }

        /// <summary>
        /// Shows one fixed row at runtime, resets its mark to unmarked, fills its counter from the
        /// grid, then opens the panel with that mark blinking. Example: activating CollectLoot with
        /// LootsLeft at 3 shows "3" beside a mark in unmarkedColor, which is red by default.
        /// </summary>
        public void ActivateGoal(WinConditions winCondition) {
            switch (winCondition) {
                case WinConditions.KillAllEnemies:
                    _killAllEnemiesGoal.gameObject.SetActive(true);
                    _killAllEnemiesGoal.Mark.color = unmarkedColor;
                    _killAllEnemiesGoal.TextValue.text = _cellGrid.EnemiesLeft.ToString();
                    OpenAndClosePanel(_killAllEnemiesGoal.Mark);
                    break;
                case WinConditions.DestroyAllSpawners:
                    _destroyAllSpawnersGoal.gameObject.SetActive(true);
                    _destroyAllSpawnersGoal.Mark.color = unmarkedColor;
                    _destroyAllSpawnersGoal.TextValue.text = _cellGrid.SpawnersLeft.ToString();
                    OpenAndClosePanel(_destroyAllSpawnersGoal.Mark);
                    break;
                case WinConditions.CollectLoot:
                    _collectLootGoal.gameObject.SetActive(true);
                    _collectLootGoal.Mark.color = unmarkedColor;
                    _collectLootGoal.TextValue.text = _cellGrid.LootsLeft.ToString();
                    OpenAndClosePanel(_collectLootGoal.Mark);
                    break;
                case WinConditions.ReachEndPoint:
                    _reachEndPointGoal.gameObject.SetActive(true);
                    _reachEndPointGoal.Mark.color = unmarkedColor;
                    // The end-point goal has no counter, so its value text is cleared.
                    _reachEndPointGoal.TextValue.text = string.Empty;
                    OpenAndClosePanel(_reachEndPointGoal.Mark);
                    break;
                case WinConditions.DefendBuildings:
                    _defendBuildingsGoal.gameObject.SetActive(true);
                    _defendBuildingsGoal.Mark.color = unmarkedColor;
                    _defendBuildingsGoal.TextValue.text = _cellGrid.BuildingsLeft.ToString();
                    OpenAndClosePanel(_defendBuildingsGoal.Mark);
                    break;
                case WinConditions.SurviveWaves:
                    _surviveWavesGoal.gameObject.SetActive(true);
                    _surviveWavesGoal.Mark.color = unmarkedColor;
                    _surviveWavesGoal.TextValue.text = _cellGrid.WavesLeft.ToString();
                    OpenAndClosePanel(_surviveWavesGoal.Mark);
                    break;
                // Any other enum value only logs an error, and no row is shown.
                default:
                    Debug.LogError("Missing win condition handler in activating win condition!");
                    break;
            }
        }

        /// <summary>
        /// Manual open; it does nothing while the timed coroutine runs, so it cannot cut a timed
        /// hold short.
        /// </summary>
        public void OpenGoalsPanel() {
            if(openAndCloseCoroutine == null) {
                winConditionsAnimator.SetBool("Open", true);

                // Throttles on scaled Time.time. Example: with a 0.5 s delay, an open at 10.0
                // plays the sound, one at 10.3 stays silent, and one at 10.6 plays again.
                if (lastOpenedTime + _minDelayBetweenSameSounds < Time.time) {
                    _audioSource.PlayOneShot(_openPanelSound);
                    lastOpenedTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Mirrors OpenGoalsPanel with its own timestamp, so a recent open sound does not silence a
        /// close sound.
        /// </summary>
        public void CloseGoalsPanel() {
            if(openAndCloseCoroutine == null) {
                winConditionsAnimator.SetBool("Open", false);

                if (lastClosedTime + _minDelayBetweenSameSounds < Time.time) {
                    _audioSource.PlayOneShot(_closePanelSound);
                    lastClosedTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Restarts the timed open-and-close and blinks the given marks; a call made while a run is
        /// active extends the hold instead of stacking runs.
        /// </summary>
        public void OpenAndClosePanel(params Image[] images) {
            if (openAndCloseCoroutine != null) StopCoroutine(openAndCloseCoroutine);
            // The argument is read before reassignment, so it is true when a previous run was just
            // stopped; the panel is already open and is not reopened. Example: with holdTime 2,
            // calls at t=0 and t=0.5 play one open sound and close the panel at t=2.5.
            openAndCloseCoroutine = OpenAndClosePanelCoroutine(openAndCloseCoroutine != null);
            StartCoroutine(openAndCloseCoroutine);

            AnimateChangedConditions(images);
        }



        // ***** Other methods ***** //

        private Image[] GetImagesToUpdate() {
            var updatedImagesList = new List<Image>();
            var colorToCheck = markedColor;

            // Every active condition follows the same steps: pick the target color from the grid's
            // completion flag, rewrite the counter, and record the mark if its color changes.
            if (_cellGrid.KillAllEnemiesCondition) {
                colorToCheck = _cellGrid.AreEnemiesKilled ? markedColor : unmarkedColor;
                _killAllEnemiesGoal.TextValue.text = _cellGrid.EnemiesLeft.ToString();
                CheckMark(_killAllEnemiesGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            if ((_cellGrid.DestroyAllSpawnersCondition)) {
                colorToCheck = _cellGrid.AreSpawnersDestroyed ? markedColor : unmarkedColor;
                _destroyAllSpawnersGoal.TextValue.text = _cellGrid.SpawnersLeft.ToString();
                CheckMark(_destroyAllSpawnersGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.CollectLoots != 0) {
                colorToCheck = _cellGrid.AreLootsCollected ? markedColor : unmarkedColor;
                _collectLootGoal.TextValue.text = _cellGrid.LootsLeft.ToString();
                CheckMark(_collectLootGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.ReachEndPointCondition) {
                colorToCheck = _cellGrid.IsEndPointReached ? markedColor : unmarkedColor;
                _reachEndPointGoal.TextValue.text = string.Empty;
                CheckMark(_reachEndPointGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            if ((_cellGrid.DefendBuildingsCondition)) {
                colorToCheck = _cellGrid.AreBuildingsSaved ? markedColor : unmarkedColor;
                _defendBuildingsGoal.TextValue.text = string.Format($"{_cellGrid.BuildingsLeft}");
                CheckMark(_defendBuildingsGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.ClearWavesCondition) {
                colorToCheck = _cellGrid.AreWavesCleared ? markedColor : unmarkedColor;
                _surviveWavesGoal.TextValue.text = string.Format($"{_cellGrid.WavesLeft}");
                CheckMark(_surviveWavesGoal.Mark, colorToCheck, ref updatedImagesList);
            }

            // The extra-star rows follow the same steps; survive rows show their SurviveMoreUnits
            // value, and loot rows show their LootsLeft value.
            if (_cellGrid.PlusOneStar_SurviveMoreUnits != 0) {
                colorToCheck = _cellGrid.PlusOneStar_AreMoreUnitsAlive ? markedColor : unmarkedColor;
                _plusOneStar_surviveMoreUnits.TextValue.text = string.Format($"{_cellGrid.PlusOneStar_SurviveMoreUnits}");
                CheckMark(_plusOneStar_surviveMoreUnits.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.PlusOneStar_CollectMoreLoots != 0) {
                colorToCheck = _cellGrid.PlusOneStar_AreMoreLootsCollected ? markedColor : unmarkedColor;
                _plusOneStar_collectLoot.TextValue.text = string.Format($"{_cellGrid.PlusOneStar_LootsLeft}");
                CheckMark(_plusOneStar_collectLoot.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.PlusOneStar_DefendAllBuildingsCondition) {
                colorToCheck = _cellGrid.PlusOneStar_AreAllBuildingsDefended ? markedColor : unmarkedColor;
                _plusOneStar_defendAllBuildings.TextValue.text = string.Empty;
                CheckMark(_plusOneStar_defendAllBuildings.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.PlusTwoStars_SurviveMoreUnits != 0) {
                colorToCheck = _cellGrid.PlusTwoStars_AreMoreUnitsAlive ? markedColor : unmarkedColor;
                _plusTwoStars_surviveMoreUnits.TextValue.text = string.Format($"{_cellGrid.PlusTwoStars_SurviveMoreUnits}");
                CheckMark(_plusTwoStars_surviveMoreUnits.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.PlusTwoStars_CollectMoreLoots != 0) {
                colorToCheck = _cellGrid.PlusTwoStars_AreMoreLootsCollected ? markedColor : unmarkedColor;
                _plusTwoStars_collectLoot.TextValue.text = string.Format($"{_cellGrid.PlusTwoStars_LootsLeft}");
                CheckMark(_plusTwoStars_collectLoot.Mark, colorToCheck, ref updatedImagesList);
            }

            if (_cellGrid.PlusTwoStars_DefendAllBuildingsCondition) {
                colorToCheck = _cellGrid.PlusTwoStars_AreAllBuildingsDefended ? markedColor : unmarkedColor;
                _plusTwoStars_defendAllBuildings.TextValue.text = string.Empty;
                CheckMark(_plusTwoStars_defendAllBuildings.Mark, colorToCheck, ref updatedImagesList);
            }

            return updatedImagesList.ToArray();
        }

        /// <summary>
        /// Recolors the mark and adds it to the list only when its color differs from the target;
        /// unchanged marks are left out, which keeps Refresh quiet when nothing changed.
        /// </summary>
        private void CheckMark(Image mark, Color color, ref List<Image> imagesToUpdate) {
            if (mark.color != color) {
                imagesToUpdate.Add(mark);
                mark.color = color;
            }
        }

        /// <summary>
        /// Waits with WaitForSecondsRealtime, so the hold lasts holdTime even when Time.timeScale
        /// is 0.
        /// </summary>
        private IEnumerator OpenAndClosePanelCoroutine(bool skipOpening = false) {
            if (!skipOpening) {
                winConditionsAnimator.SetBool("Open", true);
                _audioSource.PlayOneShot(_openPanelSound);
            }
            yield return new WaitForSecondsRealtime(holdTime);
            winConditionsAnimator.SetBool("Open", false);
            _audioSource.PlayOneShot(_closePanelSound);

            // Clearing the field releases the lock on manual open and close; a run stopped by
            // StopCoroutine never reaches this line, but its replacement already holds the field.
            openAndCloseCoroutine = null;
        }

        /// <summary>
        /// Skips images whose objects are inactive in the hierarchy, such as rows hidden in Start;
        /// every other image must carry a CanvasGroupFader.
        /// </summary>
        private void AnimateChangedConditions(Image[] images) {
            foreach(var image in images) {
                if(image.gameObject.activeInHierarchy)
                    image.GetComponent<CanvasGroupFader>().PingPongAlpha(holdTime, speedOfBlinkingMultipler);
            }
        }
    }
}
