/*
 * Base controller for the in-dungeon overlay UI. It hides its overlays on Awake and Init, forwards
 * per-frame updates to the skill and finger kick controls, and manages wave icons keyed by wave
 * index, the boss life meter and its buff icons, the screen-edge hit flash, and a warning sprite
 * owned by one hero at a time. While isHiddenCommonUI is set, show and hide calls for the wave
 * gauge and boss meter only record the wanted alpha, and RestoreCommonUI applies it later.
 * Subclasses provide the victory and fail screens and must call base.Init and base.UpdateContents.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// 던전 플레이 시 등장하는 UI(요소)들을 담당하는 컨트롤러
/// </summary>
public abstract class ModuleDungeonPlayingUIBase : MonoBehaviour
{
	/// <summary>
	/// Set through Init and read by the return, reward and firework actions.
	/// </summary>
	public StageData CurrentStage;

	/// <summary>
	/// 스킬 버튼 부분 UI들을 조절하는 컨트롤러
	/// </summary>
	public ModuleDungeonHeroSkillControlUI BattleUIController;
	public UITexture HeroHitLeft;
	public UITexture HeroHitRight;
	public Animation EngageAnim;
	public UISprite Warning;
	public UISprite WarningBroken;
	public UIWidget Ready;
	public UIWidget Go;

	// 웨이브. 정확하게는 Next Turn
	public UISprite WaveUI;
	public UiWaveIcon WaveIcon;
	public UiWaveIcon WaveBossIcon;
	/// <summary>
	/// Wave index to cloned icon. Created in Awake and emptied by CloseWaveGauge. Registering the
	/// same index twice throws, because RegisterWaveIcon uses Add.
	/// </summary>
	public Dictionary<int, UiWaveIcon> waveIcons;

	// Wave monsters
	public UILabel MonsterCountLabel;
	public UiPointEarningAnimator MonsterCurrentCountLabel; // 지금까지 등장한 Monster count
	public UILabel MonsterMaxCountLabel;

	// boss monster
	public UIWidget BossLifeMeter;
	public UILabel BossMonsterName;
	public UIProgressBar BossHpGaugeBar;
	public UIProgressBar BossHpGaugeWhiteBar;
	public GameObject BossLifeGaugeBar;

	// 버프
	public BuffIconGroupControl BossBuffControl;

	/// <summary>
	/// 핑거 킥 UI
	/// </summary>
	public UISprite HeroFaceSprite;
	public UILabel SkillNameLabel;

	/// <summary>
	/// 게이지 UI
	/// </summary>
	public FingerKickGaugeControl FingerKickGauge;

	/// <summary>
	/// 나가기 버튼 UI
	/// </summary>
	public ExitButtonControl ExitButtonControl;

	// Internal dependent variables
	private bool isShowingEngage;
	/// <summary>
	/// Running total behind the current-count label, reset to 0 by CloseWaveGauge.
	/// </summary>
	private int appearedMonsterCount;
	private Tweener bossLifeMeterTweener;
	/// <summary>
	/// While true, WaveUI and BossLifeMeter stay at alpha 0, and requested alphas go to the two
	/// fields below.
	/// </summary>
	private bool isHiddenCommonUI;
	/// <summary>
	/// Wave gauge alpha that RestoreCommonUI puts back.
	/// </summary>
	private float lastNextWaveTimerAlpha;
	private float lastBossLifeMeterAlpha;
	/// <summary>
	/// Blocks ShowHeroHitEffect only. ShowFlashEffectUsingHitEffect ignores it.
	/// </summary>
	public bool TutorialIsUsingHitEffect;
	/// <summary>
	/// The warning belongs to warningFrom. Only that hero can hide or break it.
	/// </summary>
	private bool isShowingWarning;
	private HeroActor warningFrom;
	/// <summary>
	/// Handle of the running flash, so a new flash or HideCommonUI can cancel it.
	/// </summary>
	private Coroutine heroHitEffectCoroutine;

	//
	// 자식 클래스에서 구현하여야 하는 멤버 함수들
	//

	/// <summary>
	/// 던전 재생 UI의 화면 종류
	/// </summary>
	public abstract ScreenType ScreenType { get; }

	/// <summary>
	/// 승리 했을 때 보여지는 UI
	/// </summary>
	public abstract void ShowVictoryUI();

	/// <summary>
	/// 패배했을 때 보여지는 UI
	/// </summary>
	public abstract void ShowFailUI(LevelData lvData);

	/// <summary>
	/// 승리 했을 때 보여지는 UI의 제거
	/// </summary>
	public abstract void HideVictoryUI();

	/// <summary>
	/// 패배 했을 때 보여지는 UI의 제거
	/// </summary>
	public abstract void HideFailUI();

	//
	// 클래스 인터페이스
	//

	#region Public Methods

	public void SetBattleUIController(ModuleDungeonHeroSkillControlUI controller)
	{
		this.BattleUIController = controller;
	}

	/// <summary>
	/// 핑거킥 게이지 컨트롤러 초기화
	/// </summary>
	public void SetFingerKickGaugeController(FingerKickGaugeControl controller)
	{
		this.FingerKickGauge = controller;
	}

	#endregion Public Methods
	//
	// 클래스 특징 구현
	//

	#region MonoBehavior Methods

	/// <summary>
	/// 인스턴스가 초기화 될 때 호출
	/// </summary>
	protected void Awake()
	{
		// Every overlay starts invisible. The textures themselves load in Start.
		this.BossLifeMeter.alpha = 0f;
		this.HeroHitLeft.alpha = 0f;
		this.HeroHitRight.alpha = 0f;
		this.Warning.alpha = 0f;
		this.WarningBroken.alpha = 0f;
		this.Ready.alpha = 0f;
		this.Go.alpha = 0f;
		this.WaveUI.alpha = 0f;

		this.waveIcons = new Dictionary<int, UiWaveIcon>();
	}

	/// <summary>
	/// 프레임이 첫번째 진행 될 때 모든 스크립트의 Update 전에 호출
	/// </summary>
	private void Start()
	{
		// The hit textures load asynchronously, so the first flash can play before they are set.
		StartCoroutine(this.SetUITextures());
		this.MonsterCountLabel.text = ConstString.UI_WaveCountLabel;
	}

	#endregion MonoBehavior Methods

	/// <summary>
	/// 자식 클래스에서 상속을 받으면 base.Init()를 호출해서 불러야 한다.
	/// </summary>
	public virtual void Init(StageData stage, bool needAutoMark)
	{
		// The skill buttons start disabled. This method leaves them in that state.
		this.SetSection(stage);

		this.BattleUIController.SetActive(true);
		this.BattleUIController.Init(stage, needAutoMark);
		this.BattleUIController.DisableSkillButtons();

		this.BossLifeMeter.alpha = 0f;
		this.Warning.alpha = 0f;
		this.WarningBroken.alpha = 0f;
		this.Ready.alpha = 0f;
		this.Go.alpha = 0f;
		this.WaveUI.alpha = 0f;
		this.isHiddenCommonUI = false;
		this.isShowingEngage = false;

		this.isShowingWarning = false;

		this.FingerKickGauge.Init();
		// The exit button's confirmation ends up in ClickedReturnToInn.
		this.ExitButtonControl.Init(this.ClickedReturnToInn);
	}

	private IEnumerator SetUITextures()
	{
		// Loads only when the left texture is empty, then shares the result with the right one.
		if (null == this.HeroHitLeft.mainTexture)
		{
			yield return StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(
			                                this.HeroHitLeft, "UI_ScreenEffect_Hit"));
			this.HeroHitRight.mainTexture = this.HeroHitLeft.mainTexture;
		}
	}

	public void Reset()
	{
		this.BattleUIController.ResetSkillButtons();
	}

	/// <summary>
	/// 상속받은 자식 클래스에서 base.UpdateContents()를 불러야 한다.
	/// </summary>
	public virtual void UpdateContents(float deltaTime)
	{
		this.BattleUIController.UpdateContents(deltaTime);
		this.FingerKickGauge.UpdateGauge(deltaTime);
	}

	private void SetSection(StageData cur)
	{
		if (this.CurrentStage == cur)
		{
			return;
		}

		this.CurrentStage = cur;
	}

	public void ClickedReturnToInn()
	{
		// Uses the dungeon controller for the current stage's type, so CurrentStage must be set by
		// Init first.
		ModuleDungeonControllerProcedure.DungeonControllerByStageType(this.CurrentStage.StageSpec.Type).SendReturnToInnInfo();
		this.BattleUIController.SetActive(false);

		HideFailUI();
		CloseWaveGauge();
	}

	public void ClickedGetReward()
	{
		HideVictoryUI();
		CloseWaveGauge();
		ModuleDungeonControllerProcedure.DungeonControllerByStageType(this.CurrentStage.StageSpec.Type).OpenRewardPopUp();

		// Battle stages update pub, advent and main quest progress. Island stages update pub and
		// main only. Any other type updates none.
		switch (CurrentStage.StageSpec.Type)
		{
			case StageType.BATTLE:
				PubRequestProcedure.UpdateCommissionProgress(CurrentStage.StageSpec);
				AdventQuestProcedure.UpdateCommissionProgress(CurrentStage.StageSpec);
				MainQuestProcedure.UpdateQuestProgress(CurrentStage.StageSpec);
				break;
			case StageType.ISLAND:
				PubRequestProcedure.UpdateCommissionProgress(CurrentStage.StageSpec);
				MainQuestProcedure.UpdateQuestProgress(CurrentStage.StageSpec);
				break;
		}
	}

	/// <summary>
	/// A second call while the animation plays ends at once. The flag clears when playback stops,
	/// checked every 0.1 s.
	/// </summary>
	public IEnumerator ShowAndHideEngage()
	{
		if (this.isShowingEngage)
		{
			yield break;
		}
		this.isShowingEngage = true;

		string animName = "ShowEngage";
		this.EngageAnim.Play(animName);
		while (this.EngageAnim.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
		}
		this.isShowingEngage = false;
	}

	public void CloseWaveGauge()
	{
		// Destroys every wave icon and resets the count, so register icons only after setting up a
		// new gauge.
		this.appearedMonsterCount = 0;

		foreach (UiWaveIcon waveIcon in this.waveIcons.Values)
		{
			Destroy(waveIcon.gameObject);
		}
		this.waveIcons.Clear();

		this.HideWaveGauge();
	}

	public void HideWaveGauge()
	{
		// While common UI is hidden, only the saved alpha changes.
		if (this.isHiddenCommonUI == true)
		{
			this.lastNextWaveTimerAlpha = 0f;
		}
		else
		{
			this.WaveUI.alpha = 0f;
		}
	}

	/// <summary>
	/// 웨이브 UI 전체 적으로 나올 몬스터 수 설정
	/// </summary>
	public void SetWaveMonsterCount(int newMonstersCount, int totalMonsterCount)
	{
		// Clearing first means any icons registered before this call are destroyed.
		this.CloseWaveGauge();

		this.appearedMonsterCount = newMonstersCount;

		this.MonsterCurrentCountLabel.SetPrintFormat("{0}");
		this.MonsterCurrentCountLabel.StartAnimation(newMonstersCount);
		this.MonsterMaxCountLabel.text = totalMonsterCount.ToString();

		this.ShowWaveGauge();
	}

	/// <summary>
	/// 웨이브에 나온 몬스터 수 추가
	/// </summary>
	public void AddWaveMonsterCount(int newMonstersCount)
	{
		// When the object is inactive, the label is set to the final sum directly instead of
		// animated. Example: 5 shown plus 3 new writes "8", and the total becomes 8.
		if (this.gameObject.activeInHierarchy == true)
		{
			this.MonsterCurrentCountLabel.StartAnimation(this.appearedMonsterCount, newMonstersCount);
		}
		else
		{
			this.MonsterCurrentCountLabel.TargetLabel.text = (this.appearedMonsterCount + newMonstersCount).ToString();
		}

		this.appearedMonsterCount += newMonstersCount;
	}

	/// <summary>
	/// 웨이브에 나올 몬스터 등록
	/// </summary>
	public void RegisterWaveIcon(int waveIndex, int newMonstersCount, bool hasBoss)
	{
		UiWaveIcon waveIcon = this.CreateNewWaveIcon(newMonstersCount, hasBoss);
		this.waveIcons.Add(waveIndex, waveIcon);
	}

	private UiWaveIcon CreateNewWaveIcon(int monsterCount, bool hasBoss)
	{
		// Clones the boss or normal template under the template's own parent, then activates and
		// initialises the clone.
		UiWaveIcon waveIcon = this.WaveIcon;
		if (hasBoss == true)
		{
			waveIcon = this.WaveBossIcon;
		}

		GameObject waveIconParent = waveIcon.transform.parent.gameObject;
		UiWaveIcon newWaveIcon = CommonProcedure.CreateInstanceUnder<UiWaveIcon>(waveIconParent, waveIcon.gameObject);
		newWaveIcon.gameObject.SetActive(true);
		newWaveIcon.Init(monsterCount);

		return newWaveIcon;
	}

	public void ShowWaveGauge()
	{
		if (this.isHiddenCommonUI == true)
		{
			this.lastNextWaveTimerAlpha = 1f;
		}
		else
		{
			this.WaveUI.alpha = 1f;
		}
	}

	/// <summary>
	/// 해당 웨이브 인덱스 아이콘 위치 업데이트
	/// </summary>
	public void SetWaveIconPosition(int waveIndex, float remainingTimeSec, float totalTimeSec)
	{
		UiWaveIcon waveIcon;
		// An unknown wave index is ignored.
		if (this.waveIcons.TryGetValue(waveIndex, out waveIcon) == true)
		{
			waveIcon.SetPosition(remainingTimeSec, totalTimeSec);
		}
	}

	/// <summary>
	/// 해당 웨이브 인덱스 아이콘 제거
	/// </summary>
	public void ClearWaveIcon(int waveIndex)
	{
		UiWaveIcon waveIcon;
		if (this.waveIcons.TryGetValue(waveIndex, out waveIcon) == true)
		{
			this.waveIcons.Remove(waveIndex);
			Destroy(waveIcon.gameObject);
		}
	}

	/// <summary>
	/// 보스의 라이프 미터 보여짐
	/// </summary>
	public void ShowBossLifeMeter(HeroData bossMonster)
	{
		// The gauge loop runs on the current dungeon controller's MonoBehaviour, so deactivating
		// this UI does not stop it. It ends when the boss's HP reaches 0.
		this.BossMonsterName.text = GameInstance.Instance.HeroNameLangSpec.FindByName(bossMonster.HeroSpec.UiNameId);
		this.BossBuffControl.Init(bossMonster);
		if (this.isHiddenCommonUI == true)
		{
			this.lastBossLifeMeterAlpha = 1f;
		}
		else
		{
			this.BossLifeMeter.alpha = 1f;
		}

		ModuleDungeonControllerProcedure.DungeonControllerByPlayingStatus().GetMonoBehaviour().StartCoroutine(this.UpdateBossLifeGuage(bossMonster));
	}

	/// <summary>
	/// 보스의 라이프 미터 숨김
	/// </summary>
	public void HideBossLifeMeter()
	{
		if (this.isHiddenCommonUI == true)
		{
			this.lastBossLifeMeterAlpha = 0f;
		}
		else
		{
			this.BossLifeMeter.alpha = 0f;
		}
	}

	/// <summary>
	/// Runs every frame. Example: HP 300 of 1000 sets the bar to 0.3, and any change in that ratio
	/// also plays the pulse. The white bar is set to 0 here only.
	/// </summary>
	private IEnumerator UpdateBossLifeGuage(HeroData bossMonster)
	{
		// init life bar ammount
		float curHP = bossMonster.Parameters.CurHP;
		float maxHP = bossMonster.Parameters.MaxHP();
		float hpRatio = curHP / maxHP;
		this.BossHpGaugeBar.value = hpRatio;
		this.BossHpGaugeWhiteBar.value = 0f;

		float elapsedHoldingTime = 0f;

		while (true)
		{
			curHP = bossMonster.Parameters.CurHP;
			maxHP = bossMonster.Parameters.MaxHP();
			hpRatio = curHP / maxHP;
			if (hpRatio != this.BossHpGaugeBar.value)
			{
				elapsedHoldingTime *= 0.5f;
				this.BossHpGaugeBar.value = hpRatio;
				this.AnimateBossLifeMeter();
			}
			if (curHP <= 0f)
			{
				yield break;
			}

			// Icon slot i mirrors the boss's buff i. Slots past the buff count are hidden every
			// frame.
			int buffCount = bossMonster.Actor.buffControl.BuffList.Count;
			for (int i = 0; i < buffCount; i++)
			{
				this.BossBuffControl.UpdateBuffIcon(i, bossMonster.Actor.buffControl.BuffList[i], Time.deltaTime);
			}
			for (int i = buffCount; i < this.BossBuffControl.BuffIcons.Length; i++)
			{
				this.BossBuffControl.BuffIcons[i].Icon.gameObject.SetActive(false);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Killing the earlier tween and resetting scale keeps rapid hits from stacking. The pulse
	/// grows over 0.05 s, then bounces back to scale 1 over 0.15 s.
	/// </summary>
	private void AnimateBossLifeMeter()
	{
        if (this.bossLifeMeterTweener != null)
		{
            this.bossLifeMeterTweener.Kill();
		}

		Transform gaugeTransform = this.BossLifeGaugeBar.transform;
		gaugeTransform.localScale = Vector3.one;
        this.bossLifeMeterTweener = HOTween.To(gaugeTransform, 0.05f, new TweenParms()
			.Prop("localScale", new Vector3(1.04f, 1.1f, 0f))
			.OnComplete(() =>
		{
            this.bossLifeMeterTweener = HOTween.To(gaugeTransform, 0.15f, new TweenParms()
				.Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseInBounce));
		}));
	}

	/// <summary>
	/// Saves the current alphas before zeroing them, so RestoreCommonUI can bring back whatever was
	/// showing.
	/// </summary>
	public void HideCommonUI()
	{
		this.isHiddenCommonUI = true;

		this.lastNextWaveTimerAlpha = this.WaveUI.alpha;
		this.WaveUI.alpha = 0f;

		this.lastBossLifeMeterAlpha = this.BossLifeMeter.alpha;
		this.BossLifeMeter.alpha = 0f;

		this.StopHeroHitEffect();
		this.HeroHitLeft.alpha = 0f;
		this.HeroHitRight.alpha = 0f;
	}

	public void RestoreCommonUI()
	{
		this.isHiddenCommonUI = false;

		this.WaveUI.alpha = this.lastNextWaveTimerAlpha;
		this.BossLifeMeter.alpha = this.lastBossLifeMeterAlpha;
	}

	public void ShowHeroHitEffect(Color color)
	{
		// No flash while common UI is hidden, while the object is inactive (StartCoroutine needs
		// it active), or while the tutorial has claimed the effect.
		if (this.isHiddenCommonUI == true)
		{
			return;
		}
		if (this.gameObject.activeInHierarchy == false)
		{
			return;
		}

		if (this.TutorialIsUsingHitEffect == true)
		{
			return;
		}

		// Cancelling first lets a new hit restart the fade instead of running two fades at once.
		this.StopHeroHitEffect();
		this.heroHitEffectCoroutine = this.StartCoroutine(this.PlayHeroHitEffect(color));
	}

	public void ShowFlashEffectUsingHitEffect()
	{
		this.StopHeroHitEffect();
		this.heroHitEffectCoroutine = this.StartCoroutine(this.PlayHeroHitEffect(Color.white));
	}

	private void StopHeroHitEffect()
	{
		if (this.heroHitEffectCoroutine != null)
		{
			this.StopCoroutine(this.heroHitEffectCoroutine);
			this.heroHitEffectCoroutine = null;
		}
	}

	/// <summary>
	/// Alpha moves 0.06 per frame, about 17 frames up to just past 1 and about 17 back down. The
	/// tint is set from the given colour.
	/// </summary>
	private IEnumerator PlayHeroHitEffect(Color color)
	{
		float alpha = 0f;

		this.HeroHitLeft.color = color;
		this.HeroHitRight.color = color;
		this.HeroHitLeft.alpha = alpha;
		this.HeroHitRight.alpha = alpha;

		while (alpha < 1f)
		{
			alpha += 0.06f;
			this.HeroHitLeft.alpha = alpha;
			this.HeroHitRight.alpha = alpha;
			yield return null;
		}

		while (alpha > 0f)
		{
			alpha -= 0.06f;
			this.HeroHitLeft.alpha = alpha;
			this.HeroHitRight.alpha = alpha;
			yield return null;
		}
	}

	/// <summary>
	/// Only the first caller takes the warning. Later calls do nothing until that same hero hides
	/// or breaks it.
	/// </summary>
	public void ShowWarning(HeroActor actor)
	{
		if (this.isShowingWarning == false)
		{
			this.isShowingWarning = true;

			this.warningFrom = actor;
			// The fades run on the Warning sprite, so StopAllCoroutines there cancels any fade
			// still in progress.
			this.Warning.StopAllCoroutines();
			this.Warning.StartCoroutine(this.ShowingWarning());
		}
	}

	/// <summary>
	/// Fades in over 0.1 s with alpha equal to elapsed × 10. The last frame can overshoot, e.g.
	/// 0.11 s gives 1.1.
	/// </summary>
	public IEnumerator ShowingWarning()
	{
		this.Warning.alpha = 0f;
		this.WarningBroken.alpha = 0f;
		
		float elapsed = 0f;
		while (elapsed < 0.1f)
		{
			yield return null;
			elapsed += Time.deltaTime;
			this.Warning.alpha = elapsed * 10;
		}
	}

	public void HideWarning(HeroActor actor)
	{
		if (this.isShowingWarning == true && this.warningFrom == actor)
		{
			this.isShowingWarning = false;
			this.warningFrom = null;

			this.Warning.StopAllCoroutines();
			this.Warning.StartCoroutine(this.HidingWarning());
		}
	}

	/// <summary>
	/// Mirror of ShowingWarning. The last frame can leave alpha slightly below 0.
	/// </summary>
	public IEnumerator HidingWarning()
	{
		float elapsed = 0.1f;
		while (elapsed > 0f)
		{
			yield return null;
			elapsed -= Time.deltaTime;
			this.Warning.alpha = elapsed * 10;
		}
	}

	public void BreakWarning(HeroActor actor)
	{
		if (this.isShowingWarning == true && this.warningFrom == actor)
		{
			this.isShowingWarning = false;
			this.warningFrom = null;

			this.Warning.StopAllCoroutines();
			this.Warning.StartCoroutine(this.BreakingWarning());
		}
	}

	/// <summary>
	/// The plain warning disappears at once. The broken sprite shows fully for 0.5 s, then fades
	/// over 0.1 s.
	/// </summary>
	private IEnumerator BreakingWarning()
	{
		this.Warning.alpha = 0f;
		this.WarningBroken.alpha = 1f;
		yield return new WaitForSeconds(0.5f);

		float elapsed = 0.1f;
		while (elapsed > 0f)
		{
			yield return null;
			elapsed -= Time.deltaTime;
			this.WarningBroken.alpha = elapsed * 10;
		}
	}

	protected void ShowFireWorks()
	{
		EffectProcedure.CreateFireworkEffect(this.CurrentStage.LevelData.LvRendering);
	}
}
