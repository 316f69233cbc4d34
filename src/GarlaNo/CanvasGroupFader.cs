using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows and hides a CanvasGroup with a fade. Fades run in unscaled time, so they still run while
/// the game is paused (Time.timeScale 0). A show or hide stops the fade that runs before it, and
/// that fade's callback is dropped.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFader : MonoBehaviour
{
    [SerializeField] private float fadeDuration = 0.25f;

    private CanvasGroup canvasGroup;
    private Coroutine fadeCoroutine;

    private CanvasGroup Group
    {
        get
        {
            if (canvasGroup == null)
                canvasGroup = GetComponent<CanvasGroup>();
            return canvasGroup;
        }
    }

    public float Alpha { set { Group.alpha = value; } }
    public bool Interactable { get { return Group.interactable; } set { Group.interactable = value; } }
    public bool BlocksRaycasts { set { Group.blocksRaycasts = value; } }

    public void ShowGroup(bool animate = true, Action onComplete = null)
    {
        Fade(1f, animate, onComplete);
    }

    public void HideGroup(bool animate = true, Action onComplete = null)
    {
        Fade(0f, animate, onComplete);
    }

    /// <summary>
    /// Pulses the alpha from 1 to 0 and back for duration seconds; speedMultiplier 1 is one pulse
    /// every two seconds. The alpha returns to its value from before the pulsing.
    /// </summary>
    public void PingPongAlpha(float duration, float speedMultiplier)
    {
        StopFade();
        fadeCoroutine = StartCoroutine(PingPong(duration, speedMultiplier));
    }

    private void Fade(float alpha, bool animate, Action onComplete)
    {
        StopFade();
        // Set at once, so a group that is fading in already counts as shown and a group that is
        // fading out takes no more clicks.
        Group.interactable = alpha > 0f;
        Group.blocksRaycasts = alpha > 0f;
        if (animate && Group.alpha != alpha)
        {
            fadeCoroutine = StartCoroutine(FadeTo(alpha, onComplete));
        }
        else
        {
            // Instant, and also the case of a group that already has the wanted alpha: the
            // callback runs all the same.
            Group.alpha = alpha;
            onComplete?.Invoke();
        }
    }

    private IEnumerator FadeTo(float alpha, Action onComplete)
    {
        while (Group.alpha != alpha)
        {
            yield return null;
            Group.alpha = Mathf.MoveTowards(Group.alpha, alpha, Time.unscaledDeltaTime / fadeDuration);
        }
        fadeCoroutine = null;
        onComplete?.Invoke();
    }

    private IEnumerator PingPong(float duration, float speedMultiplier)
    {
        float startAlpha = Group.alpha;
        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            Group.alpha = 1f - Mathf.PingPong(time * speedMultiplier, 1f);
            yield return null;
        }
        Group.alpha = startAlpha;
        fadeCoroutine = null;
    }

    private void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
    }
}
