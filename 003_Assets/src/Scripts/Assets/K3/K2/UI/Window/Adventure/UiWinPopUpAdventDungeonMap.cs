/*
 * Advent world map popup. It opens only while the advent dungeon status is Open. Otherwise it
 * shows a notification and Create returns null instead of a window. Init takes the map name and
 * image from the current advent spec, starts the countdown to the dungeon finish time and
 * initializes each dungeon flag with the current group ID.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class UiWinPopUpAdventDungeonMap : UiWindow
{
    public UISprite AdventWorldMap;
    public UILabel AdventWorldNameLabel;
    public List<UiAdventDungeonFlag> DungeonFlags;
    public AdventRemainTimeControl TimeController;

    private AdventSpec adventSpec;

    public static UiWinPopUpAdventDungeonMap Create()
    {
        if (GameInstance.Instance.AdventSpecManager.AdventDungeonStatus != AdventStatus.Open)
        {
            // Callers of Create get null in this case and must check for it.
            UiWinSimpleNotification.CreateA1(ConstString.UI_AdventDungeonNotOpenedMsg);
            return null;
        }
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/WinPopUpAdventDungeonMap") as UiWinPopUpAdventDungeonMap;
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        adventSpec = GameInstance.Instance.AdventSpecManager.CurrentSpec;

        TimeController.Init(GameInstance.Instance.AdventSpecManager.FinishDungeonTime);
        // The map name in the spec is a key that is resolved to display text through AdventLang.
        AdventWorldNameLabel.text = GameInstance.Instance.AdventLang.FindByName(adventSpec.AdventMapName);
        AdventWorldMap.spriteName = adventSpec.AdventMapImage;

        // Every flag receives the same group ID.
        foreach (var flag in DungeonFlags)
        {
            flag.Init(GameInstance.Instance.AdventSpecManager.AdventGroupID);
        }
    }
}
