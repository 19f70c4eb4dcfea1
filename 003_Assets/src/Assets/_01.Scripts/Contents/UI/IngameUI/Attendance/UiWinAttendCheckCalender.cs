/*
 * Fills the monthly attendance calendar window. Create pushes the window, then Init sets the title
 * and bonus text. It binds each calendar slot to the attendance spec for its day and ticks as many
 * slots as the current attend info has rewards.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

public class UiWinAttendCheckCalender : UiWindow
{
    public UILabel TitleLabel;
    public AttendCheckCalanderItem[] CalanderItemList;
    public UILabel BonusLabel;

    public static UiWinAttendCheckCalender Create()
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AttendCheck/WinAttendCalendar") as UiWinAttendCheckCalender;
        win.Init();
        win.Show(); //최초 생성된 이후 Show/Hide. ( 02.08 )

        return win;
    }

    public void Init()
    { 
        // Korean accounts get the month name formatted as MMMM, while other languages get the
        // month number inserted into the same format string.
        int currentMonth = TimeManager.Now().Month;
        var attendInfo = GameInstance.Instance.PlayerData.AccountData.AttendCheckSyncronizer.CurrentAttendInfo;

        if(GameInstance.Instance.PlayerData.AccountData.AccountLang == Inn.Network.API.Definitions.Types.LanguageType.Korean)
            TitleLabel.text = string.Format(ConstString.AttendCheckModified, TimeManager.Now().ToString("MMMM"));
        else
            TitleLabel.text = string.Format(ConstString.AttendCheckModified, currentMonth);

        BonusLabel.text = ConstString.UI_AttendBonusText;

        // Slot i uses the spec for day i + 1. With three rewards in RewardList, slots 0 to 2 are
        // ticked and the rest stay unchecked.
        for (int i = 0; i < CalanderItemList.Length; i++)
        {
            var attendSpec = GameInstance.Instance.AttendSpecManager.Get(i + 1);
            CalanderItemList[i].UpdateFrom(attendSpec);

            if( i < attendInfo.RewardList.Count)
                CalanderItemList[i].CheckItem();
        }
    }
}
