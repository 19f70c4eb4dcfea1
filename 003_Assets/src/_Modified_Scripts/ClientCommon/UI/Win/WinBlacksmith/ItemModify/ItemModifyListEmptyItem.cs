/*
 * Placeholder row for one blacksmith workbench: Init sets the start button's text and stores the
 * workbench index, which the button click passes on to open the option modification target
 * selection window.
 */
using UnityEngine;
public class ItemModifyListEmptyItem : MonoBehaviour
{
    public UILabel WorkBeginButtonLabel;

    private int workbenchIndex;
    private UiWinItemModifyOption mainWindow;

    public void Init(int workbenchIndex, UiWinItemModifyOption mainWindow)
    {
        WorkBeginButtonLabel.text = ConstString.UI_Blacksmith_ItemModify_StartButtonLabel;
        this.workbenchIndex = workbenchIndex;
        this.mainWindow = mainWindow;
    }

    public void OnStartButtonClicked()
    {
        UiWinModifyItemOptionTargetSelection.Create(workbenchIndex);
    }
}
