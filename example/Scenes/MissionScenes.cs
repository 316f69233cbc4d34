// Scenes 2 to 4, the battle missions: each a 10 x 10 board (Battle builds what they share) with its
// walls, squad, zombies, loot and goals. Between them they use every goal the code has.
namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Mission 2: clear the streets of zombies. +1 star: both survive; +2: two supplies.</summary>
        static void Mission2()
        {
            var b = Battle.Build(10, 10, new[] { (3, 3), (3, 4), (6, 4), (6, 5), (7, 5), (1, 6), (2, 6) });
            b.Goals(killAllEnemies: true);
            b.Stars(1, plusOneUnits: 2, plusTwoLoot: 2);
            Squad(b, 1, 1, 2, 0);
            b.Zombie("Zombie1", b.Units, 4, 5, hitPoints: 3);
            b.Zombie("Zombie2", b.Units, 7, 7, hitPoints: 6, group: 1);
            b.Zombie("Zombie3", b.Units, 4, 1, hitPoints: 6, group: 2, weapon: "ZombieTeeth");
            Battle.Set(b.Cells[(0, 3)].LootBag, "_loot", 2);
        }

        /// <summary>Mission 3: destroy the nest, gather three supplies and reach the evacuation point.
        /// +1 star: four supplies; +2: both survive.</summary>
        static void Mission3()
        {
            var b = Battle.Build(10, 10, new[] { (3, 6), (6, 3), (2, 7), (7, 6) });
            b.Goals(destroyAllSpawners: true, reachEndPoint: true, collectLoots: 3);
            b.Stars(1, plusOneLoot: 4, plusTwoUnits: 2);
            Squad(b, 1, 1, 2, 0);
            b.Nest("Nest", 4, 4, 2, new[] { (4, 5), (5, 4) }, ("Zombie2", 4), ("Zombie3", 4));
            b.Zombie("Zombie1", b.Units, 7, 2, hitPoints: 4);
            foreach (var (x, y, loot) in new[] { (2, 4, 2), (6, 1, 1), (7, 8, 2), (1, 8, 1) })
                Battle.Set(b.Cells[(x, y)].LootBag, "_loot", loot);
            b.EndPoint((8, 8), (9, 8), (8, 9), (9, 9));
        }

        /// <summary>Mission 4: hold the house and the shed until the last wave has fallen. +1 star: no
        /// building falls; +2: both survive.</summary>
        static void Mission4()
        {
            var b = Battle.Build(10, 10, new[] { (2, 6), (7, 6), (2, 2) });
            b.Goals(defendBuildings: true, clearWaves: true);
            b.Stars(1, plusOneBuildings: true, plusTwoUnits: 2);
            b.House("House", 3, (4, 4), (5, 4));
            b.House("Shed", 1, (8, 8));
            Squad(b, 3, 3, 6, 3);
            b.Zombie("Zombie1", b.Units, 5, 6, hitPoints: 3).IsAwareOfPlayer = true;
            b.Waves(3,
                new[] { ("Wave1Zombie1", 3, 9, 8), ("Wave1Zombie2", 3, 0, 8) },
                new[] { ("Wave2Zombie1", 4, 9, 5), ("Wave2Zombie2", 4, 0, 5) });
        }

        /// <summary>The squad: a ranger with a rifle and a pistol, and a medic with a pistol and bandages.</summary>
        static void Squad(Battle b, int rangerX, int rangerY, int medicX, int medicY)
        {
            var ranger = b.Character("Ranger", rangerX, rangerY, hitPoints: 10, actionPoints: 2, movement: 3, "Rifle", "Pistol");
            ranger.AmmoInInventory = 12;
            ranger.LootCapacity = 3;
            ranger.DefenceFactor = 1;
            ranger.BandageHeal = 4;
            var medic = b.Character("Medic", medicX, medicY, hitPoints: 8, actionPoints: 2, movement: 3, "Pistol");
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
