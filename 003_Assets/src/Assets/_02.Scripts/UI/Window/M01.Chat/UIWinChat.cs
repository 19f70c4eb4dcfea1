/*
 * A chat window that lists messages, sends text and switches channels. Each language owns a block
 * of 200 channel indices, and the user sees or types only the local number inside that block.
 * Create pushes the window, runs Init to choose the language from the stored channel, fills the
 * list once and subscribes to list changes. OnCloseButton removes that subscription. Update
 * finishes start-up once chat user data shows a channel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UIWinChat : UiWindow
{
	public VerticalStackPanelAdvancedListContent ChatTextList;
	public UIInput ChatTextInput;
	public UILabel EntireChatButtonLabel;
	public UILabel GuildChatButtonLabel;
	public UILabel SendButtonLabel;
	public UISprite EntireChatButtonBackground;
	public UISprite GuildChatButtonBackground;
	public UILabel ChannelTextLabel;
	public UIScrollView ScrollView;
	public GameObject ChatContent;
	public UIPanel TextListPanel;
	public UILabel ChannelTextLabelForEditor;
	public GameObject ChannelTextAreaForEditor;
	public UiComboBox LanguageComboBox;
	Inn.Network.API.Definitions.Types.LanguageType currentLanguage;

	enum TextInputModes
	{
		SendMessage,
		ChangeChannel
	}

	TextInputModes TextInputMode;

	readonly Assets._02.Scripts.System.MultipleTweenHelper tweenHelper = new Assets._02.Scripts.System.MultipleTweenHelper();

	const float animTime = 0.5f;
	Vector3 localPositionHide = new Vector3(0f, 1240f, 0f);

	/// <summary>
	/// A value of -1 means the channel is not known yet, and Update keeps polling chat user data
	/// until it gets a value that is not negative.
	/// </summary>
	int currentChannelIndex = -1;

	/// <summary>
	/// Starts as true, so no login is reported until Update has seen an unknown channel and set
	/// this to false.
	/// </summary>
	bool chatStartNotified = true;

	void Awake()
	{
		EntireChatButtonLabel.text = ConstString.Normal;
		GuildChatButtonLabel.text = ConstString.Guild;
		SendButtonLabel.text = ConstString.Send;
		ExternalInputController.Instance.SetEscapeKeyEvent(OnCloseButton);

		ChannelTextAreaForEditor.SetActive(false);
	}

	public void Init()
	{
		var userData = GameInstance.Instance.Chat.UserData;

		currentLanguage = GameInstance.Instance.PlayerData.AccountData.AccountLang;

		if(userData != null)
		{
			currentChannelIndex = userData.GeneralChannelIndex;

			if(currentChannelIndex >= 0)
			{
				// Finds the language from the channel's block, so index 415 is two blocks past
				// English and is local channel 15.
				currentLanguage = Inn.Network.API.Definitions.Types.LanguageType.English + (currentChannelIndex / 200);
			}
		}

		ClickShield.gameObject.SetActive(true);
		
		// Only English, Korean and Indonesian have combo box buttons, and any other language
		// leaves the selection as it was.
		switch(currentLanguage)
		{
		case Inn.Network.API.Definitions.Types.LanguageType.English:
		{
			LanguageComboBox.SelectButton(UiComboBox.ButtonType.English);
			break;
		}
		case Inn.Network.API.Definitions.Types.LanguageType.Korean:
		{
			LanguageComboBox.SelectButton(UiComboBox.ButtonType.Korean);
			break;
		}
		case Inn.Network.API.Definitions.Types.LanguageType.Indonesian:
		{
			LanguageComboBox.SelectButton(UiComboBox.ButtonType.Indonesian);
			break;
		}
		}

		LanguageComboBox.OnButtonSelectedHandler = ChangeChatLanguageChannel;
	}

	void ChangeChatLanguageChannel(UiComboBox.ButtonType targetLanguageType)
	{
		if(GameInstance.Instance.Chat.UserData == null)
			return;

		// Needs the button names to match LanguageType member names, because Enum.Parse throws
		// otherwise.
		var selectedLanguageType = (Inn.Network.API.Definitions.Types.LanguageType)System.Enum.Parse(typeof(Inn.Network.API.Definitions.Types.LanguageType), targetLanguageType.ToString());

		if(selectedLanguageType == currentLanguage)
			return;

		currentLanguage = selectedLanguageType;
		// Keeps the local channel and moves it into the new language's block, so local 15 under
		// language value 2 gives 415.
		var selectedChannelIndex = currentChannelIndex % 200;
		selectedChannelIndex += (((int)selectedLanguageType) * 200);

		if(selectedChannelIndex != GameInstance.Instance.Chat.UserData.GeneralChannelIndex)
		{
			GameInstance.Instance.Chat.ChangeChannel(selectedChannelIndex);
			
			currentChannelIndex = selectedChannelIndex;
		}
	}

	public void OnClickChangeChannelButton()
	{
		// The next submit is read as a channel number, and OnTextInputSubmit puts the keyboard and
		// send mode back when chat user data exists.
		ChatTextInput.keyboardType = UIInput.KeyboardType.NumberPad;
		TextInputMode = TextInputModes.ChangeChannel;
		ChatTextInput.value = string.Empty;
		ChatTextInput.isSelected = true;
	}

	public void OnCloseButton()
	{
		ExternalInputController.Instance.ResetEscapeKeyEvent();

		MainTopPanel.Instance.SetShowChatBar(true);
		
		MainUiConnector.Instance.WindowStack.CloseTopWindow();
		
		// Removes the handler that Create added, so the closed window no longer rebuilds when the
		// list changes.
		GameInstance.Instance.Chat.MessageListChanged -= OnMessageListChanged;
		
		ClickShield.gameObject.SetActive(false);
		
		MainTopPanel.Instance.ChatBar.OnMessageListChanged();
	}

	public void OnEntireButton()
	{
		ButtonSpriteProcedure.SetDivideButtonYellow(EntireChatButtonBackground);
		ButtonSpriteProcedure.SetDivideButtonGray(GuildChatButtonBackground);
	}

	public void OnGuildButton()
	{
		UiWinSimpleNotification.CreateA1(ConstString.UIBottomMenu_NotImplemented);
	}


	public void OnMessageListChanged()
	{
		try
		{
			var availableTextList = new List<string>();
			var messageList = GameInstance.Instance.Chat.MessageList;

			// Walks the message array from last to first, so the list shows the last element at
			// the top.
			for(var i = messageList.Length - 1; i >= 0; i--)
			{
				var message = messageList[i];

				var messageItem = Assets._02.Scripts.Chat.ChatMessageTemplateProcessor.GenerateChatMessageListItem(message);

				// The sender name picks the style: an empty name is a notice in orange and exactly
				// "GM" uses the GM template in yellow. Other names that start with "GM" are shown
				// in brackets in yellow, while the user's own messages and everyone else's use
				// templates with no color. The exact "GM" test has to come before the StartsWith
				// test.
				if(string.IsNullOrEmpty(message.SenderName))
				{
					var senderItem = Assets._02.Scripts.Chat.ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name_notice", message);
					var result = string.Format("[{2}]{0} {1}[-]", senderItem.Message, messageItem.Message, BBCodeProcedure.GetBBCode(BBCodeType.Orange));
					availableTextList.Add(result);
				}
				else if(message.SenderName == "GM")
				{
					var senderItem = Assets._02.Scripts.Chat.ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name_GM", message);
					var result = string.Format("[{2}]{0} {1}[-]", senderItem.Message, messageItem.Message, BBCodeProcedure.GetBBCode(BBCodeType.Yellow));
					availableTextList.Add(result);
				}
				else if(message.SenderName.StartsWith("GM"))
				{
					var result = string.Format("[{2}][{0}] {1}[-]", message.SenderName, messageItem.Message, BBCodeProcedure.GetBBCode(BBCodeType.Yellow));
					availableTextList.Add(result);
				}
				else if(message.GameUserID == GameInstance.Instance.Chat.UserData.GameUserID)
				{
					var senderItem = Assets._02.Scripts.Chat.ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name_own", message);
					availableTextList.Add(senderItem.Message + messageItem.Message);
				}
				else
				{
					var senderItem = Assets._02.Scripts.Chat.ChatMessageTemplateProcessor.GenerateChatMessageListItem("sender_name", message);
					availableTextList.Add(senderItem.Message + messageItem.Message);
				}
			}

			ChatTextList.SetData(availableTextList.Cast<object>().ToList());

			// Sets the position and the clip offset as opposites, so the clipped area stays lined
			// up with the panel after the jump.
			if(ScrollView.shouldMoveVertically == true)
			{
				DebugLath.Log(TextListPanel.transform.localPosition.ToString());
				DebugLath.Log(TextListPanel.clipOffset.ToString());

				TextListPanel.transform.localPosition = new Vector3(0f, -469f, 0f);
				TextListPanel.clipOffset = new Vector2(0f, 469f);
			}
		}
		catch
		{
			// Any exception while the list is built replaces the whole list with one yellow line
			// saying the connection failed.
			var list = new List<string>();
			var result = string.Format("[{1}]{0}[-]", ConstString.UI_ChatServerConnectFailed, BBCodeProcedure.GetBBCode(BBCodeType.Yellow));
			list.Add(result);
			ChatTextList.SetData(list.Cast<object>().ToList());
		}
	}

	public void OnTextInputSubmit()
	{
		if(GameInstance.Instance.Chat.UserData != null)
		{
			if(TextInputMode == TextInputModes.SendMessage)
			{
				GameInstance.Instance.Chat.GeneralChannel.SendGeneralMessage(ChatTextInput.value);
			}
			else if(TextInputMode == TextInputModes.ChangeChannel)
			{
				var channelIndex = 0;

				if(int.TryParse(ChatTextInput.value.Trim(), out channelIndex))
				{
					// Only values of 200 and above are rejected here; they show the
					// available-channels message and return early, which leaves the text and the
					// channel-change mode in place.
					if(channelIndex >= 200)
					{
						UiWinSimpleNotification.CreateA1(ConstString.UI_AvailableChannelsMsg);
						return;
					}
					// Builds the new index inside the current language's block, so typing 7 under
					// language value 1 gives 207.
					if(channelIndex != GameInstance.Instance.Chat.UserData.GeneralChannelIndex)
					{
						var orgChannelIndex = (((int)currentLanguage) * 200) + channelIndex;
						GameInstance.Instance.Chat.ChangeChannel(orgChannelIndex);
						currentChannelIndex = orgChannelIndex;
					}
				}

				ChatTextInput.keyboardType = UIInput.KeyboardType.Default;
				TextInputMode = TextInputModes.SendMessage;
			}
		}
		ChatTextInput.value = string.Empty;
	}

	void Update()
	{
		// While the channel is unknown, this polls chat user data every frame and clears
		// chatStartNotified, so the first frame with a non-negative index sends
		// ChannelLoginSuccess exactly once.
		if(GameInstance.Instance.Chat != null && currentChannelIndex < 0)
		{
			var userData = GameInstance.Instance.Chat.UserData;

			if(userData != null)
			{
				currentChannelIndex = userData.GeneralChannelIndex;

				ChannelTextLabel.text = string.Format(ConstString.UI_Channel_Text_Format, currentChannelIndex % 200);
			}

			chatStartNotified = false;
		}

		if(!chatStartNotified && currentChannelIndex >= 0)
		{
			GameInstance.Instance.Chat.ChannelLoginSuccess(currentChannelIndex);

			chatStartNotified = true;
		}
		else
		{
			// On every other frame, the label is refreshed with the local number, so index 415
			// shows 15.
			ChannelTextLabel.text = string.Format(ConstString.UI_Channel_Text_Format, currentChannelIndex % 200);
		}
	}
	
	public static UIWinChat Create()
	{
		var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/M01.WinChat") as UIWinChat;

		window.Init();

		window.Show();

		// Fills the list before subscribing, so messages that already exist appear at once.
		window.OnMessageListChanged();

		GameInstance.Instance.Chat.MessageListChanged += window.OnMessageListChanged;

		return window;
	}
}
