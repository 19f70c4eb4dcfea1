using Inn.Network.API.Definitions.PacketInfo;

namespace Assets._02.Scripts.Data
{
    /// <summary>
    /// Keeps the account's stamina in step with the server: at each supply time it asks the server and takes what it says.
    /// </summary>
    public class StaminaSyncronizer
    {
        private readonly AccountData accountData;
        private long eventIndex = -1;

        public StaminaSyncronizer(AccountData accountData)
        {
            this.accountData = accountData;
            RegisterUpdateEvent();
        }

        private void SyncToServer()
        {
            GameInstance.Instance.Network.Stamina.UpdateAndGetStamina((UpdateStaminaResultInfo result) =>
            {
                accountData.UpdateStamina(result.Stamina);
                accountData.UpdateNextSupplyTime(result.NextUpdateTime);

                RegisterUpdateEvent();
            });
        }

        private void RegisterUpdateEvent()
        {
            var realTimeEventManager = GameInstance.Instance.RealTimeEventManager;
            if (eventIndex >= 0)
            {
                realTimeEventManager.DeregisterEvent(eventIndex, true);
            }

            eventIndex = realTimeEventManager.RegisterInstantEvent(accountData.StaminaNextSupplyTime, SyncToServer);
        }
    }
}
