using DG.Tweening;
using UnityEngine;

/// <summary>
/// A fog-of-war cloud over a cell, hiding what lies under it until it fades out.
/// </summary>
public class Cloud : MonoBehaviour
{
    [SerializeField] private Renderer _renderer;
    [SerializeField] private float _fadeTime = 1f;

    /// <summary>
    /// Fades the cloud in (true) or out (false).
    /// </summary>
    public void Fade(bool fadeIn)
    {
        Color color = _renderer.material.color;
        color.a = fadeIn ? 1 : 0;
        _renderer.material.DOColor(color, _fadeTime);
    }
}
