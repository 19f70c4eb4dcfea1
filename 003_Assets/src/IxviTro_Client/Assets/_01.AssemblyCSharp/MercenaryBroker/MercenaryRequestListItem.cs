/*
 * Adapts a list row to a MercenaryRequestControl: each non-null item object is cast to a
 * MercenaryBrokerSpec and shown as non-always.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class MercenaryRequestListItem : BaseListItem
{
	public MercenaryRequestControl RequestItem;

	private MercenaryBrokerSpec spec;

	public override void OnSetItemData(int index, object obj)
	{
		base.OnSetItemData(index, obj);
		if (obj != null)
		{
			spec = (MercenaryBrokerSpec)obj;
			Initialize();
		}
	}

	private void Initialize()
	{
		RequestItem.Init(spec, false);
	}
}
