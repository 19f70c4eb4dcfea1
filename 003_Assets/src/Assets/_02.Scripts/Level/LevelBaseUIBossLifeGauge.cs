/*
 * Shows a boss hero's name with an HP bar and a current/max label. Initialize sets the owner and
 * looks up the display name. After that, Update hides Contents whenever there is no owner or its
 * actor is dead, and otherwise shows Contents and refreshes the bar and label every frame.
 */
using UnityEngine;

public class LevelBaseUIBossLifeGauge : MonoBehaviour
{
	//================================================================
	// [Members]
	//================================================================

    public HeroData OwnerHero = null;

    //================================================================
    // [Properties]

    public GameObject Contents;

    public UIProgressBar LifeProgressBar;
    public UILabel NameLabel;
    public UILabel LifeLabel;

	//================================================================
	// [Functions]
	//================================================================

    /// <summary>
    /// LevelData를 변경할 때 생성 하며, 새로운 인스턴스가 생성되는 것을 권장
    /// </summary>
    public void Initialize(HeroData heroData)
    {
        OwnerHero = heroData;
        // The name is looked up in the name table by the spec's UiNameId and set only once here,
        // not every frame.
        NameLabel.text = GameInstance.Instance.HeroNameLangSpec.FindByName(OwnerHero.HeroSpec.UiNameId);
    }

    public void Show()
    {
        if (Contents.gameObject.activeSelf == false)
            Contents.gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (Contents.gameObject.activeSelf == true)
            Contents.gameObject.SetActive(false);
    }

    void Update()
    {
        if (OwnerHero == null || OwnerHero.Actor.AmIAlive == false)
        {
            Hide();
            return;
        }

        Show();
        UpdateLifeGauge();
    }

    void UpdateLifeGauge()
    {
        float curHP = OwnerHero.Parameters.CurHP;
        float maxHP = OwnerHero.Parameters.MaxHP();

        // For example, 350 of 1000 HP gives 0.35. The clamp below keeps the bar between 0 and 1
        // even when CurHP is negative or above MaxHP.
        float percent = curHP / maxHP;

        if (percent < 0.0f) percent = 0.0f;
        else if (percent > 1.0f) percent = 1.0f;

        // Assigns only on a change, so an unchanged bar is not set again every frame.
        if (LifeProgressBar.value != percent)
            LifeProgressBar.value = percent;

        // The casts truncate, so 349.8 of 1000 shows as 349/1000.
        LifeLabel.text = string.Format("{0}/{1}", (int)curHP, (int)maxHP);
    }
}
