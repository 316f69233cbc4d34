/*
 * Runs a scripted tutorial mission on top of the turn-based grid framework. It listens to the cell
 * grid's state changes and swaps the framework's unit-selected, waiting-for-input and
 * action-selected states for tutorial versions built with this component. It also counts player
 * turns, and on the AI turns after turns 2 and 3 it forces a zombie's accuracy to 999 or 0. Each
 * selection of the first or second unit advances a chain of one-shot flags: a step shows a
 * localized popup, replaces the current custom goal and marks the next cell, unit or zombie with
 * an arrow. The two chains test each other's flags, so they interleave. Coroutines poll camera,
 * unit and grid state for the steps no selection triggers, and once the civilian is freed a final
 * cinematic reveals the last zombies and hands the mission back to normal play.
 */
using UnityEngine;
using TbsFramework.Cells;
using System.Collections;
using TbsFramework.Grid;
using System.Collections.Generic;
using System;
using TbsFramework.Units;
using TbsFramework.Grid.GridStates;
using TbsFramework.Units.UnitStates;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.Rendering.Universal;
using GarlaNo;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Stays true until the final scripted step of the first unit's chain unlocks every
    /// bottom-panel button and the end turn button. Nothing in this component sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool IsInTutorialMode = true;

    [SerializeField]
    private CellGrid _cellGrid;
    [SerializeField]
    private EndTurnButtonHighlight _endTurnButtonHighlight;
    [SerializeField]
    private GameObject _tutorialArrow;
    [SerializeField]
    private BottomPanelController _bottomPanelController;

    [Header("First unit")]
    [SerializeField]
    private Unit _1stUnit;
    [SerializeField]
    private Cell _1stUnit_1stCell;
    [SerializeField]
    private Cell _1stUnit_2ndCell;
    [SerializeField]
    private Cell _1stUnit_3rdCell;
    [SerializeField]
    private Cell _1stUnit_4thCell;
    /// <summary>
    /// One-shot progress flags for the first unit. OnUnitSelected tests them in a fixed order and
    /// sets at most one per call, so each selection moves the script forward by no more than one
    /// step.
    /// </summary>
    private bool _1stUnit_Highlight_Shown = false;
    private bool _1stUnit_1stCell_Achieved = false;
    private bool _1stUnit_2ndCell_Achieved = false;
    private bool _1stUnit_3rdCell_Achieved = false;
    private bool _1stUnit_4thCell_Achieved = false;
    private bool _1stUnit_1stZombie_Attacked = false;
    private bool _1stUnit_2ndZombie_Attacked = false;
    private bool _1stUnit_Defence_Set = false;
    private bool _1stUnit_Healed = false;

    [Header("Second unit")]
    [SerializeField]
    private Unit _2ndUnit;
    [SerializeField]
    private Cell _2ndUnit_1stCell;
    [SerializeField]
    private Cell _2ndUnit_2ndCell;
    [SerializeField]
    private Cell _2ndUnit_3rdCell;
    [SerializeField]
    private Cell _2ndUnit_4thCell;
    /// <summary>
    /// Flags of the second unit. Both selection chains also read the other unit's flags, so these
    /// gate steps of the first unit as well.
    /// </summary>
    private bool _2ndUnit_1stCell_Achieved = false;
    private bool _2ndUnit_2ndCell_Achieved = false;
    private bool _2ndUnit_3rdCell_Achieved = false;
    private bool _2ndUnit_4thCell_Achieved = false;
    private bool _2ndUnit_1stZombie_Attacked = false;
    private bool _2ndUnit_2ndZombie_Attacked = false;
    private bool _2ndUnit_4thZombie_Attacked = false;
    private bool _2ndUnit_WeaponChanged = false;

    /// <summary>
    /// Player turn counter, starting at 1. It goes up when input is awaited again after a turn
    /// change. During an AI turn it still holds the number of the player turn that just ended,
    /// which is what the AI-turn branch of OnCellGridStateChanged relies on.
    /// </summary>
    private int _turn = 1;
    /// <summary>
    /// These flags are set when the step that asks the player to end that turn is reached, not when
    /// the turn actually ends.
    /// </summary>
    private bool _1stTurnEnded = false;
    private bool _2ndTurnEnded = false;
    private bool _4thTurnEnded = false;

    /// <summary>
    /// Arrow instance above the marked cell. It is parented to that cell and destroyed by
    /// UnMarkCellAsObjective.
    /// </summary>
    private GameObject _spawnedArrow;
    /// <summary>
    /// Set when the grid reports the turn-changing state and cleared on the next report of the
    /// tutorial input state. This pairing makes _turn advance once per turn change, however many
    /// input reports follow.
    /// </summary>
    private bool _turnChanging;

    [Header("Third unit")]
    [SerializeField]
    private Unit _3rdUnit;

    [Header("Zombies")]
    [SerializeField]
    private Unit _1stZombie;
    [SerializeField]
    private Unit _2ndZombie;
    [SerializeField]
    private Unit _3rdZombie;
    [SerializeField]
    private Unit _4thZombie;
    [SerializeField]
    private Unit[] _finalZombies;
    private bool _1stZombie_Highlight_Shown = false;
    /// <summary>
    /// Cell currently marked as an objective. It is null when nothing is marked, which turns
    /// UnMarkCellAsObjective into a no-op.
    /// </summary>
    private Cell _currentCell;
    /// <summary>
    /// Weapon whose accuracy ChangeWeaponAccuracy forced, and the value it had before. The AI-turn
    /// branch of OnCellGridStateChanged reuses _savedWeaponAccuracy for a zombie weapon. A player
    /// step therefore must not force accuracy between that AI turn and the next input state.
    /// </summary>
    private GarlaNo.Weapon _savedWeapon;
    private float _savedWeaponAccuracy;
    /// <summary>
    /// Makes sure KillAllEnemiesCondition is switched on only once.
    /// </summary>
    private bool _killAllEnemiesConditionChanged = false;

    [Header("UI")]
    [SerializeField]
    private GameObject _bottomPanelButtons;
    [SerializeField]
    private UIController _uiController;

    [Header("Other")]
    [SerializeField]
    private Cell[] _finalCellsBlockingWay;
    [SerializeField]
    private Cell[] _finalCellsFogOfWar;
    [SerializeField]
    private Transform _cinematicPos1;
    [SerializeField]
    private Transform _cinematicPos2;
    [SerializeField]
    private Transform _cinematicRotateToPoint;
    [SerializeField]
    private AudioSource _cinematicZombiesSound1;
    [SerializeField]
    private AudioSource _cinematicZombiesSound2;
    [SerializeField]
    private AudioSource _cinematicZombiesSound3;
    /// <summary>
    /// Set when the final cinematic ends. Only after that can a turn change switch on
    /// KillAllEnemiesCondition.
    /// </summary>
    private bool _cinematicPlayed = false;
    /// <summary>
    /// Gates for the hover popups. The first unit's gate opens in WaitForCameraMove, the first
    /// zombie's when the first unit reaches its first attack step.
    /// </summary>
    private bool _canHighlightFirstUnit = false;
    private bool _canHighlightFirstZombie = false;
    /// <summary>
    /// Goal currently listed in the win conditions panel. Steps remove it and add the next one,
    /// often inside a popup's second callback, so the field is replaced whenever that callback
    /// runs.
    /// </summary>
    private MissionGoal _currentGoal;
    /// <summary>
    /// Weapon the second unit held when the weapon-change step was shown. A later selection while
    /// it still holds this weapon does not advance.
    /// </summary>
    private GarlaNo.Weapon _2ndUnitWeapon;

    [Header("Sprites for images in pop ups")]
    [SerializeField]
    private Sprite _spriteCameraMovement;
    [SerializeField]
    private Sprite _spriteCameraRotating;
    [SerializeField]
    private Sprite _spriteCameraZooming;
    [SerializeField]
    private Sprite _spriteSelectUnit;
    [SerializeField]
    private Sprite _spriteUnitStats;
    [SerializeField]
    private Sprite _spriteUnitPanel;
    [SerializeField]
    private Sprite _spriteUnitPanelLoots;
    [SerializeField]
    private Sprite _spriteUnitPanelBandages;
    [SerializeField]
    private Sprite _spriteZombieStats;
    [SerializeField]
    private Sprite _spriteTeamPanel;
    [SerializeField]
    private Sprite _spriteFlanking;
    [SerializeField]
    private Sprite _spriteFlankingShields;
    [SerializeField]
    private Sprite _spriteBiggerMove;
    [SerializeField]
    private Sprite _spriteEndTurn;
    [SerializeField]
    private Sprite _spriteWeaponPanel;
    [SerializeField]
    private Sprite _spriteZombieStatsAttack;
    [SerializeField]
    private Sprite _spriteBottomPanelChangeWeapon;
    [SerializeField]
    private Sprite _spriteChangeWeapon;
    [SerializeField]
    private Sprite _spriteBottomPanelDefence;
    [SerializeField]
    private Sprite _spriteDefenceMark;
    [SerializeField]
    private Sprite _spriteBottomPanelHeal;
    [SerializeField]
    private Sprite _spriteHeal;
    [SerializeField]
    private Sprite _saveCivilian;

    /// <summary>
    /// Targets of the current step. They are cleared at the start of every OnUnitSelected call and
    /// set by the Mark methods. CellToGo stays null when the marked cell belongs to a unit.
    /// </summary>
    [HideInInspector]
    public Unit UnitToSelect;
    [HideInInspector]
    public Unit UnitToAttack;
    [HideInInspector]
    public Cell CellToGo;

    /// <summary>
    /// Shows a one-time stats popup when the first unit or the first zombie is hovered, each only
    /// after its gate flag is set. Until the first unit's popup has been shown, OnUnitSelected
    /// ignores that unit, so this hover is what opens its selection chain.
    /// </summary>
    public void OnUnitHighlighted(Unit unit)
    {
        if (unit == _1stUnit && !_1stUnit_Highlight_Shown && _canHighlightFirstUnit)
        {
            _1stUnit_Highlight_Shown = true;

            // ShowNewPopUp gets a builder that adds the title, text, subtitle and image blocks in
            // order, plus a second callback. Here the callback marks the first unit as the one to
            // select.
            _uiController.PopUpController.ShowNewPopUp(() =>
            {
                _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats"));
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_WhenMouseIsOver"));
                _uiController.PopUpController.AddImageBlock(_spriteUnitStats, 1);
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_OnTop"));

                _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_Life"));
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_RedBar"));
                _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_Actions"));
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsStats_BlueBar"));
            },
            delegate
            {
                MarkUnitAsToSelect(_1stUnit);
            });

            return;
        }

        // No second callback here. The attack goal for this zombie is already set by the first
        // attack step in OnUnitSelected.
        if (unit == _1stZombie && !_1stZombie_Highlight_Shown && _canHighlightFirstZombie)
        {
            _1stZombie_Highlight_Shown = true;

            _uiController.PopUpController.ShowNewPopUp(() =>
            {
                _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_AimingAtZombie"));
                _uiController.PopUpController.AddImageBlock(_spriteZombieStatsAttack, 1);
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_AimingAtZombie_IfYouHaveSelected"));
                _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_AimingAtZombie_LifeIsRepresented"));
            },
            null);
        }
    }

    /// <summary>
    /// Advances the tutorial by at most one step per call. The targets are cleared first. Then the
    /// first unset flag, in a fixed order, picks the step for the selected unit, and every branch
    /// returns at once. Selecting another unit, or a unit whose chain has no open step left, only
    /// clears the targets.
    /// </summary>
    public void OnUnitSelected(Unit unit)
    {
        UnitToSelect = null;
        UnitToAttack = null;
        CellToGo = null;
        if (unit == _1stUnit)
        {
            // The first unit cannot start its chain before its hover popup has run. The targets
            // are cleared anyway.
            if (!_1stUnit_Highlight_Shown)
            {
                return;
            }
            if (!_1stUnit_1stCell_Achieved)
            {
                _1stUnit_1stCell_Achieved = true;

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel_AfterSelecting"));
                    _uiController.PopUpController.AddImageBlock(_spriteUnitPanel, 1);
                    _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel_Bandages"));
                    _uiController.PopUpController.AddImageBlock(_spriteUnitPanelBandages, 0.25f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel_HopeYouNever"));
                    _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel_Loots"));
                    _uiController.PopUpController.AddImageBlock(_spriteUnitPanelLoots, 0.25f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_UnitsPanel_YouCanCollect"));
                },
                delegate
                {
                    // The goal swap runs in the popup's second callback, so the previous goal
                    // stays listed until it runs.
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);
                });

                MarkCellAsObjective(_1stUnit_1stCell);

                return;
            }
            if (!_1stUnit_2ndCell_Achieved)
            {
                _1stUnit_2ndCell_Achieved = true;

                MarkCellAsObjective(_1stUnit_2ndCell);

                return;
            }
            // Sets no flag. Each selection of the first unit repeats the camera move and the
            // zombie reveal until the second unit is selected, which sets
            // _2ndUnit_1stCell_Achieved. The UI hidden here is shown again by ShowTeamPanelPopUp.
            if (!_2ndUnit_1stCell_Achieved)
            {
                FlyCamera.DoHideUI();
                FlyCamera.Instance.MoveTo(_2ndZombie.transform.position, false, () =>
                {
                    StartCoroutine(ShowZombies());
                }, 0.5f);

                return;
            }
            if (!_1stUnit_3rdCell_Achieved)
            {
                _1stUnit_3rdCell_Achieved = true;

                MarkCellAsObjective(_1stUnit_3rdCell);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);

                // Polls until the first zombie can be targeted, then explains flanking.
                StartCoroutine(WaitForEnemyMarkedInRange());

                return;
            }
            if (!_1stUnit_1stZombie_Attacked)
            {
                _1stUnit_1stZombie_Attacked = true;
                // Forces the first unit's current weapon to 999 for the scripted attack on the
                // first zombie. The next step of this chain restores it.
                ChangeWeaponAccuracy(true, _1stUnit);

                // The weapon panel, locked since Start, can be enabled from this step on.
                _uiController.SetWeaponPanelCanEnable(true);

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_Weapon"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Weapon_InTheRight"));
                    _uiController.PopUpController.AddImageBlock(_spriteWeaponPanel, 1f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Weapon_ItShows"));
                },
                delegate
                { 
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_AttackHighlightedZombie", false);
                });

                // From here, hovering the first zombie shows its aiming popup once.
                _canHighlightFirstZombie = true;
                MarkUnitAsToAttack(_1stZombie);

                return;
            }
            // Like the reveal step, this sets no flag. It restores the accuracy forced for the
            // first-zombie attack and hands control to the second unit, whose own chain sets
            // _2ndUnit_2ndCell_Achieved.
            if (!_2ndUnit_2ndCell_Achieved)
            {
                RevertWeaponAccuracy();

                FlyCamera.Instance.MoveTo(_2ndUnit.transform.position, false, () =>
                {
                    MarkUnitAsToSelect(_2ndUnit);
                }, 1.0f);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);

                return;
            }
            if (!_1stUnit_2ndZombie_Attacked)
            {
                _1stUnit_2ndZombie_Attacked = true;
                // Accuracy 0 for the scripted attack on the second zombie, the opposite of the 999
                // used for every other scripted attack.
                ChangeWeaponAccuracy(false, _1stUnit);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_AttackHighlightedZombie", false);
                MarkUnitAsToAttack(_2ndZombie);
                return;
            }
            if (!_1stUnit_Defence_Set)
            {
                // Restores the 0 accuracy from the step before.
                RevertWeaponAccuracy();

                _1stUnit_Defence_Set = true;

                UnMarkCellAsObjective();

                // Leaves only the third bottom-panel button usable, the one shown in the defence
                // popup. WaitForDefenceSet locks all buttons again once DefenceFactor changes.
                _bottomPanelController.SetButtonsUsable(false, false, true, false);

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_DidntGoAsPlanned"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_DidntGoAsPlanned_YouMissed"));
                    _uiController.PopUpController.AddImageBlock(_spriteBottomPanelDefence, 1f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_DidntGoAsPlanned_NowForOneTurn"));
                    _uiController.PopUpController.AddImageBlock(_spriteDefenceMark, 1f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_DidntGoAsPlanned_UnitWithDefence"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SetDefence", false);
                });

                StartCoroutine(WaitForDefenceSet());

                return;
            }
            if (!_1stUnit_4thCell_Achieved)
            {
                _1stUnit_4thCell_Achieved = true;

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_HelpMeImHurt"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_HelpMeImHurt_YouCanHeal"));
                    _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_HelpMeImHurt_RightNowYourBuddy"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);
                });

                MarkCellAsObjective(_1stUnit_4thCell);

                return;
            }
            // Sets no flag. _1stUnit_Healed is set in OnCellGridStateChanged on the first report
            // of the tutorial action-selected state, so until then every selection of the first
            // unit repeats this popup. Only the second bottom-panel button is usable.
            if (!_1stUnit_Healed)
            {
                UnMarkCellAsObjective();

                _bottomPanelController.SetButtonsUsable(false, true, false, false);

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_Healing"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Healing_NowThatYoureNear"));
                    _uiController.PopUpController.AddImageBlock(_spriteBottomPanelHeal, 1f);
                    _uiController.PopUpController.AddImageBlock(_spriteHeal, 1f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Healing_NowWhenYouClick"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_HealHighlightedUnit", false);
                });

                return;
            }
            // Final scripted step. It unlocks every bottom-panel button and the end turn button,
            // leaves tutorial mode and waits for the third unit to become interactable.
            if (!_4thTurnEnded)
            {
                _4thTurnEnded = true;

                UnMarkCellAsObjective();

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_ThatsAllFolks"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ThatsAllFolks_YouHaveSuccessfully"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ThatsAllFolks_ContinueTheMission"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ThatsAllFolks_ToSaveCivilian"));
                    _uiController.PopUpController.AddImageBlock(_saveCivilian, 1);
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SaveCivilian", true);
                });

                _bottomPanelController.SetButtonsUsable(true, true, true, true);
                _uiController.SetEndTurnButtonCanEnable(true);

                IsInTutorialMode = false;

                StartCoroutine(WaitFor3rdUnitToBeSaved());

                return;
            }
        }
        else if (unit == _2ndUnit)
        {
            if (!_2ndUnit_1stCell_Achieved)
            {
                _2ndUnit_1stCell_Achieved = true;
                FlyCamera.Instance.MoveTo(_2ndUnit_1stCell.transform.position, false, null, 1.0f);

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_Sprint"));
                    _uiController.PopUpController.AddImageBlock(_spriteBiggerMove, 0.7f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Sprint_YouCanMove"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);
                });

                MarkCellAsObjective(_2ndUnit_1stCell);

                return;
            }
            // Opens the end of the first player turn. The end turn button is enabled and blinks,
            // and the turn-change handling in OnCellGridStateChanged disables it again and sets up
            // turn 2.
            if (!_1stTurnEnded)
            {
                _1stTurnEnded = true;

                UnMarkCellAsObjective();

                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_EndTurn"));
                    _uiController.PopUpController.AddImageBlock(_spriteEndTurn, 1);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_EndTurn_IfYouDid"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_EndTurn", false);
                });

                _uiController.SetEndTurnButtonCanEnable(true);
                StartCoroutine(StartEndTurnButtonBlinking());
                return;
            }
            if (!_2ndUnit_2ndCell_Achieved)
            {
                _2ndUnit_2ndCell_Achieved = true;

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);

                MarkCellAsObjective(_2ndUnit_2ndCell);

                return;
            }
            if (!_2ndUnit_1stZombie_Attacked)
            {
                _2ndUnit_1stZombie_Attacked = true;
                // 999 for the second unit's attack on the third zombie. It is restored in the next
                // step of this chain.
                ChangeWeaponAccuracy(true, _2ndUnit);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_AttackHighlightedZombie", false);
                MarkUnitAsToAttack(_3rdZombie);
                return;
            }
            if (!_2ndTurnEnded)
            {
                _2ndTurnEnded = true;

                UnMarkCellAsObjective();
                // Restores that accuracy before the AI turn. The AI-turn branch then reuses
                // _savedWeaponAccuracy for the fourth zombie.
                RevertWeaponAccuracy();

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_EndTurn", false);

                _uiController.SetEndTurnButtonCanEnable(true);
                StartCoroutine(StartEndTurnButtonBlinking());
                return;
            }
            if (!_2ndUnit_WeaponChanged)
            {
                _2ndUnit_WeaponChanged = true;

                // Only the fourth bottom-panel button is usable, and the panel buttons are shown
                // for the first time. The weapon held now is stored so the next step can tell
                // whether it changed.
                _bottomPanelController.SetButtonsUsable(false, false, false, true);
                _bottomPanelButtons.SetActive(true);
                _uiController.PopUpController.ShowNewPopUp(() =>
                {
                    _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_ChangingWeapon"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ChangingWeapon_ZombieIsNear"));
                    _uiController.PopUpController.AddImageBlock(_spriteBottomPanelChangeWeapon, 1f);
                    _uiController.PopUpController.AddImageBlock(_spriteChangeWeapon, 0.7f);
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ChangingWeapon_FromThere"));
                    _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ChangingWeapon_NowChoose"));
                },
                delegate
                {
                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_ChangeWeaponToKnife", false);
                });

                _2ndUnitWeapon = _2ndUnit.Weapon;
                return;
            }
            // Stays here while the second unit keeps the stored weapon. The return comes before
            // the flag, so each selection with the same weapon is ignored. After a change, all
            // panel buttons are locked again and the new weapon gets 999 for the attack on the
            // fourth zombie.
            if (!_2ndUnit_4thZombie_Attacked)
            {
                if (_2ndUnitWeapon == _2ndUnit.Weapon)
                {
                    return;
                }
                _2ndUnit_4thZombie_Attacked = true;

                _bottomPanelController.SetButtonsUsable(false, false, false, false);

                ChangeWeaponAccuracy(true, _2ndUnit);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_AttackHighlightedZombie", false);
                MarkUnitAsToAttack(_4thZombie);
                return;
            }
            if (!_2ndUnit_3rdCell_Achieved)
            {
                // Restores the 999 from the fourth-zombie attack.
                RevertWeaponAccuracy();

                _2ndUnit_3rdCell_Achieved = true;

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);

                MarkCellAsObjective(_2ndUnit_3rdCell);

                return;
            }
            // Hands control back to the first unit for its attack on the second zombie. It sets no
            // flag, so selecting the second unit again only marks the first one again.
            if (!_1stUnit_2ndZombie_Attacked)
            {
                MarkUnitAsToSelect(_1stUnit);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);

                return;
            }
            if (!_2ndUnit_4thCell_Achieved)
            {
                _2ndUnit_4thCell_Achieved = true;

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveToHighlightedCell", false);

                MarkCellAsObjective(_2ndUnit_4thCell);

                return;
            }
            if (!_2ndUnit_2ndZombie_Attacked)
            {
                _2ndUnit_2ndZombie_Attacked = true;
                // 999 for the second unit's attack on the second zombie, which the first unit's
                // scripted attack did not finish.
                ChangeWeaponAccuracy(true, _2ndUnit);

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_AttackHighlightedZombie", false);

                MarkUnitAsToAttack(_2ndZombie);

                return;
            }
            // Last step of this chain. It restores the accuracy forced above and points at the
            // first unit. Once _1stUnit_4thCell_Achieved is set, selecting the second unit only
            // clears the targets.
            if (!_1stUnit_4thCell_Achieved)
            {
                RevertWeaponAccuracy();

                _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);

                MarkUnitAsToSelect(_1stUnit);
            }
        }
    }

    /// <summary>
    /// Locks the end turn button, the weapon panel and the bottom panel, which the steps unlock one
    /// by one. It then subscribes to grid state changes and to the scene fade-in, which opens the
    /// first popup.
    /// </summary>
    void Start()
    {
        _cellGrid.CellGridStateChanged += OnCellGridStateChanged;

        _bottomPanelController.SetButtonsUsable(false, false, false, false);
        _uiController.SetEndTurnButtonCanEnable(false);
        _uiController.SetWeaponPanelCanEnable(false);
        _bottomPanelButtons.SetActive(false);

        SceneFader.LevelFadedIn += OnLevelLoaded;
    }

    /// <summary>
    /// Shows the camera controls popup, makes moving the camera the first goal and starts
    /// WaitForCameraMove. _currentGoal is only assigned here, not removed, because no goal exists
    /// yet.
    /// </summary>
    private void OnLevelLoaded(object sender, EventArgs e)
    {
        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_Movement"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Movement_MoveCamera"));
            _uiController.PopUpController.AddImageBlock(_spriteCameraMovement, 1);
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Movement_RotateCamera"));
            _uiController.PopUpController.AddImageBlock(_spriteCameraRotating, 1);
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Movement_ZoomCamera"));
            _uiController.PopUpController.AddImageBlock(_spriteCameraZooming, 1.5f);
        },
        delegate
        {
            _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_MoveAndRotateCamera", true);
        });

        StartCoroutine(WaitForCameraMove());
    }

    /// <summary>
    /// Restores any weapon accuracy still forced by ChangeWeaponAccuracy, then stops listening for
    /// the fade-in.
    /// </summary>
    private void OnDestroy()
    {
        RevertWeaponAccuracy();

        SceneFader.LevelFadedIn -= OnLevelLoaded;
    }

    /// <summary>
    /// Stores the weapon and its accuracy, then forces 999 when max is true and 0 otherwise. For
    /// example, a weapon at 70 becomes 999 and goes back to 70 on revert. Only one weapon is
    /// remembered, so each call is followed by RevertWeaponAccuracy in a later step before the next
    /// call.
    /// </summary>
    private void ChangeWeaponAccuracy(bool max, Unit unitWeaponToChange)
    {
        _savedWeapon = unitWeaponToChange.Weapon;
        _savedWeaponAccuracy = _savedWeapon.Stats.Accuracy;
        _savedWeapon.Stats.Accuracy = max ? 999 : 0;
    }

    /// <summary>
    /// Clears _savedWeapon after restoring it, so repeated calls, including the one in OnDestroy,
    /// change nothing once the value is back.
    /// </summary>
    private void RevertWeaponAccuracy()
    {
        if (_savedWeapon != null)
        {
            _savedWeapon.Stats.Accuracy = _savedWeaponAccuracy;
            _savedWeapon = null;
        }
    }

    /// <summary>
    /// Blocks the camera, plays a zombie sound and waits two seconds before the zombies popup. That
    /// popup's second callback opens the team panel popup.
    /// </summary>
    private IEnumerator ShowZombies()
    {
        FlyCamera.IsBlocked = true;
        _cinematicZombiesSound3.Play();

        yield return new WaitForSeconds(2);

        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead_ZombiesAppeared"));
            _uiController.PopUpController.AddImageBlock(_spriteZombieStats, 1);
            _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead_ChanceToHit"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead_TheOnlyDifference"));
            _uiController.PopUpController.AddSubtitleBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead_Eyesight"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_ZombesAhead_ZombiesWillSpot"));
        },
        delegate {
            ShowTeamPanelPopUp();
        });
    }

    private void ShowTeamPanelPopUp()
    {
        // Shows again the UI hidden by the first unit's reveal step. This popup's callback then
        // marks the second unit to select.
        FlyCamera.DoShowUI();

        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_TeamPanel"));
            _uiController.PopUpController.AddImageBlock(_spriteTeamPanel, 0.7f);
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_TeamPanel_YouCanAlso"));
        },
        delegate
        {
            _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
            _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);
            MarkUnitAsToSelect(_2ndUnit);
        });
    }

    /// <summary>
    /// If the highlight is not active yet, it waits one frame, not until it becomes active, then
    /// starts blinking. The input-state handling for turns below 5 stops it.
    /// </summary>
    private IEnumerator StartEndTurnButtonBlinking()
    {
        if (!_endTurnButtonHighlight.isActiveAndEnabled)
        {
            yield return null;
        }
        _endTurnButtonHighlight.StartBlinking();
    }

    private IEnumerator WaitForPlayerTurn()
    {
        // Polls each frame. After the cinematic's EndTurn, the AI acts, and the goal counts as
        // done once input is awaited again (in the tutorial's own input state, which replaces the
        // framework's).
        while (_cellGrid.CellGridState is not CellGridStateWaitingForInputTutorial)
        {
            yield return null;
        }

        _uiController.WinConditionsPanelController.MarkCustomGoalAsCompleted(_currentGoal);

        StartCoroutine(WaitForTurnChange());
    }

    private IEnumerator WaitForTurnChange()
    {
        // The goal stays listed until the next turn change begins. The turn-changing state is left
        // within the same EndTurn call, so the flag set on its report is what a poll can see.
        while (!_turnChanging)
        {
            yield return null;
        }

        _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
    }

    /// <summary>
    /// Snapshots the camera's position and rotation. After the optional wait it pauses half a
    /// second, shows the select-unit popup, opens the first unit's hover gate and marks that unit's
    /// cell.
    /// </summary>
    private IEnumerator WaitForCameraMove()
    {
        Transform cam = FlyCamera.Instance.transform;
        Vector3 currentPosition = cam.position;
        Quaternion currentRotation = cam.rotation;

        // With the FreeCamera child enabled, the wait and the goal completion are skipped.
        if (!FlyCamera.Instance.GetComponentInChildren<FreeCamera>().enabled)
        {
            // Loops while either value is unchanged, so both must differ. For example, panning
            // alone changes the position but not the rotation, and the goal is not completed until
            // the camera is also rotated.
            while (currentPosition == cam.position || currentRotation == cam.rotation)
            {
                yield return null;
            }
            _uiController.WinConditionsPanelController.MarkCustomGoalAsCompleted(_currentGoal);
        }

        yield return new WaitForSeconds(0.5f);

        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_SelectingUnit"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_SelectingUnit_FindUnit"));
            _uiController.PopUpController.AddImageBlock(_spriteSelectUnit, 1);
        },
        delegate
        {
            _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
            _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);
        });

        _canHighlightFirstUnit = true;
        // isUnit true leaves CellToGo null and places the arrow 3 units up, above the unit.
        MarkCellAsObjective(_1stUnit.Cell, true);
    }

    /// <summary>
    /// Polls each frame until the first zombie's unit state is UnitStateMarkedAsReachableEnemy,
    /// then explains flanking. The goals stay unchanged.
    /// </summary>
    private IEnumerator WaitForEnemyMarkedInRange()
    {
        while (_1stZombie.UnitState is not UnitStateMarkedAsReachableEnemy)
        {
            yield return null;
        }

        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_Flanking"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Flanking_IfYouAreInPosition"));
            _uiController.PopUpController.AddImageBlock(_spriteFlanking, 0.6f);
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Flanking_TheShield"));
            _uiController.PopUpController.AddImageBlock(_spriteFlankingShields, 0.6f);
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_Flanking_YellowOrangeRed"));
        },
        null);
    }

    /// <summary>
    /// Snapshots DefenceFactor and polls until it differs in either direction. It then locks every
    /// panel button and asks the player to end the turn.
    /// </summary>
    private IEnumerator WaitForDefenceSet()
    {
        int currentDefenceFactor = _1stUnit.DefenceFactor;

        while (_1stUnit.DefenceFactor == currentDefenceFactor)
        {
            yield return null;
        }

        _bottomPanelController.SetButtonsUsable(false, false, false, false);

        _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
        _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_EndTurn", false);

        _uiController.SetEndTurnButtonCanEnable(true);
        StartCoroutine(StartEndTurnButtonBlinking());
    }

    /// <summary>
    /// Polls each frame until the third unit reports IsInteractable. The civilian popup's second
    /// callback then starts OnUnitSaved.
    /// </summary>
    private IEnumerator WaitFor3rdUnitToBeSaved()
    {
        while (!_3rdUnit.IsInteractable)
        {
            yield return null;
        }

        _uiController.PopUpController.ShowNewPopUp(() =>
        {
            _uiController.PopUpController.AddTitleBlock(LocalizationManager.GetTextForKey("Tutorial_CivilianSaved"));
            _uiController.PopUpController.AddTextBlock(LocalizationManager.GetTextForKey("Tutorial_CivilianSaved_YouJustSavedCivilian"));
        },
        delegate
        {
            StartCoroutine(OnUnitSaved());
        });
    }

    /// <summary>
    /// Completes the current goal and hides the UI. After one second it reveals the fog cells and
    /// starts the camera cinematic from the two positions and the rotate-to point, with the zombie
    /// sounds delayed 0.5 and 3 seconds. The cinematic's callback runs OnCinematicEnd.
    /// </summary>
    private IEnumerator OnUnitSaved()
    {
        _uiController.WinConditionsPanelController.MarkCustomGoalAsCompleted(_currentGoal);

        FlyCamera.DoHideUI();

        yield return new WaitForSeconds(1);

        for (int a = 0; a < _finalCellsFogOfWar.Length; a++)
        {
            // Fade(false) only starts the cloud fade. The cloud objects are switched off in
            // OnCinematicEnd.
            _finalCellsFogOfWar[a].GetComponentInChildren<Cloud>().Fade(false);
            _finalCellsFogOfWar[a].MarkAsVisible();
        }

        FlyCamera.Instance.StartCinematicMove(_cinematicPos1.position, _cinematicPos2.position, _cinematicRotateToPoint.position, 
            delegate {
                OnCinematicEnd();
            });

        _cinematicZombiesSound1.PlayDelayed(0.5f);
        _cinematicZombiesSound2.PlayDelayed(3.0f);

        yield break;

    }

    /// <summary>
    /// Makes the final zombies aware of the player, frees the listed blocking cells and switches
    /// off the clouds. _cinematicPlayed is set before EndTurn, so the input state after that turn
    /// change switches on KillAllEnemiesCondition. WaitForPlayerTurn then completes and later
    /// removes the current goal.
    /// </summary>
    private void OnCinematicEnd()
    {
        for (int a = 0; a < _finalZombies.Length; a++)
        {
            (_finalZombies[a] as EnemyUnit).IsAwareOfPlayer = true;
        }
        for (int a = 0; a < _finalCellsBlockingWay.Length; a++)
        {
            _finalCellsBlockingWay[a].IsTaken = false;
        }
        for (int a = 0; a < _finalCellsFogOfWar.Length; a++)
        {
            _finalCellsFogOfWar[a].GetComponentInChildren<Cloud>().gameObject.SetActive(false);
        }
        _cinematicPlayed = true;
        _cellGrid.EndTurn();

        StartCoroutine(WaitForPlayerTurn());
    }

    /// <summary>
    /// Handles every grid state report. The framework's unit-selected, waiting-for-input and
    /// action-selected states are replaced by tutorial versions built with this component, and
    /// reports of the tutorial states are handled in their own branches. The turn-changing report
    /// and the tutorial input report together advance _turn and apply the setup for each turn.
    /// </summary>
    private void OnCellGridStateChanged(object sender, System.EventArgs e)
    {
        var stateChangedArgs = e as CellGridStateChangedEventArgs;

        if (stateChangedArgs.State is CellGridStateUnitSelected)
        {
            Unit unit = (stateChangedArgs.State as CellGridStateUnitSelected).Unit;

            // The tutorial version keeps the selected unit and receives this component.
            _cellGrid.CellGridState = new CellGridStateUnitSelectedTutorial(_cellGrid, unit, this);
        }
        else if (stateChangedArgs.State is CellGridStateWaitingForInput)
        {
            _cellGrid.CellGridState = new CellGridStateWaitingForInputTutorial(_cellGrid, this);
        }
        else if (stateChangedArgs.State is CellGridStateTurnChanging)
        {
            _turnChanging = true;
        }
        else if (stateChangedArgs.State is CellGridStateAiTurn)
        {
            // AI turn after player turn 2: the fourth zombie's accuracy is forced to 999, and the
            // turn 3 branch below restores it. After player turn 3 the second zombie gets 0, which
            // the turn 4 branch restores. Both use the shared _savedWeaponAccuracy.
            if (_turn == 2)
            {
                _savedWeaponAccuracy = _4thZombie.Weapon.Stats.Accuracy;
                _4thZombie.Weapon.Stats.Accuracy = 999;
                return;
            }
            if (_turn == 3)
            {
                _savedWeaponAccuracy = _2ndZombie.Weapon.Stats.Accuracy;
                _2ndZombie.Weapon.Stats.Accuracy = 0;
                return;
            }
        }
        else if (stateChangedArgs.State is CellGridStateWaitingForInputTutorial)
        {
            // Only the first tutorial input report after a turn change runs this block. Later
            // reports in the same turn skip it.
            if (_turnChanging)
            {
                _turnChanging = false;
                _turn++;

                // For turns 2 to 4 the end turn button stops blinking and is disabled until a step
                // enables it again. From turn 5 it stays as the final step left it.
                if (_turn < 5)
                {
                    _endTurnButtonHighlight.StopBlinking();
                    _uiController.SetEndTurnButtonCanEnable(false);
                }

                if (_turn == 2)
                {
                    // Turn 2 starts by pointing at the first unit and moving the camera to it.
                    MarkUnitAsToSelect(_1stUnit);
                    FlyCamera.Instance.MoveTo(_1stUnit.transform.position, false, null, 1.0f);

                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);
                    return;
                }
                if (_turn == 3)
                {
                    _4thZombie.Weapon.Stats.Accuracy = _savedWeaponAccuracy;

                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);

                    MarkUnitAsToSelect(_2ndUnit);
                    return;
                }
                if (_turn == 4)
                {
                    _2ndZombie.Weapon.Stats.Accuracy = _savedWeaponAccuracy;

                    _uiController.WinConditionsPanelController.RemoveCustomGoal(_currentGoal);
                    _currentGoal = _uiController.WinConditionsPanelController.AddCustomGoal("Goal_SelectHighlightedUnit", false);
                    MarkUnitAsToSelect(_2ndUnit);
                    return;
                }
                // Reached only from turn 5 on. It switches KillAllEnemiesCondition on once, at the
                // first turn change after the cinematic has ended.
                if (!_killAllEnemiesConditionChanged && _cinematicPlayed)
                {
                    _killAllEnemiesConditionChanged = true;
                    _cellGrid.KillAllEnemiesCondition = true;
                }
            }
        }
        else if (stateChangedArgs.State is CellGridStateActionSelected)
        {
            var actionSelectedState = stateChangedArgs.State as CellGridStateActionSelected;
            // Rebuilt with the same unit and action range, so the tutorial version takes over.
            _cellGrid.CellGridState = new CellGridStateActionSelectedTutorial(_cellGrid, actionSelectedState.Unit, actionSelectedState.ActionRange, this);
        }
        else if (stateChangedArgs.State is CellGridStateActionSelectedTutorial && !_1stUnit_Healed)
        {
            // The first report of the tutorial action-selected state counts as the heal. It
            // unblocks the first unit's chain and points at the second unit next.
            _1stUnit_Healed = true;
            MarkUnitAsToSelect(_2ndUnit);
        }
    }

    /// <summary>
    /// Stores the unit as UnitToSelect and marks its cell with the higher arrow, leaving CellToGo
    /// null.
    /// </summary>
    private void MarkUnitAsToSelect(Unit unit)
    {
        UnitToSelect = unit;
        MarkCellAsObjective(unit.Cell, true);
    }

    /// <summary>
    /// Works like MarkCellAsObjective with isUnit, but stores the zombie as UnitToAttack and leaves
    /// CellToGo alone, which OnUnitSelected has already cleared.
    /// </summary>
    private void MarkUnitAsToAttack(Unit unit)
    {
        UnitToAttack = unit;
        UnMarkCellAsObjective();
        Cell cell = unit.Cell;

        cell.MarkAsObjective();
        _spawnedArrow = Instantiate(_tutorialArrow, cell.transform.position + Vector3.up * 3, _tutorialArrow.transform.rotation, cell.transform);
        _currentCell = cell;
    }

    /// <summary>
    /// Replaces any existing mark. The old cell and arrow are cleared first, so at most one cell is
    /// marked. A plain cell becomes CellToGo with the arrow 1.5 units above it; with isUnit,
    /// CellToGo is null and the arrow sits 3 units up.
    /// </summary>
    private void MarkCellAsObjective(Cell cell, bool isUnit = false)
    {
        UnMarkCellAsObjective();
        CellToGo = isUnit ? null : cell;
        cell.MarkAsObjective();
        _spawnedArrow = Instantiate(_tutorialArrow, cell.transform.position + Vector3.up * (isUnit ? 3 : 1.5f), _tutorialArrow.transform.rotation, cell.transform);
        _currentCell = cell;
    }

    /// <summary>
    /// Does nothing when no cell is marked, so steps can call it without checking. The arrow is
    /// destroyed only if one exists, and the public targets are left unchanged.
    /// </summary>
    private void UnMarkCellAsObjective()
    {
        if (_currentCell == null)
        {
            return;
        }
        _currentCell.UnMarkAsObjective();
        _currentCell = null;
        if (_spawnedArrow != null)
        {
            Destroy(_spawnedArrow);
        }
    }
}
