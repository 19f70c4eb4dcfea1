/*
 * Turns a server mail into display data using templates keyed by mail type from the MailTemplate
 * JSON spec. The template list is loaded on first use and cached in a static field. Each template
 * supplies the box type, reward icon, action text name and message template. An empty sender is
 * shown under the system sender name.
 */
using Assets._02.Scripts.MessageFormatters;
using Assets._10.Shared.Scripts.Spec.JsonSpecLoader;
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using Beebyte.Obfuscator;

namespace Assets._02.Scripts.MailBox
{
    class MailBoxItemTemplateProcessor
    {      
        static List<MailTemplateData> mailTemplate;
        
        public static MailBoxItemData GenerateMailBoxItemData(MailInfoViewOnly mailData)
        {                        
            var mailFormatter = GetMailTemplate(mailData.MailType);

            string sender = mailData.SenderName;
            // Only an empty string is replaced, so a null sender stays null.
            if (sender == String.Empty)
            {
                sender = ConstString.MailSender_System_Text;
            }

            return new MailBoxItemData()
            {
                ID = mailData.ID,
                MailBoxType = mailFormatter.MailBoxType,
                RewardIconSpriteName = mailFormatter.RewardIcon,
                Message = MessageFormatter.MailMessageFormat(mailFormatter.MessageTemplateName, mailData),
                ActionButtonText = GameInstance.Instance.MessageTemplateNameLangSpec.FindByName(mailFormatter.ActionText),
                SenderName = sender,
                ExpireTime = mailData.ExpireTime,
                SourceData = mailData
            };
        }

        private static void LoadMailTemplate()
        {             
            mailTemplate = JsonSpecLoader.Load<List<MailTemplateData>>("MailTemplate");            
        }

        public static MailTemplateData GetMailTemplate(string mailType)
        {
            // The first call reads the spec, and later calls reuse the static list.
            if (mailTemplate == null)
            {
                LoadMailTemplate();
            }

            var matchData = mailTemplate.FirstOrDefault(r => r.MailType == mailType);
            if (matchData == null)
            {
                // Unmatched types fall back to the Unknown_MailType entry. If the spec has no such
                // entry, null is returned.
                return mailTemplate.FirstOrDefault(r => r.MailType == "Unknown_MailType");
            }
            return matchData;
        }
    }

    /// <summary>
    /// One row of the MailTemplate spec, filled by the JSON loader through the public setters.
    /// </summary>
    [SkipAttribute]
    public class MailTemplateData
    {
        public string MailType { get; set; }
        public MailBoxType MailBoxType { get; set; }
        public string RewardIcon { get; set; }
        public string ActionText { get; set; }
        public string MessageTemplateName { get; set; }
    }
}
