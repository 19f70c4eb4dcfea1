/*
 * Popup that shows an item after reclassification, with its stat panel, main stat line and name.
 * Create pushes the prefab, stores the item, runs Init and shows the window. Awake sets only the
 * fixed title, button text and an empty stat panel.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;

public class WinItemReclassifyResultPopup : UiWindow
{
	public ItemInstance TargetItemData;

	public UILabel TitleLabel;
	public UiWinPopUpEquipDetailItemInfo EquipmentStatController;
	public UILabel ConfirmButtonText;

	public UILabel ItemNameLabel;
	public UILabel MainStatLabel;

	public static WinItemReclassifyResultPopup Create(ItemInstance targetItemData)
	{
		WinItemReclassifyResultPopup result = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Reclassify/WinReclassifyResultPopUp") as WinItemReclassifyResultPopup;
		result.TargetItemData = targetItemData;
		result.Init(targetItemData);
		result.Show();

		return result;
	}

	void Awake()
	{
		TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
		ConfirmButtonText.text = ConstString.Confirm;
		EquipmentStatController.Clear();
	}

	void Init(ItemInstance item)
	{
		EquipmentStatController.UpdateFrom(item);

		var pType = item.BaseSpec.MainValueType;
		var uiName = StatProcedure.ConvertParamTypeToUiNameString(StatProcedure.ConvertToParamType(pType));
		// heroOptionPower is held as a fraction and shown as a percentage. For example 0.125
		// becomes "+12.5%" and 0.1 becomes "+10.0%" under the "0.0#" format.
		if (pType == ItemMainValueType.heroOptionPower)
		{
			MainStatLabel.text = string.Format("{0} +{1:0.0#}%", uiName, item.MainValue * 100);
		}
		else
		{
			// Every other main value type prints the raw float through ToString, with no unit
			// formatting.
			MainStatLabel.text = uiName + "  +" + item.MainValue.ToString();
		}
		// The name is shown in blue, followed by the reclassify caption.
		ItemNameLabel.text = string.Format("[{2}]{0}[-] {1}", GameInstance.Instance.ItemNameLangSpec.FindByName(item.BaseSpec.UiNameId, item), ConstString.UI_Reclassify, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
    }
}
