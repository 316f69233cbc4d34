// The World scene's part for the squad, NPCs, horses, hunger and level-up (issue 9): the objects and prefabs the scene file holds.
// Battle.Set and Battle.Node (BattleScene.cs) set fields and make objects as the other builders do.
using MalbersAnimations;
using MalbersAnimations.HAP;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the squad, horse and dialog prefabs under prefabs and wires them into the
        /// accessor's factories and canvas. It needs AnimalsFactory, _horseFactory, _canvas and
        /// _dialogsFactory set on the accessor beforehand.
        /// </summary>
        static void WorldSquad(WorldSceneObjectsAccessor accessor, Transform prefabs)
        {
            // Static local helpers take prefabs as a parameter because a static local function
            // cannot capture it.
            static Text Label(string name, Transform parent) => Battle.UiNode(name, parent).AddComponent<Text>();
            // The Image added here is the button's graphic, and its label goes on a child named
            // "Text".
            static Button Button(string name, Transform parent, string label)
            {
                var b = Battle.UiNode(name, parent).AddComponent<Button>();
                b.gameObject.AddComponent<Image>();
                Label("Text", b.transform).text = label;
                return b;
            }
            // A dialog prefab: its title, text and close button.
            static T Dialog<T>(string name, Transform prefabs) where T : DialogController
            {
                // The fields are set by name, so "_title", "_infoText" and "_close" are the field
                // names DialogController holds.
                var d = Battle.UiNode(name, prefabs).AddComponent<T>();
                Battle.Set(d, "_title", Label("Title", d.transform));
                Battle.Set(d, "_infoText", Label("Text", d.transform));
                Battle.Set(d, "_close", Button("Close", d.transform, "X"));
                return d;
            }
            static T YesNo<T>(string name, Transform prefabs) where T : YesNoDialogController
            {
                // Builds on Dialog, so every yes/no dialog also gets the title, text and close
                // button.
                var d = Dialog<T>(name, prefabs);
                Battle.Set(d, "_yesButton", Button("Yes", d.transform, "Yes"));
                Battle.Set(d, "_noButton", Button("No", d.transform, "No"));
                // T is only known at run time, so the type test gives the avatar, name and class
                // fields to the join/leave dialog alone.
                if (d is JoinLeaveSquadDialog)
                {
                    Battle.Set(d, "_avatar", Battle.UiNode("Avatar", d.transform).AddComponent<Image>());
                    Battle.Set(d, "_name", Battle.Text("Name", d.transform));
                    Battle.Set(d, "_className", Battle.Text("Class", d.transform));
                }
                return d;
            }

            // ---- the units' prefabs: a squad member or NPC (rider), a zombie; the horse rides ----
            UnitView Unit<T>(string name) where T : UnitView
            {
                // Not static, because it captures prefabs from WorldSquad.
                var go = Battle.Node(name, prefabs);
                var unit = go.AddComponent<T>();
                go.AddComponent<Seeker>();
                go.AddComponent<AIPath>();
                go.AddComponent<Animator>().layerNames.Add("Mount");
                go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
                go.layer = LayerType.CHARACTERS_LEVEL;
                var mark = Battle.Node("ActiveUnitMark", go.transform);
                mark.AddComponent<SpriteRenderer>().sprite = UnityEngine.Sprite.Blank("ActiveUnitMark");
                // The mark starts hidden, and the unit keeps its renderer through ActiveUnitMark.
                mark.SetActive(false);
                unit.ActiveUnitMark = mark.GetComponent<SpriteRenderer>();
                return unit;
            }
            // Only the cowboy prefab gets the rider component and a 70-mass Rigidbody; the zombie
            // has neither.
            var cowboy = Unit<CowboyUnitView>("Cowboy");
            cowboy.gameObject.AddComponent<Rider3rdPerson>();
            cowboy.gameObject.AddComponent<Rigidbody>().mass = 70;
            var zombie = Unit<ZombieUnitView>("Zombie");
            var units = new IntGameobjectDictionary();
            // Both ends of the range are included, so every view-type id from GOON1_COWBOY to
            // DOCTOR2_COWBOY maps to the one shared cowboy prefab.
            for (int viewType = UnitViewType.GOON1_COWBOY; viewType <= UnitViewType.DOCTOR2_COWBOY; viewType++) units.Add(viewType, cowboy.gameObject);
            for (int viewType = UnitViewType.GUNMAN_ZOMBIE_VARIANT; viewType <= UnitViewType.DOCTOR2_ZOMBIE; viewType++) units.Add(viewType, zombie.gameObject);
            // GameObject.Find returns null when no active object is named "Factories", and the
            // .transform call then throws.
            var unitsFactory = Battle.Node("UnitViewFactory", GameObject.Find("Factories").transform).AddComponent<UnitViewFactory>();
            Battle.Set(unitsFactory, "prefabs", units);
            accessor.UnitsFactory = unitsFactory;

            // Only UnitType.ANIMAL gets a prefab, a bare node, so createAnimal returns null for
            // any other type.
            Battle.Set(accessor.AnimalsFactory, "prefabs", new IntGameobjectDictionary { { UnitType.ANIMAL, Battle.Node("Animal", prefabs) } });
            var horse = accessor._horseFactory.GetHorse(UnitType.HORSE);
            horse.BaseSpeed = 8;
            horse.gameObject.AddComponent<Animal>();
            horse.gameObject.AddComponent<Mountable>();

            // ---- the canvas: the squad's unit buttons, the horse button ----
            var canvas = accessor._canvas;
            var unitButton = Battle.UiNode("UnitButton", prefabs).AddComponent<UnitUiButton>();
            unitButton.gameObject.AddComponent<Image>();
            unitButton.gameObject.AddComponent<Button>().onClick.AddListener(unitButton.OnButtonClick);
            Battle.Set(canvas, "_unitUiButtonPrefab", unitButton);
            Battle.Set(canvas, "_unitUiButtonsPanel", Battle.UiNode("Squad", canvas.transform).transform);
            // The horse button calls canvas.useHorse directly and needs no prefab.
            Button("HorseButton", canvas.transform, "Horse").onClick.AddListener(canvas.useHorse);

            // ---- the dialogs ----
            var dialogs = new IntGameobjectDictionary
            {
                { DialogType.BaseInfoDialog, Dialog<DialogController>("InfoDialog", prefabs).gameObject },
                { DialogType.JoinOrLeaveSquad, YesNo<JoinLeaveSquadDialog>("JoinLeaveSquadDialog", prefabs).gameObject },
                { DialogType.GuardOrLeaveCamp, YesNo<GuardOrLeaveCampDialog>("GuardDialog", prefabs).gameObject },
            };
            // Built outside the initializer because it needs a Next button on top of the yes/no
            // setup.
            var story = YesNo<StoryDialog>("StoryDialog", prefabs);
            Battle.Set(story, "_nextButton", Button("Next", story.transform, "Next"));
            dialogs.Add(DialogType.NpcStoryDialog, story.gameObject);
            // A plain dialog, not a yes/no one: its confirm button is okButton.
            var levelUp = Dialog<LevelUpDialog>("LevelUpDialog", prefabs);
            foreach (var name in new[] { "Strength", "Agility", "Endurance", "Perception", "GunSkill", "MeleeSkill", "LockpickSkill", "SurvivalSkill" })
                Battle.Set(levelUp, "add" + name, Button("Add" + name, levelUp.transform, "+"));
            // Assigned directly rather than through Battle.Set.
            levelUp.okButton = Button("Ok", levelUp.transform, "OK");
            foreach (var name in new[] { "strength", "agility", "endurance", "perception", "guns", "melee", "lockpick", "survival", "totalStat", "totalSkill" })
                Battle.Set(levelUp, name, Label(char.ToUpper(name[0]) + name.Substring(1), levelUp.transform));
            dialogs.Add(DialogType.LevelUpMenu, levelUp.gameObject);
            // Reads the DialogsFactory's private instance field "prefabs". If that field is
            // absent, GetField returns null and GetValue throws.
            var existing = (IntGameobjectDictionary)typeof(DialogsFactory).GetField("prefabs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(accessor._dialogsFactory);
            // Sets by key: a dialog type already present gets its prefab replaced, and the
            // factory's other entries stay.
            foreach (var pair in dialogs) existing[pair.Key] = pair.Value;
        }
    }
}
