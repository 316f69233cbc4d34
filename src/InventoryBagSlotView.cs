/*
 * Acts as the bag grid container: item widgets are reparented under it, and the manager uses its
 * children and corner position for overlap checks and grid snapping.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryBagSlotView : MonoBehaviour, IInventoryBagSlot
{
    public RectTransform _rectTransform;

    private Canvas canvas; 

    private void Start()
    {
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
    
    }

    public Vector2 GetPosition()
    {
        return _rectTransform.anchoredPosition - _rectTransform.sizeDelta * 0.5f;
    }

    public int GetChildrenCount()
    {
        return transform.childCount;
    }

    public Transform GetChildAt(int i)
    {
        return transform.GetChild(i);
    }

    public void AddChild(Transform childToAdd)
    {
        childToAdd.SetParent(this.transform);
        // Reparenting comes first so that updateInBagSlot finds this bag among the widget's
        // parents and applies the 0.35 alpha.
        childToAdd.GetComponent<IInventoryItemSlot>().updateInBagSlot();
    }

    public Transform GetTransform()
    {
        return transform;
    }
}
