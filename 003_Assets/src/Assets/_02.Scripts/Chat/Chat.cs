/*
 * Wraps a chat-server client for the game: on construction it logs in, then keeps one long-polling
 * loop running that feeds received messages into a message holder, whose changes are re-raised as
 * MessageListChanged. Each login, including every re-login triggered by the failover handler,
 * builds a fresh ChatAPI through InitializeChatAPI. Polling callbacks from an API that has been
 * replaced are dropped. Sending, channel changes and polling all require isLogined to be true, and
 * local notices for own sends and channel switches are added straight into the holder.
 */
using System;
using System.Collections.Generic;
using Assets._02.Scripts.Chat.GameEventMessageSenders;
using Assets._02.Scripts.MessageFormatters;
using ChatServer.Client;
using ChatServer.Client.Base.RawClients;
using ChatServer.Definition.Channel;
using ChatServer.Definition.Packet;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets._02.Scripts.Chat
{
	public class Chat
	{
		/// <summary>
		/// Raised once per batch of polled messages and whenever the holder reports its own list
		/// change.
		/// </summary>
		public event Action MessageListChanged;

		/// <summary>
		/// Replaced on every Login call that passes the isLogined check, so callers should not
		/// cache it.
		/// </summary>
		private ChatAPI ChatAPI;
		private ChatMessageHolder messageHolder;
		private bool isLogined;

		public Chat(PlatformTypes platform, string accessToken, long userID, string userName)
		{
			GeneralChannel = new GeneralChannelMessageSender(this);
			// Created before Login because login success starts polling, which writes into the
			// holder.
			this.messageHolder = new ChatMessageHolder(30);
			// Relays holder changes, so Add calls surface as MessageListChanged;
			// AddWithoutChangedEvent does not.
			this.messageHolder.ListChanged += () =>
			{
				if (this.MessageListChanged != null) this.MessageListChanged.Invoke();
			};
			
			// isLogined starts false, so this always runs InitializeChatAPI and leaves ChatAPI set
			// once the constructor returns.
			this.Login(platform, accessToken, userID, userName);
		}

		public ReceiveMessagePacket[] MessageList
		{
			get { return this.messageHolder.GetMessageList(); }
		}

		public IUserDataReadOnly UserData
		{
			// Valid after construction, since the constructor's Login always assigns ChatAPI.
			get { return this.ChatAPI.UserData; }
		}

		public GeneralChannelMessageSender GeneralChannel { get; private set; }
		
		private void InitializeChatAPI(PlatformTypes platform, string accessToken, long userID, string userName)
		{
			var defaultChannel = GameInstance.Instance.GlobalObjects.ChatDefaultChannel;
			var longPollingChannel = GameInstance.Instance.GlobalObjects.ChatLongPollingChannel;

			string serverEndPoint = "https://stage-chatserver.example:8880";

			// When the review flag is set, both channels point at the alternate server instead.
			if (GameInstance.Instance.IsAppleReview == true)
			{
				serverEndPoint = "https://qa-chatserver.example:8880";
			}
			
			defaultChannel.ServerUrl = serverEndPoint;
			longPollingChannel.ServerUrl = serverEndPoint;

			var retry = 0;
			var serializer = new gartaVel.Engine.Serialize.SerializerWrapper.LitJson.LitJsonSerializerWrapper();
			// The failover handler is consulted on request failures; before login completes it
			// returns DoIt without logging.
			this.ChatAPI = new ChatAPI(defaultChannel, longPollingChannel, serializer, (statusCode, responseContent) =>
			{
				// Before login succeeds, failures pass through with DoIt; this block is the only
				// place the value 0 is not checked.
				if (isLogined == false) return FailoverActions.DoIt;  // 로그인 되지 않은 상태라면 조용히 넘긴다.

				// A 409 conflict stops the request outright with Quit.
				if (statusCode == 409)
				{
					return FailoverActions.Quit;
				}

				//기존에 Logout시 Messagebox띄우던 부분에서 로그인을 다시 시도하게 변경 
				if(statusCode == 401) 
				{
					// Clearing the flag lets Login pass its guard and build a new ChatAPI, which
					// also ends the old polling loop.
					isLogined = false;
					Login(platform,accessToken,userID,userName);
					
					return FailoverActions.DoIt;
				}

				// Any status other than 409 and 401 is logged here before the retry decision.
				DebugLath.LogWarning(string.Format("Chat Server Communication Failed: {0} {1}", statusCode, responseContent));

				if (retry >= 3)
				{
					retry++;
					return FailoverActions.Quit;
				}
				else
				{
					// Same re-login path as 401: the flag reset stops polling on the old API and
					// Login starts it again on success.
					isLogined = false;
					Login(platform, accessToken, userID, userName);
					retry = 0;
					return FailoverActions.DoIt;
				}
			});
		}

        public void ChannelLoginSuccess(Int32 channelIndex)
        {
            string language = "ENG";
            // Channel indexes pack a language and a channel number: 405 gives language value 2 and
            // channel number 5; languages not listed fall back to "ENG".
            switch ((LanguageType)(channelIndex / 200))
            {
                case LanguageType.English:
                    language = "ENG";
                    break;
                case LanguageType.Korean:
                    language = "한글";
                    break;
                case LanguageType.Indonesia:
                    language = "Bahasa Indonesia";
                    break;
            }

            var notice = new ReceiveMessagePacket()
            {
                SenderName = null,
                WriteTime = TimeManager.Now(),
                GameUserID = null,
                MessageType = "channel_changed",
                MessageParameters =
                    new Dictionary<string, string>()
                    {
                        {"channel_index", (channelIndex % 200).ToString()},
                        {"language_type", language}
                    },
                PublicUserCode = null
            };
            // Uses Add, so listeners hear of the notice at once.
            this.messageHolder.Add(notice);
        }

		private void Login(PlatformTypes platform, string accessToken, long userID, string userName)
		{
			// Guards against starting a second login while one is already marked as logged in.
			if (this.isLogined == false)
			{
				this.InitializeChatAPI(platform, accessToken, userID, userName);
				var lang = 	GameInstance.Instance.PlayerData.AccountData.AccountLang;
				this.ChatAPI.Auth.Login(platform, accessToken, userID.ToString(), userName, lang, (haltReason) =>
				{
					if (haltReason == null)
					{
						// Polling starts only here, after the flag is set, because GetMessage does
						// nothing while it is false.
						this.isLogined = true;
						this.GetMessage(); //CHAT
					}
					else
					{
						DebugLath.LogWarning("Chat Server Login Failed: " + haltReason);
					}
				}, (statusCode, responseContent) =>
				{
					DebugLath.LogWarning(string.Format("Chat Server Login Error: {0} {1}", statusCode, responseContent));

					// A login error schedules another Login attempt three seconds later through
					// the real-time event manager, repeating until one succeeds.
					GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(TimeManager.Now().AddSeconds(3), () =>
					{
						this.Login(platform, accessToken, userID, userName);
					});
					

					return FailoverActions.DoIt;
				});
			}
		}

		public void SendGeneralChannelMessageRaw(SendMessagePacket message)
		{
			if (this.isLogined == true)
			{
				// Sends are silently dropped while not logged in.
				this.ChatAPI.GeneralChannel.SendMessage(message, (haltReason) =>
				{
					// The local echo is added even when haltReason is set, since OnReceiveMessage
					// filters out the user's own messages by PublicUserCode.
					this.messageHolder.Add(new ReceiveMessagePacket
					{
						SenderName = GameInstance.Instance.PlayerData.AccountData.UserName,
						WriteTime = TimeManager.Now(),
						GameUserID = this.UserData.GameUserID,
						MessageType = message.MessageType,
						MessageParameters = message.MessageParameters,
						PublicUserCode = this.UserData.PublicUserCode
					});
					if (haltReason != null)
					{
						DebugLath.LogWarning("Chat Message Send Failed: " + haltReason);
					}
				});
			}
		}

		public void ChangeChannel(int channelIndex)
		{
			if (this.isLogined == true)
			{
                string language = "ENG";
                // Same packing as ChannelLoginSuccess: the quotient picks the language and the
                // remainder is the displayed channel number.
                switch ((LanguageType)(channelIndex / 200))
                {
                    case LanguageType.English:
                        language = "ENG";
                        break;
                    case LanguageType.Korean:
                        language = "한글";
                        break;
                    case LanguageType.Indonesia:
                        language = "Bahasa Indonesia";
                        break;
                }

                var messageParameters = new Dictionary<string, string>()
                {
                    {"channel_index", (channelIndex % 200).ToString()},
                    {"language_type", language}
                };

                // The server receives the full packed index, while the notice carries only the
                // remainder.
                this.ChatAPI.GeneralChannel.ChangeChannel(channelIndex, (ret, haltReason) =>
				{
					if (ret == true)
					{
                        var notice = new ReceiveMessagePacket
						{
							SenderName = null,
							WriteTime = TimeManager.Now(),
							GameUserID = null,
							MessageType = "channel_changed",
                            MessageParameters = messageParameters,
							PublicUserCode = null
						};
						this.messageHolder.Add(notice);
					}
					// A full channel gets its own notice; any other halt reason is only logged.
					if (haltReason == "ChannelIsFull")
					{
						var notice = new ReceiveMessagePacket
						{
							SenderName = null,
							WriteTime = TimeManager.Now(),
							GameUserID = null,
							MessageType = "channel_full",
                            MessageParameters = messageParameters,
							PublicUserCode = null
						};
						this.messageHolder.Add(notice);
					}
					else if (haltReason != null)
					{
						DebugLath.LogWarning("Change Channel Failed: " + haltReason);
					}
				});
			}
		}

        // Message Receiver
        private void GetMessage()
        {
            if (this.isLogined == true)
            {
                // Captures the API in use when this poll starts, so a later login can be told
                // apart.
                var api = this.ChatAPI;
                api.LongPollingChannel.GetMessage((result, haltReason) =>
                {
                    if (api != this.ChatAPI) return; // the polling loop of an API that a new login replaced ends here
                    this.OnReceiveMessage(result, haltReason);
                });
            }
        }

        private void OnReceiveMessage(LongPollingChannelMessage result, string haltReason)
		{
            try
            {
                if (result != null)
                {
                    // Messages are added one by one without events, then a single event is raised
                    // below for the whole batch.
                    foreach (var message in result.GeneralChannelMessages)
                    {
                        // 데이터 타입이 헷갈릴 가능성이 농후하다
                        if (this.UserData.PublicUserCode != message.PublicUserCode)
                        {
                            this.messageHolder.AddWithoutChangedEvent(message);
                        }
                    }
                    if (result.GeneralChannelMessages.Length > 0 && this.MessageListChanged != null)
                    {
                        this.MessageListChanged.Invoke();
                    }
                }

                // This halt reason is treated as normal and not logged.
                if (haltReason == "NotJoinedChannel")
                {
                    // 정상적인 케이스로 보임
                }
                else if (haltReason != null)
                {
                    DebugLath.Log("Chat Message Receive Failed: " + haltReason);
                }
            }
            finally
            {
                // Runs even if handling throws, so the loop always re-polls; it ends only when
                // isLogined is false or the API was replaced.
                this.GetMessage();
            }
        }
	}
}
