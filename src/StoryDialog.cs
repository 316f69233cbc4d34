/*
 * Opens with only a Next button. Pressing it swaps in the inherited yes/no buttons and replaces
 * the story text with an upper-cased join question naming the unit's hero type and level.
 */
using UnityEngine;
using UnityEngine.UI;
using rpg.model;

/// <summary>
/// Диалог с историей: после нажатия кнопки "далее" предлагает принять юнита в отряд
/// </summary>
public class StoryDialog : JoinLeaveSquadDialog
{
    [SerializeField]
    protected Button _nextButton;

    

    public void Start()
    {
        base.Start();

        _nextButton.onClick.AddListener(NextButtonClicked);

        _yesButton.gameObject.SetActive(false);
        _noButton.gameObject.SetActive(false);
    }

    public void NextButtonClicked()
    {
        _yesButton.gameObject.SetActive(true);
        _noButton.gameObject.SetActive(true);
        // _unit must have been set through init before Next is pressed.
        string txt = "Would you mind a " + _unit.Hero.heroTypeName + " (level " + _unit.Hero.level + ") will join your team?";
        _infoText.text = txt.ToUpper();
        _nextButton.gameObject.SetActive(false);
    }
}
