/*
 * Holds one localized entry: a unique name and its text for each language type.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Assets._02.Scripts.Data
{
    public class LangSpecData
    {
        public LangSpecData()
        {
        }

        public string UniqueName { get; set; }

        public Dictionary<LanguageType, string> StringTable { get; set; }
    }
}
