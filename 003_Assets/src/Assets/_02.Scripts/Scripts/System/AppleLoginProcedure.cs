/// <summary>
/// Declares no members, so it adds no login behaviour of its own.
/// </summary>
public class AppleLoginProcedure
{
}
