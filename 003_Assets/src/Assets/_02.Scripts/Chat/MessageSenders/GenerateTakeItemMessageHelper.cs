/*
 * Builds the parameter dictionary and the packet for an item-acquisition chat notice of type
 * take_item_without_location_level. The packet builder starts from the equipment parameters, then
 * adds the location type and the userName argument.
 */
using System;
using System.Collections.Generic;
using ChatServer.Definition.Packet;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace Assets._02.Scripts.Chat.MessageSenders
{
	public class GenerateTakeItemMessageHelper
	{
		/// <summary>
        /// item_rarity = rarity Number(1~10) not (0~9)
		/// </summary>
		/// <param name="baseItemIndex"></param>
		/// <param name="options"></param>
		/// <param name="optionValues"></param>
		/// <param name="rarity"></param>
		/// <param name="innerGrade"></param>
		/// <returns></returns>
		public static Dictionary<string, string> ExtractEquipmentItemParameters(int baseItemIndex, int[] options, float[] optionValues,
			Rarity rarity, ItemInnerGrade innerGrade)
		{
			// item_grade is the raw enum value and is not shifted by one like item_rarity.
			var datas = new Dictionary<string, string>
			{
				{"base_item_index", baseItemIndex.ToString()},
                {"item_rarity", (Convert.ToInt32(rarity) + 1).ToString()},
				{"item_grade",  Convert.ToInt32(innerGrade).ToString()}
			};
			// Adds numbered keys starting at 1. For options {12, 7} and optionValues {0.5, 3} it
			// adds option1 "12", optionvalue1 "0.5", option2 "7" and optionvalue2 "3".
			// optionValues must be at least as long as options, and the float text follows the
			// current culture.
			for (var i = 0; i < options.Length; i++)
			{
				var optionKey = "option" + (i + 1);
				datas[optionKey] = options[i].ToString();
				optionKey = "optionvalue" + (i + 1);
				datas[optionKey] = optionValues[i].ToString();
			}
			return datas;
		}

		public static SendMessagePacket GenerateTakeItemWithoutLocationLevelMessage(int baseItemIndex, int[] options,
			float[] optionValues, Rarity rarity, ItemInnerGrade innerGrade, string takeLocationType, string userName)
		{
			var datas = ExtractEquipmentItemParameters(baseItemIndex, options, optionValues, rarity, innerGrade);
			datas["take_location_type"] = takeLocationType;
			// userName comes from the caller, while SenderName below always comes from the account
			// data.
			datas["userName"] = userName;
			
            var packet = new SendMessagePacket
			{
				SenderName = GameInstance.Instance.PlayerData.AccountData.UserName,
				MessageType = "take_item_without_location_level",
				MessageParameters = datas
			};

			return packet;
		}
	}
}
