/*
 * Wraps a single HeroData reference, null until Set assigns one.
 */
using Inn.Network.API.Definitions.Spec;

public class HeroDataContainer
{
	public HeroDataContainer() 
	{
	}

    public HeroData Data { get; private set; }

    public void Set(HeroData data)
    {
        Data = data;
    }
}
