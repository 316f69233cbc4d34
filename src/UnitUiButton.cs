using UnityEngine;
using UnityEngine.UI;
using rpg.model;

/// <summary>
/// Кнопка юнита в интерфейсе: показывает его состояние цветом иконки и обрабатывает нажатие на кнопку (выбор юнита)
/// </summary>
public class UnitUiButton : MonoBehaviour
{
    private UnitView _unitView;
    private UnitController _unitController;
    private Image _iconImage;

    private bool _isAlowToSwitchHero = true;


    //--------added-Callbacks-------------------------------------------

    public delegate void AddItemEvent(Hero hero, UnitUiButton unitUiButton);

    public delegate void OpenInventoryEvent(Hero hero);

    public event AddItemEvent OnTryingToAddItem;

    public event OpenInventoryEvent OnTryOpenInventory;



    private void Start()
    {
        _iconImage = GetComponent<Image>();
    }



    // ---------------------------------------------------------------

    public UnitView UnitView { get => _unitView; set => _unitView = value; }
    public UnitController UnitController { get => _unitController; set => _unitController = value; }

    private void Update()
    {
    }


    /// <summary>
    /// флаг что бы не было попытки открыть инвентарь после полного закрытия окна диалога
    /// </summary>
    public bool IsAlowToSwitchHero { get => _isAlowToSwitchHero; set => _isAlowToSwitchHero = value; }


    /// <summary>
    /// Add-item listeners run on every click. A switch happens only when allowed and the unit is
    /// not already active; otherwise the flag is set back to true, so a blocked switch lasts one
    /// click.
    /// </summary>
    public void OnButtonClick()
    {
        if (OnTryingToAddItem != null)
        {
            OnTryingToAddItem(_unitView.Hero, this);
        }

        if (_isAlowToSwitchHero && !_unitView.IsActive)
        {
            _unitController.chooseNextUnit(_unitView);
            if (OnTryOpenInventory != null)
            {
                OnTryOpenInventory(_unitView.Hero);
            }
        }
        else if (_isAlowToSwitchHero)
        {
            // The active unit's own button opens its inventory.
            _unitView.Hero.InventoryController.InventoryUIController.DisplayInventory(true);
        }
        else
        {
            _isAlowToSwitchHero = true;
        }
    }


    public void setIconColor(Color color)
    {
        _iconImage.color = color;
    }
}
