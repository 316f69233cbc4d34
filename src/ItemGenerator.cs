/*
 * Rolls the loot for one container from the world's seeded random source. The container's flags
 * set the count, then each item gets one generated type and is built by the world navigator; null
 * results are skipped.
 */
using System.Collections.Generic;


public class ItemGenerator
{
    private LootableContainer _lootableContainer;
    private List<GazItem> _generatedItems = new List<GazItem>();

    public ItemGenerator(LootableContainer lootableContainer)
    {
        this._lootableContainer = lootableContainer;
    }

    private void addItem(GazItem item)
    {
        if (item != null)
        {
            this._generatedItems.Add(item);
        }
    }

    public List<GazItem> GeneratedItems
    {
        get => _generatedItems;
        set => _generatedItems = value;
    }

    public void generateItems(WorldNavigator worldNavigator)
    {
        // generate amount of items from 1 to 3
        int itemCount = worldNavigator.SeedRandom.Next(1, 4);
        // A start city takes one away and a major one adds one, so draws of 1–3 become 0–2 or 2–4.
        // The start city wins if both flags are set.
        if (this._lootableContainer.IsStartCity)
        {
            itemCount -= 1;
        }
        else if (this._lootableContainer.IsMajor)
        {
            itemCount += 1;
        }

        for (int i = 0; i < itemCount; i++)
        {
            int itemType = worldNavigator.ItemProbabilisticGenerator.generate();
            int itemClass = ItemUtils.getItemClassByType(itemType);
            GazItem item = worldNavigator.generateItem(itemType, itemClass, -1);

            addItem(item);
        }
    }
}
