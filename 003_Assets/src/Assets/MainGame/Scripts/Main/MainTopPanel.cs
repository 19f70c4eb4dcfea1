using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The panel at the top of the main screen: account name, stamina, the emergency request and the chat bar.
public class MainTopPanel : MonoBehaviour
{
    public static MainTopPanel Instance;

    public UILabel AccountNameLabel;
    public StaminaCounter StaminaCounter;
    public EmergencyRequestController EmergencyController;
    public ChatBottomBar ChatBar;

    // While set (during the tutorial) the panel's buttons do nothing.
    public bool LockButtons;

    void Awake()
    {
        Instance = this;
    }

    public void SetAccountName(string accountName)
    {
        AccountNameLabel.text = accountName;
    }

    public void SetShowChatBar(bool show)
    {
        ChatBar.gameObject.SetActive(show);
    }

    public void OnBuyStaminaClicked()
    {
        if (LockButtons)
            return;

        UIWinPopUpStaminaRefillCostSelect.Create(RefillStamina);
    }

    private void RefillStamina(StaminaRefillType refillType)
    {
        GameInstance.Instance.Network.Stamina.RefillStamina(refillType, delegate(UpdateStaminaResultInfo result)
        {
            var account = GameInstance.Instance.PlayerData.AccountData;

            AccountProcedure.Pay(result.PurchasedCostType, result.PurchasedAmount);
            account.UpdateStamina(result.Stamina);
            account.UpdateNextSupplyTime(result.NextUpdateTime);
            StaminaCounter.UpdateStamina();

            UiWinSimpleNotification.CreateA1(ConstString.UI_CompleteRefillStamina);
        });
    }
}
