// Stand-in for NGUI (UIInput): a text field that keeps its value, keyboard type and selection, and raises onSubmit when
// its text is submitted (Submit, as NGUI does on the return key), showing its value in its label. No keyboard is shown.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default = 0,
        NumberPad = 4,
    }

    public UILabel label;
    public KeyboardType keyboardType = KeyboardType.Default;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] private string mValue = "";
    private bool selected;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null)
                label.text = mValue;
        }
    }

    public bool isSelected
    {
        get { return selected; }
        set { selected = value; }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
