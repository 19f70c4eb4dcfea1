/*
 * Base for result popups. InitBase sets the title labels and resets whichever of the optional exp,
 * gold and reward widgets are assigned. Show displays the window at once while the subclass's
 * ShowResult coroutine plays the result sequence. IsCoroutineCompleted exposes the protected
 * coroutineCompleted flag.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

public abstract class UiWinPopUpResultBase : UiWindow
{
    public UILabel TopGroupLabel;

    public UILabel BottomGroupLabel;

    public UiPlayerExpResult PlayerExp;
    public UiHeroPartyExpResult PartyExp;
    public UiPointEarningAnimator Gold;
    public UiItemRewardResult ItemReward;
    public UILabel NoRewardLabel;

    protected bool coroutineCompleted;


    public bool IsCoroutineCompleted { get { return this.coroutineCompleted; } }

    protected void InitBase(List<long> partyMember, List<ItemInfo> rewardItems)
    {
        this.SetBaseLabels();

        if (this.PlayerExp != null)
        {
            this.PlayerExp.Init();
        }

        if (this.Gold != null)
        {
            this.Gold.SetEmpty();
        }

        if (this.PartyExp != null)
        {
            // Party member ids go to the overload that looks up each hero by id.
            this.PartyExp.Init(partyMember);
        }

        // Without a reward widget, the no-reward text is shown however many items were rewarded.
        // With one, reward slots are prepared only for a non-empty list.
        if (this.ItemReward != null)
        {
            if (rewardItems.Count == 0)
            {
                this.NoRewardLabel.text = ConstString.UI_NoRewardItems;
            }
            else
            {
                this.ItemReward.Init(rewardItems.Count);
                this.NoRewardLabel.text = string.Empty;
            }
        }
        else
        {
            this.NoRewardLabel.text = ConstString.UI_NoRewardItems;
        }
    }

    private void SetBaseLabels()
    {
        this.TopGroupLabel.text = ConstString.UI_ResultWinTitleModified;
        this.BottomGroupLabel.text = ConstString.UI_ResultWinSubtitleModified;
    }

    public override void Show()
    {
        this.ShowWithoutAnim();
        // The coroutine is hosted on the resource manager, so it runs on that object rather than
        // on this window.
        GameInstance.Instance.ResourceManager.StartCoroutine(this.ShowResult());
    }

    protected abstract IEnumerator ShowResult();


    protected void CheckNewMainQuest()
    {
        // The quest check is skipped for result windows that have no player exp widget.
        if (this.PlayerExp == null)
        {
            return;
        }

        var questMgr = GameInstance.Instance.PlayerData.MainQuestDataManager;
        questMgr.CheckNewMainQuest();
    }

    protected void ShowDungeonMenu()
    {
        var menu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        // Opens the bottom menu only when its status flag shows it is not already open.
        if (menu.MenuStatus)
        {
            return;
        }

        menu.ShowBottomMenu();
    }
}
