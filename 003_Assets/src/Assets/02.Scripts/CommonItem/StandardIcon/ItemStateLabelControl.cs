/*
 * Drives two mutually exclusive badges on an item icon: a state badge (modifying or quest) and an
 * equipped badge with the owner hero's face. Turning either group on turns the other off.
 * UpdateEquipmentStatusType picks the state text by priority. When asked, it then dims or restores
 * the icon and toggles the sort-point label based on that text and the equipped label.
 */
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class ItemStateLabelControl : MonoBehaviour
{
    public GameObject StateGroup;
    public UILabel StateLabel;
    public GameObject EquipStateGroup;
    public UILabel EquipStateLabel;
    public UITexture EquipOwnerIcon;
    public StandardIconHandler BaseIcon;
    public EquipmentSortTargetPointLabelControl SortTarget;

    /// <summary>
    /// True while the state badge shows modifying or quest text; cleared whenever the state text is
    /// reset.
    /// </summary>
    public bool HasAbnormalState { get; private set; }

    public void SetQuestItemState()
    {
        TurnOnStateGroup();

        StateLabel.text = "Quest";
        HasAbnormalState = true;
    }

    public void ClearStateLabel()
    {
        TurnOffStateGroup();
        StateLabel.text = string.Empty;
        HasAbnormalState = false;
    }

    public void TurnOnStateGroup()
    {
        StateGroup.SetActive(true);
        TurnOffEquipStateGroup();
    }
    
    public void TurnOffStateGroup()
    {
        if(StateGroup != null)
            StateGroup.SetActive(false);
    }

    /// <summary>
    /// Modifying takes priority over quest, and quest over clearing; a null item skips the text
    /// update but still allows the dimming step.
    /// </summary>
    public void UpdateEquipmentStatusType(ItemInstance item, bool isUpdatingBlindByEquipmentState, bool activeColorState)
    {
        if (item != null)
        {
            if (item.IsModifying)
            {
                TurnOnStateGroup();
                StateLabel.text = ConstString.ItemModifying;
                HasAbnormalState = true;
            }
            else if (item.BaseSpec.QuestType == ItemQuestType.HT0001)
            {
                SetQuestItemState();
            }
            else if (EquipStateLabel.text != ConstString.UI_Equipped)
            {
                TurnOffStateGroup();
                StateLabel.text = string.Empty;
                HasAbnormalState = false;
            }
        } 
        
        if (isUpdatingBlindByEquipmentState)
        {
            // Because && binds before ||, the icon is dimmed when it carries state text and is not
            // equipped, or whenever activeColorState is false.
            if (EquipStateLabel.text != ConstString.UI_Equipped && StateLabel.text != string.Empty || !activeColorState)
            {
                BaseIcon.SetButtonColorUnactiveInForce();
                SortTarget.Show();
            }
            else
            {
                BaseIcon.SetbuttonColorActiveInForce();
                SortTarget.Hide();
            }
        }
    }

    public void SetEquippedState(long heroID)
    {
        EquipStateLabel.text = ConstString.UI_Equipped;
        TurnOnEquipStateGroup();
        SetOwnerIcon(heroID);
    }

    private void TurnOnEquipStateGroup()
    {
        EquipStateGroup.SetActive(true);
        TurnOffStateGroup();
    }
    
    public void TurnOffEquipStateGroup()
    {
        EquipStateGroup.SetActive(false);
    }

    private void SetOwnerIcon(long heroID)
    {
        // The face texture loads in a coroutine hosted by the resource manager. An unknown hero ID
        // hides the equipped badge, but its label still reads as equipped for later checks.
        var heroData = GameInstance.Instance.PlayerData.HeroManager.FindById(heroID);

        if (heroData != null)
        {
            var faceName = heroData.HeroSpec.FaceIconName;

            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(EquipOwnerIcon, faceName));
        }
        else
        {
            TurnOffEquipStateGroup();
        }
    }
}
