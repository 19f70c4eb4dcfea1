/*
 * Checks UserNameVerifier with whitespace and non-word characters banned, Hangul jamo and "GM"
 * blacklisted, and a 20-byte limit.
 */
using gartaVel.Engine.UserNameVerification;
using NUnit.Framework;

namespace gartaVel.Engine.Test
{
    [TestFixture]
    public class UserNameVerifierTest
    {
        [Test]
        public void UserNameVerifyTest()
        {
            UserNameVerifier userNameVerifier = new UserNameVerifier(
                new UserNameVerifierOptions
                {
                    UseNonWordCharacter = false,
                    UseWhiteSpace = false,
                    BlacklistExpressions = new string[]
                    {
                        @"\p{IsHangulJamo}",
                        @"\p{IsHangulCompatibilityJamo}",
                        "GM",
                    }
                },
                maxLength: 20
            );
            Assert.True(userNameVerifier.IsVerified("UserName"));
            Assert.False(userNameVerifier.IsVerified(""));
            Assert.False(userNameVerifier.IsVerified("User Name"));
            Assert.False(userNameVerifier.IsVerified("User@Name"));
            // Twenty-one ASCII characters are 21 UTF-8 bytes, one over the limit.
            Assert.False(userNameVerifier.IsVerified("123456789012345678901"));
            // Four complete Hangul syllables take 3 UTF-8 bytes each, 12 in all. They are word
            // characters outside the jamo blocks, so the name passes.
            Assert.True(userNameVerifier.IsVerified("유저이름"));
            // A lone jamo such as ㄱ or ㅏ falls in the Hangul Compatibility Jamo block and matches
            // the blacklist.
            Assert.False(userNameVerifier.IsVerified("유저ㄱ이름"));
            Assert.False(userNameVerifier.IsVerified("유저ㅏ이름"));
        }
    }
}
