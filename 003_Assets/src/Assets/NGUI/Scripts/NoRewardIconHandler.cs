/*
 * Shows a short-lived floating icon over a level's world position. ShowIcon spawns it under the
 * main UI panel. Start runs three HOTween tweens on its public fields, and Update turns those
 * fields into position, scale and visibility each frame. The icon grows to finalScale, rises 80
 * units after 0.3 s, and is destroyed when the 2 s alphaValue tween, started at 0.5 s, finishes.
 * It is also destroyed if its level becomes null, and its contents are hidden while that level is
 * off the main camera.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class NoRewardIconHandler : MonoBehaviour
{
    public LevelData ownerLevel;

    [HideInInspector]
    public Vector3 InitPosition;
    public Vector3 finalScale;
    public GameObject Contents;

    // interpreted properties.
    [HideInInspector]
    public float deltaScreenY;
    [HideInInspector]
    public float alphaValue;
    [HideInInspector]
    public Vector3 digitScale;

    public static void ShowIcon(Vector3 worldPos, LevelData ownerLevel)
    {
        var result = CommonProcedure.CreateInstanceUnder<NoRewardIconHandler>(MainBaseUiPanel.Instance.PanelContents, "UI2/NoRewardIcon");
        result.ownerLevel = ownerLevel;
        // 오브젝트의 스케일이 1이었을 때의 최종 스케일 값으로 설정함.
        result.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        // This stores the world position. Update converts it each frame, so the icon follows
        // camera moves.
        result.InitPosition = worldPos;
    }

    void Start()
    {
        deltaScreenY = 0;
        alphaValue = 1.0f;

        // HOTween finds each field by its string name, so renaming digitScale, deltaScreenY or
        // alphaValue breaks its tween.
        HOTween.To(this, 0.5f,
            new TweenParms()
            .Prop("digitScale", finalScale)
            .Ease(EaseType.EaseOutQuad)
        );

        HOTween.To(this, 0.5f,
            new TweenParms()
            .Prop("deltaScreenY", 80f)
            .Delay(0.3f)
            .Ease(EaseType.Linear)
        );

        // This tween alone ends the icon's life, 2.5 s after Start.
        HOTween.To(this, 2.0f,
            new TweenParms()
            .Prop("alphaValue", 0.0f)
            .Ease(EaseType.EaseInQuad)
            .Delay(0.5f)
            .OnComplete(() =>
            {
                OnAlphaAnimationCompleted();
            })
        );
    }

    void OnAlphaAnimationCompleted()
    {
        DestroyObject(gameObject);
    }

    void Update()
    {
        // A lost owner level removes the icon at once.
        if (ownerLevel == null)
        {
            Destroy(gameObject);
            return;
        }

        if (ownerLevel.Status.IsMainCamVisible)
        {
            if (!Contents.gameObject.activeSelf)
                Contents.gameObject.SetActive(true);

            Vector3 drawPos = UiProcedure.WorldToMainRenderTextureRelative(InitPosition);

            // 화면 비율에 무관하게 적정 깊이 유지
            drawPos.z = MainBaseUiPanel.Instance.transform.position.z;

            drawPos.y += 15.0f + deltaScreenY;
            // Reparented to the Inn view every visible frame, before the local position is set.
            transform.parent = MainViewTargetGroupController.Instance.InnView.transform; ;
            transform.localPosition = drawPos;
            // Once the level is visible, the tweened scale replaces the 0.8 set in ShowIcon.
            gameObject.transform.localScale = digitScale;
        }
        else
        {
            if (Contents.gameObject.activeSelf)
                Contents.gameObject.SetActive(false);
        }
    }
}
