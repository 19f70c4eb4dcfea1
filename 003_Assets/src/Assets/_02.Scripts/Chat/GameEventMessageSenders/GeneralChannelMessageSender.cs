/*
 * Builds outgoing general-channel packets for typed chat, item drops and hero acquisitions, and
 * passes each one to Chat.SendGeneralChannelMessageRaw. That method drops a packet while not
 * logged in and echoes it locally once sent. Every packet takes SenderName from the account data.
 * NoticeTakedItem sends only for weapons or armor of rarity S or above, while
 * NoticeTakedItem_For_SR sends for every item.
 */
using Assets._02.Scripts.Chat.MessageSenders;
using ChatServer.Definition.Packet;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections.Generic;

namespace Assets._02.Scripts.Chat.GameEventMessageSenders
{
	public class GeneralChannelMessageSender
	{
		private Chat chatClient;

		public GeneralChannelMessageSender(Chat chatClient)
		{
			this.chatClient = chatClient;
		}

		/// <summary>
		/// Whitespace-only text is not sent; the untrimmed text goes into the message parameter.
		/// </summary>
		public void SendGeneralMessage(string message)
		{
			if (string.IsNullOrEmpty(message.Trim()))
				return;

			var packet = new SendMessagePacket
			{
				SenderName = GameInstance.Instance.PlayerData.AccountData.UserName,
				MessageType = "general_message",
				MessageParameters = new Dictionary<string, string>
				{
					{ "message", message }
				}
			};

			this.chatClient.SendGeneralChannelMessageRaw(packet);
		}

		public void NoticeTakedItem(int baseItemIndex, int[] options, float[] optionValues, Rarity rarity, ItemInnerGrade innerGrade, string takeLocationType, string userName)
		{
            //로컬 채팅도 이런식으로 필터링을해줍니다
            if ( CheckOverGrade5EquipmentItem(baseItemIndex) == true )
            {
                // Uses the same packet builder as NoticeTakedItem_For_SR; the grade check above is
                // the only difference.
                var packet = GenerateTakeItemMessageHelper.GenerateTakeItemWithoutLocationLevelMessage(baseItemIndex, options, optionValues, rarity, innerGrade, takeLocationType, userName);
                this.chatClient.SendGeneralChannelMessageRaw(packet);
            }
		}

        //4.3.8 이후로는 초월등급1이상 필터링이 필요없다.
        public void NoticeTakedItem_For_SR(int baseItemIndex, int[] options, float[] optionValues, Rarity rarity, ItemInnerGrade innerGrade, string takeLocationType, string userName)
        {
            var packet = GenerateTakeItemMessageHelper.GenerateTakeItemWithoutLocationLevelMessage(baseItemIndex, options, optionValues, rarity, innerGrade, takeLocationType, userName);
            this.chatClient.SendGeneralChannelMessageRaw(packet);
        }

        /// <summary>
        /// True when the base spec's category is Weapon or Armor and its Rarity is at least S by
        /// enum order.
        /// </summary>
        private bool CheckOverGrade5EquipmentItem(int baseItemIndex)
        {
            var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(baseItemIndex);
            return ( itemSpec.ItemCategory == ItemCategory.Weapon ||  itemSpec.ItemCategory == ItemCategory.Armor ) && itemSpec.Rarity >= Rarity.S;                        
        }

		public void NoticeTakedHero(HeroSpec heroSpec, string takeLocationType)
		{
			var datas = new Dictionary<string, string>();
			datas["take_location_type"] = takeLocationType;
			// Shifts the zero-based enum value by one and turns it into text by string
			// concatenation, so enum value 0 becomes "1".
			datas["hero_grade_number"] = Convert.ToInt32(heroSpec.Grade) + 1 + ""; // n (1~10)
			datas["hero_unique_name"] = heroSpec.UniqueName;
			var packet = new SendMessagePacket
			{
				SenderName = GameInstance.Instance.PlayerData.AccountData.UserName,
				MessageType = "take_hero",
				MessageParameters = datas
			};
			this.chatClient.SendGeneralChannelMessageRaw(packet);
		}
	}
}
