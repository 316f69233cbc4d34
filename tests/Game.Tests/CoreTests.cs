// The library layer (src/core, src/com) called directly, as the game's own code calls it.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.galmetia.app.common;
using com.galmetia.utils.serialization;
using com.quarevex;
using com.quarevex.events;
using com.quarevex.util;
using com.tallaro.data;
using core.battle.mechanics;
using core.battle.unit;
using core.common.item;
using core.common.map.chunk;
using core.common.perk;
using core.common.perk.loopers;
using core.common.team;
using core.rpg.attribute;
using core.rpg.attribute.info;
using core.rpg.unit;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// All tests share static state: the GAME_DATA_DIR variable, the data VGStorage has loaded,
    /// WorldNavigator.instance and core.rpg.attribute.Attribute.instance. The tests that set a
    /// static instance put it back to null in finally, and the assembly turns off parallel tests so
    /// no two tests touch this state at once.
    /// </summary>
    public class CoreTests
    {
        /// <summary>A fresh data folder, and a storage that reads its file anew (as at a start).</summary>
        static string NewStart(string dataDir = null)
        {
            dataDir ??= HostRun.NewDataDir();
            // This is set before initCustomStorageFile, and the tests expect the storage file to
            // appear in this folder. Passing an existing folder mimics a restart that reads what
            // an earlier flush wrote there.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            VGStorage.initCustomStorageFile(VGStorage.STORAGE_FILE_NAME);
            return dataDir;
        }

        [Fact]
        public void StoredValuesAreThereAfterFlushAndANewStart()
        {
            var dir = NewStart();
            // A flush before any other storage call, as at a quit with nothing saved since the start.
            typeof(VGStorage).GetField("_sharedObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            VGStorage.flush();
            Assert.False(File.Exists(Path.Combine(dir, "vgstorage.dat")));
            VGStorage.saveInt("i", 7);
            VGStorage.saveFloat("f", 2.5);
            VGStorage.saveString("s", "hello");
            VGStorage.saveVectorInt("vi", new List<int> { 1, 2 });
            VGStorage.saveVectorString("vs", new List<string> { "a", "b" });
            VGStorage.savePack("p", new Pack(new byte[] { 0, 0, 0, 42 }));
            VGStorage.saveCustomValue("c", new[] { 1.5, 2.5 });
            VGStorage.flush();
            Assert.True(File.Exists(Path.Combine(dir, "vgstorage.dat")));

            // The same folder is used again, so each value below has to come from the file the
            // flush wrote and not from memory.
            NewStart(dir);
            Assert.Equal(7, VGStorage.loadInt("i"));
            Assert.Equal(2.5, VGStorage.loadFloat("f"));
            Assert.Equal("hello", VGStorage.loadString("s"));
            Assert.Equal(new List<int> { 1, 2 }, VGStorage.loadVectorInt("vi"));
            Assert.Equal(new List<string> { "a", "b" }, VGStorage.loadVectorString("vs"));
            // The bytes 0, 0, 0, 42 are expected to come back as 42, as a big-endian 32-bit
            // integer would.
            Assert.Equal(42, VGStorage.loadPack("p").getInt());
            Assert.Equal(new[] { 1.5, 2.5 }, VGStorage.loadCustomValue<double[]>("c", null));
        }

        class NotSerializable { }

        [Fact]
        public void StorageKeepsALastTypePerKeyAndOnlyFlushedSerializableValues()
        {
            var dir = NewStart();
            VGStorage.saveInt("k", 1);
            // The string replaces the int under the same key, so loadInt on that key is expected
            // to give -1 rather than 1.
            VGStorage.saveString("k", "x");
            Assert.Equal(-1, VGStorage.loadInt("k"));
            Assert.Equal("x", VGStorage.loadString("k"));
            // A value that cannot be serialized is expected to be dropped when saved, so the key
            // does not exist at all.
            VGStorage.saveCustomValue("bad", new NotSerializable());
            Assert.False(VGStorage.hasKey("bad"));
            Assert.Null(VGStorage.loadPack("none"));
            VGStorage.flush();
            // This is saved after the last flush, so the restart below is expected to lose it and
            // keep the flushed string.
            VGStorage.saveInt("late", 3);

            NewStart(dir);
            Assert.Equal("x", VGStorage.loadString("k"));
            Assert.False(VGStorage.hasKey("late"));
        }

        static Item NewItem(int type, int amount, bool stackable = true)
        {
            return new Item { type = type, amount = amount, stackable = stackable };
        }

        [Fact]
        public void ItemManagerStacksWithinTheCapCountsByTypeAndRemovesInOrder()
        {
            var items = new ItemManager();
            var first = NewItem(1, 8);
            // The first stack has a cap of 10. Since 8 + 5 = 13, the second push is expected to
            // form a stack of its own rather than top the first one up to 10.
            first.maxStackableNumber = 10;
            items.push(first);
            items.push(NewItem(1, 5));
            Assert.Equal(new[] { 8, 5 }, items.items.Select(i => i.amount));
            // A negative amount takes from the first stack of the type: 8 - 8 leaves 0, that stack
            // is expected to vanish, and [5] remains.
            items.push(NewItem(1, -8));
            Assert.Equal(new[] { 5 }, items.items.Select(i => i.amount));

            items.push(NewItem(1, 3, false));
            // The list now holds 5, then the unstackable 3. Taking 6 empties the 5 and takes 1
            // from the 3, which leaves 2. Asking for 9 of the 2 left then empties the list without
            // an error.
            items.removeByType(1, 6);
            Assert.Equal(new[] { 2 }, items.items.Select(i => i.amount));
            items.removeByType(1, 9);
            Assert.Empty(items.items);

            // The two pushes of type 312 are expected to merge into one stack of 7, while each
            // unstackable item of type 5 keeps its own stack, which makes 3 stacks in all.
            items.push(NewItem(312, 3));
            items.push(NewItem(312, 4));
            var gun = NewItem(5, 1, false);
            items.push(gun);
            items.push(NewItem(5, 1, false));
            Assert.Equal(3, items.items.Count);
            Assert.Equal(7, items.getAmountOf(312));
            items.remove(gun);
            Assert.Equal(1, items.getAmountOf(5));
        }

        class TickingItem : Item
        {
            public int ticks;
            public override void tick() => ticks++;
        }

        [Fact]
        public void StacksThatLeaveTheItemsLeaveTheTickListToo()
        {
            var items = new ItemManager();
            TickingItem emptied = new TickingItem { type = 1, amount = 3, stackable = true, tickable = true },
                taken = new TickingItem { type = 2, amount = 3, stackable = true, tickable = true };
            items.push(emptied);
            items.push(taken);
            // One stack is emptied by a negative push and the other by removeByType. The tick
            // after is expected to reach neither, so both ways of leaving must also take the item
            // off the tick list.
            items.push(NewItem(1, -3));
            items.removeByType(2, 3);
            items.tick();
            Assert.Empty(items.items);
            Assert.Equal(new[] { 0, 0 }, new[] { emptied.ticks, taken.ticks });
        }

        /// <summary>A unit of a type whose info holds HP 30 of 40.</summary>
        static BattleUnit NewUnit(out InfoWithAttributes type)
        {
            type = new InfoWithAttributes();
            type.attributes.setInt(RPGAttribute.CURRENT_HP, 30);
            type.attributes.setInt(RPGAttribute.MAX_HP, 40);
            type.attributes.setInt(RPGAttribute.POWER, 5);
            var unit = new BattleUnit { info = type };
            unit.type = 3;
            return unit;
        }

        [Fact]
        public void UnitsReadTheirTypeHealUpToTheMaximumAndLevelUpToFullHealth()
        {
            var unit = NewUnit(out _);
            var events = new List<string>();
            unit.addEventListener(UnitEvent.UNIT_HP_CHANGED, e => events.Add(e.type));
            unit.addEventListener(UnitEvent.UNIT_DEAD, e => events.Add(e.type));
            // The unit has no values of its own yet, so these reads come from its type. POWER 5
            // modified by 2 then reads 7.
            Assert.Equal(30, unit.getAttributeInt(RPGAttribute.CURRENT_HP));
            Assert.Equal(40, unit.getModifiedAttribute(RPGAttribute.MAX_HP));
            unit.modifyAttributeInt(RPGAttribute.POWER, 2);
            Assert.Equal(7, unit.getModifiedAttribute(RPGAttribute.POWER));

            // Healing 50 from 30 is expected to stop at the maximum of 40.
            unit.heal(50);
            Assert.Equal(40, unit.getAttributeInt(RPGAttribute.CURRENT_HP));
            Assert.False(unit.wounded);
            unit.modifyAttributeInt(RPGAttribute.CURRENT_HP, -40);
            Assert.True(unit.dead);
            // Of the four HP changes in this test, only two are expected to raise UNIT_HP_CHANGED:
            // one before dispatchDead and one after, as the list checked at the end shows.
            unit.dispatchDead();

            unit.setAttributeInt(RPGAttribute.CURRENT_HP, 10);
            Assert.True(unit.wounded);
            // Setting level 2 is expected to raise HP from 10 to the full 40.
            unit.level = 2;
            Assert.Equal(40, unit.getAttributeInt(RPGAttribute.CURRENT_HP));
            Assert.Equal(new[] { "unitHpChanged", "unitDead", "unitHpChanged" }, events);
        }

        [Fact]
        public void AUnitsOwnValuesHideItsTypesAndOnlyARaisedLevelHeals()
        {
            var unit = NewUnit(out var type);
            var other = NewUnit(out _);
            // POWER set on the unit is expected to hide the type's 5 for this unit only, while the
            // type keeps its 5. MAX_HP 40 raised by 10 gives 50.
            unit.setAttributeInt(RPGAttribute.POWER, 9);
            unit.modifyAttributeInt(RPGAttribute.MAX_HP, 10);
            Assert.Equal(9, unit.getAttributeInt(RPGAttribute.POWER));
            Assert.Equal(50, unit.getModifiedAttribute(RPGAttribute.MAX_HP));
            Assert.Equal(5, type.attributes.getInt(RPGAttribute.POWER));
            // An attribute that neither the unit nor its type holds is expected to read as -1.
            Assert.Equal(-1, unit.getAttributeInt(RPGAttribute.DEXTERITY));

            // With the maximum now 50, healing 15 from 30 gives the full 45.
            unit.heal(15);
            Assert.Equal(45, unit.getAttributeInt(RPGAttribute.CURRENT_HP));
            // Neither of these settings is expected to heal, so HP stays at 30.
            other.level = 1;
            other.level = 0;
            Assert.Equal(30, other.getAttributeInt(RPGAttribute.CURRENT_HP));
        }

        [Fact]
        public void AnUnarmedHeroGetsAHitChanceFromItsOwnAccuracy()
        {
            var holder = new GameObject("Navigator");
            holder.SetActive(false);
            WorldNavigator.instance = holder.AddComponent<WorldNavigator>();
            try
            {
                var info = new InfoWithAttributes();
                info.attributes.setInt(RPGAttribute.OFFHAND_ACCURACY, 20);
                info.attributes.setInt(RPGAttribute.DEXTERITY, 6);
                Hero hero = new Hero(0, 0, "A", "", info, WorldNavigator.instance), target = new Hero(0, 0, "B", "", info, WorldNavigator.instance);
                var fists = new GazAttackSkill(new Weapon { type = ItemType.HAND });
                // The skill is built around a hand weapon and then left with none, so
                // calcChanceToHit must work from the hero's own attributes. Both heroes share one
                // info with accuracy 20 and dexterity 6, and the expected result is 70.
                fists.Weapon = null;
                hero.currentWeapon = fists;
                Assert.Equal(70, new GazDamageMechanics().calcChanceToHit(hero, target));
            }
            finally
            {
                WorldNavigator.instance = null;
            }
        }

        class CountingPerk : Perk
        {
            public int runs;
            public override void execute() => runs++;
        }

        [Fact]
        public void AWaveLooperRestartedRunsItsFirstWaveAtOnceAgain()
        {
            var perk = new CountingPerk();
            // With these three attribute values, five looper ticks are expected to run the perk
            // twice.
            perk.setAttributeInt(305, 0);
            perk.setAttributeInt(307, 2);
            perk.setAttributeInt(308, 3);
            perk.looper = new TickCounterLooper();
            for (int i = 0; i < 5; i++) perk.looper.tick();
            Assert.Equal(2, perk.runs);
            // start() is expected to restart the looper, so one tick runs the perk a third time.
            perk.start();
            perk.looper.tick();
            Assert.Equal(3, perk.runs);
        }

        [Fact]
        public void SplashRadiusAndTeleportDirectionAndGenderAndMeleeTagsAreApart()
        {
            var list = new AttributeList();
            // Each key and tag must be kept apart. If SPLASH_RADIUS and TELEPORT_DIRECTION shared
            // a value, this read would give 1, and if GENDER_MALE equalled MELEE, hasTag would be
            // true.
            list.setInt(RPGAttribute.SPLASH_RADIUS, 3);
            list.setInt(RPGAttribute.TELEPORT_DIRECTION, 1);
            list.addTag(PerkTag.GENDER_MALE);
            Assert.Equal(3, list.getInt(RPGAttribute.SPLASH_RADIUS));
            Assert.False(list.hasTag(PerkTag.MELEE));
        }

        class FloatAttribute : RPGAttribute
        {
            /// <summary>
            /// Key 7 gets the type this override returns, and every other key keeps the base type.
            /// </summary>
            public override int getType(int attribute) => attribute == 7 ? 10 : base.getType(attribute);
        }

        [Fact]
        public void AFloatAttributeIsReadAndSoIsWhatFollowsIt()
        {
            // The buffer is big-endian: a 16-bit 2, key 7 with the float 1.5, key POWER with 42,
            // then a 16-bit 1 and the tag FIRE, for 2 + 8 + 8 + 2 + 4 = 24 bytes. If the float
            // were read at any other width, POWER and FIRE would come from the wrong offsets.
            var bytes = new byte[2 + 8 + 8 + 2 + 4];
            BinaryPrimitives.WriteInt16BigEndian(bytes.AsSpan(0), 2);
            BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(2), 7);
            BinaryPrimitives.WriteSingleBigEndian(bytes.AsSpan(6), 1.5f);
            BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(10), RPGAttribute.POWER);
            BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(14), 42);
            BinaryPrimitives.WriteInt16BigEndian(bytes.AsSpan(18), 1);
            BinaryPrimitives.WriteInt32BigEndian(bytes.AsSpan(20), PerkTag.FIRE);
            core.rpg.attribute.Attribute.instance = new FloatAttribute();
            try
            {
                var list = new AttributeList();
                list.deserialize(new Pack(bytes));
                Assert.Equal(1.5, list.getDouble(7));
                Assert.Equal(42, list.getInt(RPGAttribute.POWER));
                Assert.True(list.hasTag(PerkTag.FIRE));
            }
            finally
            {
                // This is reset to null so the override reaches no other test.
                core.rpg.attribute.Attribute.instance = null;
            }
        }

        [Fact]
        public void EnemyTeamsSeeEachOthersUnitsAsTheyComeAndGo()
        {
            Team player = new Team(), enemy = new Team();
            TeamPlayer human = new TeamPlayer { team = player }, ai = new TeamPlayer { team = enemy };
            // Each team names the other as its enemy, so each sees the other's units as enemy
            // units.
            enemy.addEnemyTeam(player);
            player.addEnemyTeam(enemy);
            TeamUnit mine = new TeamUnit(), theirs = new TeamUnit();
            human.addUnit(mine);
            ai.addUnit(theirs);

            Assert.Equal(new[] { theirs }, player.getEnemyUnits());
            Assert.Equal(new[] { mine }, enemy.getEnemyUnits());
            Assert.True(human.isAlly(player));
            Assert.False(human.isAlly(enemy));

            // Removing a unit from its player is expected to drop it from the enemy team's view
            // and from its own team's view.
            ai.removeUnit(theirs);
            Assert.Empty(player.getEnemyUnits());
            Assert.Empty(enemy.getAlliedUnits());
        }

        [Fact]
        public void TeamsTakeOutOnlyUnitsTheyHold()
        {
            Team player = new Team(), enemy = new Team(), other = new Team();
            TeamPlayer human = new TeamPlayer { team = player }, ai = new TeamPlayer { team = enemy },
                rival = new TeamPlayer { team = other }, lone = new TeamPlayer();
            TeamUnit mine = new TeamUnit(), late = new TeamUnit(), theirs = new TeamUnit();
            human.addUnit(mine);
            rival.addUnit(theirs);
            player.addEnemyTeam(other);
            player.addEnemyTeam(enemy);
            // late joins the enemy team after that team became player's enemy. Removing the enemy
            // team must still take its units out, late included, which leaves only theirs.
            ai.addUnit(late);
            player.removeEnemyTeam(enemy);
            Assert.Equal(new[] { theirs }, player.getEnemyUnits());

            Assert.Equal(new[] { mine }, player.getAlliedNonPlayerUnits(rival));
            // theirs belongs to rival, so removing it from human's unit manager is expected to
            // leave human's units unchanged.
            human.unitManager.removeUnit(theirs);
            Assert.Equal(new[] { mine }, human.units);
            Assert.False(lone.isAlly(player));
        }

        class Thing : ISceneObject, IChunkMember
        {
            readonly ChunkData _data;
            public Thing(double x, double y, float size)
            {
                this.x = x; this.y = y; width = height = size;
                _data = new ChunkData(this);
                // The bounds start at the member's own origin and span size by size, so a member
                // covers x to x + size and y to y + size.
                _data.updateBounds(new Rect(0, 0, size, size));
            }
            public double x { get; set; }
            public double y { get; set; }
            public double width { get; }
            public double height { get; }
            public bool visible { get; set; } = true;
            public ChunkData getChunkData() => _data;

            /// <summary>
            /// The VISUAL chunks holding this member are given as posX:posY and sorted, so the
            /// expected strings do not depend on storage order.
            /// </summary>
            public string Chunks() => string.Join(" ", _data.getParentChunks(ChunkManagerID.VISUAL)
                .Where(c => c != null).Select(c => c.posX + ":" + c.posY).OrderBy(s => s));
        }

        [Fact]
        public void ChunkManagerPlacesMembersByPositionAndShowsThoseInView()
        {
            var chunks = new ChunkManager(ChunkManagerID.VISUAL);
            // With chunks of 100, inside spans 150..170 by 250..270 and lies wholly in 1:2. corner
            // spans 195..215 on both axes, so it crosses into four chunks.
            chunks.init(1000, 1000, 100, 100);
            Thing inside = new Thing(150, 250, 20), corner = new Thing(195, 195, 20), far = new Thing(850, 850, 10);
            chunks.push(inside);
            chunks.push(corner);
            chunks.push(far);
            Assert.Equal("1:2", inside.Chunks());
            Assert.Equal("1:1 1:2 2:1 2:2", corner.Chunks());

            // The second check is expected to hide the two members the first check showed and to
            // show far, so performCheck must hide as well as show.
            chunks.performCheck(-100, -200, 300, 300);
            Assert.Equal(new[] { true, true, false }, new[] { inside.visible, corner.visible, far.visible });
            chunks.performCheck(-700, -700, 300, 300);
            Assert.Equal(new[] { false, false, true }, new[] { inside.visible, corner.visible, far.visible });
        }

        [Fact]
        public void ChunkMembersMoveBetweenChunksAndTooBigOrOutsideOnesAreSkipped()
        {
            var chunks = new ChunkManager(ChunkManagerID.VISUAL);
            chunks.init(250, 250, 100, 100);
            var thing = new Thing(195, 95, 20);
            chunks.push(thing);
            // The box 195..215 by 95..115 crosses x chunks 1 and 2 and y chunks 0 and 1. After the
            // move to 240..260 by 20..40, a second push is expected to leave only 2:0 and drop the
            // old four.
            Assert.Equal("1:0 1:1 2:0 2:1", thing.Chunks());
            thing.x = 240;
            thing.y = 20;
            chunks.push(thing);
            Assert.Equal("2:0", thing.Chunks());
            chunks.remove(thing);
            Assert.Equal("", thing.Chunks());

            // big would span 10..110, and outside starts at 300, past the 250 given to init.
            // Neither is expected to be placed in any chunk.
            Thing big = new Thing(10, 10, 100), outside = new Thing(300, 10, 10);
            chunks.push(big);
            chunks.push(outside);
            Assert.Equal("", big.Chunks() + outside.Chunks());
        }

        class NoData : IChunkMember
        {
            public ChunkData getChunkData() => null;
        }

        [Fact]
        public void AMemberWithoutChunkDataIsSkipped()
        {
            var chunks = new ChunkManager(ChunkManagerID.VISUAL);
            chunks.init(250, 250, 100, 100);
            // getChunkData gives null here, so push is expected to skip this member without
            // throwing and still place the next one.
            chunks.push(new NoData());
            var thing = new Thing(50, 50, 10);
            chunks.push(thing);
            Assert.Equal("0:0", thing.Chunks());
        }

        [Fact]
        public void VectorsWorkByPositionAndListenersThatLeaveDoNotHideTheEventFromOthers()
        {
            var v = new VGVector<int>();
            v.unshift(1);
            // unshift puts 1 at the front, giving 1, 3, 1, 2, 1, and pop then takes the last 1.
            foreach (var n in new[] { 3, 1, 2, 1 }) v.push(n);
            Assert.Equal(1, v.pop());
            Assert.Equal(new[] { 1, 3, 1, 2 }, v);
            // splice with only a start removes everything from index 1 on. Later, splice(1, 1, 5)
            // swaps the 2 at index 1 of 1, 2, 3 for a 5.
            v.splice(1);
            Assert.Equal(new[] { 1 }, v);
            foreach (var n in new[] { 2, 3 }) v.push(n);
            v.splice(1, 1, 5);
            Assert.Equal(new[] { 1, 5, 3 }, v);
            v.setLength(1);
            Assert.Equal(new[] { 1 }, v);
            Assert.Equal("a1b", StringUtil.concatList("a", 1, "b"));
            var sorted = new VGVector<int>();
            foreach (var n in new[] { 3, 1, 2 }) sorted.push(n);
            sorted.sort((a, b) => a - b);
            Assert.Equal(new[] { 1, 2, 3 }, sorted);

            var dispatcher = new VGEventDispatcher();
            var heard = new List<string>();
            Action<VGEvent> once = null;
            // This listener removes itself during the first dispatch. The other listener must
            // still get that same event, and the second dispatch reaches only that other listener.
            once = e => { heard.Add("once"); dispatcher.removeEventListener("x", once); };
            dispatcher.addEventListener("x", once);
            dispatcher.addEventListener("x", e => heard.Add("always"));
            dispatcher.dispatchEvent(new VGEvent("x"));
            dispatcher.dispatchEvent(new VGEvent("x"));
            Assert.Equal(new[] { "once", "always", "always" }, heard);
        }
    }
}
