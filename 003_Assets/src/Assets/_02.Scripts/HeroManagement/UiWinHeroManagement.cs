/*
 * Hero inventory window with three bottom tabs: heroes (0), equipment (1) and miscellaneous items
 * (2). Create either opens a hero detail popup or pushes this window and runs Init, which must
 * follow the push. Awake attaches the hero click handler and the equipment filter. Init fills
 * labels, builds the hero list, creates the two sale controllers and sets quest notification
 * icons. Each item tab has a sale mode: the sale button starts that tab's controller and disables
 * its other buttons, confirm or cancel re-enable them, and the controllers' StatusChanged handlers
 * update the cancel button and gold label. Changing tabs rebuilds the chosen list, clears other
 * state and hides the sale panel.
 */
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    public class UiWinHeroManagement : UiWindow
    {
        public UILabel TitleLabel;

        public LayerTabController BottomTabController;
        public InventoryControllerHero HeroListController;
        public InventoryControllerEquip EquipListController;
        public InventoryControllerConsumable ConsumableListController;
        /// <summary>
        /// Both sale controllers are created in Init, so the sale and tab handlers depend on Init
        /// having run.
        /// </summary>
        EquipmentItemSaleController equipmentItemSaleController;
        MiscItemSaleController miscItemSaleController;

        public GameObject SalesItemObject;
        public GameObject CancelSaleButton;
        public UILabel SaleGoldValueTextLabel;
        public UILabel ConfirmSaleButtonTextLabel;
        public UILabel CancelSaleButtonTextLabel;

        public UILabel HeroReturnButtonTextLabel;

        public GameObject HeroTab;
        public GameObject EquipTab;
        public GameObject MiscTab;

        public UISprite EquipmentSortButtonSprite;
        public UIButton EquipmentSortButton;
        public UISprite EquipmentSaleButtonSprite;
        public UIButton EquipmentSaleButton;
        public UISprite EquipmentExtendButtonSprite;
        public UIButton EquipmentExtendButton;
        public UISprite MiscItemSortButtonSprite;
        public UIButton MiscItemSortButton;
        public UISprite MiscItemSaleButtonSprite;
        public UIButton MiscItemSaleButton;
        public UISprite MiscItemExtendButtonSprite;
        public UIButton MiscItemExtendButton;

        public UILabel EquipmentSaleButtonLabel;
        public UILabel MiscItemSaleButtonLabel;

        public GameObject MainQuestNotiIconForReturnButton;

        /// <summary>
        /// When a hero is given, only the detail popup opens and null is returned, so callers must
        /// check the result.
        /// </summary>
        public static UiWinHeroManagement Create(HeroData heroData = null)
        {
            if (heroData != null)
            {
                UIWinPopUpHeroDetail.CreateWithIcons(heroData, null);
                return null;
            }

            var newWindow = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HeroManagement/WinHeroManagement") as UiWinHeroManagement;
            // Init is not called from Awake, so it must be called once the window is pushed.
            newWindow.Init();
            return newWindow;
        }

        public void Awake()
        {
            TitleLabel.text = ConstString.UI_HeroInventory_Title;

            // Runs once per window instance. A press opens the detail popup with the clicked hero
            // and the whole hero icon list.
            HeroListController.Clicked += delegate(InventoryIconContext<HeroData> iconData, bool isLongPress)
            {
                if (iconData == null)
                    return;

                if (iconData.TargetData != null)
                {
                    UIWinPopUpHeroDetail.CreateWithIcons(iconData.TargetData, HeroListController.IconDataList);
                }
            };

            // The equipment tab lists only items whose OwnerHeroInstanceId is 0.
            EquipListController.Filter += delegate(ItemInstance itemInstance)
            {
                return itemInstance.OwnerHeroInstanceId == 0;
            };
        }

        public void Init()
        {
            // The tab indexes 0, 1 and 2 set up here are the values OnTabChanged and the sale
            // handlers switch on.
            BottomTabController.Initialize(3, 0);

            BottomTabController.TabList[0].TabNameLabel.text = ConstString.Hero;
            BottomTabController.TabList[1].TabNameLabel.text = ConstString.EquipmentShort;
            BottomTabController.TabList[2].TabNameLabel.text = ConstString.ETC;

            HeroListController.SetAutoStatusLabel();
            // Only the hero list is built on opening; the other lists are built when their tab is
            // chosen.
            HeroListController.CreateListContents(null, true, false);

            BottomTabController.SetTabButtonClickHandler(BottomTabController_OnTabButtonClicked);

            EquipmentSaleButtonLabel.text = ConstString.UI_SelectSale;
            MiscItemSaleButtonLabel.text = ConstString.UI_SelectSale;
            ConfirmSaleButtonTextLabel.text = ConstString.UI_ConfirmSale;
            CancelSaleButtonTextLabel.text = ConstString.UI_CancelSale;

            HeroReturnButtonTextLabel.text = ConstString.UI_MercenaryTradeTitleModify;

            equipmentItemSaleController = new EquipmentItemSaleController(EquipListController);
            equipmentItemSaleController.StatusChanged += EquipmentItemSaleContollerStatusChanged;
            miscItemSaleController = new MiscItemSaleController(ConsumableListController);
            miscItemSaleController.StatusChanged += MiscItemSaleContollerStatusChanged;

            // The callback registered here is removed in OnClosingEvent.
            GameInstance.Instance.GlobalObjects.InnBottomMenu.Set_OnMainQuestCleared(OnMainQuestCleared);

            // The return-button icon tracks only the HeroCreateHero mission. The hero tab icon
            // shows if either HeroCreateHero or HeroReinforce is pending.
            if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.Heroes, PubRareRequestMissionType.HeroCreateHero, string.Empty))
            {
                MainQuestNotiIconForReturnButton.SetActive(true);
            }
            else
            {
                MainQuestNotiIconForReturnButton.SetActive(false);
            }

            if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.Heroes, PubRareRequestMissionType.HeroCreateHero, string.Empty) ||
                MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.Heroes, PubRareRequestMissionType.HeroReinforce, string.Empty))
            {
                BottomTabController.TabList[0].SetMainQuestNoti();
            }
            else
            {
                BottomTabController.TabList[0].ClearMainQuestNoti();
            }

            Show();
        }

        private void OnMainQuestCleared()
        {
            BottomTabController.TabList[0].ClearMainQuestNoti();
        }

        public void OnClickSaleButton()
        {
            SalesItemObject.gameObject.SetActive(true);
            
            if (BottomTabController.SelectedTabIndex == 1)
            {
                // The IsRunning check makes repeated presses do nothing. Otherwise Begin starts
                // sale mode, and the tab's sort, sale and extend buttons stay disabled until
                // confirm or cancel.
                if (equipmentItemSaleController.IsRunning)
                {
                    return;
                }
                
                equipmentItemSaleController.Begin();
                DisableOthersEquipmentButtonsOnEnteringSaleMode();
            }
            else if (BottomTabController.SelectedTabIndex == 2)
            {
                if (miscItemSaleController.IsRunning)
                {
                    return;
                }

                miscItemSaleController.Begin();
                DisableOthersMiscItemButtonsOnEnteringSaleMode();                
            }
            else
            {
                return;
            }
        }

        public void OnClickConfirmSaleButton()
        {
            if (BottomTabController.SelectedTabIndex == 1)
            {
                if (equipmentItemSaleController.IsRunning)
                {
                    // The panel is hidden and the buttons are re-enabled only inside the callback,
                    // so both stay as they are until the controller invokes it.
                    equipmentItemSaleController.CheckItemsGradeFirstAndSaleItem(
                        () =>
                        {
                            SalesItemObject.gameObject.SetActive(false);
                            EnableOtherEquipmentButtonssOnEscapingSaleMode();
                        });
                }
            }
            else if (BottomTabController.SelectedTabIndex == 2)
            {
                if (miscItemSaleController.IsRunning)
                {
                    miscItemSaleController.CheckItemsGradeFirstAndSaleItem(
                        () =>
                        {
                            SalesItemObject.gameObject.SetActive(false);
                            EnableOtherMiscItemButtonssOnEscapingSaleMode();
                        });
                }
            }
            else
            {
                return;
            }
        }

        public void OnClickCancelSaleButton()
        {
            if (BottomTabController.SelectedTabIndex == 1)
            {
                if (equipmentItemSaleController.IsRunning)
                {
                    // The buttons are re-enabled at once, while the panel is hidden only when the
                    // controller calls OnCancelSaleConfirmed.
                    equipmentItemSaleController.CancelSale(OnCancelSaleConfirmed);
                    EnableOtherEquipmentButtonssOnEscapingSaleMode();
                }
            }
            else if (BottomTabController.SelectedTabIndex == 2)
            {
                if (miscItemSaleController.IsRunning)
                {
                    miscItemSaleController.CancelSale(OnCancelSaleConfirmed);
                    EnableOtherMiscItemButtonssOnEscapingSaleMode();
                }
            }
            else
            {
                return;
            }
        }

        private void OnCancelSaleConfirmed()
        {
            SalesItemObject.gameObject.SetActive(false);
        }

        void EnableOtherEquipmentButtonssOnEscapingSaleMode()
        {
            ButtonSpriteProcedure.SetDivideButtonYellow(EquipmentSortButtonSprite);
            EquipmentSortButton.isEnabled = true;
            ButtonSpriteProcedure.SetDivideButtonYellow(EquipmentSaleButtonSprite);
            EquipmentSaleButton.isEnabled = true;
            ButtonSpriteProcedure.SetTopbarBuyButtonSprite(EquipmentExtendButtonSprite);
            EquipmentExtendButton.isEnabled = true;
        }

        void EnableOtherMiscItemButtonssOnEscapingSaleMode()
        {
            ButtonSpriteProcedure.SetDivideButtonYellow(MiscItemSortButtonSprite);
            MiscItemSortButton.isEnabled = true;
            ButtonSpriteProcedure.SetDivideButtonYellow(MiscItemSaleButtonSprite);
            MiscItemSaleButton.isEnabled = true;
            ButtonSpriteProcedure.SetTopbarBuyButtonSprite(MiscItemExtendButtonSprite);
            MiscItemExtendButton.isEnabled = true;
        }

        void DisableOthersEquipmentButtonsOnEnteringSaleMode()
        {
            ButtonSpriteProcedure.SetDivideButtonGray(EquipmentSortButtonSprite);
            EquipmentSortButton.isEnabled = false;
            ButtonSpriteProcedure.SetDivideButtonGray(EquipmentSaleButtonSprite);
            EquipmentSaleButton.isEnabled = false;
            ButtonSpriteProcedure.SetTopbarBuyButtonDisableSprite(EquipmentExtendButtonSprite);
            EquipmentExtendButton.isEnabled = false;
        }

        private void DisableOthersMiscItemButtonsOnEnteringSaleMode()
        {
            ButtonSpriteProcedure.SetDivideButtonGray(MiscItemSortButtonSprite);
            MiscItemSortButton.isEnabled = false;
            ButtonSpriteProcedure.SetDivideButtonGray(MiscItemSaleButtonSprite);
            MiscItemSaleButton.isEnabled = false;
            ButtonSpriteProcedure.SetTopbarBuyButtonDisableSprite(MiscItemExtendButtonSprite);
            MiscItemExtendButton.isEnabled = false;
        }

        public void Start()
        {
            SetDefaultClickEvents();
        }

        private void BottomTabController_OnTabButtonClicked(LayerTab layerTab)
        {
            var selectedTab = layerTab.TabIndex;
            OnTabChanged(selectedTab);
        }

        /// <summary>
        /// Builds the chosen tab's list and clears the lists and sale controllers tied to the other
        /// tabs. It re-enables the chosen item tab's buttons, and the sale panel is always hidden
        /// afterwards.
        /// </summary>
        private void OnTabChanged(int selectedTab)
        {
            switch (selectedTab)
            {
                case 0:
                    HeroListController.CreateListContents(null, true, false);
                    ConsumableListController.Clear();
                    EquipListController.Clear();
                    equipmentItemSaleController.Clear();
                    miscItemSaleController.Clear();
                    break;
                case 1:
                    EquipListController.SetAutoStatusLabel();
                    EquipListController.CreateListContents(null, true, false);
                    ConsumableListController.Clear();
                    miscItemSaleController.Clear();
                    EnableOtherEquipmentButtonssOnEscapingSaleMode();
                    break;
                case 2:
                    // The consumable list builder takes two arguments, unlike the hero and
                    // equipment lists.
                    ConsumableListController.CreateListContents(true, false);
                    EquipListController.Clear();
                    equipmentItemSaleController.Clear();
                    EnableOtherMiscItemButtonssOnEscapingSaleMode();
                    break;
            }
            SalesItemObject.gameObject.SetActive(false);
        }

        protected override void OnOpenEvent(bool isByRefresh)
        {
            if (isByRefresh)
            {
                return;
            }
        }

        void MiscItemSaleContollerStatusChanged()
        {
            if (miscItemSaleController.IsRunning)
            {
                CancelSaleButton.SetActive(true);
            }
            else
            {
                CancelSaleButton.SetActive(false);
            }

            // Formats with thousands grouping, so 12345 gold shows as "12,345" with the current
            // culture's separator.
            SaleGoldValueTextLabel.text = miscItemSaleController.SaleGold.ToString("#,##0");
        }

        public void EquipmentItemSaleContollerStatusChanged()
        {
            if (equipmentItemSaleController.IsRunning)
            {
                CancelSaleButton.SetActive(true);
            }
            else
            {
                CancelSaleButton.SetActive(false);
            }

            // Same update as the misc item handler, but for the equipment sale controller.
            SaleGoldValueTextLabel.text = equipmentItemSaleController.SaleGold.ToString("#,##0");
        }

        protected override void OnClosingEvent()
        {
            // Releases the detail camera actor request and unregisters the quest-cleared callback
            // set in Init.
            MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();

            GameInstance.Instance.GlobalObjects.InnBottomMenu.Clear_OnMainQuestCleared();
        }

        // 버튼을 누르면 호출되는 이벤트입니다.
        public delegate void ClickEvent();
        /// <summary>
        /// Close is routed through this replaceable delegate. Start assigns the default, so any
        /// assignment made before Start is overwritten.
        /// </summary>
        public ClickEvent OnButtonClicked_CloseEvent;
        public ClickEvent OnButtonClicked_ManageEquipmentEvent;

        public void OnButtonClicked_Close()
        {
            if (OnButtonClicked_CloseEvent != null)
            {
                OnButtonClicked_CloseEvent();
            }
        }

        public void SetDefaultClickEvents()
        {
            OnButtonClicked_CloseEvent = DefaultOnButtonClicked_Close;
        }

        private void DefaultOnButtonClicked_Close()
        {
            // Closes whatever window is on top of the stack, then clears the hero detail texture.
            MainUiConnector.Instance.WindowStack.CloseTopWindow();
            MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(null);
        }

        /// <summary>
        /// Goes through the tab controller's click path, so the result matches a user tap. Any
        /// other inventory type is ignored.
        /// </summary>
        public void OpenTabByIneventoryType(InventoryType type)
        {
            switch (type)
            {
                case InventoryType.Hero:
                    {
                        BottomTabController.OnButtonClicked_Tab(HeroTab);
                    }
                    break;

                case InventoryType.Equip:
                    {
                        BottomTabController.OnButtonClicked_Tab(EquipTab);
                    }
                    break;

                case InventoryType.Consumable:
                    {
                        BottomTabController.OnButtonClicked_Tab(MiscTab);
                    }
                    break;
            }
        }

        public void OnMoreInfoButtonClicked()
        {
            // Opens the help window with this window's title and the "Setup_Hero" key.
            UiWinMoreInfo.Create(TitleLabel.text, "Setup_Hero");
        }

        public void OnHeroReturnButtonClicked()
        {
            UiWinMercenaryBroker.Create();
        }
    }
}
