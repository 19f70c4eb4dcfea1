/*
 * Moves a labelled indicator with a hero on screen and removes it when its countdown ends or its
 * owner is gone. Each frame, Update lowers the timer, places the transform at the hero's indicator
 * anchor and calls the UpdateBase hook. Subclasses can override that hook, the lifetime and the
 * click behaviour. The timer starts at zero, so ResetDeathTimer must run before the first Update
 * or the indicator is removed at once.
 */
using gartaVel.Engine.Log;
using UnityEngine;

/// <summary>
/// Hero 에 children 으로 붙이는 indicator 입니다.
/// </summary>
public class HeroPickingIndicator : MonoBehaviour
{
    //< field
    public UILabel ButtonLabel;

    public HeroData OwnerHero;              // 주인 caching

    private float DeathTimerInS;            // 죽음 타이머    

    private void Update()
    {
        // null 이면 삭제
        if (OwnerHero == null)
        {
            gameObject.transform.parent = null;
            DestroyImmediate(gameObject);
            return;
        }

        // 시간 종료 
        DeathTimerInS -= Time.deltaTime;
        if (DeathTimerInS <= 0.0f)
        {
            RemoveIndicator();
        }

        // 인디케이터를 갱신 시킵니다.
        UpdatePosition();
        UpdateBase();
    }

    protected virtual void UpdateBase() { }

    void UpdatePosition()
    {
        transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(transform, OwnerHero.Actor.actionControl.boxConnector.IndicatorPos.transform.position);
    }

    public void RemoveIndicator()
    {
        // Clears the actor's link first, because Destroy only takes effect at the end of the
        // frame.
        OwnerHero.Actor.PickingIndicator = null;
        gameObject.transform.parent = null;
        Destroy(gameObject);
    }

    public void ResetDeathTimer()
    {
        // Each call restarts the full lifetime, which is 3 seconds unless a subclass overrides
        // GetDeathTimeInS.
        DeathTimerInS = GetDeathTimeInS();
    }

    protected virtual float GetDeathTimeInS()
    {
        return 3.0f;
    }
    
    public void SetLabelText(string text)
    {
        ButtonLabel.text = text;
    }

    public virtual void OnButtonClicked()
    {
        LoggerLT.Log(string.Format("[Pick] Hero({0}) is clicked", OwnerHero.InstanceID));
    }
    
}
