// Scene 1, Mission1: the tutorial. A 14 x 12 board (Battle builds it, with the tutorial's players):
// the Ranger (rifle, bandages) and the Scout (pistol, knife) in the south-west, four zombies to the
// east and north, a civilian to save in the east, and two more zombies shut in the north-east corner
// (walls on x = 11, a barricade on 12..13, 8) under clouds. The Tutorial component names them all, with the cells each of the
// first two is sent to; the HUD gets the pop-up with its blocks and the end-turn button's glow.
using System.Linq;
using GarlaNo;
using TbsFramework.Cells;
using TbsFramework.Players;
using TbsFramework.Units;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void Mission1()
        {
            var b = Battle.Build(14, 12, new[] { (11, 8), (11, 9), (11, 10), (11, 11) }, tutorial: true);
            b.Goals(killAllEnemies: true);

            var ranger = b.Character("Ranger", 1, 1, hitPoints: 10, actionPoints: 2, movement: 4, "Rifle");
            ranger.AmmoInInventory = 12;
            ranger.DefenceFactor = 1;
            ranger.Bandages = 2;
            ranger.BandageHeal = 4;
            ranger.BandageUseCost = 1;
            ranger.BandageUseRange = 1;
            var scout = b.Character("Scout", 1, 3, hitPoints: 12, actionPoints: 2, movement: 3, "Pistol", "Knife");
            scout.AmmoInInventory = 8;
            scout.DefenceFactor = 1;
            scout.BandageHeal = 4;
            var civilian = b.Character("Civilian", 13, 6, hitPoints: 6, actionPoints: 2, movement: 3, "Pistol");
            civilian.IsInteractable = false;
            Battle.Set(civilian, "_isWoman", true);

            var zombie1 = b.Zombie("Zombie1", b.Units, 9, 2, hitPoints: 3, group: 1);
            var zombie2 = b.Zombie("Zombie2", b.Units, 8, 4, hitPoints: 3, group: 2);
            Battle.Set(zombie2, "_movementRangePerPoint", 3f);
            var zombie3 = b.Zombie("Zombie3", b.Units, 6, 8, hitPoints: 3, group: 3);
            var zombie4 = b.Zombie("Zombie4", b.Units, 5, 9, hitPoints: 3, group: 3, weapon: "ZombieTeeth");
            var finalZombies = new Unit[] { b.Zombie("FinalZombie1", b.Units, 12, 10, hitPoints: 3, group: 4), b.Zombie("FinalZombie2", b.Units, 13, 10, hitPoints: 3, group: 4) };

            // The barricade that shuts the pocket until the cinematic, and its clouds.
            var blocking = new[] { b.Cells[(12, 8)], b.Cells[(13, 8)] };
            foreach (var cell in blocking)
            {
                cell.IsTaken = true;
                Battle.Node("Barricade", cell.transform, new Vector3(0, 0.5f, 0)).AddComponent<MeshRenderer>();
            }
            var fog = new[] { (12, 9), (13, 9), (12, 10), (13, 10), (12, 11), (13, 11) }.Select(c => b.Cells[c]).ToArray();
            foreach (var cell in fog)
            {
                var cloud = Battle.Node("Cloud", cell.transform, new Vector3(0, 1.5f, 0)).AddComponent<Cloud>();
                Battle.Set(cloud, "_renderer", cloud.gameObject.AddComponent<MeshRenderer>());
            }

            var tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
            Battle.Set(b.Grid.PlayersParent.Find("Player").GetComponent<HumanPlayerTutorial>(), "_tutorial", tutorial);
            Battle.Set(tutorial, "_cellGrid", b.Grid);
            Battle.Set(tutorial, "_uiController", b.Ui);
            var hud = b.Ui.transform;
            var bottomPanel = hud.Find("BottomPanel");
            Battle.Set(tutorial, "_bottomPanelController", bottomPanel.GetComponent<BottomPanelController>());
            // The four action buttons sit together, apart from the end-turn button.
            var buttons = Battle.UiNode("Buttons", bottomPanel).transform;
            foreach (var name in new[] { "ChangeWeapon", "Reload", "Defence", "Heal" })
                bottomPanel.Find(name).SetParent(buttons, false);
            Battle.Set(tutorial, "_bottomPanelButtons", buttons.gameObject);

            var glow = Battle.UiNode("Highlight", bottomPanel.Find("EndTurn"));
            glow.AddComponent<Image>().sprite = Sprite.Blank("EndTurnGlow");
            glow.AddComponent<CanvasGroup>().alpha = 0;
            var highlight = glow.AddComponent<EndTurnButtonHighlight>();
            Battle.Set(highlight, "_glow", glow.GetComponent<CanvasGroup>());
            Battle.Set(tutorial, "_endTurnButtonHighlight", highlight);

            var arrow = Battle.Node("TutorialArrow", b.Prefabs);
            arrow.AddComponent<MeshRenderer>();
            Battle.Set(tutorial, "_tutorialArrow", arrow);

            Battle.Set(tutorial, "_1stUnit", ranger);
            Battle.Set(tutorial, "_2ndUnit", scout);
            Battle.Set(tutorial, "_3rdUnit", civilian);
            foreach (var (field, x, y) in new[] { ("_1stUnit_1stCell", 3, 1), ("_1stUnit_2ndCell", 5, 1), ("_1stUnit_3rdCell", 7, 0), ("_1stUnit_4thCell", 7, 4),
                ("_2ndUnit_1stCell", 4, 5), ("_2ndUnit_2ndCell", 4, 7), ("_2ndUnit_3rdCell", 6, 6), ("_2ndUnit_4thCell", 7, 5) })
                Battle.Set(tutorial, field, (Cell)b.Cells[(x, y)]);
            Battle.Set(tutorial, "_1stZombie", zombie1);
            Battle.Set(tutorial, "_2ndZombie", zombie2);
            Battle.Set(tutorial, "_3rdZombie", zombie3);
            Battle.Set(tutorial, "_4thZombie", zombie4);
            Battle.Set(tutorial, "_finalZombies", finalZombies);
            Battle.Set(tutorial, "_finalCellsBlockingWay", blocking.Cast<Cell>().ToArray());
            Battle.Set(tutorial, "_finalCellsFogOfWar", fog.Cast<Cell>().ToArray());

            var cinematic = new GameObject("Cinematic").transform;
            Battle.Set(tutorial, "_cinematicPos1", Battle.Node("Pos1", cinematic, new Vector3(8, 6, 5)).transform);
            Battle.Set(tutorial, "_cinematicPos2", Battle.Node("Pos2", cinematic, new Vector3(10, 5, 6)).transform);
            Battle.Set(tutorial, "_cinematicRotateToPoint", Battle.Node("LookAt", cinematic, new Vector3(12, 0, 10)).transform);
            for (int i = 1; i <= 3; i++)
            {
                var sound = Battle.Node("ZombiesSound" + i, cinematic).AddComponent<AudioSource>();
                sound.clip = new AudioClip { name = "ZombiesGroan" + i };
                Battle.Set(tutorial, "_cinematicZombiesSound" + i, sound);
            }
            foreach (var field in new[] { "_spriteCameraMovement", "_spriteCameraRotating", "_spriteCameraZooming", "_spriteSelectUnit", "_spriteUnitStats",
                "_spriteUnitPanel", "_spriteUnitPanelLoots", "_spriteUnitPanelBandages", "_spriteZombieStats", "_spriteTeamPanel", "_spriteFlanking",
                "_spriteFlankingShields", "_spriteBiggerMove", "_spriteEndTurn", "_spriteWeaponPanel", "_spriteZombieStatsAttack",
                "_spriteBottomPanelChangeWeapon", "_spriteChangeWeapon", "_spriteBottomPanelDefence", "_spriteDefenceMark",
                "_spriteBottomPanelHeal", "_spriteHeal", "_saveCivilian" })
                Battle.Set(tutorial, field, Sprite.Blank(field.TrimStart('_').Replace("sprite", "")));

            GameObject.Find("CameraRig/Main Camera").AddComponent<FreeCamera>().enabled = false;
            PopUp(b, hud);
        }

        /// <summary>The tutorial's pop-up: a window whose content takes the blocks, a close button, and a
        /// HUD button that opens the last pop-up again.</summary>
        static void PopUp(Battle b, Transform hud)
        {
            var go = Battle.UiNode("PopUp", hud);
            var popUp = go.AddComponent<PopUpController>();
            Battle.Set(b.Ui, "_popUpController", popUp);
            Battle.Set(popUp, "canvasGroupFader", Battle.Group(go, 0));
            var window = Battle.UiNode("Window", go.transform);
            window.AddComponent<Image>().sprite = Sprite.Blank("PopUpWindow");
            var content = Battle.UiNode("Content", window.transform);
            Battle.Set(popUp, "window", window);
            Battle.Set(popUp, "content", content);
            Battle.Set(popUp, "_closeButton", Battle.Button("Close", window.transform, "PopUp_Close", popUp.HidePopUp));
            Battle.Set(popUp, "spacingBetweenBlocks", 10f);
            var audio = go.AddComponent<AudioSource>();
            audio.clip = new AudioClip { name = "PopUp" };
            Battle.Set(popUp, "_audioSource", audio);
            foreach (var (field, name) in new[] { ("titleBlockPrefab", "Title"), ("subtitleBlockPrefab", "Subtitle"), ("textBlockPrefab", "Text") })
                Battle.Set(popUp, field, Battle.Text(name, b.Prefabs).gameObject);
            var image = Battle.UiNode("Image", b.Prefabs);
            image.AddComponent<Image>();
            ((RectTransform)image.transform).sizeDelta = new Vector2(400, 0);
            Battle.Set(popUp, "imageBlockPrefab", image);
            Battle.Button("LastPopUp", hud, "PopUp_ShowLast", popUp.ShowOldPopUp);
        }
    }
}
