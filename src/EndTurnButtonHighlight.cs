using DG.Tweening;
using UnityEngine;

/// <summary>
/// A glow over the end-turn button that pulses while the tutorial asks the player to end the turn.
/// It pulses in unscaled time, so it keeps going while a pop-up holds the game.
/// </summary>
public class EndTurnButtonHighlight : MonoBehaviour
{
    [SerializeField] private CanvasGroup _glow;
    [SerializeField] private float _blinkTime = 0.5f;

    private Tween _blinking;

    public void StartBlinking()
    {
        StopBlinking();
        _blinking = _glow.DOFade(1, _blinkTime).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
    }

    public void StopBlinking()
    {
        _blinking?.Kill();
        _blinking = null;
        _glow.alpha = 0;
    }
}
