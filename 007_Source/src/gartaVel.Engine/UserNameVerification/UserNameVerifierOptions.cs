/*
 * Settings that decide which regex alternatives UserNameVerifier uses to reject names.
 */
namespace gartaVel.Engine.UserNameVerification
{
    public class UserNameVerifierOptions
    {
        public bool UseNonWordCharacter { get; set; }
        public bool UseWhiteSpace { get; set; }
        public string[] BlacklistExpressions { get; set; }
    }
}
