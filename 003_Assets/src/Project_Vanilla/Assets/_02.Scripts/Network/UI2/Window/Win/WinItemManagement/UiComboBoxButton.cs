/*
 * One option of a UiComboBox. On Awake it labels itself through ConvertUiString, and it forwards
 * clicks to SelectButton.
 */
using UnityEngine;

public class UiComboBoxButton : MonoBehaviour
{
    public UiComboBox TargetComboBox;
    public UiComboBox.ButtonType ButtonType;
    public UILabel ButtonLabel;

    private void Awake()
    {
        ButtonLabel.text = UiComboBox.ConvertUiString(ButtonType);
    }

    public void OnButtonClicked()
    {
        TargetComboBox.SelectButton(ButtonType);
    }
}
