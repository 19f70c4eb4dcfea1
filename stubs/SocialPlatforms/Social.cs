// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as Game Center and Google Play
// Games plug into it: nobody is ever signed in; Authenticate reports failure.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new SignedOutPlatform();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    // The platform a device without Game Center or Google Play Games has, and the user of every platform here.
    internal sealed class SignedOutPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }
    }
}
