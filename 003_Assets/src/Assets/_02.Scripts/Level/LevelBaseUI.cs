/*
 * Positions a level's UI over the level's rendered position on screen and fades a fader object
 * over the level by writing an alpha into its material. Initialize must run before Start, because
 * BaseStart reads AttachedLevelData and writes to LevelFader, which Initialize attaches or
 * creates. Subclasses call BaseUpdate every frame. Each frame it repositions the UI and, while
 * Contents is active, steps the fade. OpenLevel and CloseLevel only set a state that FaderUpdate
 * then animates, while the Immediately variants set the state and alpha in one step.
 */
using UnityEngine;

using gartaVel.Engine.Log;

/// <summary>
/// 레벨의 상단에 나타나는 UI를 제어.
/// </summary>
public class LevelBaseUI : MonoBehaviour
{
    /// <summary>
    /// FaderUpdate steps only Opening and Closing. Closed, Open and Invalid leave the alpha as it
    /// is, and Invalid holds until BaseStart or an Open/Close call sets a real state.
    /// </summary>
    public enum FaderState
    {
        Closed = 0,
        Closing,
        Open,
        Opening,
        Invalid,
    }

    //================================================================

    public GameObject Contents;

    /// <summary>
    /// Initialize creates this from a prefab when it is left unset, then parents it to the level's
    /// rendering object.
    /// </summary>
    [HideInInspector]
    public GameObject LevelFader = null;
    [HideInInspector]
    public GameObject LevelFaderForCeil = null;
	/// <summary>
	/// Change in alpha per second while Opening or Closing; FaderUpdate multiplies it by
	/// Time.deltaTime.
	/// </summary>
	public float fadingSpeed;
    protected FaderState FadingState = FaderState.Invalid;

    /// <summary>
    /// Nothing in these classes assigns it, so it stays 0, the alpha that BaseStart, Opening and
    /// OpenImmediately aim for.
    /// </summary>
    protected float FaderOpendAlpha;
    protected float FaderClosedAlpha = 0.9f;
    protected float currentFaderAlpha = 0f;

    public LevelData AttachedLevelData = null;

    public UILabel LevelNameLabel;

	//================================================================
	// [Properties]

	//================================================================
	// [Functions]
	//================================================================
	// [Functions]

	protected void BaseStart()
	{
        // Both branches give the same result: the fader starts fully open.
        if (AttachedLevelData.IsHuntingDungeonLevel)
        {
            FadingState = FaderState.Open;
            currentFaderAlpha = FaderOpendAlpha;
        }
        else
        {
            FadingState = FaderState.Open;
            currentFaderAlpha = FaderOpendAlpha;
        }

        // Relies on LevelFader already existing, which is why Initialize has to come first.
        ApplyFaderAlphaToMaterial();

        // The ceiling fader starts hidden, and nothing here fades it or activates it again.
        if (LevelFaderForCeil)
            LevelFaderForCeil.gameObject.SetActive(false);
	}


	protected void BaseUpdate()
	{
        // While Contents is hidden, neither the position nor the fade advances, so a running fade
        // pauses until SetEnabled(true).
        if (Contents.gameObject.activeSelf == false)
            return;

        this.UpdatePosition();

        if (LevelFader)
            this.FaderUpdate();
	}

    protected void FaderUpdate()
    {
        switch (FadingState)
        {
            case FaderState.Opening:
                {
                    // The last step can go below 0. For example, 0.03 minus a 0.05 step (deltaTime
                    // 0.025, speed 2) gives -0.02, and that value is still written to the
                    // material.
                    currentFaderAlpha -= Time.deltaTime * fadingSpeed;

                    if (currentFaderAlpha <= 0f)
                    {
                        FadingState = FaderState.Open;
                        // Once the fader is fully open, its object is deactivated.
                        LevelFader.gameObject.SetActive(false);
                    }
                }
                break;
            case FaderState.Closing:
                {
                    currentFaderAlpha += Time.deltaTime * fadingSpeed;

                    // Overshoot is kept here too: starting at 0.85 with a 0.1 step, the alpha ends
                    // at 0.95, above FaderClosedAlpha.
                    if (currentFaderAlpha >= FaderClosedAlpha)
                        FadingState = FaderState.Closed;
                }
                break;
        }

        // This runs in every state, so values set by SetFaderAlpha or the Immediately methods
        // reach the material here.
        ApplyFaderAlphaToMaterial();
    }

