// Stand-in for Beebyte Obfuscator (Beebyte.Obfuscator): the attribute that keeps a name out of obfuscation; it only marks.
using System;

namespace Beebyte.Obfuscator
{
    public class SkipAttribute : Attribute
    {
    }
}
