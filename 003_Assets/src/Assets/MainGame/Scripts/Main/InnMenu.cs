/*
 * Controls the main screen's side panels: a left menu and a quest info list that slide in and out
 * with HOTween, a new-mail badge, and two advent dungeon buttons whose visibility follows the
 * advent status. Awake sets the slide time and calls OnLoadComplete, which fills the advent icons
 * and labels, refreshes the badge and snaps the quest list to its hidden position. Several menu
 * entries open their popup and then slide the left menu away. Both panels share one tween helper,
 * so starting either slide kills whatever tween is running on the other.
 */
using System;
using Holoville.HOTween;
using albeza;
using System.Linq;
using UnityEngine;
using Assets._02.Scripts.Main;
using Assets._02.Scripts.MailBox;
using Assets._02.Scripts.System;
using albeza.API;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.PacketInfo;

public class InnMenu : MonoBehaviour
{
    #region PublicVariables

    public GameObject Contents;
    public GameObject LeftMenu;
    public UISprite MenuArrow;
    public GameObject QuestInfoList;
    public UISprite QuestInfoButton;

    public GameObject AdventPrepare;
    public GameObject AdventDungeon;
    public UISprite AdventPrepareIcon;
    public UISprite AdventDungeonIcon;
    public UILabel AdventPrepareLabel;
    public UILabel AdventDungeonLabel;
    public GameObject NewMailArrived;

    public QuestInfo QuestInfo;

    #endregion

    #region PrivateVariables

    /// <summary>
    /// Shared by both panels; each slide calls KillAll first, so a quest slide started while the
    /// left menu is moving leaves the menu wherever it stopped.
    /// </summary>
    MultipleTweenHelper tweenHelper = new MultipleTweenHelper();

    float animationTime;
    bool isMainMenuShown;
    bool isQuestInfoShown;

    /// <summary>
    /// The left menu moves 325 units along x, between -685 when hidden and -360 when shown.
    /// </summary>
    Vector3 localPositionMenuHide = new Vector3(-685, 0, 0); 
    Vector3 localPositionMenuShow = new Vector3(-360, 0, 0);
    /// <summary>
    /// Public, so Unity serializes these and values set in the inspector replace the initializers.
    /// </summary>
    public Vector3 localPositionQuestHide = new Vector3(535, -175, 0);
    public Vector3 localPositionQuestShow = new Vector3(215, -175, 0);

    #endregion

    void Awake()
    {
        isMainMenuShown = false;
        animationTime = 0.5f;
        OnLoadComplete();
    }

    #region PublicMethods

    public void OnLoadComplete()
    {
        AdventSpec spec = GameInstance.Instance.AdventSpecManager.CurrentSpec;
        NewMailArrived.SetActive(false);
        // Icons and labels are only filled when a spec exists; the status switch below runs either
        // way.
        if (spec != null)
        {
			AdventPrepareIcon.spriteName = spec.PreparatoryIcon;
			AdventPrepareLabel.text = GameInstance.Instance.AdventLang.FindByName(spec.PreparatoryIconName);
			AdventDungeonIcon.spriteName = spec.AdventIcon;
			AdventDungeonLabel.text = GameInstance.Instance.AdventLang.FindByName(spec.AdventIconName);
        }
        // Preparing shows only the prepare button, Open only the dungeon button, Unopened neither;
        // any other status leaves both as they were.
        switch (GameInstance.Instance.AdventSpecManager.AdventDungeonStatus)
        {
            case AdventStatus.Unopened:
                AdventPrepare.SetActive(false);
                AdventDungeon.SetActive(false);
                break;
            case AdventStatus.Preparing:
                AdventPrepare.SetActive(true);
                AdventDungeon.SetActive(false);
                break;
            case AdventStatus.Open:
                AdventPrepare.SetActive(false);
                AdventDungeon.SetActive(true);
                break;
        }
        UpdateNewMailIcon();

        // Snapped into place without a tween, so every reload starts with the quest list closed
        // and its arrow flipped.
        QuestInfoList.transform.localPosition = localPositionQuestHide;
        QuestInfoButton.flip = UIBasicSprite.Flip.Horizontally;
        isQuestInfoShown = false;
    }

