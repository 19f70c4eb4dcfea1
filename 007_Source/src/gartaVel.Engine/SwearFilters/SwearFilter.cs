/*
 * Masks listed words in text by joining them into one case-insensitive regex alternation. Contains
 * tests for any match, and Replace overwrites each match with repeated copies of the mask
 * character.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace gartaVel.Engine.SwearFilters
{
    public class SwearFilter
    {
        string pattern;
        char replaceCharacter;

        /// <param name="swearList">order not considered</param>
        public SwearFilter(string[] swearList, char replaceCharacter)
        {
            // order self-determination
            string[] orderDeterminedSwearList = swearList.OrderByDescending(r => r.Length).ToArray();
            this.replaceCharacter = replaceCharacter;

            // Words are escaped so regex symbols in them match literally, and they are joined
            // longest first. An alternation takes the first alternative that matches at a
            // position, so with 나쁜놈들 ahead of 나쁜놈 the whole longer word is masked.
            for (int i = 0; i < orderDeterminedSwearList.Length; ++i)
            {
                string swear = orderDeterminedSwearList[i];
                pattern += Regex.Escape(swear);

                if (i < orderDeterminedSwearList.Length - 1)
                {
                    const string separator = "|";
                    pattern += separator;
                }
            }
        }

        public bool Contains(string text)
        {
            return Regex.IsMatch(
                text,
                pattern,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
            );
        }

        public string Replace(string text)
        {
            string replaced = Regex.Replace(
                text,
                pattern,
                ReplaceCensoredMatch,
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
            );
            return replaced;
        }

        private string ReplaceCensoredMatch(Match m)
        {
            string value = m.Captures[0].Value;
            // Masks with the match's length in UTF-16 characters, so the replaced text keeps its
            // original length.
            return new string(replaceCharacter, value.Length);
        }
    }
}
