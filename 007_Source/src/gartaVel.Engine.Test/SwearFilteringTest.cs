/*
 * Checks SwearFilter matching and masking on English and Korean words, including case-insensitive
 * matches, a listed word that contains another, and words repeated in one sentence.
 */
using gartaVel.Engine.SwearFilters;
using gartaVel.Engine.UserNameVerification;
using NUnit.Framework;
using System;

namespace gartaVel.Engine.Test
{
    [TestFixture]
    public class SwearFilterTest
    {
        [Test]
        public void SwearFilterContainsAndReplaceTest()
        {
            SwearFilter swearFilter = new SwearFilter(
                new string[]
                {
                    "bad", "man", "나쁜놈", "못된아이", "혼내주마", "때릴꺼야","나쁜놈들"
                }, 
                '♡'
            );

            // Contains base test ===
            Assert.True(swearFilter.Contains("you are bad."));
            // Mixed case must still match, since the filter matches case-insensitively.
            Assert.True(swearFilter.Contains("you are bAd."));
            Assert.True(swearFilter.Contains("이 나쁜놈아!"));
            Assert.True(swearFilter.Contains("이 나쁜놈아!"));
            // Only a full listed word counts: 못된 followed by a different ending does not match
            // 못된아이.
            Assert.False(swearFilter.Contains("이 못된놈아!"));

            // Replace base test ===
            Assert.AreEqual(swearFilter.Replace("이 나쁜놈아!"), "이 ♡♡♡아!");

            Assert.AreEqual(
                swearFilter.Replace("이 나쁜놈아! 못된아이야! 혼내주마! 때릴꺼야! 나쁜놈 나쁜놈, ㅜㅜ"), 
                "이 ♡♡♡아! ♡♡♡♡야! ♡♡♡♡! ♡♡♡♡! ♡♡♡ ♡♡♡, ㅜㅜ"
            );

            Assert.AreEqual(
                swearFilter.Replace("you are bad guy. you are man."), 
                "you are ♡♡♡ guy. you are ♡♡♡."
            );

            // 나쁜놈들 must be masked with four characters, not three plus a leftover 들, which depends
            // on the filter trying longer words first.
            Assert.AreEqual(
                 swearFilter.Replace("이 나쁜놈아! 못된아이야! 혼내주마! 나쁜놈들아! 때릴꺼야! 나쁜놈 나쁜놈, ㅜㅜ"),
                 "이 ♡♡♡아! ♡♡♡♡야! ♡♡♡♡! ♡♡♡♡아! ♡♡♡♡! ♡♡♡ ♡♡♡, ㅜㅜ"
             );
        }
    }
}
