using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loot dialog: the chest's title, the Container that holds its item slots, and a close button
/// that tells the listeners (OnCloseContainerEvent) and destroys the menu.
/// </summary>
public class LootMenu : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _title;
    [SerializeField] private GameObject _container;
    [SerializeField] private Button _close;

    public event Action OnCloseContainerEvent;

    public TextMeshProUGUI Title => _title;

    public GameObject Container => _container;

    private void Start()
    {
        _close.onClick.AddListener(close);
    }

    private void close()
    {
        OnCloseContainerEvent?.Invoke();
        Destroy(gameObject);
    }
}
