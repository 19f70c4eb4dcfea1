/*
 * Shows the latest chat line in a bar at the bottom of the main screen and opens the full chat
 * window when clicked. Start hides the bar content and subscribes to the loading-screen and
 * chat-initialization events. Once chat is ready, the bar listens for MessageListChanged and for
 * view changes, which swap the activated and deactivated sprites. Each list change rebuilds the
 * label from the newest message that has a sender, using a sender template for the prefix and the
 * message's own template for the body.
 */
using Assets._02.Scripts.Chat;
using ChatServer.Definition.Packet;
using UnityEngine;
using System.Collections;
using System.Linq;

public class ChatBottomBar : MonoBehaviour
{
	public UILabel LastMessageLabel;
    public UISprite BackgroundSprite;
    public UISprite ActivatedSprite;
    public UISprite DeactivatedSprite;
    public GameObject Contents;

	public void OnClickedOpenChatWindowButton()
	{
		UIWinChat.Create();
		gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start()
	{
		this.LastMessageLabel.text = string.Empty;
	    BackgroundSprite.alpha = 0;

	    GameInstance.Instance.GlobalObjects.GameInitializer.OnLoadingScreenClosed += OnLoadComplete;
		// Static event, so the subscription can be made before GameInstance.Instance.Chat is used
		// in OnChatInitialized.
		GameInitializer.InitializeCoroutineEnd += OnChatInitialized;
	}

	void OnChatInitialized()
	{
		GameInstance.Instance.Chat.MessageListChanged += OnMessageListChanged;

		MainViewTargetGroupController.Instance.ChatBarButtonAction(OnViewChanged);
	}

	/// <summary>
	/// Updates only while no window is on the UI stack, and any exception is swallowed, leaving the
	/// label unchanged.
	/// </summary>
	public void OnMessageListChanged()
	{
		try
		{
		    if (MainUiConnector.Instance.WindowStack.Count == 0)
		    {
		        // Notices built locally, such as channel_changed, have a null SenderName and are
		        // skipped here.
		        var message = GameInstance.Instance.Chat.MessageList.LastOrDefault(r => !string.IsNullOrEmpty(r.SenderName));
		        if (message != null)
		        {


                    var parentMessage = ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name", message);
		            var msg = ChatMessageTemplateProcessor.GenerateChatMessageListItem(message);

		            // Compares the sender's name with the user's GameUserID; a match switches the
		            // prefix to the sender_name_own template.
		            if (message.SenderName == GameInstance.Instance.Chat.UserData.GameUserID)
		            {
		                parentMessage = ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name_own", message);
		            }

		            // An exact "GM" sender uses the GM prefix template, while other names starting
		            // with "GM" show the raw name in brackets. Both cases are wrapped in the
		            // yellow BBCode and closed with [-].
		            if (message.SenderName == "GM")
		            {
		                parentMessage = ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name_GM", message);

		                string t = string.Format("[{2}]{0} {1}[-]", parentMessage.Message, msg.Message, BBCodeProcedure.GetBBCode(BBCodeType.Yellow));

		                LastMessageLabel.text = t;
		                BackgroundSprite.alpha = 1;
                    }
		            else if (message.SenderName.StartsWith("GM"))
		            {
                        string t = string.Format("[{2}][{0}] {1}[-]", message.SenderName, msg.Message, BBCodeProcedure.GetBBCode(BBCodeType.Yellow));
                        LastMessageLabel.text = t;
                        BackgroundSprite.alpha = 1;
                    }
		            else if (!string.IsNullOrEmpty(msg.Message))
		            {
		                // Reached only when msg.Message is non-empty; otherwise the label keeps
		                // its previous text.
		                LastMessageLabel.text = parentMessage.Message + msg.Message;
		                BackgroundSprite.alpha = 1;
		            }
		        }
		    }
		}
		catch
		{
		    // pass
		}
	}
    /// <summary>
    /// Waits three seconds, then clears the label and hides the background.
    /// </summary>
    IEnumerator ClearMessage()
    {
        yield return new WaitForSeconds(3);
        LastMessageLabel.text = string.Empty;
        BackgroundSprite.alpha = 0;
    }

	public void OnLoadComplete()
	{
		Contents.SetActive(true);
	}

	/// <summary>
	/// Shows the activated sprite only while MainUiConnector.Instance.CurrentView is the Inn
	/// screen, and the deactivated sprite on every other screen.
	/// </summary>
	public void OnViewChanged(ViewBase view)
	{
		var screen = MainUiConnector.Instance.CurrentView;

		if (screen == ScreenType.Inn)
		{
			ActivatedSprite.alpha = 1f;
			DeactivatedSprite.alpha = 0;
		}
		else
		{
			ActivatedSprite.alpha = 0f;
			DeactivatedSprite.alpha = 1f;
		}
	}
}
