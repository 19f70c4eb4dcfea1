/*
 * Progress gauge for a level's sign that follows the sign on screen and can blink the sign's
 * outline. Init must run first: it stores the level, resets the bar, and caches the sign objects
 * along with the original bar and outline colours that Reset restores. Each frame, Update moves
 * the gauge over the sign's UI position object and, while a warning is on, steps the outline alpha
 * every 0.05 s. UpdateProgress sets the bar to a clamped fraction.
 */
using UnityEngine;
using gartaVel.Engine.Log;

public class LevelGaugeInSignBase : MonoBehaviour
{
    public UIProgressBar ProgressBar;
    /// <summary>
    /// Amount added to the outline alpha on each warning tick; its sign flips at the 0 and 1
    /// limits.
    /// </summary>
    public float alphaDelta = 0.1f;

    public LevelActor level;

    public GameObject posObj;
    public GameObject signObj;
    public Renderer signObjRenderer;

    public Color ordinaryGaugeColor = Color.black;
    public Color ordinarySignOutlineColor = Color.black;

    /// <summary>
    /// Current outline alpha during a warning; it starts from its Inspector value.
    /// </summary>
    public float lobbySignAlpha;

    bool isWarning = false;
    float maxWarningTimeElapsed = 0.0f;
	
    public void Init(LevelActor level)
    {
        this.level = level;
        ProgressBar.gameObject.SetActive(true);
        ProgressBar.value = 0.0f;

        ordinaryGaugeColor = ProgressBar.foregroundWidget.color;

        posObj = level.BoxConnector.MainSignUiPositionObject;
        signObj = level.BoxConnector.MainSign;
        signObjRenderer = signObj.GetComponent<Renderer>();
        ordinarySignOutlineColor = signObjRenderer.material.GetColor("_OutlineColor");
    }
	
	void Update()
    {
        UpdatePosition();
        CheckWarningSign();
	}

    void UpdatePosition()
    {
        // Skipped until Init sets the level.
        if (this.level == null) return;
        transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(
           transform,
           posObj.transform.position);
    }

    public void SetEnable(bool flag)
    {
        ProgressBar.foregroundWidget.gameObject.SetActive(flag);
        ProgressBar.backgroundWidget.gameObject.SetActive(flag);
    }

    #region Warning
    void CheckWarningSign()
    {
        if (isWarning)
        {
            maxWarningTimeElapsed += Time.deltaTime;
            // Ticks at most once per frame, because the timer resets to 0 instead of subtracting
            // 0.05.
            if (maxWarningTimeElapsed >= 0.05f)
            {
                CheckMaxWarning();
                maxWarningTimeElapsed = 0f;
            }
        }
    }

    protected virtual void CheckMaxWarning()
    {
        Color color = ordinarySignOutlineColor;
        // The alpha bounces between the limits and overshoots slightly: from 0.95 the next tick
        // gives 1.05, then 0.95 again.
        if (lobbySignAlpha >= 1.0f)
        {
            alphaDelta = -0.1f;
        }
        else if (lobbySignAlpha <= 0.0f)
        {
            alphaDelta = 0.1f;
        }

        lobbySignAlpha += alphaDelta;
        color.a = lobbySignAlpha;
        // Only the alpha of the original outline colour changes.
        signObjRenderer.material.SetColor("_OutlineColor", color);
    }

    public void WarningBegin()
    {
        isWarning = true;
    }

    public void WarningStop()
    {
        // Stopping leaves the outline at its last alpha; Reset restores the original colour.
        isWarning = false;
    }
    #endregion

    /// <summary>
    /// Does not clear the warning flag. Unity also calls a method with this name when the component
    /// is reset in the Editor.
    /// </summary>
    public virtual void Reset()
    {
        ProgressBar.foregroundWidget.color = ordinaryGaugeColor;
        signObjRenderer.material.SetColor("_OutlineColor", ordinarySignOutlineColor);

        ProgressBar.value = 0;
    }

    public void UpdateProgress(float cur, float max)
    {
        // A zero max logs an error and leaves the bar unchanged instead of dividing by zero.
        if (max == 0)
        {
            gartaVel.Engine.Log.LoggerLT.Error("max is 0");
            return;
        }
        // For example, 30 of 120 gives 0.25; values outside 0..1 are clamped.
        float percent = cur / max;

        if (percent<0.0f) percent = 0.0f;
        else if (percent>1.0f) percent = 1.0f;

        if (ProgressBar.value != percent)
            ProgressBar.value = percent;
    }
}
