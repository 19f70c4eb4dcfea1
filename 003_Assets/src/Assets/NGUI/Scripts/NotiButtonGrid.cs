/*
 * A grid of notification buttons that opens or closes by showing or hiding every child that has a
 * NotiButtonBase.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotiButtonGrid : UIGrid
{
	[HideInInspector]
	public bool IsOpen = true;
    [HideInInspector]
    public bool IsShow { get; set; }

	public void Open()
	{
		IsOpen = true;
		ShowGrid(IsOpen);
	}

	public void Close()
	{
		IsOpen = false;
		ShowGrid(IsOpen);
	}

	void ShowGrid(bool b)
	{
        IsShow = b;
		List<Transform> children = GetChildList();
		foreach( Transform t in children )
		{
			NotiButtonBase btn = t.GetComponent<NotiButtonBase>();
			// Not btn is Button Grid
			if( btn != null )
			{
				// IsShow and IsOpen both come from b here, so buttons simply follow the open
				// state.
				btn.Show(IsShow && IsOpen);
			}
		}
	}
}
