/*
 * On Awake, creates the growth tip control, parents it here and runs Init before SelectRandomItem,
 * which needs the maps that Init fills.
 */
using UnityEngine;

public class GrowthTipControlGenerator : MonoBehaviour {
    GrowthTipControl growthTipControl;

    void Awake() {
        growthTipControl = CommonProcedure.CreateInstance<GrowthTipControl>("UI2/Window/GrowthTip/GrowthTipControl");
        CommonProcedure.SetParent(this.gameObject, growthTipControl.gameObject);

        growthTipControl.Init();
        growthTipControl.SelectRandomItem();
    }
}
