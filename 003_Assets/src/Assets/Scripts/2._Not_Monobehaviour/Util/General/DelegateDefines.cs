/*
 * Shared delegate signatures for callbacks: parameterless actions and getters, and checks or
 * handlers over a HeroData, an ItemInstance, or an inventory hero or item icon handler. Nesting
 * them in DelegateDefines gives them a common qualifier.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Core;

public class DelegateDefines
{
	public delegate void VoidDelegate();
	public delegate bool BoolGetter();
	public delegate string StringGetter();
	public delegate bool HeroChecker(HeroData heroData);
	public delegate void HeroDataFunc(HeroData heroData);
	public delegate string HeroStringGetter(HeroData heroData);
	public delegate void HeroIconHandlerFunc(InventoryHeroIconHandler iconHandler);
	public delegate bool HeroHandler(HeroData heroData);
	
	public delegate bool ItemChecker(ItemInstance itemInstance);
	public delegate void ItemHandler(ItemInstance itemInstance);
	public delegate void ItemIconHandlerFunc(InventoryItemIconHandler iconHandler);
}
