/*
 * Plain data for one mail row in the mail box UI. MailBoxItemTemplateProcessor builds it from a
 * server mail and keeps that mail as SourceData.
 */
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;

namespace Assets._02.Scripts.MailBox
{
    public class MailBoxItemData
    {
        public long ID { get; set; }        
        public string SenderName { get; set; }
        public string Message { get; set; }
        public string RewardIconSpriteName { get; set; }
        public UTCDateTime ExpireTime { get; set; }        
        public MailBoxType MailBoxType { get; set; }
        public string ActionButtonText { get; set; }
        public MailInfoViewOnly SourceData { get; set; }
    }
}
