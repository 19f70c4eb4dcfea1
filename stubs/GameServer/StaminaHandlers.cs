// Stand-in for the game server: stamina (/stamina/...): one point back every StaminaSupplyIntervalMinutes up to the
// account level's MaxStamina (PlayerExpSpec_Data).
using System;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterStaminaHandlers()
        {
            handlers["/stamina/updateandgetstamina"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                SupplyStamina(info);
                return new UpdateStaminaResultInfo { Stamina = info.stamina, NextUpdateTime = info.stamina_next_supply_time };
            };
        }

        private void SupplyStamina(AccountInfo info)
        {
            TimeSpan interval = TimeSpan.FromMinutes(SharedConstants.StaminaSupplyIntervalMinutes);
            int max = MaxStamina(info.level);
            UTCDateTime now = UTCDateTime.Now;
            while (info.stamina < max && info.stamina_next_supply_time <= now)
            {
                info.stamina++;
                info.stamina_next_supply_time = info.stamina_next_supply_time.Add(interval);
            }
            if (info.stamina >= max || info.stamina_next_supply_time <= now)
                info.stamina_next_supply_time = now.Add(interval);
        }

        private int MaxStamina(int accountLevel)
        {
            var levels = Table<Inn.Network.API.Definitions.Spec.PlayerLevelSpec>(SharedConstants.SpecName_PlayerExpSpec).GetAllSpecList();
            return levels[Math.Min(accountLevel, levels.Count) - 1].MaxStamina;
        }
    }
}
