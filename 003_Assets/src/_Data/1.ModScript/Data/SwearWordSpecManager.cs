using System.Collections.Generic;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The words the chat and the names may not hold (for the SwearFilter).
/// </summary>
public class SwearWordSpecManager
{
    public string[] SwearWordList { get; private set; }

    public SwearWordSpecManager(ISpecLoader<SwearWordSpec> specLoader)
    {
        var words = new List<string>();
        foreach (var spec in specLoader.GetAllSpecList())
        {
            if (string.IsNullOrEmpty(spec.Word) == false)
            {
                words.Add(spec.Word);
            }
        }

        SwearWordList = words.ToArray();
    }
}
