// Stand-in for .NET Framework's System.Runtime.Remoting.Metadata.W3cXsd2001 (not in .NET Core): the game only imports
// the namespace (AdvertisementProcedure.cs) and calls none of SoapHexBinary's members, so the type is empty.
namespace System.Runtime.Remoting.Metadata.W3cXsd2001
{
    public sealed class SoapHexBinary
    {
    }
}