    /// <summary>
    /// Changes only the alpha. A running Opening or Closing carries on from this value on the next
    /// FaderUpdate.
    /// </summary>
    public void SetFaderAlpha(float alpha)
    {
        currentFaderAlpha = alpha;
        ApplyFaderAlphaToMaterial();
    }

    public virtual void UpdatePosition()
    {
        ScreenType type = AttachedLevelData.ScreenType;
        // The level rendering position plus a fixed center offset is converted to a UI position
        // for the level's ScreenType.
        transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(
            transform,
            type,
            AttachedLevelData.LvRendering.transform.position + ClientConstants.InnLevelCenterOffset);
    }

	//================================================================
	// [Functions]
	//================================================================

    /// <summary>
    /// LevelData 인스턴스 변경 이벤트 처리
    /// </summary>
    public virtual void Initialize(LevelData newLevelData)
    {
        AttachedLevelData = newLevelData;

        // Positions the UI at once for the new data. The fade step also runs here if a fader
        // already exists and Contents is active.
        BaseUpdate();

        // Fader 생성
        if (LevelFader == null)
        {
            // Later Initialize calls reuse the fader; only the first one creates it.
            LevelFader = CommonProcedure.CreateInstance("Effects/fx_fader/LevelFader");
        }

        // 리소스 할당
        Vector3 posBak = LevelFader.transform.localPosition;
        // Assigning transform.parent keeps the world position, so the saved local position is put
        // back to keep the prefab's offset relative to the new level.
        LevelFader.transform.parent = AttachedLevelData.LvRendering.transform;
        LevelFader.transform.localPosition = posBak;

        // 천장을 가지고 있는 로비의 경우 천장에서도 페이드 하도록 처리
        if (GameInstance.Instance.PlayerData.LevelManager.NeedFaderForCeil(newLevelData))
        {
            if (LevelFaderForCeil == null)
            {
                // Created only once. A later level that needs it reuses this first instance
                // without reparenting it.
                CreateFaderForCeil(newLevelData);
            }
        }
    }

    private void CreateFaderForCeil(LevelData newLevelData)
    {
        LevelFaderForCeil = CommonProcedure.CreateInstance("Effects/fx_fader/LevelFader");
        Vector3 posBak = LevelFaderForCeil.transform.localPosition;

        LevelFaderForCeil.transform.parent = newLevelData.LvRendering.transform;
        // Placed like the main fader but raised 7 units on the local y axis.
        posBak.y += 7f;
        LevelFaderForCeil.transform.localPosition = posBak;
    }

    public virtual string GetLevelNameForUI()
    {
        return AttachedLevelData.Name;
    }

    /// <summary>
    /// 스테이지 정보 UI를 숨김
    /// </summary>
    public void HideLevelInformationUI()
    {
        LevelNameLabel.gameObject.SetActive(false);
    }

    public void OpenLevel()
    {
        // Only the state changes here; FaderUpdate then lowers the alpha each frame until it
        // reaches 0.
        FadingState = FaderState.Opening;
    }

    public void OpenImmediately()
    {
        // Unlike SetFaderAlpha, these methods do not write to the material; the new alpha shows on
        // the next FaderUpdate.
        FadingState = FaderState.Open;
        currentFaderAlpha = FaderOpendAlpha;
    }

    public void CloseLevel()
    {
        FadingState = FaderState.Closing;
    }

    public void CloseImmediately()
    {
        FadingState = FaderState.Closed;
        currentFaderAlpha = FaderClosedAlpha;
    }

    public virtual void ApplyFaderAlphaToMaterial()
    {
        // The fader's material receives the value as its _Alpha float.
        LevelFader.GetComponent<Renderer>().material.SetFloat("_Alpha", currentFaderAlpha);
    }

    public virtual void SetEnabled(bool isEnabled)
    {
        // Calling this with the current state does nothing, and BaseUpdate is not run again.
        if (Contents.gameObject.activeSelf == isEnabled)
            return;

        Contents.gameObject.SetActive(isEnabled);

        // When enabling, this refreshes position and fade at once; when disabling, BaseUpdate
        // returns early.
        BaseUpdate();
    }
}
