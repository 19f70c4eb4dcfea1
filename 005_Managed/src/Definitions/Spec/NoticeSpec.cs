/*
 * One notice entry: id, title text id, kind and event sub-kind, sort number, and three sprite or
 * texture names.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class NoticeSpec
    {
        public int      UniqueID;           // 고유번호
        public string   UiTitleNameID;      // 공지제목
        public NoticeType   Type;           // 공지 종류
        public LimitedEventType EventType;  // 공지 상세 분류
        public int      SortNumber;
        public string   TitleSpriteName;    
        public string   DecoTextureName;    
        public string   MainTextureName;    
    }
}
