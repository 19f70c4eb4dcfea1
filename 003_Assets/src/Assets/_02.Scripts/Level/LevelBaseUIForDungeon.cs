using System.Collections.Generic;

using UnityEngine;
using gartaVel.Engine.Log;

/// <summary>
/// 일반, 보스 던전의 UI 통합 제어.
/// </summary>
public class LevelBaseUIForDungeon : LevelBaseUI
{
	//================================================================
	// [Membmers]
    public delegate void ClickEvent();

    /// <summary>
    /// Each value is an index into Controllers, so the list order must be None, NormalSeciton,
    /// BossSection. MAX and above are treated as BossSection.
    /// </summary>
    public enum ControllerType
    {
        None = 0,
        NormalSeciton = 1,
        BossSection = 2,

        MAX = 3,
    }

    public UILabel RemainingTimeLabel;

    /// <summary>
    /// 스테이지 결과 표시 준비가 완료 되었는지를 판단하는 값. 튜토리얼 전용
    /// </summary>
    public bool IsReadyForShowResult_ForTutorial = false;

    /// <summary>
    /// 하단의 컨트롤러가 활성화 되어 있는 경우에는 컨트롤러에 등록된 이벤트에 연결되고 컨트롤러가 나타나지 않는 경우에는 기본 넘어가기 처리를 함.
    /// 현재 스테이지 나가기 처리
    /// </summary>
    public ClickEvent OnClicked_ExitStageEvent = null;

    /// <summary>
    /// 하단의 컨트롤러에서 사용되는 이벤트
    /// 스테이지 재시작 처리
    /// </summary>
    public ClickEvent OnClicked_RetryEvent = null;

    /// <summary>
    /// 하단의 컨트롤러에서 사용되는 이벤트
    /// 장비 화면으로 이동
    /// </summary>
    public ClickEvent OnClicked_OpenEquipmentEvent = null;

    /// <summary>
    /// 보스 클리어 시에 적용되는 이벤트
    /// 다음 스테이지로 넘어가기 처리
    /// </summary>
    public ClickEvent OnClicked_NextStageEvent = null;

    /// <summary>
    /// 보스에 패배시 적용되는 이벤트
    /// 이전 스테이지로 돌아가서 재시작 처리
    /// </summary>
    public ClickEvent OnClicked_PreviousStageEvent = null;

	//================================================================
	// [Properties]
	//================================================================

	public List<LvDgnController> Controllers = new List<LvDgnController>();
    /// <summary>
    /// This may hold MAX or higher. Every reader maps such values to BossSection.
    /// </summary>
    [HideInInspector]
	public ControllerType CurrentType = ControllerType.NormalSeciton;

	//================================================================
	// [Functions]

	// Use this for initialization
	void Start()
	{
        BaseStart();
        // Default click events are bound after the first view change. Handlers meant to replace
        // them must be set after Start.
        ChangeViewTo(ControllerType.NormalSeciton);

        SetDefaultClickEvents();
	}

    //================================================================
    // [Members]
	public LvDgnController ActiveController
    {
        get
        {
            ControllerType type = CurrentType;
            if (type >= ControllerType.MAX)
                type = ControllerType.BossSection;

            LvDgnController controller = this.GetController<LvDgnController>(type);
            return controller;
        }
    }


	//================================================================
	// [Functions]
	//================================================================

    /// <summary>
    /// 활성화된 컨트롤러 인스턴스를 반환함.
    /// </summary>
    public T GetController<T>(ControllerType controllerType) where T : LvDgnController
    {
        // Indexes Controllers directly. Returns null when the controller at that index is not a T.
        if (controllerType >= ControllerType.MAX)
            controllerType = ControllerType.BossSection;

        LvDgnController controller = Controllers[(int)controllerType];
        T specificController = controller as T;
        return specificController;
    }

