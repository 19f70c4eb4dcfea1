/*
 * Extends the dungeon party selection popup with two ways to enter a stage: with advent tickets or
 * with stamina. Init runs the base setup, then shows how many tickets the player holds, the ticket
 * and stamina costs from the stage spec, and the ticket icon in two textures. Each enter button
 * turns on exactly one of the inherited checkStamina and checkTicket flags, then runs the
 * ConditionChecker on this object.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiWinPopUpAdventDungeonPartySelection : UIWinPopUpDungeonPartySelection
{
    /// <summary>
    /// Misc item id of the advent ticket. It is used both for the inventory count and for the icon
    /// lookup.
    /// </summary>
    private const int AdventTicketItemId = 100001;

    public UILabel TicketTextLabel;
    public UILabel TicketValueLabel;
    public UILabel AcquireTicketValueLabel;
    public UILabel AcquireStaminaValueLabel;
    public UILabel TicketEnterButtonLabel;

    public UITexture AdventTicketTipBox;
    public UITexture AdventTicketButton;
    private AdventDungeonStageSpec stageSpec;

    private int ticketCount;

    public static UiWinPopUpAdventDungeonPartySelection Create(AdventDungeonStageSpec spec)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/WinPopUpAdventDungeonPartySelection")
                  as UiWinPopUpAdventDungeonPartySelection;
        win.Init(spec);
        win.Show();

        return win;
    }

    private void Init(AdventDungeonStageSpec spec)
    {
        // The base setup runs before the advent-specific labels are filled in.
        base.Init(spec);

        stageSpec = spec;
        // The ticket count is read once here and is not refreshed while the window stays open.
        ticketCount = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(AdventTicketItemId);

        TicketTextLabel.text = ConstString.UI_AvailableAdventTickets;
        TicketValueLabel.text = ticketCount.ToString();

        AcquireTicketValueLabel.text = (spec.RequireActingticket).ToString();
        AcquireStaminaValueLabel.text = (spec.RequireActingpower).ToString();
        TicketEnterButtonLabel.text = ConstString.UI_AdventDungeonEnterWithTicket;

        var adventTicketImg = GameInstance.Instance.ItemGenSpec.FindBaseSpec(AdventTicketItemId).IconName;
        // Both icon loads run as coroutines hosted on the resource manager rather than on this
        // window, and both use the same icon name.
        GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.ItemIconTextureResourceManager.
            SetTextureCoroutine(AdventTicketTipBox, adventTicketImg));


        GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.ItemIconTextureResourceManager.
            SetTextureCoroutine(AdventTicketButton, adventTicketImg));
    }

    public void OnTicketEnterButtonClicked()
    {
        // The flags are set together so only the ticket path is active when the conditions are
        // checked.
        checkStamina = false;
        checkTicket = true;
        GetComponent<ConditionChecker>().CheckConditions(gameObject);
    }

    public void OnStaminaEnterButtonClicked()
    {
        // The mirror image of the ticket button: only the stamina path is active.
        checkStamina = true;
        checkTicket = false;
        GetComponent<ConditionChecker>().CheckConditions(gameObject);
    }
}
