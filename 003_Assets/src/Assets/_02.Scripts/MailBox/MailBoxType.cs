namespace Assets._02.Scripts.MailBox
{
    // Which box of the mailbox a mail goes to; the mail templates name it.
    public enum MailBoxType
    {
        GiftMailBox,
        ItemGachaMailBox,
        FriendRequest,
    }
}
