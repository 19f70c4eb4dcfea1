/*
 * Mirrors a selection controller's selected heroes or items into a row of icon holders.
 * `SetSelectionController` wires the controller's select and deselect callbacks and makes sure a
 * `UiIconSelectedData` component exists. On every change, the controller's state is copied into
 * that component and all holders are cleared and refilled in list order. When an icon is added,
 * the last filled holder briefly pulses in scale.
 */
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;

public class UiIconSelectionViewer : MonoBehaviour
{
	public StandardIconDefaultHolders SelectedIconHolders;
	private UiIconSelectionController SelectionController;

	private UiIconSelectedData SelectedData;

	/// <summary>
	/// An existing component in the children is preferred. A new one is added to this object only
	/// when none is found.
	/// </summary>
	private void CheckSelectedDataNotNull()
	{
		if (SelectedData == null)
		{
			SelectedData = gameObject.GetComponentInChildren<UiIconSelectedData>();
		}

		if (SelectedData == null)
		{
			SelectedData = gameObject.AddComponent<UiIconSelectedData>();
		}
	}

	public void SetSelectionController(UiIconSelectionController selectionController)
	{
		this.SelectionController = selectionController;
		CheckSelectedDataNotNull();
		this.SelectedData.IconType = SelectionController.IconType;
		// These assignments replace any callbacks the controller held before.
		SelectionController.OnSelectedCallback = Add;
		SelectionController.OnDeselectedCallback = Delete;
	}

	/// <summary>
	/// If a controller was set before `Start`, its current selection is shown without the pulse
	/// animation.
	/// </summary>
	private void Start()
	{
		SelectedIconHolders.Clear();

		if (SelectionController != null)
		{
			UpdateSelectionIcons(false);
		}
	}

	private void Add(StandardIconHandler icon)
	{
		UpdateSelectionIcons(true);
	}

	private void Delete(StandardIconHandler icon)
	{
		UpdateSelectionIcons(false);
	}
	
	private void UpdateSelectionIcons(bool added)
	{
		// The row is rebuilt from scratch on every change rather than patched.
		SelectionController.CopyData(SelectedData);
		
		SelectedIconHolders.Clear();

		var icons = SelectedIconHolders.Icons;
		int count = 0;
		if (SelectedData.IconType == HandlerType.Hero)
		{
			var list = SelectedData.SelectedHeroList;
			count = list.Count;
			for (int i = 0; i < count; i++)
			{
				icons[i].UpdateFrom(list[i]);
			}
		}
		else
		{
			var list = SelectedData.SelectedItemList;
			count = list.Count;
			for (int i = 0; i < count; i++)
			{
				icons[i].UpdateFrom(list[i]);
			}
		}

		if (added == true)
		{
			// The newly added icon is taken to be the last entry of the list.
			var icon = icons[count-1];
			var tr = icon.transform;
			// The icon scales up to 1.1 over 0.15 s. The second tween is delayed by 0.15 s and
			// brings it back to 1, so the pulse lasts 0.3 s in total.
			HOTween.To(tr, 0.15f, "localScale", new Vector3(1.1f, 1.1f, 1.0f));
			HOTween.To(tr, 0.15f, "localScale", Vector3.one, false, Holoville.HOTween.EaseType.Linear, 0.15f);
		}
	}
}
