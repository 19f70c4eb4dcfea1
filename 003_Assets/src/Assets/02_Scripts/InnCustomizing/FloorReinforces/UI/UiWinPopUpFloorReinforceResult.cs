/*
 * Shows the popup that reports a finished floor reinforcement from one InnManagementSpec. Create
 * pushes the window prefab onto the window stack, runs Init, and only then calls Show, so the
 * labels are filled before the window appears. Init sets the title, level icon, build-point reward
 * and level text. It then hands off to SetDescAndValues, which decides which of the two
 * description rows and the pub reward group are visible and where the first row sits.
 */
using Inn.Network.API.Definitions.Spec;
using Assets._02.Scripts.InnCustomizing.FloorReinforces.UI;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinPopUpFloorReinforceResult : UiWindow
{
    public UISprite ResultLevelIcon;
    public GameObject DescGroup1;
    public UILabel Desc1;
    public UILabel ValueLabel1;
    public GameObject DescGroup2;
    public UILabel Desc2;
    public UILabel ValueLabel2;
    public GameObject PubAdditionalRewardDescGroup;
    public UILabel PubAdditionalRewardDescLabelGold;
    public UILabel PubAdditionalRewardDescLabelStamina;
    public UILabel PubAdditionalRewardDescLabelGem;
    public UILabel PubAdditionalRewardDescLabelHonorPoint;
    public UILabel ResultDescLabel;
    public UILabel MainTitleLabel;
    public UILabel LevelResultLabel;
    public UILabel MasteryIncreaseLabel;
    public UILabel ConfirmButtonLabel;
    public UILabel BuildMasteryRewardLabel;

    /// <summary>
    /// The `as` cast gives null if the pushed prefab does not carry this component, and the Init
    /// call on the next line relies on that not happening.
    /// </summary>
    public static UiWinPopUpFloorReinforceResult Create(InnManagementSpec spec)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/InnManagement/WinPopUpFloorReinforceResult") as UiWinPopUpFloorReinforceResult;
        window.Init(spec);
        window.Show();
        return window;
    }

    public void Init(InnManagementSpec spec)
    {
        MainTitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        SetDescAndValues(spec.FloorLevelType, spec.Class);

        ResultLevelIcon.spriteName = LevelTypeProcedure.GetIconName(spec.FloorLevelType);
        // The amount is grouped by "#,##0" and wrapped in a colour code that "[-]" closes. For
        // example, 12345 becomes "+12,345" in the blue colour.
        BuildMasteryRewardLabel.text = string.Format("[{1}]+{0}[-]", spec.RewardBuildPoint.ToString("#,##0"), BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        // spec.Class fills the level number in the format, next to the floor's display name.
        LevelResultLabel.text = string.Format(ConstString.UI_FloorReinforceResultLabel, spec.Class, FloorReinforceListItem.GetLevelName(spec.FloorLevelType));
        MasteryIncreaseLabel.text = ConstString.UI_BuildMasteryIncreased;
        ConfirmButtonLabel.text = ConstString.Confirm;
    }

    /// <summary>
    /// Every group starts hidden, and only the branches below switch any back on. The values come
    /// from FloorFunctionListItem.GetUiDescAndValue, and the first two entries feed rows 1 and 2.
    /// </summary>
    private void SetDescAndValues(LevelType levelType, int level)
    {

        var values = FloorFunctionListItem.GetUiDescAndValue(levelType, level);
        DescGroup1.SetActive(false);
        DescGroup2.SetActive(false);
        PubAdditionalRewardDescGroup.SetActive(false);

        // An empty list leaves row 1 hidden. Otherwise only the first entry goes into row 1.
        if (values.Count > 0)
        {
            DescGroup1.SetActive(true);
            var data = values[0];
            FloorFunctionListItem.SetDescValue(data, DescGroup1, Desc1, ValueLabel1);
        }

        // The pub floor takes precedence over a second value. Even when two entries exist, row 2
        // stays hidden and the pub reward group is shown instead.
        if (levelType == LevelType.Inn_Pub)
        {
            FloorFunctionListItem.SetPubAdditionalRewardDescValue(level, PubAdditionalRewardDescLabelGold, PubAdditionalRewardDescLabelStamina, PubAdditionalRewardDescLabelGem, PubAdditionalRewardDescLabelHonorPoint);
            PubAdditionalRewardDescGroup.SetActive(true);

            // Row 1 is placed at row 2's position with y negated. For example, row 2 at y = -40
            // puts row 1 at y = 40, so the two visible blocks sit mirrored around zero.
            var position = DescGroup2.transform.localPosition;
            position.y *= -1;
            DescGroup1.transform.localPosition = position;
        }
        else if (values.Count > 1)
        {
            DescGroup2.SetActive(true);
            var data = values[1];
            FloorFunctionListItem.SetDescValue(data, DescGroup2, Desc2, ValueLabel2);

            var position = DescGroup2.transform.localPosition;
            position.y *= -1;
            DescGroup1.transform.localPosition = position;
        }
        else
        {
            // With a single row, it is centred vertically by setting only y to 0. Its x and z are
            // kept.
            var position = DescGroup1.transform.localPosition;
            position.y = 0;
            DescGroup1.transform.localPosition = position;
        }
    }
}
