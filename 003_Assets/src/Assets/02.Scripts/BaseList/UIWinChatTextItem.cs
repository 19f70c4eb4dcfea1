/*
 * Shows one chat line in a list row: the item's data object must be a string, which is written to
 * MessageText, and any other object is logged as an error and nothing is shown.
 */
using UnityEngine;
using Inn.Common.Char;
using Hexa.NetworkModule.API.Client;
using UnityEngine;

public class UIWinChatTextItem : BaseListItem
{
    public UILabel MessageText;
    string ConnectedData;
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        ConnectedData = (obj as string);

        if (ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UIWinChatTextItem.Data");
            return;
        }
        MessageText.text = ConnectedData;
    }
}
