/// <summary>
/// Keeps a stack of UiWindow objects created under WindowBaseObject, giving each one a panel depth
/// and a local z so that later windows sit in front of earlier ones, plus a reference-counted
/// loading indicator that lives outside the stack. PushWindow creates a window from a path, can
/// hide the current top window, pushes the new one and blurs the current main view.
/// RemoveWindowFromStack and RemoveUpperWindowsFromStack pop and destroy windows down to a target,
/// then call RefreshTop, which shows and refreshes the new top and syncs LastInsertedPanelDepth to
/// it. When the stack is empty, RefreshTop resets the depth and restores the main view instead.
/// InsertWindowAbove splices an already created window into the middle of the stack and renumbers
/// every window above it. WindowStack and LastInsertedPanelDepth are shared by all these methods,
/// so depth stays consistent only when windows enter and leave through them rather than through the
/// raw Pop.
/// </summary>
public class UiWindowStack : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Path strings of the kind taken by PushWindow's windowPrefabPath; within this class only the
    /// two loading indicator paths are used directly, in PushLoadingIndicator.
    /// </summary>
    public const string WinPrefabPath_Dungeon = "UI2/Window/B01.WinDungeon";
    public const string WinPrefabPath_WinSelectStage = "UI2/Window/B03.WinSelectStage";
    public const string WinPrefabPath_PopUpSelectHelpItem = "UI2/Dungeon/WinPopUpSelectHelpItem";

    public const string WinPrefabPath_Blacksmith = "UI2/Window/Blacksmith/WinBlacksmith";
    public const string WinPrefabPath_WinPopUpSelectCatalyst = "UI2/Window/Blacksmith/Reclassify/WinPopUpSelectCatalyst";

    public const string WinPrefabPath_Pvp = "UI2/Window/H01.WinPvP";
    public const string WinPrefabPath_PvpResult = "UI2/Window/H04.WinPvPResult";
    public const string WinPrefabPath_PvpDetailHeroList = "UI2/Window/H03.WinPvpDetailHeroList";
    public const string WinPrefabPath_PopUpPvPRewardInfo = "UI2/Window/H05.WinPopUpPvPRewardInfo";

    public const string WinPrefabPath_InnCustom = "UI2/Window/E01.WinInnCustomize";

    public const string WinPrefabPath_Bedroom = "UI2/Window/Bedroom/WinBedroom";
    public const string WinPrefabPath_PopUpSelectBedroomUser = "UI2/Window/Bedroom/WinPopUpSelectBedroomUser";
    public const string WinPrefabPath_PopUpUsingBedResult = "UI2/Window/Bedroom/WinPopUpUsingBedResult";

    public const string WinPrefabPath_PopUpSelectTrainee = "UI2/Window/TrainingRoom/Training/WinPopUpSelectTrainingHero";

    public const string WinPrefabPath_Gameroom = "UI2/Window/L01.WinGameroom";

    public const string WinPrefabPath_DeleteInventoryItems = "UI2/Window/G04.WinPopUpDeleteItems";

    public const string WinPrefabPath_CreateAccount = "UI2/Window/Account/WinCreateACcount";
    public const string WinPrefabPath_CreateNickName = "UI2/Window/Account/WinCreateNickName";

    public const string WinPrefabPath_LoadingIndicator = "UI2/Window/WinLoadingIndicator";
    public const string WinPrefabPath_LoadingIndicatorForTitle = "UI2/Window/WinLoadingIndicatorForTitle";

    public const string WinPrefabPath_PopUpB1 = "UI2/Window/PopUp/WinSimpleConfirm";
    public const string WinPrefabPath_PopUpB1ForTitle = "UI2/Window/PopUp/TitleScene/WinSimpleConfirmForTitle";

    public const string WinPrefabPath_PopUp_UseGold = "UI2/Window/PopUp/WinSimpleConfirmUseGold";
    public const string WinPrefabPath_PopUp_UseGem = "UI2/Window/PopUp/WinSimpleConfirmUseGem";
    public const string WinPrefabPath_PopUp_UseMileage = "UI2/Window/PopUp/WinSimpleConfirmUseMileage";
    public const string WinPrefabPath_PopUp_Notice = "UI2/Window/Notice/WinNotice";

    public const string WinPrefabPath_PopUpA1 = "UI2/Window/PopUp/WinSimpleNotification";
    public const string WinPrefabPath_PopUpA1ForTitle = "UI2/Window/PopUp/TitleScene/WinSimpleNotificationForTitle";

    public const string WinPrefabPath_OpenContentConfirm = "UI2/Window/PopUp/WinOpenContentConfirm";
    public const string WinPrefabPath_PopUpWinMonthlyPackageGoodsGained = "UI2/Window/PopUp/WinPackageGoodsGained";
    public const string WinPrefabPath_PopUpWinTranscendPackageGoodsGained = "UI2/Window/PopUp/WinTranscendPackageGoodsGained";
    public const string WinPrefabPath_PopUpWinCatalystPackageGoodsGained = "UI2/Window/PopUp/WinCatalystPackageGoodsGained";
    public const string WinPrefabPath_PopUpAmountOfGoodsGained = "UI2/Window/PopUp/WinAmountOfGoodsGained/WinAmountOfGoodsGained";
    public const string WinPrefabPath_PopUpHighGradeIncludedNotification = "UI2/Window/PopUp/WinHighGradeIncludedNotification/WinHighGradeIncludedNotification";
    public const string WinPrefabPath_PopUpAmountOfFriendshipPoints = "UI2/Window/PopUp/WinAmountOfFriendshipPoints";

    public const string WinPrefabPath_ErrorNotification = "UI2/Window/PopUp/WinErrorNotification";
    public const string WinPrefabPath_ErrorNotificationForTitle = "UI2/Window/PopUp/TitleScene/WinErrorNotificationForTitle";

    public const string WinPrefabPath_PopUpB2 = "UI2/Window/WinSimpleSelection";
    public const string WinPrefabPath_PopUpC1 = "UI2/Window/WinPopUp_2_C_1";

    public const string WinPrefabPath_GachaMain = "UI2/Window/Gacha/WinGachaMain";

    public const string WinPrefabPath_StoryDungeonSelection = "UI2/Dungeon/WinStoryDungeonSelection";

    public const string WinPrefabPath_DungeonStoryScript = "UI2/Window/N07.WinPopUpStoryScriptPlayer";

    public const string WinPrefabPath_SelectLoginTypeGoogle = "UI2/Window/PopUp/TitleScene/WinSelectLoginType_Google";
    public const string WinPrefabPath_SelectLoginTypeApple = "UI2/Window/PopUp/TitleScene/WinSelectLoginType_Apple";





    public const string WinPrefabPath_PopUpItemDisassembleCandidatesSelection = "UI2/Window/C11.WinItemDisassembleCandidatesSelection";
    public const string WinPrefabPath_PopUpItemReinforceOrModifyCandidateSelection = "UI2/Window/C12.WinItemManageCandidateSelection";

    public const string WinPrefabPath_PopUpEquipDisassembleResult = "UI2/Window/Blacksmith/WinDisassembleResultPopUp";
    public const string WinPrefabPath_PopUpEquipReinforceConfirm = "UI2/Window/Blacksmith/WinReinforceConfirmPopUp";
    public const string WinPrefabPath_PopUpEquipReinforce = "UI2/Window/Blacksmith/Reinforce/WinPopUpReinforce";
    public const string WinPrefabPath_PopUpEquipReinforceResult = "UI2/Window/Blacksmith/Reinforce/WinReinforceResultPopUp";
    public const string WinPrefabPath_PopUpEquipEvolutionConfirm = "UI2/Window/Blacksmith/WinEvolutionConfirmPopUp";
    public const string WinPrefabPath_PopUpEquipEvolutionResult = "UI2/Window/Blacksmith/WinEvolutionResultPopUp";
    public const string WinPrefabPath_PopUpMoreDetailModifyOptionInfo = "UI2/Window/Blacksmith/WinItemOptionCandidatesPopUp";
    public const string WinPrefabPath_PopUpEquipReclassifyResult = "UI2/Window/Blacksmith/Reclassify/WinReclassifyResultPopUp";
    public const string WinPrefabPath_PopUpModifyTargetSelection = "UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetSelection";
    public const string WinPrefabPath_PopUpModifyTargetItemSelection = "UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetItemSelection";
    
    public const string WinPrefabPath_PopUpModifyTargetHeroSelection = "UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetHeroSelection";
    public const string WinPrefabPath_PopUpModifyOptionFix = "UI2/Window/Blacksmith/Modify/WinModifyItemOptionFix";
    public const string WinPrefabPath_PopUpModifyOptionResult = "UI2/Window/Blacksmith/Modify/WinModifyItemOptionResult";

    public const string WinPrefabPath_PopUpEquipDetail = "UI2/Window/ItemDetail/WinPopUpEquipDetail";
    public const string WinPrefabPath_PopUpEquipDetailWithHero = "UI2/Window/ItemDetail/WinPopUpEquipDetailWithHero";
    public const string WinPrefabPath_PopUpConsumableDetail = "UI2/Window/ItemDetail/WinPopUpConsumableDetail";
    public const string WinPrefabPath_PopUpSkillDetail = "UI2/Window/SkillDetail/WinPopUpSkillDetail";
    
    public const string WinPrefabPath_Quest = "UI2/Window/Quest/WinQuest";
    public const string WinPrefabPath_AdvanceHeroResult = "UI2/Window/Gacha/WinAdvanceHeroResult";
    public const string WinPrefabPath_TargetAdvanceHero = "UI2/Window/Gacha/WinTargetAdvanceHero";


    public const string WinPrefabPath_TrainingRoom = "UI2/Window/TrainingRoom/WinTrainingRoom";
    public const string WinPrefabPath_PopUpHeroReinforce = "UI2/Window/TrainingRoom/Reinforce/WinPopUpReinforce";
    public const string WinPrefabPath_PopUpHeroEvolution = "UI2/Window/TrainingRoom/Evolution/WinPopUpEvolution";
    public const string WinPrefabPath_PopUpHeroSkillEnhance = "UI2/Window/TrainingRoom/SkillEnhance/WinPopUpSkillEnhance";
    public const string WinPrefabPath_PopUpHeroSkillEnhanceSelectHero = "UI2/Window/TrainingRoom/SkillEnhance/WinPopUpSkillEnhanceSelectHero";

    public const string WinPrefabPath_PopUpHeroReinforceResult = "UI2/Window/TrainingRoom/Reinforce/WinPopUpReinforceResult";
    public const string WinPrefabPath_PopUpHeroTrainingResult = "UI2/Window/TrainingRoom/Training/WinPopUpTrainingResult";
    public const string WinPrefabPath_PopUpHeroSkillEnhanceResult = "UI2/Window/TrainingRoom/SkillEnhance/WinPopUpSkillEnhanceResult";
    public const string WinPrefabPath_PopUpHeroEvolutionResult = "UI2/Window/TrainingRoom/Evolution/WinPopUpEvolutionResult";

    
    public const string WinPrefabPath_PopUpTargetHeroSelection = "UI2/Window/V02.WinPopUpTargetHeroSelection";
    public const string WinPrefabPath_PopUpMaterialSelection = "UI2/Window/V04.WinPopUpMaterialSelection";
    public const string WinPrefabPath_PopUpEvolutionResult = "UI2/Window/V05.WinPopUpEvolutionResult";



    public const string WinPrefabPath_PeddlerStore = "UI2/Window/Z01.WinPeddlerStore";
    public const string WinPrefabPath_PopUpDoorToDoorSellingConfirm = "UI2/Window/Z02.WinPopUpDoorToDoorSellingConfirm";
    public const string WinPrefabPath_VisitedPeddlerStore = "UI2/Window/Z03.WinVisitedPeddlerStore";
    public const string WinPrefabPath_PopUpVisitedPeddlerStoreBuyingConfirm = "UI2/Window/Z04.WinPopUpVisitedPeddlerStoreBuyingConfirm";
    public const string WinPrefabPath_PopUpDoorToDoorSellingResult = "UI2/Window/Z05.WinPopUpDoorToDoorSellingResult";

    public const string WinPrefabPath_MailBox = "UI2/Window/MailBox/WinMailBox";
    public const string WinPrefabPath_PopuAmountOfGoodsGainedForMailBox = "UI2/Window/MailBox/WinAmountOfGoodsGainedforMailBox";
    public const string WinPrefabPath_PopUpGetHeroItemMailBox = "UI2/Window/MailBox/WinPopUpGetHeroItemMailBox";

    public const string WinPrefabPath_Chat = "UI2/Window/M01.WinChat";

    public const string WinPrefabPath_CashShop = "UI2/Window/CashShop/WinCashShop";
    public const string WinPrefabPath_CashShopHeroGachaResult = "UI2/Window/CashShop/WinPopUpCashShopHeroGachaResult";
    public const string WinPrefabPath_CashShopEquipGachaResult = "UI2/Window/CashShop/WinPopUpCashShopEquipGachaResult";
    public const string WinPrefabPath_CashShopSpecificHero = "UI2/Window/CashShop/WinPopUpSpecificHero";
    public const string WinPrefabPath_WinPopUpGachaCostSelect = "UI2/Window/CashShop/WinPopUpGachaCostSelect";

    public const string WinPrefabPath_WinPopUpStaminaRefillCostSelect = "UI2/Window/PopUp/WinPopUpStaminaRefillCostSelect";

    public const string WinPrefabPath_HonorShop = "UI2/Window/HonorShop/WinHonorShop";
    public const string WinPrefabPath_WinPopUpHonorShopResult = "UI2/Window/HonorShop/WinPopUpHonorShopResult";

    public const string WinPrefabPath_ScenarioDungeonWorldMap = "UI2/Window/N01.WinScenarioDungeonWorldMap";
    public const string WinPrefabPath_ScenarioDungeonStageSelection = "UI2/Window/N02.WinPopUpScenarioDungeonStageSelection";
    public const string WinPrefabPath_ScenarioDungeonHeroSelection = "UI2/Window/N04.WinPopUpScenarioDungeonHeroSelection";
    public const string WinPrefabPath_ScenarioDungeonResult = "UI2/Window/DungeonSelection/ScenarioDungeon/ScenarioDungeonClearResult";

    public const string WinPrefabPath_WinBattleMenu = "UI2/Window/O01.WinBattleMenu";
    public const string WinPrefabPath_WinPopUpDailyStageSelection = "UI2/Window/DungeonSelection/DailyDungeon/WinDailyDungeon";
    public const string WinPrefabPath_WinPopUpWeeklyStageReady = "UI2/Window/O07.WinPopUpWeeklyStageReady";
    public const string WinPrefabPath_WinPopUpGuerrillaStageSelection = "UI2/Window/DungeonSelection/GuerrillaDungeon/WinGuerrillaDungeon";
    public const string WinPrefabPath_WinPopUpScenarioStageSelection = "UI2/Window/DungeonSelection/ScenarioDungeon/WinScenarioDungeon";
    public const string WinPrefabPath_WinPopUpDailyDungeonResult = "UI2/Window/DungeonSelection/DailyDungeon/DailyDungeonClearResult";
    public const string WinPrefabPath_WinPopUpGuerrillaDungeonResult = "UI2/Window/DungeonSelection/GuerrillaDungeon/GuerrillaDungeonClearResult";

    public const string WinPrefabPath_MercenaryBroker = "UI2/Window/MercenaryBroker/WinMercenaryBroker";
    public const string WinPrefabPath_MercenaryTrade = "UI2/Window/MercenaryBroker/WinMercenaryTrade";
    public const string WinPrefabPath_MercenaryTradeDetail = "UI2/Window/MercenaryBroker/WinMercenaryTradeDetail";
    public const string WinPrefabPath_MercenaryTradeResult = "UI2/Window/MercenaryBroker/WinMercenaryTradeResult";

    public const string WinPrefabPath_InnManagement = "UI2/Window/InnManagement/WinInnManagement";
    public const string WinPrefabPath_FloorReinforceHeroSelection = "UI2/Window/InnManagement/WinPopUpFloorReinforceHeroSelection";
    public const string WinPrefabPath_PopUpFloorInfo = "UI2/Window/InnManagement/WinPopUpFloorInfo";
    public const string WinPrefabPath_FloorReinforceResult = "UI2/Window/InnManagement/WinPopUpFloorReinforceResult";

    public const string WinPrefabPath_HeroCollection = "UI2/Window/HeroCollection/WinHeroCollection";
    public const string WinPrefabPath_SettingPopup = "UI2/Window/Setting/WinSettingPopup";
    public const string WinPrefabPath_LanguageSettingPopup = "UI2/Window/Setting/WinLangSettingPopup";
    public const string WinPrefabPath_UiWinPopupChangeUserName = "UI2/Window/Account/WinPopupChangeUserName";

    public const string WinPrefabPath_AttendCheckCalender = "UI2/Window/AttendCheck/WinAttendCalendar";

    public const string WinPrefabPath_UiWinHeroManagement = "UI2/Window/HeroManagement/WinHeroManagement";
    public const string WinPrefabPath_UiWinHeroStoryPopup = "UI2/Window/HeroManagement/WinHeroStoryPopup";
    public const string WinPrefabPath_UIWinPopUpHeroDetail = "UI2/Window/HeroManagement/WinPopUpHeroDetail";
    public const string WinPrefabPath_UIWinPopUpHeroDetailEquipItemControl = "UI2/Window/HeroManagement/WinPopUpHeroDetailEquipItemControl";
    public const string WinPrefabPath_UIWinPopUpUnequipItem = "UI2/Window/HeroManagement/WinPopUpUnequipItem";
    public const string WinPrefabPath_WinPortal = "UI2/Window/P01.WinPortal";
    public const string WinPrefabPath_WinPartyModification = "UI2/Window/PartySetting/WinPopUpPartyModification";
    public const string WinPrefabPath_WinDungeonPartySelection = "UI2/Window/DungeonPartySelection/WinPopUpDungeonPartySelection";
    public const string WinPrefabPath_WinFormationReinforcement = "UI2/Window/Formation/WinPopUpFormationReinforcement";
    public const string WinPrefabPath_WinFormationReinforceComplete = "UI2/Window/Formation/WinPopUpFormationReinforceComplete";
    public const string WinPrefabPath_WinFormationSelect = "UI2/Window/Formation/WinPopUpFormationSelect";
    
    public const string WinPrefabPath_Restaurant = "UI2/Window/Restaurant/WinRestaurant";
    public const string WinPrefabPath_SelectCookWorker = "UI2/Window/Restaurant/WinPopUpSelectCookWorker";
    public const string WinPrefabPath_CookResult = "UI2/Window/Restaurant/WinPopUpCookResult";

    public const string WinPrefabPath_WinFriend = "UI2/Window/Friend/WinFriend";

    public const string WinPrefabPath_AlchemyRoom = "UI2/Window/AlchemyRoom/WinAlchemyRoom";
    public const string WinPrefabPath_SelectAlchemyWorker = "UI2/Window/AlchemyRoom/WinPopUpSelectAlchemyWorker";
    public const string WinPrefabPath_AlchemyResult = "UI2/Window/AlchemyRoom/WinPopUpAlchemyResult";

    public const string WinPrefabPath_Pub = "UI2/Window/Pub/WinPub";
    public const string WinPrefabPath_PopUpPubMainQuestDetail = "UI2/Window/Pub/WinPopUpPubMainQuestDetail";
    public const string WinPrefabPath_PopUpPubSubQuestDetail = "UI2/Window/Pub/WinPopUpPubSubQuestDetail";
    public const string WinPrefabPath_PopUpPubCommissionMaterialDetail = "UI2/Window/Pub/WinPopUpPubCommissionMaterialDetail";
    public const string WinPrefabPath_PopUpPubCommissionResult = "UI2/Window/Pub/WinPopUpPubCommissionResult";



    public const string WinPrefabPath_WinArena = "UI2/Window/Arena/WinArena";
    public const string WinPrefabPath_WinPopupArenaRewardInfo = "UI2/Window/Arena/WinPopUpArenaRewardInfo";
    public const string WinPrefabPath_WinPopupArenaDungeonPartyInfo = "UI2/Window/Arena/WinPopupArenaDungeonPartyInfo";
    public const string WinPrefabPath_WinPopupArenaLeaderboard = "UI2/Window/Arena/WinPopupArenaLeaderboard";
    public const string WinPrefabPath_WinPoopupArenaSkillSetting = "UI2/Window/Arena/WinPopupArenaSkillSetting";
    public const string WinPrefabPath_WinPopupArenaResult = "UI2/Window/Arena/WinPopupArenaResult";
    public const string WinPrefabPath_WinArenaPartySelection = "UI2/Window/Arena/WinPopUpArenaPartySelection";
    public const string WinPrefabPath_WinArenaUserInfo = "UI2/Window/Arena/WinPopUpArenaUserInfo";


    public const string WinPrefabPath_WinHonorArena = "UI2/Window/HonorArena/WinHonorArena";
    public const string WinPrefabPath_WinHonorArenaPartySelection = "UI2/Window/HonorArena/WinPopUpHonorArenaPartySelection";
    public const string WinPrefabPath_WinPopupHonorArenaResult = "UI2/Window/HonorArena/WinPopupHonorArenaResult";
    public const string WinPrefabPath_WinHonorArenaMatchingList = "UI2/Window/HonorArena/WinPopUpHonorArenaMatchingList";
    public const string WinPrefabPath_WinPopupHonorArenaRewardInfo = "UI2/Window/HonorArena/WinPopUpHonorArenaRewardInfo";
    public const string WinPrefabPath_WinHonorArenaSeasonPreview = "UI2/Window/HonorArena/WinHonorArenaSeasonPreview";
    public const string WinPrefabPath_WinHonorArenaWinnerInfo = "UI2/Window/HonorArena/WinPopUpHonorArenaWinnerInfo";
    public const string WinPrefabPath_WinHonorArenaSuperGrandSlammerInfo = "UI2/Window/HonorArena/SuperGrandSlamInfo/WinPopUpHonorArenaSuperGrandSlammerInfo";
    public const string WinPrefabPath_WinHonorArenaSuperGrandSlamHelp = "UI2/Window/HonorArena/SuperGrandSlamInfo/WinPopUpHonorArenaSuperGrandSlamHelp";
    public const string WinPrefabPath_WinHonorArenaHallOfFame = "UI2/Window/HonorArena/HallOfFame/WinPopUpHonorArenaHallOfFame";
    public const string WinPrefabPath_WinHonorArenaSelectWinnerCharacter = "UI2/Window/HonorArena/WinPopUpHonorArenaSelectWinnerCharacter";
    public const string WinPrefabPath_WinHonorArenaSelectRewardRune = "UI2/Window/HonorArena/WinPopUpHonorArenaSelectRewardRune";




    
    public const string WinPrefabPath_WinPopUpAdventStageSelection = "UI2/Window/AdventDungeon/WinAdventDungeonStageSelection";
    public const string WinPrefabPath_WinAdventDungeonStageSelectionListItem = "UI2/Window/AdventDungeon/WinAdventDungeonStageSelectionListItem";
    public const string WinPrefabPath_WinPopUpAdventDungeonPartySelection = "UI2/Window/AdventDungeon/WinPopUpAdventDungeonPartySelection";
    public const string WinPrefabPath_WinPopUpAdventPrepare = "UI2/Window/AdventDungeon/WinPopUpAdventPrepare";
    public const string WinPrefabPath_WinPopUpAdventDungeonRewards = "UI2/Window/AdventDungeon/WinPopUpAdventDungeonRewards";
    public const string WinPrefabPath_WinPopUpAdventDungeonMap = "UI2/Window/AdventDungeon/WinPopUpAdventDungeonMap";
    public const string WinPrefabPath_WinPopUpAdventDungeonResult = "UI2/Window/AdventDungeon/AdventDungeonClearResult";

    public const string WinPrefabPath_WinPopUpEquipSortFilter = "UI2/Window/SortAndFilter/WinPopUpEquipSortFilter";
    public const string WinPrefabPath_WinPopUpHeroSortFilter = "UI2/Window/SortAndFilter/WinPopUpHeroSortFilter";
    public const string WinPrefabPath_WinPopUpMiscSortFilter = "UI2/Window/SortAndFilter/WinPopUpMiscSortFilter";

    public const string WinPrefabPath_WinPopUpDungeonRebirth = "UI2/Dungeon/WinPopUpDungeonRebirth";

    public const string WinPrefabPath_UIWinPopUpAdsGacha = "UI2/Window/WinPopUpAdsGacha";

    public const string WinPrefabPath_PopUpMonsterDetail = "UI2/Window/PopUp/WinPopUpMonsterDetail";
    
    // 관리
    public int MinPanelZ = 7000;
    /// <summary>
    /// Each newly placed window gets the previous LastInsertedPanelDepth plus this step, so with
    /// MinPanelDepth 0 the first three pushes get depths 100, 200 and 300.
    /// </summary>
    private int PanelDepthIncrement = 100;
    /// <summary>
    /// Z is MinPanelZ plus this step times the stack count before the push, so the first window
    /// gets z 7000, the second 6900 and the third 6800, each one nearer than the last.
    /// </summary>
    private int PanelZIncrement = -100;

    /// <summary>
    /// Written straight onto the indicator's panel and not taken from the 100-per-window sequence;
    /// starting from a MinPanelDepth of 0, the tenth pushed window also reaches depth 1000.
    /// </summary>
    public int LoadingIndicatorPanelDepth = 1000;

    // External
    public UIRoot UiRoot;
    /// <summary>
    /// Base of the depth sequence, copied into LastInsertedPanelDepth in Awake and again whenever
    /// RefreshTop finds the stack empty.
    /// </summary>
    public int MinPanelDepth;

    /// <summary>
    /// Depth of the most recently placed window, or of the current top after RefreshTop; the next
    /// push adds PanelDepthIncrement to it.
    /// </summary>
    public int LastInsertedPanelDepth;

    /// <summary>
    /// Parent object under which every stacked window and the loading indicator are instantiated.
    /// </summary>
    public UnityEngine.GameObject WindowBaseObject; // 윈도우가 붙는 곳?

    /// <summary>
    /// Top of this stack is the visible, active window; every removal path works from the top down.
    /// </summary>
    private System.Collections.Generic.Stack<UiWindow> WindowStack = new System.Collections.Generic.Stack<UiWindow>();

    /// <summary>
    /// Reference count of outstanding PushLoadingIndicator calls; only the transitions between 0
    /// and 1 create or destroy the indicator.
    /// </summary>
    public int LoadingIndicatorRequested = 0;
    /// <summary>
    /// Single shared indicator instance, non-null only while LoadingIndicatorRequested is above
    /// zero.
    /// </summary>
    public UiWindowLoadingIndicator LoadingIndicatorWindow;

    public int Count {
        get {
            return WindowStack.Count;
        }
    }

    /// <summary>
    /// Raw pop that skips destroying the object, RefreshTop and the view restore; on an empty stack
    /// Stack&lt;T&gt;.Pop throws InvalidOperationException.
    /// </summary>
    public UiWindow Pop() {
        return WindowStack.Pop();
    }

    /// <summary>
    /// Unlike Pop, this safe read returns null when the stack is empty instead of throwing.
    /// </summary>
    public UiWindow Peek() {
        if (WindowStack.Count == 0) return null;
        return WindowStack.Peek();
    }

    /// <summary>
    /// Seeds the depth counter so the first push lands at MinPanelDepth plus 100; if MinPanelDepth
    /// is changed after Awake, the new value takes effect only once RefreshTop sees an empty stack.
    /// </summary>
    private void Awake() {
        LastInsertedPanelDepth = MinPanelDepth;

    }

    /// <summary>
    /// Default form: hides the current top window and lets the new one be hidden by later pushes.
    /// </summary>
    public UiWindow PushWindow(string windowPrefabPath) {
        return PushWindow(windowPrefabPath, true);
    }

    public UiWindow PushWindow(string windowPrefabPath, bool hideBackWindow) {
        return PushWindow(windowPrefabPath, hideBackWindow, true);
    }

    /// <summary>
    /// Instantiates the window, assigns depth and z from the current counters, optionally hides the
    /// old top, pushes, then blurs the main view.
    /// </summary>
    public UiWindow PushWindow(string windowPrefabPath, bool hideBackWindow, bool hideMe) {
        UiWindow targetObject = CommonProcedure.CreateInstanceUnder<UiWindow>(WindowBaseObject, windowPrefabPath);

        // Gives the window a reference back to this stack.
        targetObject.WindowStack = this;

        // With hideMe false, BlockHideWhenWindowStacked is called on the new window; how that
        // interacts with HideTemporarilyByNewWinddowStacked is decided inside UiWindow.
        if (!hideMe) {
            targetObject.BlockHideWhenWindowStacked();
        }

        // Resets the scale and position of the fresh instance under its parent before the z offset
        // below is applied.
        targetObject.transform.localScale = UnityEngine.Vector3.one;
        targetObject.transform.localPosition = UnityEngine.Vector3.zero;

        // Example: LastInsertedPanelDepth 200 gives this window depth 300, and the counter moves
        // to 300 for the next push.
        int depth = LastInsertedPanelDepth + PanelDepthIncrement;
        targetObject.WindowDepth = depth;
        LastInsertedPanelDepth = depth;

        // Uses the count before this window is pushed, so with two windows already stacked z
        // becomes 7000 - 200 = 6800.
        int posZ = MinPanelZ + PanelZIncrement * WindowStack.Count;
        UnityEngine.Vector3 locPos = targetObject.gameObject.transform.localPosition;
        locPos.z = posZ;
        targetObject.gameObject.transform.localPosition = locPos;

        // Must run before the Push below, since HideTopWindow acts on whatever is currently on
        // top, which is still the previous window here.
        if (hideBackWindow) {
            HideTopWindow();
        }

        WindowStack.Push(targetObject);
        // Blurs the main view on every push, including pushes onto a stack that already had
        // windows.
        TurnOffAndBlurView();

        return targetObject;
    }

    /// <summary>
    /// Does nothing on an empty stack, so the first window pushes without hiding anything.
    /// </summary>
    private void HideTopWindow() {
        if (WindowStack.Count <= 0) return;

        UiWindow topWindow = WindowStack.Peek();
        topWindow.HideTemporarilyByNewWinddowStacked();
    }

    /// <summary>
    /// Called only from RefreshTop once the stack becomes empty, undoing the blur that
    /// TurnOffAndBlurView applied on push.
    /// </summary>
    private void TurnOnAndBlurView() {
        ViewBase currentView = MainViewTargetGroupController.Instance.GetCurrnetView();
        currentView.TurnOnAndDisableBlur();
    }

    private void TurnOffAndBlurView() {
        ViewBase currentView = MainViewTargetGroupController.Instance.GetCurrnetView();
        currentView.TurnOffAndBlur();
    }

    /// <summary>
    /// Shared teardown for every window removed from the stack, and for windows that were never
    /// found in it.
    /// </summary>
    private void DestroyWindowObject(UiWindow window) {
        // Object.Destroy takes effect later in the frame, so detaching first takes the window out
        // from under WindowBaseObject right away.
        window.transform.parent = null;
        UnityEngine.Object.Destroy(window.gameObject);
    }

    /// <summary>
    /// Places newWindow directly above targetWindow, giving it targetWindow's depth plus 100, then
    /// pushes back and renumbers the windows that sat above the target.
    /// </summary>
    public void InsertWindowAbove(UiWindow newWindow, UiWindow targetWindow) {
        // newWindow는 windowstack에 포함되지 않은 윈도우
        System.Collections.Generic.Stack<UiWindow> workStack = new System.Collections.Generic.Stack<UiWindow>();

        // Windows above the target go into workStack in reverse order; if targetWindow is null or
        // absent, the whole stack drains and newWindow ends up at the bottom.
        while (WindowStack.Count > 0 && WindowStack.Peek() != targetWindow) {
            workStack.Push(WindowStack.Pop());
        }

        // Unlike PushWindow, this neither instantiates the window, hides any window nor blurs the
        // view; the caller supplies an existing object.
        newWindow.WindowStack = this;

        newWindow.transform.localScale = UnityEngine.Vector3.one;
        newWindow.transform.localPosition = UnityEngine.Vector3.zero;

        // A null target makes the base MinPanelDepth, so newWindow gets MinPanelDepth plus 100.
        int depth = (targetWindow == null ? MinPanelDepth : targetWindow.WindowDepth) + PanelDepthIncrement;
        newWindow.WindowDepth = depth;
        LastInsertedPanelDepth = depth;

        // The count here equals the number of windows left below the target plus the target
        // itself, so newWindow's z stays in the same per-slot sequence PushWindow uses.
        int posZ = MinPanelZ + PanelZIncrement * WindowStack.Count;
        UnityEngine.Vector3 locPos = newWindow.gameObject.transform.localPosition;
        locPos.z = posZ;
        newWindow.gameObject.transform.localPosition = locPos;

        // Popping workStack restores the original order of the upper windows, each one pushed
        // above newWindow.
        WindowStack.Push(newWindow);

        // Refresh windowdepth & z for remaining windows
        while (workStack.Count > 0) {
            UiWindow targetObject = workStack.Pop();

            // Example: stack A(100), B(200), C(300) with target A gives new window 200 at z 6900,
            // then B 300 at z 6800 and C 400 at z 6700.
            depth = LastInsertedPanelDepth + PanelDepthIncrement;
            targetObject.WindowDepth = depth;
            LastInsertedPanelDepth = depth;

            posZ = MinPanelZ + PanelZIncrement * WindowStack.Count;
            locPos = targetObject.gameObject.transform.localPosition;
            locPos.z = posZ;
            targetObject.gameObject.transform.localPosition = locPos;

            WindowStack.Push(targetObject);
        }

        // Re-shows and refreshes the unchanged top window and sets LastInsertedPanelDepth to its
        // new depth.
        RefreshTop();
    }

    /// <summary>
    /// Destroys the given window and every window above it; a null argument is ignored.
    /// </summary>
    public void RemoveWindowFromStack(UiWindow window) {
        if (window == null) return;

        // An empty stack only logs an error; the window object is left alone in that case.
        if (WindowStack.Count == 0) {
            DebugLath.LogError("[DoWindowClosing] No Windows in stack");
            return;
        }

        // Fast path for the common case of closing the top window.
        if (WindowStack.Peek() == window) {
            // stack top window
            WindowStack.Pop();
            DestroyWindowObject(window);
            RefreshTop();
            return;
        }

        // IT sholud not happen actually
        if (WindowStack.Contains(window) == false) {
            // A window that is not in the stack is still destroyed, but RefreshTop is skipped
            // because the stack is unchanged.
            DebugLath.LogError("[DoWindowClosing] Tries to close non-existent window");
            DestroyWindowObject(window);
            return;
        }

        // The Contains check above guarantees this loop finds the target before the stack empties;
        // for example, from A, B, C removing B destroys C and then B, leaving A on top.
        while (true) {
            // Pop until target window will be peeked
            UiWindow w = WindowStack.Pop();
            bool isTargetWindow = (w == window);

            DestroyWindowObject(w);

            if (isTargetWindow) {
                RefreshTop();
                break;
            }
        }
    }

    /// <summary>
    /// Destroys only the windows above the given one and keeps it on the stack as the new top.
    /// </summary>
    public void RemoveUpperWindowsFromStack(UiWindow window) {
        if (window == null) return;

        if (WindowStack.Count == 0) {
            DebugLath.LogError("[DoWindowClosing] No Windows in stack");
            return;
        }

        // When the window is already on top nothing is removed, and RefreshTop is not called.
        if (WindowStack.Peek() == window) {
            // stack top window
            return;
        }

        // IT sholud not happen actually
        if (WindowStack.Contains(window) == false) {
            // A window missing from the stack is destroyed here even though this method otherwise
            // keeps its target.
            DebugLath.LogError("[DoWindowClosing] Tries to close non-existent window");
            DestroyWindowObject(window);
            return;
        }

        // Each popped window that is not the target is destroyed; the target is pushed straight
        // back, then refreshed as top.
        while (true) {
            // Pop until target window will be peeked
            UiWindow w = WindowStack.Pop();
            bool isTargetWindow = (w == window);

            if (isTargetWindow) {
                WindowStack.Push(w);
                RefreshTop();
                break;
            } else {
                DestroyWindowObject(w);
            }
        }
    }

    // 현재 열린 윈도우 닫음
    public void CloseTopWindow() {
        // Safe on an empty stack; it does not pop anything itself.
        if (WindowStack.Count == 0) return;

        UiWindow targetWindow = WindowStack.Peek();
        // Delegates closing to the window's own Hide; any change to the stack depends on what that
        // method does.
        targetWindow.Hide();
    }

    /// <summary>
    /// The loop ends only if each OnButtonClicked_Base_Close call takes the top window off this
    /// stack; otherwise the same window is peeked again.
    /// </summary>
    public void CloseAllWindowStack() {
        while (WindowStack.Count > 0) {
            UiWindow targetWindow = WindowStack.Peek();
            targetWindow.OnButtonClicked_Base_Close();
        }
    }

    /// <summary>
    /// Called after any change to the top of the stack, so the visible window and the depth counter
    /// follow the new top.
    /// </summary>
    public void RefreshTop() {
        if (WindowStack.Count == 0) {
            // Empty stack: depth restarts at MinPanelDepth and the main view is turned back on
            // with its blur removed.
            LastInsertedPanelDepth = MinPanelDepth;
            TurnOnAndBlurView();
        } else {
            UiWindow topWindow = WindowStack.Peek();
            topWindow.ShowAgainWhenItBecomesTopWindow();
            topWindow.Refresh();
            // Example: when a window at depth 300 is removed and the window below is at 200, the
            // next push gets 300 again rather than 400.
            LastInsertedPanelDepth = topWindow.WindowDepth;
        }
    }

    /// <summary>
    /// Only the first request creates the indicator and starts the native activity indicator;
    /// nested requests just add to the count.
    /// </summary>
    public void PushLoadingIndicator() {
        if (LoadingIndicatorRequested <= 0) {
            // Unity's Handheld API controls the device's native spinner; the style set here
            // applies on Android.
            UnityEngine.Handheld.SetActivityIndicatorStyle(UnityEngine.AndroidActivityIndicatorStyle.Small);
            UnityEngine.Handheld.StartActivityIndicator();

            // Picks the regular indicator once the UI atlases report loaded, otherwise the variant
            // under the title path.
            if (GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone) {
                LoadingIndicatorWindow = CommonProcedure.CreateInstanceUnder<UiWindowLoadingIndicator>(WindowBaseObject, WinPrefabPath_LoadingIndicator);
            } else {
                LoadingIndicatorWindow = CommonProcedure.CreateInstanceUnder<UiWindowLoadingIndicator>(WindowBaseObject, WinPrefabPath_LoadingIndicatorForTitle);
            }
        
            LoadingIndicatorWindow.transform.localScale = UnityEngine.Vector3.one;
            LoadingIndicatorWindow.transform.localPosition = UnityEngine.Vector3.zero;

            // The panel depth is set directly and the indicator is never pushed onto WindowStack,
            // so the removal methods and RefreshTop do not affect it.
            LoadingIndicatorWindow.Panel.depth = LoadingIndicatorPanelDepth;
        }

        // Counts every request, including the first one that created the window.
        LoadingIndicatorRequested++;
    }

    /// <summary>
    /// Must be paired with PushLoadingIndicator; the indicator stays up until the count returns to
    /// zero.
    /// </summary>
    public void PopLoadingIndicator() {
        // An unmatched pop logs a warning and leaves the count at zero rather than letting it go
        // negative.
        if (LoadingIndicatorRequested <= 0) {
            DebugLath.LogWarning("Not-Paired LoadingIndicator Pop");
            return;
        }

        LoadingIndicatorRequested--;

        // Example: after three pushes, the first two pops only bring the count down to 2 and then
        // 1, and the third tears the indicator down.
        if (LoadingIndicatorRequested > 0) return;

        LoadingIndicatorRequested = 0;

        // Clearing the reference lets the next push to a zero count create a fresh instance.
        UnityEngine.Object.Destroy(LoadingIndicatorWindow.gameObject);
        LoadingIndicatorWindow = null;
        
        // Stops the native spinner that the first push started.
        UnityEngine.Handheld.StopActivityIndicator();
    }
}