    /// <summary>
    /// 원하는 시점에서 컨트롤러 View를 변경 함.
    /// 이벤트 핸들러 연결은 이 시점에서 이루어짐.
    /// </summary>
    public LvDgnController ChangeViewTo(ControllerType controllerType)
    {
        // The value is stored unmapped. Only the lookup below is mapped to BossSection.
        CurrentType = controllerType;

        if (controllerType >= ControllerType.MAX)
            controllerType = ControllerType.BossSection;

        // 모든 컨트롤러는 자체 비활성화 시켜.
        LvDgnController willActiveController = null;
        // Every controller is disabled first, then the chosen one is enabled. The chosen one
        // therefore runs its disable logic and then its enable logic.
        for (int i = 0; i < Controllers.Count; i++)
        {
            LvDgnController controller = Controllers[i];
            controller.IsEnabled = false;
        }

        // 선택 된 컨트롤러 활성화
        willActiveController = Controllers[(int)controllerType];
        // A null entry in the list still fails in the loop above, before this check is reached.
        if (willActiveController != null)
        {
            willActiveController.IsEnabled = true;
        }

        return willActiveController;
    }


	void Update()
	{
        BaseUpdate();
	}

    public override string GetLevelNameForUI()
    {
        // Dungeons show no level name here, so controllers that copy this value into the label
        // leave it empty.
        return string.Empty;
    }

    public override void Initialize(LevelData newLevelData)
    {
        base.Initialize(newLevelData);

        // Controller i is given ControllerType i, so the list position defines each controller's
        // type. InitializeFor leaves every controller disabled until the next ChangeViewTo.
        for (int i = 0; i < Controllers.Count; i++)
            Controllers[i].InitializeFor(AttachedLevelData, (ControllerType)i);
    }

    public override void SetEnabled(bool isEnabled)
    {
        // Contents is toggled first, then only the current controller follows the same flag.
        base.SetEnabled(isEnabled);

        ControllerType type = CurrentType;
        if (type >= ControllerType.MAX)
            type = ControllerType.BossSection;

        LvDgnController controller = this.GetController<LvDgnController>(type);
        controller.IsEnabled = isEnabled;
    }

    //================================================================
    // [Events]
    //================================================================

    public void SetMessage(string message)
    {
        // The message goes to whichever controller CurrentType selects.
        ActiveController.SetMessage(message);
    }

    /// <summary>
    /// 스테이지 나가기 버튼에 적용 되는 이벤트
    /// </summary>
    public void OnClicked_ExitStage()
    {
        if (OnClicked_ExitStageEvent != null)
            OnClicked_ExitStageEvent();
    }

    /// <summary>
    /// 스테이지 다시 시작하기 버튼에 적용 되는 이벤트
    /// </summary>
    public void OnClicked_Retry()
    {
        if (OnClicked_RetryEvent != null)
            OnClicked_RetryEvent();
    }

    /// <summary>
    /// 장비 창 열기 버튼에 적용 되는 이벤트
    /// </summary>
    public void OnClicked_OpenEquipment()
    {
        if (OnClicked_OpenEquipmentEvent != null)
            OnClicked_OpenEquipmentEvent();
    }

    /// <summary>
    /// 다음 스테이지로 이동하기 버튼에 적용 되는 이벤트
    /// </summary>
    public void OnClicked_NextStage()
    {
        if (OnClicked_NextStageEvent != null)
            OnClicked_NextStageEvent();
    }

    /// <summary>
    /// (던전 보스 패배했을 경우) 이전 스테이지로 돌아가기 버튼에 적용 되는 이벤트
    /// </summary>
    public void OnClicked_PreviousStage()
    {
        if (OnClicked_PreviousStageEvent != null)
            OnClicked_PreviousStageEvent();
    }

    /// <summary>
    /// 기본 이벤트 바인딩
    /// </summary>
    public void SetDefaultClickEvents()
    {
        // Only Exit and OpenEquipment get defaults. Retry, NextStage and PreviousStage stay null
        // until assigned, and clicking them then does nothing.
        OnClicked_ExitStageEvent = DefaultOnClicked_ExitStage;
        OnClicked_OpenEquipmentEvent = OpenEquipmentUI;
    }

    /// <summary>
    /// ExitStage 이벤트가 들어오지 않은 경우에 이벤트를 발생 시킴.
    /// </summary>
    void DefaultOnClicked_ExitStage()
    {
        // Switches to the None view and hides the level name label.
        ChangeViewTo(ControllerType.None);
        HideLevelInformationUI();

        LoggerLT.Error("[노말던전제거] 스테이지 탈출하라고 함. 일반던전은 사라졌다.");
    }

    void OpenEquipmentUI()
    {
    }

    void DungeonEnter(PartyData party, int staminaCount)
    {
        party.UpdateDungeonTime();
        
        LoggerLT.Error("[노말던전제거] ");
    }
}
