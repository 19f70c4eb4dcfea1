/*
 * One required-material slot, made from the "UI2/RequiredMaterialInfo" prefab under a parent, that
 * shows an item icon and a "held/needed" count label.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiRequiredMaterialInfo : MonoBehaviour
{
    public StandardIconDefaultHolder IconHolder;
    public UILabel CountLabel;

    private int Count;

    public static UiRequiredMaterialInfo CreateInfoObjectUnder(GameObject parentObject)
    {
        var instance = CommonProcedure.CreateInstanceUnder<UiRequiredMaterialInfo>(parentObject, "UI2/RequiredMaterialInfo");
        // Resets the local transform so the slot sits at its parent's origin at unit scale.
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        return instance;
    }

    public void Clear()
    {
        IconHolder.Icon.ClearAndShowBaseBackgroundImage();
        CountLabel.text = string.Empty;
    }

    public void UpdateFrom(ItemGenBaseSpec spec, int count, int max, bool byConfirm)
    {
        IconHolder.Icon.UpdateFrom(spec, count, true);

        // A count at or above max is shown plainly, e.g. 5 of 3 gives "5/3". A shorter count is
        // wrapped in the red BBCode with "[-]" closing the color, e.g. 2 of 5 shows a red "2"
        // followed by "/5".
        if (count >= max)
        {
            CountLabel.text = string.Format("{0}/{1}", (count.ToString()), max.ToString());
        }
        else
        {
            CountLabel.text = string.Format("[{2}]{0}[-]/{1}", (count.ToString()), max.ToString(), BBCodeProcedure.GetBBCode(BBCodeType.Red));
        }
        Count = count;
    }
}
