using UnityEngine;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

/// <summary>
/// Flag for one stage on the adventure world map. StageIndex comes from the inspector and must be
/// set before Init runs.
/// </summary>
public class UiAdventDungeonFlag : MonoBehaviour
{
    /// <summary>
    /// 미개방 국기
    /// </summary>
    public UISprite Lock;

    /// <summary>
    /// 개방 국기
    /// </summary>
    public UISprite Flag;

    /// <summary>
    /// 상세 위치 이름
    /// </summary>
    public UILabel LocationName;

    /// <summary>
    /// 이 국기가 지칭하는 대상 스테이지 인덱스
    /// </summary>
    public int StageIndex;

    private AdventDungeonStageSpec spec;

    /// <summary>
    /// 국기를 클릭하면 던전 (던전 월드 맵)
    /// </summary>
    public void OnWorldMapFlagClicked()
    {
        UiWinPopUpAdventDungeonMap.Create();
    }

    /// <summary>
    /// 모험 깃발 클릭하면, 던전 이동
    /// </summary>
    public void OnAdventWorldFlagClicked()
    {
        // Init clears tweenTarget on locked stages, so a null tweenTarget means locked and the
        // click does nothing.
        if (GetComponent<UIButton>().tweenTarget == null)
        {
            return;
        }

        UiWinPopUpAdventStageSelection.Create(this.StageIndex);
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    /// <param name="adventID"></param>
    public void Init(int adventID)
    {
        // The next line dereferences spec, so a stage must exist for this adventID and StageIndex.
        spec = GameInstance.Instance.AdventDungeonStageSpec.FindFirstAdventDungeonStage(adventID, StageIndex);
        LocationName.text = GameInstance.Instance.LocationNameLangSpec.FindByName(spec.DungeonUiNameId);

        // 개방 여부 및 우선 스테이지 내용 체크
        if (GameInstance.Instance.StageClearInfoManager.IsOpened(spec))
        {
            Lock.gameObject.SetActive(false);
            Flag.gameObject.SetActive(true);
        }
        else
        {
            // This stops the button tween and also marks the flag as locked for
            // OnAdventWorldFlagClicked.
            GetComponent<UIButton>().tweenTarget = null;
            Lock.gameObject.SetActive(true);
            Flag.gameObject.SetActive(false);
        }
    }
}
