/*
 * Shows a hero's name line, hero info, and two tabs: the story text and the base stats.
 * isStoryMode records which tab is active. Init opens the story tab. On close the hero info is
 * cleared and Closed is raised, so an opener such as the hero detail window can restore its own
 * view.
 */
using System;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    /// <summary>
    /// 히어로 스토리 팝업
    /// </summary>
    public class UIWinHeroStoryPopup : UiWindow
    {
        public UILabel HeroNameLabel;
        public GameObject StatGroup;
        public UILabel StatButtonLabel;
        public UISprite StatButtonSprite;
        public CurrentBaseStatUpdater StatUpdator;
        public GameObject StoryGroup;
        public UILabel StoryLabel;
        public UISprite StoryButtonSprite;
        public UILabel StoryButtonLabel;
        public WinPopUpHeroInfo TargetHeroInfo;

        /// <summary>
        /// Starts false so that the OnClickedStoryButton call in Init really switches to the story
        /// tab, because that method does nothing when already in story mode.
        /// </summary>
        private bool isStoryMode = false;

        public event Action Closed;
        
        public HeroData targetHeroData { get; private set; }

        public static UIWinHeroStoryPopup Create(HeroData heroData)
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/HeroManagement/WinHeroStoryPopup") as UIWinHeroStoryPopup;
            window.Init(heroData);
            window.Show();
            return window;
        }

        public void Init(HeroData targetHeroData)
        {
            this.targetHeroData = targetHeroData;
            var reinforceLevel = targetHeroData.ReinforceLevel.Level;
            // A "+N" suffix is added only for a positive reinforcement level. For example, level
            // 30 with reinforcement 2 gives "Lv.30 Name +2".
            if (reinforceLevel > 0)
            {
                HeroNameLabel.text =
                    string.Format("Lv.{0} {1} +{2}", targetHeroData.CurrentLevel,
                        GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId), reinforceLevel.ToString());
            }
            else
            {
                HeroNameLabel.text =
                    string.Format("Lv.{0} {1}", targetHeroData.CurrentLevel,
                        GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId));
            }
            TargetHeroInfo.Init();
            TargetHeroInfo.SetHero(targetHeroData);

            StoryButtonLabel.text = ConstString.UI_HeroDetail_StoryButton;
            StatButtonLabel.text = ConstString.UI_HeroDetail_StatButoon;
            OnClickedStoryButton();
        }

        /// <summary>
        /// Hero info is cleared first, and Closed is raised only after the base close handling.
        /// </summary>
        protected override void OnClosedEvent()
        {
            TargetHeroInfo.Clear();
            base.OnClosedEvent();
            if (Closed != null)
            {
                Closed();
            }
        }

        public void OnClickedStoryButton()
        {
            if (!isStoryMode)
            {
                isStoryMode = true;
                StatGroup.SetActive(false);
                StoryGroup.SetActive(true);

                StoryLabel.text = GameInstance.Instance.HeroDescLangSpec.FindByName(targetHeroData.HeroSpec.UiDescriptionId);

                // The active tab's button gets the gray sprite and the other button the yellow
                // one.
                ButtonSpriteProcedure.SetDivideButtonYellow(StatButtonSprite);
                ButtonSpriteProcedure.SetDivideButtonGray(StoryButtonSprite);
            }
        }

        public void OnClickedStatButton()
        {
            if (isStoryMode)
            {
                isStoryMode = false;
                StatGroup.SetActive(true);
                StoryGroup.SetActive(false);

                // Stats are refreshed each time the stat tab is opened, not in Init.
                StatUpdator.UpdateForm(targetHeroData);

                ButtonSpriteProcedure.SetDivideButtonYellow(StoryButtonSprite);
                ButtonSpriteProcedure.SetDivideButtonGray(StatButtonSprite);
            }
        }
    }
}
