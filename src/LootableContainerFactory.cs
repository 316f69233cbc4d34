/*
 * Builds a LootableContainer from the given flags and lock difficulty, then stamps the type code
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootableContainerFactory
{
    public static LootableContainer generateContainerByType(int type, bool isMajor, bool isStartCity, bool isLocked, int lockDificult)
    {
        LootableContainer container = new LootableContainer(isMajor, isStartCity, isLocked, lockDificult);
        container.type = type;
        return container;
    }
}
