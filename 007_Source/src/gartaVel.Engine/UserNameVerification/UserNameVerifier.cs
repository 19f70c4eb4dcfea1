/*
 * Accepts a user name only if it is non-empty, fits a UTF-8 byte limit, and matches none of a set
 * of regex alternatives. That set is built once in the constructor from the blacklist and the
 * option flags.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace gartaVel.Engine.UserNameVerification
{
    public class UserNameVerifier
    {
        int MaxLength;
        string pattern = string.Empty;

        public UserNameVerifier(UserNameVerifierOptions options, int maxLength)
        {
            MaxLength = maxLength;
            // Blacklist entries are joined as raw, unescaped regex, and \W and \s are added when
            // their flags are false. TryAddOrPattern inserts | only after existing text, so no
            // alternative is empty.
            for (int i = 0; i < options.BlacklistExpressions.Length; ++i)
			{
                string expression = options.BlacklistExpressions[i];
                pattern += expression;

                if (i < options.BlacklistExpressions.Length - 1)
                {
                    TryAddOrPattern();
                }
            }

            if (options.UseNonWordCharacter == false)
            {
                TryAddOrPattern();
                pattern += @"\W";
            }

            if (options.UseWhiteSpace == false)
            {
                TryAddOrPattern();
                pattern += @"\s";
            }
        }

        public bool CheckLengthLimit(string userName)
        {
            // Length is counted in UTF-8 bytes, not characters. With a limit of 20, six Hangul
            // syllables (18 bytes) pass but seven (21 bytes) fail.
            int byteCount = Encoding.UTF8.GetByteCount(userName);
            return MaxLength >= byteCount;
        }

        public void TryAddOrPattern()
        {
            if (string.IsNullOrEmpty(pattern) == false)
            {
                pattern += "|";
            }
        }

        public bool IsVerified(string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            if (CheckLengthLimit(userName) == false)
            {
                return false;
            }

            // If no alternatives were added, pattern is empty, which matches every string, so
            // every name is rejected.
            return Regex.IsMatch(userName, pattern) == false;
        }
    }
}
