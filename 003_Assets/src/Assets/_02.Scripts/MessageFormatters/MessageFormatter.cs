/*
 * Builds display text from named message templates by replacing {key} placeholders with parameter
 * values. Mail and chat formatting look up the template, copy the message's parameters, add the
 * sender and type, and pass them to FormatWithPreDefinedKeyWords. That method derives extra keys
 * with a "+" prefix from raw keys such as item index, item grade, location, product and hero name
 * before calling Format. A second overload fills only player_name from account data.
 */
using Inn.Network.API.Definitions.ItemGen;
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.MessageFormatters
{
    public class MessageFormatter
    {
        public static string MailMessageFormat(string messageTemplateName, MailInfoViewOnly mailData)
        {
            var template = GameInstance.Instance.MessageTemplateNameLangSpec.FindByName(messageTemplateName);
            // A copy is taken so the derived keys added later do not change the message's own
            // parameters.
            var parameters = new Dictionary<string, string>(mailData.Parameters);
            parameters["sender_name"] = mailData.SenderName;
            parameters["+mail_type"] = mailData.MailType;
            return FormatWithPreDefinedKeyWords(template, parameters);
        }

        public static string ChatMessageFormat(string messageTemplateName, ChatServer.Definition.Packet.ReceiveMessagePacket message)
        {
            var template = GameInstance.Instance.MessageTemplateNameLangSpec.FindByName(messageTemplateName);
            var parameters = new Dictionary<string, string>(message.MessageParameters);
            parameters["sender_name"] = message.SenderName;
            parameters["message_type"] = message.MessageType;
            return FormatWithPreDefinedKeyWords(template, parameters);
        }

        /// <summary>
        /// Replaces every "{key}" with its value and leaves placeholders with no matching key as
        /// they are; a null or empty format gives an empty string. Example: "Hi {sender_name}" with
        /// sender_name "Bob" gives "Hi Bob".
        /// </summary>
        public static string Format(string format, Dictionary<string, string> parameters)
        {
            if (string.IsNullOrEmpty(format))
            {
                return string.Empty;
            }
            
            foreach (var parameter in parameters)
            {
                format = format.Replace("{" + parameter.Key + "}", parameter.Value);
            }
            return format;
        }

        private static string FormatWithPreDefinedKeyWords(string format, Dictionary<string, string> parameters)
        {
            // The item index comes from "baseitemindex" or else "base_item_index"; itemId stays
            // null when neither is present.
            string itemId;
            if (!parameters.TryGetValue("baseitemindex", out itemId))
            {
                parameters.TryGetValue("base_item_index", out itemId);
            }

            string userName = string.Empty;
            bool hasUserNameParam = false;
            // With userName present, the localized item name is used as a string.Format pattern
            // with userName as its argument.
            if (parameters.TryGetValue("userName", out userName))
            {
                hasUserNameParam = true;
            }

            if (itemId != null)
            {
                parameters["+base_item_index"] = itemId;
                // Convert.ToInt32 throws on a non-numeric index.
                var itemBaseID = Convert.ToInt32(itemId);
                var itemBaseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemBaseID);
                if (hasUserNameParam)
                {
                    parameters["+base_item_ui_name"] = string.Format(GameInstance.Instance.ItemNameLangSpec.FindByName(itemBaseSpec.UiNameId), userName);
                }
                else
                {
                    parameters["+base_item_ui_name"] = GameInstance.Instance.ItemNameLangSpec.FindByName(itemBaseSpec.UiNameId);
                }
                parameters["+base_item_icon_name"] = itemBaseSpec.IconName;
                // Overwrites any incoming itemsubcategory with the one from the item spec.
                parameters["itemsubcategory"] = itemBaseSpec.ItemSubCategory.ToString();
            }

            string itemSubCategoryString;
            parameters.TryGetValue("itemsubcategory", out itemSubCategoryString);
            if (itemSubCategoryString != null)
            {
                // Enum.Parse throws on a name that is not an ItemSubCategory; Level_0_None
                // produces no sub-category name.
                var parseResult = Enum.Parse(typeof(ItemSubCategory), itemSubCategoryString);
                if (parseResult != null)
                {
                    var itemSubCategory = (ItemSubCategory)parseResult;
                    if (itemSubCategory != ItemSubCategory.Level_0_None)
                    {
                        parameters["+item_sub_category_name"] = GameInstance.Instance.ItemKindLang.FindByName(itemSubCategory.ToString());
                    }
                }
            }

            string itemGrade;
            parameters.TryGetValue("item_grade", out itemGrade);
            if(itemGrade != null)
            {
                // Grades "1" to "6" map to "[D]" through "[SR]", so "4" gives "[A]"; any other
                // value leaves +item_grade unset.
                switch (itemGrade)
                {
                    case "1":
                        parameters["+item_grade"] = "[D]";
                        break;
                    case "2":
                        parameters["+item_grade"] = "[C]";
                        break;
                    case "3":
                        parameters["+item_grade"] = "[B]";
                        break;
                    case "4":
                        parameters["+item_grade"] = "[A]";
                        break;
                    case "5":
                        parameters["+item_grade"] = "[S]";
                        break;
                    case "6":
                        parameters["+item_grade"] = "[SR]";
                        break;
                }
            }

            string takeLocation;
            if (parameters.TryGetValue("take_location_type", out takeLocation))
            {
                // Falls back to the raw location type when no localized name is found.
                string langify = GameInstance.Instance.LocationNameLangSpec.FindByName(takeLocation);
                if (langify != null)
                {
                    parameters["+take_location_name"] = langify;
                }
                else
                {
                    parameters["+take_location_name"] = takeLocation;
                }
            }

            string productId;
            parameters.TryGetValue("cashshopproductindex", out productId);
            if(productId != null)
            {
                // The product index selects a cash shop spec whose UI name id is then localized.
                var productIndex = Convert.ToInt32(productId);
                var langIndex = GameInstance.Instance.CashShopSpecManager.GetCashShopSpecByIndex(productIndex);

                parameters["+product_ui_name"] = GameInstance.Instance.CashShopLang.FindByName(langIndex.UiNameID);
            }

            string heroName;
            // +hero_name is set to the lookup result even when that result is null.
            if (parameters.TryGetValue("hero_unique_name", out heroName))
            {
                if (heroName != null)
                {
                    string langify = GameInstance.Instance.HeroNameLangSpec.FindByName(heroName);
                    parameters["+hero_name"] = langify;
                }
            }

            return MessageFormatter.Format(format, parameters);
        }

        /// <summary>
        /// Uses a new dictionary, so only {player_name} is replaced.
        /// </summary>
        public static string FormatWithPreDefinedKeyWords(string format, AccountData accountData)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("player_name", accountData.UserName);
            return MessageFormatter.Format(format, parameters);
        }
    }
}
