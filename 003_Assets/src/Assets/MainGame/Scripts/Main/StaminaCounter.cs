/*
 * Shows stamina as current/max, where max comes from the player level spec for the account's
 * level. While stamina is below max, one real-time event stays registered for the next supply
 * time. When that event fires, the server is asked for the new stamina and supply time, and
 * UpdateStamina runs again to redraw the label and reschedule the event.
 */
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

// The stamina of the top panel; asks the server for the supplied stamina when the next supply is due.
public class StaminaCounter : MonoBehaviour
{
    public UILabel StaminaLabel;

    /// <summary>
    /// -1 means no supply event is registered.
    /// </summary>
    public long StaminaEventIndex { get; private set; }

    void Awake()
    {
        StaminaEventIndex = -1;
    }

    public void UpdateStamina()
    {
        var account = GameInstance.Instance.PlayerData.AccountData;
        int maxStamina = GameInstance.Instance.PlayerLevelSpec.GetPlayerLevelSpec(account.AccountLevel).MaxStamina;

        StaminaLabel.text = string.Format("{0}/{1}", account.Stamina, maxStamina);

        var eventManager = GameInstance.Instance.RealTimeEventManager;
        // The previous event is dropped first, so repeated calls never leave two supply events
        // pending.
        if (StaminaEventIndex >= 0)
        {
            eventManager.DeregisterEvent(StaminaEventIndex, true);
            StaminaEventIndex = -1;
        }

        // At or above max, no event is registered; a refill to 50/50, for example, stops the
        // timer.
        if (account.Stamina < maxStamina)
        {
            StaminaEventIndex = eventManager.RegisterInstantEvent(account.StaminaNextSupplyTime, OnStaminaSupplyTime);
        }
    }

    private void OnStaminaSupplyTime()
    {
        // The fired event is forgotten before the request, so the following UpdateStamina does not
        // deregister it again.
        StaminaEventIndex = -1;

        GameInstance.Instance.Network.Stamina.UpdateAndGetStamina(delegate(UpdateStaminaResultInfo result)
        {
            var account = GameInstance.Instance.PlayerData.AccountData;
            account.UpdateStamina(result.Stamina);
            account.UpdateNextSupplyTime(result.NextUpdateTime);
            UpdateStamina();
        });
    }
}
