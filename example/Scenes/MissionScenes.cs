// Scenes 2 to 4, the battle missions: each a 10 x 10 board (Battle builds what they share) with its
// walls, squad, zombies, loot and goals.
using TbsFramework.Units;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Mission 2: clear the streets of zombies.</summary>
        static void Mission2()
        {
            var b = Battle.Build(10, 10, new[] { (3, 3), (3, 4), (6, 4), (6, 5), (7, 5), (1, 6), (2, 6) });
            b.Goals(killAllEnemies: true);
            Squad(b);
            b.Zombie("Zombie1", b.Units, 4, 5, hitPoints: 3);
            b.Zombie("Zombie2", b.Units, 7, 7, hitPoints: 6, group: 1);
            b.Zombie("Zombie3", b.Units, 4, 1, hitPoints: 6, group: 2, weapon: "ZombieTeeth");
            Battle.Set(b.Cells[(0, 3)].LootBag, "_loot", 2);
        }

        static void Mission3() => NotBuilt("Mission3");
        static void Mission4() => NotBuilt("Mission4");

        /// <summary>The squad: a ranger with a rifle and a pistol, and a medic with a pistol and bandages.</summary>
        static void Squad(Battle b)
        {
            var ranger = b.Character("Ranger", 1, 1, hitPoints: 10, actionPoints: 2, movement: 3, "Rifle", "Pistol");
            ranger.AmmoInInventory = 12;
            ranger.LootCapacity = 3;
            ranger.DefenceFactor = 1;
            var medic = b.Character("Medic", 2, 0, hitPoints: 8, actionPoints: 2, movement: 3, "Pistol");
            Battle.Set(medic, "_isWoman", true);
            medic.AmmoInInventory = 8;
            medic.LootCapacity = 1;
            medic.DefenceFactor = 1;
            medic.Bandages = 2;
            medic.BandageHeal = 4;
            medic.BandageUseCost = 1;
            medic.BandageUseRange = 1;
        }
    }
}
