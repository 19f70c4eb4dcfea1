/*
 * Takes the whole notice list from NoticeSpecManager when created and keeps it. The window pages
 * through the list and wraps at both ends. Each page sets the title from the notice title language
 * table, the sprite and the page counter. It then starts two texture coroutines on the
 * ResourceManager object rather than on this window. "Do not show today" stores TimeManager's
 * midnight, as DateTime ticks, in the settings before closing.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The notices (events, shop, news) of the notice spec, one at a time in their sort order.
public class UiWinNotice : UiWindow
{
    public UILabel NoticeTitleLabel;
    public UISprite TitleSprite;
    public UITexture DecoTexture;
    public UITexture MainTexture;
    public UILabel PageLabel;
    public UILabel CloseButtonLabel;

    private List<NoticeSpec> notices;
    private int currentIndex;

    // Null when there is no notice to show.
    public static UiWinNotice Create()
    {
        List<NoticeSpec> notices = GameInstance.Instance.NoticeSpecManager.GetAllNoticeList();
        // With no notices, nothing is pushed and the caller gets null.
        if (notices.Count == 0)
        {
            return null;
        }

        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUp_Notice) as UiWinNotice;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.notices = notices;
        window.CloseButtonLabel.text = ConstString.Confirm;
        // The first notice is filled in before the window is shown.
        window.ShowNoticeAt(0);
        window.Show();

        return window;
    }

    // Shows the notice of that unique id.
    public void SetNotice(int uniqueID)
    {
        // For an id that is not in the list, the current page stays.
        int index = notices.FindIndex(x => x.UniqueID == uniqueID);
        if (index >= 0)
        {
            ShowNoticeAt(index);
        }
    }

    private void ShowNoticeAt(int index)
    {
        // Wraps around: with 3 notices, -1 becomes (−1+3)%3 = 2 and 3 becomes 6%3 = 0. Prev and
        // Next move by one, so the index never falls below −Count.
        currentIndex = (index + notices.Count) % notices.Count;
        NoticeSpec notice = notices[currentIndex];

        NoticeTitleLabel.text = GameInstance.Instance.NoticeTitleLang.FindByName(notice.UiTitleNameID);
        TitleSprite.spriteName = notice.TitleSpriteName;
        // Counted from 1, so the last of 3 notices reads "3/3".
        PageLabel.text = string.Format("{0}/{1}", currentIndex + 1, notices.Count);

        var textures = GameInstance.Instance.TextureResourceManager;
        // The textures arrive after the labels, since each page starts its own two loads.
        GameInstance.Instance.ResourceManager.StartCoroutine(textures.SetTextureCoroutine(DecoTexture, notice.DecoTextureName));
        GameInstance.Instance.ResourceManager.StartCoroutine(textures.SetTextureCoroutine(MainTexture, notice.MainTextureName));
    }

    public void OnClickedPrev()
    {
        ShowNoticeAt(currentIndex - 1);
    }

    public void OnClickedNext()
    {
        ShowNoticeAt(currentIndex + 1);
    }

    // The notices open by themselves again from tomorrow (GameInitializer reads the time).
    public void OnClickedDoNotShowToday()
    {
        // The stored value is the Ticks (a long) of TimeManager.GetMidnightOfToday.
        GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.NextNoticeTime, TimeManager.GetMidnightOfToday().Ticks);
        OnButtonClicked_Base_Close();
    }

    public void OnClickedClose()
    {
        OnButtonClicked_Base_Close();
    }
}