    public void UpdateNewMailIcon()
    {
        // Each mail is converted to display data, and only gift and item gacha mailbox entries
        // count toward the badge.
        var newMails = GameInstance.Instance.PlayerData.MailBox.MailList
                .Select(r => MailBoxItemTemplateProcessor.GenerateMailBoxItemData(r))
                .Where(r =>
                {
                    return r.MailBoxType == MailBoxType.GiftMailBox || r.MailBoxType == MailBoxType.ItemGachaMailBox;
                }).ToList();

        if (newMails.Count > 0)
        {
            NewMailArrived.SetActive(true);
        }
        else
        {
            NewMailArrived.SetActive(false);
        }
    }

    #endregion

    #region Methods

    public void OnClickMenuButton()
    {
        // isMainMenuShown records the target of the last slide, not the current position, so a
        // second click mid-slide reverses it.
        if (!isMainMenuShown)
        {
            ShowMainMenuAnimation();
        }
        else
        {
            HideMainMenuAnimation();
        }
    }

    void ShowMainMenuAnimation()
    {
        tweenHelper.KillAll();
        var tween = HOTween.To(LeftMenu.transform, animationTime, new TweenParms().Prop("localPosition", localPositionMenuShow));
        tweenHelper.AddTweener(tween);

        MenuArrow.flip = UIBasicSprite.Flip.Horizontally;
        isMainMenuShown = true;
    }

    void HideMainMenuAnimation()
    {
        tweenHelper.KillAll();
        var tween = HOTween.To(LeftMenu.transform, animationTime, new TweenParms().Prop("localPosition", localPositionMenuHide));
        tweenHelper.AddTweener(tween);

        MenuArrow.flip = UIBasicSprite.Flip.Nothing;
        isMainMenuShown = false;
    }

    public void OnClickSettingButton()
    {
        UiWinSettingPopup.Create();
        
        HideMainMenuAnimation();
    }

    public void OnClickNoticeButton()
    {
        UiWinNotice.Create();

        HideMainMenuAnimation();
    }


    public void OnClickAttendCheckButton()
    {
        UiWinAttendCheckCalender.Create();
        
        HideMainMenuAnimation();
    }

    public void OnClickHeroCollectionButton()
    {
        UiWinHeroCollection.Create();

        HideMainMenuAnimation();
    }

    public void OnClickMailButton()
    {
        // Unlike the settings, notice, attendance and hero entries, mail and the two advent
        // buttons leave the left menu where it is.
        UiWinMailBox.Create();
    }

    public void OnClickAdventPrepareButton()
    {
        UiWinPopUpAdventPrepare.Create();
    }

    public void OnClickAdventDungeonButton()
    {
        MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.ScenarioDungeon);
        // The map popup opens only if the world map is active after the view switch.
        if (MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.gameObject.activeSelf)
        {
            UiWinPopUpAdventDungeonMap.Create();
        }
    }

    public void OnClickQuestInfoButton()
    {
        if (!isQuestInfoShown)
        {
            ShowQuestInfoAnimation();
            isQuestInfoShown = true;
        }
        else
        {
            HideQuestInfoAnimation();
            isQuestInfoShown = false;
        }
    }

    void ShowQuestInfoAnimation()
    {
        // The quest list is re-initialized on every open so it reflects current data before it
        // slides in.
        QuestInfo.Init();
        tweenHelper.KillAll();
        var tween = HOTween.To(QuestInfoList.transform, animationTime, new TweenParms().Prop("localPosition", localPositionQuestShow));
        tweenHelper.AddTweener(tween);

        QuestInfoButton.flip = UIBasicSprite.Flip.Nothing;
        isQuestInfoShown = true;
    }

    void HideQuestInfoAnimation()
    {
        tweenHelper.KillAll();
        var tween = HOTween.To(QuestInfoList.transform, animationTime, new TweenParms().Prop("localPosition", localPositionQuestHide));
        tweenHelper.AddTweener(tween);

        QuestInfoButton.flip = UIBasicSprite.Flip.Horizontally;
        isQuestInfoShown = false;
    }


    /// <summary>
    /// Snaps the left menu closed at once, without a tween and without touching tweenHelper.
    /// </summary>
    public void HideAllMenu()
    {
        LeftMenu.transform.localPosition = localPositionMenuHide;
        MenuArrow.flip = UIBasicSprite.Flip.Nothing;
        isMainMenuShown = false;
    }

    #endregion

    #region EventNotice

    public void OnClickEventNotiButton()
    {
        try
        {
            // A null reference thrown while creating or filling the notice window is caught and
            // ignored, so the click then does nothing.
            UiWinNotice winNotice = UiWinNotice.Create();
            winNotice.SetNotice(7);
        }
        catch (NullReferenceException)
        {
        }
    }
    #endregion
}
