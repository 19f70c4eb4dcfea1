/*
 * Applies the client-side results of clearing a main quest. For specs whose open condition is
 * AlwaysPopUp, AfterCompleteQuest shows the content-unlock confirm popup. In its callback it
 * unlocks a level floor, scenario stages or an exploration region, reinitializes both maps and
 * unpacks rewards. Other specs unpack rewards at once. UnpackReward credits the four currencies,
 * adds items or a hero, and shows a result popup whose close plays the completion dialog and
 * advances the quest index. The quest-complete event, dialog-log clear, Pub menu alert clear and
 * caller's callback run right after the popup is created, not from its callback.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;
using System.Collections.Generic;
using Assets._02.Scripts.InnCustomizing.FloorReinforces;

public class MainQuestCompleteProcedure
{
    public static void AfterCompleteQuest(MainQuestSpec spec, ClearMainQuestResultInfo response, CallbackDelegate callback)
    {
        //미션 팝업 창 우선 보여주기
        if(spec.TypeOpenCondition == Inn.Network.API.Definitions.Spec.MainQuestOpenCondition.AlwaysPopUp)
        {
            // The unlock work and UnpackReward run only inside this confirm callback, so in this
            // branch rewards are applied when the callback fires, not before the event and
            // callback at the end of the method.
            UIWinOpenContentConfirm.Create(spec, () =>
            {
                switch(spec.OpenContentType)
                {
                    //l 케이스 공개
                    case MainQuestOpenContentType.Level:
                        LevelType levelType = LevelType.None;
                        // "AlchemyRoom" is mapped to LevelType.Alchemy by hand; any other value
                        // must be an exact LevelType name, because Enum.Parse throws on an unknown
                        // name.
                        if (spec.OpenContentValue == "AlchemyRoom")
                        {
                            levelType = LevelType.Alchemy;
                        }
                        else
                        {
                            levelType = (LevelType)System.Enum.Parse(typeof(LevelType), spec.OpenContentValue);
                        }

                        MainUiConnector.Instance.WindowStack.CloseAllWindowStack();

                        // A floor is built only when the player does not own this level yet; an
                        // owned level skips both the build and the bottom-menu registration.
                        if (GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType) == null)
                        {

                            if (MainUiConnector.Instance.CurrentView != ScreenType.Inn)
                            {
                                MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.Inn);
                            }

                            var levelSpecName = CommonCalculator.GetLevelSpecNameFromInnLevelType(levelType);
                            var spec_levelActor = GameInstance.Instance.LevelSpec.FindByName(levelSpecName);

                            // The new floor's instance ID and floor number come from the key and
                            // value of the response's NewFloorInfo, and its Level starts at 1.
                            var lv = new LevelData
                            {
                                InstanceID = response.NewFloorInfo.Key,
                                Name = spec_levelActor.UniqueName,
                                Floor = response.NewFloorInfo.Value,
                                Spec = spec_levelActor,
                                Level = 1
                            };

                            // BuildNewLevel is a coroutine started on LevelActorManager, so the
                            // build can carry on over later frames after this method has returned.
                            GameInstance.Instance.LevelActorManager.StartCoroutine(
                                GameInstance.Instance.PlayerData.InnCustomManager.BuildNewLevel(lv, false));

                            MenuItemSpec menuSpec = null;
                            // The menu entry is matched by comparing each MenuItemType's enum name
                            // with the same OpenContentValue string used for the level; when
                            // nothing matches, menuSpec stays null.
                            menuSpec = GameInstance.Instance.MenuItemSpec.SpecList.Find(x => x.MenuItemType.ToString() == spec.OpenContentValue);

                            Assets._02.Scripts.Menu.MenuItemInfo miinfo = Assets._02.Scripts.Menu.MenuItemInfo.Create(menuSpec);
                            GameInstance.Instance.GlobalObjects.InnBottomMenu.AddMenuItem(miinfo.Category, miinfo);
                            GameInstance.Instance.GlobalObjects.InnBottomMenu.AddMenuItemEvent(menuSpec.MenuItemType, Assets._02.Scripts.Menu.MenuItemActionProcedure.GetMenuItemAction(menuSpec.ActionType));
                        }
                        break;
                    //s 스테이지 및 지역 공개
                    case MainQuestOpenContentType.ScenarioDungen:
                        ScenarioDungeonStageDataManager stageDataManager = GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager;

                        // Opens the next scenario stage, then raises the stored max stage to the
                        // stage named by OpenContentValue.
                        GameInstance.Instance.StageClearInfoManager.OpenNewScenarioStage(null, true);
                        stageDataManager.UpdateMaxStage(spec.OpenContentValue);
                        break;
                    //e 탐색 지역 공개
                    case MainQuestOpenContentType.ExpDungeon:
                        // For exploration unlocks, OpenContentValue holds a numeric exploration
                        // spec index, converted with Convert.ToInt32.
                        var spec_exp = GameInstance.Instance.ExplorationSpec.GetSpec(System.Convert.ToInt32(spec.OpenContentValue));
                        GameInstance.Instance.StageClearInfoManager.OpenNewRegion(spec_exp);
                        break;
                    // Character unlocks do nothing in this switch; only the map reinitialization
                    // and rewards below follow.
                    case MainQuestOpenContentType.Character:
                        break;
                }

                //지역 새로 불러오기
                MainViewTargetGroupController.Instance.ExplorationView.Map.Init(MainViewTargetGroupController.Instance.ExplorationView.ViewHeight);
                MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.Refresh();

                UnpackReward(spec, response);
            });
        } else
        {
        //보상 획득
            UnpackReward(spec, response);
        }

        //이벤트(퀘스트 완료)
        EventProcedure.MainQuestComplete.Invoke();

        //대화 로그 비우기
        GameInstance.Instance.PlayerData.MainQuestDataManager.DialogShownLogClear();

        //메인 퀘스트 메뉴 알림 비우기
        GameInstance.Instance.GlobalObjects.InnBottomMenu.ClearNewEvent(MenuItemType.Pub);
        
        // callback is optional and runs last, after the event, the dialog-log clear and the menu
        // alert clear.
        if (callback != null) { callback(); }
    }

    /// <summary>
    /// Credits the reward currencies, then fills the popup list according to the spec's drop set
    /// type.
    /// </summary>
    private static void UnpackReward(MainQuestSpec spec, ClearMainQuestResultInfo response)
    {
        // RewardMoneys is indexed by CostType for all four currencies: Gold, Gem, Stamina and
        // Mileage.
        AccountProcedure.IncreaseGold(response.RewardMoneys[Inn.Network.API.Definitions.Types.CostType.Gold], true);
        AccountProcedure.IncreaseGem(response.RewardMoneys[Inn.Network.API.Definitions.Types.CostType.Gem]);
        AccountProcedure.IncreaseStamina(response.RewardMoneys[Inn.Network.API.Definitions.Types.CostType.Stamina]);
        AccountProcedure.IncreaseMileage(response.RewardMoneys[Inn.Network.API.Definitions.Types.CostType.Mileage]);
        // drop set 타입을 확인하여 각 list에 획득한 보상 넣어주기
        if (spec.DropSetType == Inn.Network.API.Definitions.Spec.MainQuestDropsetType.DropDataItem)
        {
            List<ItemInstance> items = new List<ItemInstance>();
            // A null RewardItems still shows the result popup, with an empty list.
            if (response.RewardItems != null)
            {
                foreach (ItemInfo iteminfo in response.RewardItems)
                {
                    ItemInstance item = iteminfo.Unpack();
                    // Each unpacked item goes into the inventory as well as into the list shown in
                    // the popup.
                    GameInstance.Instance.PlayerData.InventoryData.AddItem(item, true);
                    items.Add(item);
                }
            }
            // Closing this popup plays the Complete dialog, advances CurrQuestIndex by one and
            // checks for the next main quest, so quest progression waits on the popup.
            UiWinPopUpPubCommissionResult.Create(spec, items, () =>
            {
                MainQuestDialogProcedure.ShowDialog(spec, MainQuestDescType.Complete);
                GameInstance.Instance.PlayerData.MainQuestDataManager.SetCurrentQuestIndex(GameInstance.Instance.PlayerData.MainQuestDataManager.CurrQuestIndex + 1);
                GameInstance.Instance.PlayerData.MainQuestDataManager.CheckNewMainQuest();
            });
        } else if(spec.DropSetType == Inn.Network.API.Definitions.Spec.MainQuestDropsetType.DropDataHero)
        {
            List<HeroData> heros = new List<HeroData>();
            // At most one hero is rewarded; a null RewardHero leaves the list empty, but the popup
            // still opens.
            if(response.RewardHero != null)
            {
                HeroData newHero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(response.RewardHero, true);
                GameInstance.Instance.PlayerData.HeroManager.CheckAsNewHero(newHero);
                heros.Add(newHero);
            }
            // Same close behaviour as the item branch: Complete dialog, quest index plus one, then
            // the new-quest check.
            UiWinPopUpPubCommissionResult.Create(spec, heros, () =>
            {
                MainQuestDialogProcedure.ShowDialog(spec, MainQuestDescType.Complete);
                GameInstance.Instance.PlayerData.MainQuestDataManager.SetCurrentQuestIndex(GameInstance.Instance.PlayerData.MainQuestDataManager.CurrQuestIndex + 1);
                GameInstance.Instance.PlayerData.MainQuestDataManager.CheckNewMainQuest();
            });
        }
    }
}
