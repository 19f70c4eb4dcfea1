/*
 * Shows a matched arena opponent: name, rank, one hero icon per party member and the party's total
 * battle power. UpdateFrom first clears the view through Initialize. It then builds HeroData for
 * each party entry through the hero manager and fills the icons in order. Finally it totals power
 * from the heroes the icons now hold.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.ExtensionMethods;

namespace Assets._02.Scripts.Arena
{
    public class UiArenaMatchedPlayer : UnityEngine.MonoBehaviour
    {
        public StandardIconDefaultHolder[] HeroIconList;
        public UILabel PlayerNameLabel;
        public UILabel RankLabel;
        public UILabel PartyPowerLabel;

        void Awake()
        {
            this.Initialize();
        }

        public void Initialize()
        {
            this.PlayerNameLabel.text = String.Empty;
            this.RankLabel.text = String.Empty;

            for (int i = 0; i < this.HeroIconList.Length; i++)
            {
                this.HeroIconList[i].Icon.ClearAndShowBaseBackgroundImage();
            }
        }

        public void UpdateFrom(ArenaPlayerInfo playerInfo)
        {
            this.Initialize();

            this.PlayerNameLabel.text = playerInfo.UserName;

            // Rank is zero-based and -1 means unranked: Rank 0 shows as 1, and Rank -1 shows the
            // not-applicable text.
            if(playerInfo.Rank != -1)
                this.RankLabel.text = String.Format(ConstString.UI_Pvp_RankFormat, playerInfo.Rank + 1);
            else
                this.RankLabel.text = ConstString.UI_Pvp_NotApplicable;

            // Party entries fill icons by index, so Party.Length must not exceed
            // HeroIconList.Length, or indexing throws.
            for (int i = 0; i < playerInfo.Party.Length; i++)
            {
                var info = playerInfo.Party[i];

                // The hero is built as local only when the opponent's UserID matches the signed-in
                // account.
                var local = playerInfo.UserID == GameInstance.Instance.PlayerData.AccountData.UserID;

                var hero = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataFromHeroInfo(info, local);

                this.HeroIconList[i].Icon.UpdateFrom(hero);

                // Each filled icon gets a handler whose body is empty.
                this.HeroIconList[i].Icon.SetClickHandler
                    ((icon, isLongPress) =>
                    {
                    });
            }

            this.UpdatePartyPower();
        }

        private void UpdatePartyPower()
        {
            int power = 0;
            for (int i = 0; i < this.HeroIconList.Length; i++)
            {
                HeroData hero = this.HeroIconList[i].Icon.HeroIconControl.TargetHeroData;
                // Icons without a hero add nothing to the total.
                if (hero == null)
                    continue;
                power += hero.Parameters.BattlePower();
            }

            this.PartyPowerLabel.text = power.ToString();
        }
    }
}
