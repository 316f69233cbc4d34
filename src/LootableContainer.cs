/*
 * Chest item state: where it was placed (major or start city), its lock and difficulty, a tutorial
 * flag, and the items rolled for it. IsGeneratedItems records whether rolling has happened.
 * LootController sets it and then points GeneratedItems at the generator's list.
 */
using System.Collections.Generic;


public class LootableContainer : core.common.item.Item
{
    private ItemGenerator _itemGenerator;
    private bool _isGeneratedItems;
    
    private bool _isMajor;
    private bool _isStartCity;
    private bool _isLocked;
    private bool _isTutorialChest;
    private int _lockDifficult;
    
    private List<GazItem> _generatedItems = new List<GazItem>();

    public LootableContainer(bool isMajor, bool isStartCity, bool isLocked, int lockDifficult)
    {
        this._isMajor = isMajor;
        this._isStartCity = isStartCity;
        this._isLocked = isLocked;
        this._lockDifficult = lockDifficult;
        // The generator keeps a reference back to this container and reads IsStartCity and IsMajor
        // when rolling, so changing them beforehand changes the item count.
        this._itemGenerator = new ItemGenerator(this);
    }

    public bool IsGeneratedItems
    {
        get => _isGeneratedItems;
        set => _isGeneratedItems = value;
    }

    public List<GazItem> GeneratedItems
    {
        get => _generatedItems;
        set => _generatedItems = value;
    }

    public ItemGenerator ItemGenerator
    {
        get => _itemGenerator;
        set => _itemGenerator = value;
    }

    public bool IsMajor
    {
        get => _isMajor;
        set => _isMajor = value;
    }

    public bool IsStartCity
    {
        get => _isStartCity;
        set => _isStartCity = value;
    }

    public bool IsLocked
    {
        get => _isLocked;
        set => _isLocked = value;
    }

    public int LockDifficult
    {
        get => _lockDifficult;
        set => _lockDifficult = value;
    }

    public bool IsTutorialChest
    {
        get => _isTutorialChest;
        set => _isTutorialChest = value;
    }
}
