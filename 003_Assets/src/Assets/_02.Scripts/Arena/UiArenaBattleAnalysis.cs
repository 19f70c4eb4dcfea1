/*
 * Displays one hero's line in an arena battle analysis: icon, localized name, result value and a
 * progress bar scaled against a maximum. Awake blanks the widgets. UpdateForm fills them and makes
 * a tap on the icon open the arena hero detail popup for that icon's hero.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.Arena
{
    public class UiArenaBattleAnalysis : UnityEngine.MonoBehaviour
    {
        public StandardIconDefaultHolder Icon;
        public UILabel CharacterName;
        public UIProgressBar ResultProgress;
        public UILabel ResultValueLabel;

        // Use this for initialization
        void Awake()
        {
            Icon.Icon.ClearAndShowBaseBackgroundImage();
            CharacterName.text = String.Empty;
            ResultValueLabel.text = String.Empty;
            ResultProgress.value = 0;
        }

        public void UpdateForm(ArenaBattleAnalysisInfo info,int maxResultValue)
        {
            Icon.Icon.UpdateFrom(info.Hero, false);
            Icon.Icon.SetClickHandler((icon, longPress) =>
                {
                    UIWinPopUpHeroDetail.CreateForArena(icon.HeroIconControl.TargetHeroData);
                });

            CharacterName.text = GameInstance.Instance.HeroNameLangSpec.FindByName(info.Hero.HeroSpec.UiNameId);
            // "{0:n0}" adds group separators and no decimals, so 12345 shows as "12,345" in
            // cultures that use commas.
            ResultValueLabel.text = String.Format("{0:n0}", info.ResultValue);
            // The bar shows the value's share of maxResultValue: 750 of 1000 gives 0.75, and a
            // value equal to the maximum fills the bar.
            ResultProgress.value = (float)info.ResultValue / (float)maxResultValue;

        }

    }
}
