/*
 * Account details returned by an enquiry: numeric user ID, display name, account level, last login
 * time in UTC and the account mascot.
 */
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class AccountEnquiryResult
    {
        private long mUserID;

        public long UserID
        {
            get { return mUserID; }
            set { mUserID = value; }
        }

        private string mUserName;

        public string UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }

        private int mAccountLevel;

        public int AccountLevel
        {
            get { return mAccountLevel; }
            set { mAccountLevel = value; }
        }

        private UTCDateTime mLastLoginTime;

        public UTCDateTime LastLoginTime
        {
            get { return mLastLoginTime; }
            set { mLastLoginTime = value; }
        }

        /// <summary>
        /// A reference to the mascot object, stored and returned as given with no copy or null
        /// check, like every property here.
        /// </summary>
        private AccountMascotInfo mMascot;

        public AccountMascotInfo Mascot
        {
            get { return mMascot; }
            set { mMascot = value; }
        }



    }
}
