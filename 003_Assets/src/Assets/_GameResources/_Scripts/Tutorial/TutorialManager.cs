/*
 * Runs scripted tutorials as ordered lists of sequence actions. A tutorial name selects a factory
 * in TutorialMap, which builds a fresh TutorialData. Actions are then fetched by sequenceIndex and
 * run one at a time. Each action shows UI, waits for input, plays an effect or polls game state,
 * and finally calls CurrentSequenceActionCompleted to move to the next index. When no action is
 * returned, the tutorial ends: the click shield is removed and the object is deactivated. Init
 * must run first because it builds the map, and the object must be active whenever a coroutine
 * here is started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Blocks input while active. SetEnabledClickShield toggles it: on when a tutorial starts or a
    /// delayed start is pending, off in EndTutorial.
    /// </summary>
    public GameObject ClickEater;
    /// <summary>
    /// Becomes true on the first StartTutorial and stays true while tutorials are chained; only
    /// EndTutorial clears it.
    /// </summary>
    public bool IsPlayingTutorial { get; private set; }

    /// <summary>
    /// Dimming overlay. The fade methods and the indicator helpers change its enabled flag and
    /// alpha directly, so the last caller's values win.
    /// </summary>
    public UISprite ClickShieldFader;
    /// <summary>
    /// Full-screen overlay whose alpha is written every frame by several flash coroutines; running
    /// two of them at once makes them overwrite each other.
    /// </summary>
    public UITexture FlashTexture;
    /// <summary>
    /// Its event callbacks are assigned one at a time by the methods below, and each handler clears
    /// itself once the expected input arrives.
    /// </summary>
    public TutorialDragHandler DragHandler;
    public TutorialSwipeUiController SwipeController;
    public UIWidget ClickHereFinger;
    public UiWinTutorialIndicator ClickIndicatorOnUI;
    public UiWinTutorialClickConverterManager ClickConverterManager;
    public TutorialSimpleBoxDescUiController SimpleBoxDescController;
    public TutorialHeroSkillActivator HeroSkillActivator;
    /// <summary>
    /// Read by the leaving check and RemoveEllicksana, both of which accept null.
    /// </summary>
    public HeroData ellicksanaForTutorial;
    public HeroData catForShopTutorial;

    // 인트로 배틀 관련 튜토리얼
    public bool IsPlayingIntroBattleTutorial;
    public bool IsIntroBattleBossSpecialSkillProcessed;
    public bool IsIntroBossSkillLogicalHit;

    public bool CheckFullMana;
    public bool CheckIntroBossSkillActivated;

    /// <summary>
    /// Empty after EndTutorial, and null before any tutorial has started.
    /// </summary>
    public string CurrentTutorialName
    {
        get { return currentTutorialName; }
    }

    private string currentTutorialName;
    private TutorialData currentTutorial;
    /// <summary>
    /// Reset to 0 on each StartTutorial; CurrentSequenceActionCompleted is its only increment.
    /// </summary>
    private int sequenceIndex;

    /// <summary>
    /// The object is activated before StartTutorial because actions may start coroutines on it, and
    /// Unity cannot start a coroutine on an inactive object.
    /// </summary>
    public static void ActivateTutorialObjectAndStart(string newTutoName)
    {
        if (string.IsNullOrEmpty(newTutoName))
        {
            return;
        }

        GameInstance.Instance.TutorialManager.gameObject.SetActive(true);
        GameInstance.Instance.TutorialManager.StartTutorial(newTutoName);
    }

    /// <summary>
    /// The shield is enabled right away so input stays blocked during the wait. The coroutine runs
    /// on the manager itself, which is why the object is activated first.
    /// </summary>
    public static void ActivateTutorialObjectAndStartAfterSeconds(string newTutoName, float delayInS)
    {
        if (string.IsNullOrEmpty(newTutoName))
        {
            return;
        }

        GameInstance.Instance.TutorialManager.gameObject.SetActive(true);
        GameInstance.Instance.TutorialManager.SetEnabledClickShield(true);
        GameInstance.Instance.TutorialManager.StartCoroutine(
            GameInstance.Instance.TutorialManager.DelayAndStartTutorial(
                newTutoName,
                delayInS));
    }

    private IEnumerator DelayAndStartTutorial(string newTutoName, float delayInS)
    {
        // Scaled frame time is summed until it reaches the delay. A delay of 0 or less breaks on
        // the first pass, so the tutorial starts in the same frame with no yield. A delay of 0.5 s
        // at 60 fps takes about 30 frames.
        var elapsedInS = 0.0f;
        while (true)
        {
            elapsedInS += Time.deltaTime;
            if (elapsedInS >= delayInS)
            {
                break;
            }

            yield return 0;
        }

        // Goes through the static starter again, which repeats the harmless activation and the
        // null or empty name check.
        ActivateTutorialObjectAndStart(newTutoName);
    }

    /// <summary>
    /// A factory rather than a stored instance, so every start gets a newly built TutorialData with
    /// its sequence at the beginning.
    /// </summary>
    private delegate TutorialData TutorialDataCreator();
    private Dictionary<string, TutorialDataCreator> TutorialMap;

    private void StartTutorial(string newTutoName)
    {
        TutorialDataCreator tutorialDataCreator = null;
        // An empty or unknown name does not start anything. If a tutorial is already running, main
        // quests are rechecked and that tutorial is ended; otherwise the call does nothing. Empty
        // names short-circuit before TutorialMap is touched, but any other name needs Init to have
        // run.
        if (string.IsNullOrEmpty(newTutoName)
            || false == TutorialMap.TryGetValue(newTutoName, out tutorialDataCreator))
        {
            if (IsPlayingTutorial == true)
            {
                GameInstance.Instance.PlayerData.MainQuestDataManager.CheckNewMainQuest();
                EndTutorial();
            }
            return;
        }

        currentTutorialName = newTutoName;
        currentTutorial = tutorialDataCreator();

        // The shield is only enabled on the move from idle to playing; starting a tutorial while
        // another plays keeps the shield on.
        if (false == IsPlayingTutorial)
        {
            IsPlayingTutorial = true;
            SetEnabledClickShield(true);
        }

        // The first action runs synchronously here. If it completes at once, the following actions
        // run recursively before StartTutorial returns.
        sequenceIndex = 0;
        DoCurrentSequenceAction();

        // For the two intro tutorials the account name is masked, after the first action has
        // already run.
        if (currentTutorialName == "Tutorial1"
            || currentTutorialName == "Tutorial2")
        {
            MainTopPanel.Instance.AccountNameLabel.text = "????";
        }
    }

    /// <summary>
    /// Unlike the unknown-name path in StartTutorial, this does not recheck main quests.
    /// </summary>
    public void ForceToEndTutorial()
    {
        EndTutorial();
    }

    /// <summary>
    /// Deactivating the GameObject also stops every coroutine running on this component, so pending
    /// waits never call CurrentSequenceActionCompleted.
    /// </summary>
    private void EndTutorial()
    {
        currentTutorialName = string.Empty;
        IsPlayingTutorial = false;
        SetEnabledClickShield(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A null action marks the end of the list, so running past the last step ends the tutorial.
    /// </summary>
    private void DoCurrentSequenceAction()
    {
        var action = currentTutorial.GetSequenceAction(sequenceIndex);
        if (action == null)
        {
            EndTutorial();
            return;
        }

        action();
    }
    
    /// <summary>
    /// Each action must call this exactly once, whether directly, from a coroutine or from a
    /// callback. A second call for the same action skips one step; for example, index 2 would jump
    /// to 4.
    /// </summary>
    public void CurrentSequenceActionCompleted()
    {
        sequenceIndex++;
        DoCurrentSequenceAction();
    }

    private void Awake()
    {
        // The finger stays invisible until the level indicator sets its alpha to 1.
        ClickHereFinger.alpha = 0.0f;
    }

    /// <summary>
    /// The object is briefly activated so child controllers can initialise, then left inactive
    /// until a tutorial starts. The dictionary is rebuilt on every call, so calling Init twice does
    /// not hit duplicate keys.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);

        SwipeController.Hide();
        SimpleBoxDescController.Init(this);
        TutorialMap = new Dictionary<string, TutorialDataCreator>();
        TutorialMap.Add("Tutorial1", () => TutorialIntroBuilder.CreateIntroTutorial());
        TutorialMap.Add("Tutorial2", () => TutorialIntroBuilder.CreatePortalTutorial());
        TutorialMap.Add("Tutorial3", () => TutorialIntroBuilder.CreateScenarioTutorial());
        TutorialMap.Add("Tutorial4", () => TutorialIntroBuilder.CreatePubTutorial());
        TutorialMap.Add("Shop", () => SubTutorialBuilder.CreateShopTutorial());
        TutorialMap.Add("Exploration", () => SubTutorialBuilder.CreateExplorationTutorial());
        TutorialMap.Add("HonorShop", () => SubTutorialBuilder.CreateHonorShopTutorial());

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first collider found decides the result, and GetComponentsInChildren also returns
    /// colliders on root. A box gives its own center and size; a capsule gives a flat footprint.
    /// Any other collider type throws, even when a later child has a box, and finding no collider
    /// also throws. Inactive children are searched only when includeInactive is set.
    /// </summary>
    private ColliderTransform GetColliderTransform(GameObject root, bool includeInactive = false)
    {
        var transform = new ColliderTransform();
        var colliders = root.transform.GetComponentsInChildren<Collider>(includeInactive);
        for (int index = 0; index < colliders.Length; ++index)
        {
            var col = colliders[index];
            var boxCollider = col as BoxCollider;
            if (boxCollider != null)
            {
                transform.Center = boxCollider.center;
                transform.Size = boxCollider.size;
                transform.ColliderObject = boxCollider.gameObject;
                return transform;
            }

            var capsuleCollider = col as CapsuleCollider;
            if (capsuleCollider != null)
            {
                transform.Center = capsuleCollider.center;
                // Unity encodes capsule direction as 0 for X, 1 for Y and 2 for Z. An X capsule
                // with height 4 and radius 1 gives (4, 2, 0); the two-argument Vector3 constructor
                // leaves z at 0.
                if (capsuleCollider.direction == 0)
                {
                    transform.Size = new Vector3(
                            capsuleCollider.height,
                            capsuleCollider.radius * 2.0f
                        );
                }
                else if (capsuleCollider.direction == 1)
                {
                    transform.Size = new Vector3(
                            capsuleCollider.radius * 2.0f,
                            capsuleCollider.height
                        );
                }
                else
                {
                    // A Z-aligned capsule faces the camera as a circle, so both sides are the
                    // diameter.
                    transform.Size = new Vector3(
                            capsuleCollider.radius * 2.0f,
                            capsuleCollider.radius * 2.0f
                        );
                }

                transform.ColliderObject = capsuleCollider.gameObject;
                return transform;
            }

            throw new Exception("Not supported collider type");
        }

        throw new Exception("No collider in the object");
    }

    public void CreateFirstSkillActivatorWithClickShield(ModuleDungeonHeroSkillButton skillButton, Action callbackAfterSkillActivated)
    {
        // Only the fader is enabled here, not its alpha; the activator receives the callback to
        // run once the skill fires.
        ClickShieldFader.enabled = true;
        HeroSkillActivator.gameObject.SetActive(true);
        HeroSkillActivator.ShowSkillActivator(skillButton, callbackAfterSkillActivated);
    }

    public void CreateIndicatorWithClickShield(GameObject rootUIWindow, string rootButtonName, Action<bool> callback, bool tween = true)
    {
        // This also checks rootUIWindow itself and only active descendants, and takes the first
        // transform with a matching name. If nothing matches, no indicator appears and the
        // callback is never called.
        foreach (var transform in rootUIWindow.transform.GetComponentsInChildren<Transform>())
        {
            if (transform.name == rootButtonName)
            {
                CreateIndicatorWithClickShield(transform.gameObject, callback, tween);
                return;
            }
        }
    }

    public void CreateIndicatorWithClickShield(GameObject rootButton, Action<bool> callback, bool tween = true)
    {
        // Throws through GetColliderTransform if the button has no collider or an unsupported one.
        ColliderTransform ct = GetColliderTransform(rootButton);
        ClickIndicatorOnUI.Init(rootButton, ct, callback, tween);
    }

    public void StartFadeOutUsingFader(float duration, float dstAlpha = 0.8f)
    {
        // The fader is enabled before the tween so the rise from its current alpha to dstAlpha is
        // visible; HOTween eases it with a cubic ease-in.
        ClickShieldFader.enabled = true;
        HOTween.To(
                this.ClickShieldFader,
                duration,
                new TweenParms().Prop("alpha", dstAlpha).Ease(EaseType.EaseInCubic));
    }

    public void StartFadeOutUsingFaderImmediately(float dstAlpha = 0.8f)
    {
        ClickShieldFader.enabled = true;
        ClickShieldFader.alpha = dstAlpha;
    }

    public void StopFadeOut()
    {
        ClickShieldFader.enabled = false;
        // The alpha is reset so the next fade starts again from transparent.
        ClickShieldFader.alpha = 0.0f;
    }

    public void StopFadeOutAfterFrames(int frameCount)
    {
        StartCoroutine(StopFadeOutAfterCoroutine(frameCount));
    }

    private IEnumerator StopFadeOutAfterCoroutine(int frameCount)
    {
        // The counter is increased before the test, so a frameCount of 1 or less stops in the same
        // frame without yielding. A frameCount of 3 yields twice and stops two frames later.
        var elapsedFrameCount = 0;
        while (true)
        {
            elapsedFrameCount++;
            if (elapsedFrameCount >= frameCount)
            {
                break;
            }

            yield return 0;
        }

        StopFadeOut();
    }

    public void SetEnabledClickShield(bool isEnabled)
    {
        ClickEater.SetActive(isEnabled);
    }

    public void RepeatFlashForScene06()
    {
        StartCoroutine(RepeatFlashForScene06Coroutine());
    }

    /// <summary>
    /// Three short white flashes 0.5 s apart, then a ramp to full white. The left view is switched
    /// while the screen is covered, and the step completes after another 0.5 s; the white stays
    /// until a later step removes it.
    /// </summary>
    private IEnumerator RepeatFlashForScene06Coroutine()
    {
        var maxAlpha = 0.8f;
        yield return FlashCoroutine(maxAlpha, Color.white);
        yield return new WaitForSeconds(0.5f);
        yield return FlashCoroutine(maxAlpha, Color.white);
        yield return new WaitForSeconds(0.5f);
        yield return FlashCoroutine(maxAlpha, Color.white);
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            // The test reads the alpha from before this frame's step, so the loop stops on the
            // frame after the alpha first reaches 1.0 and then pins it to exactly 1.0.
            var alpha = FlashTexture.alpha + 0.2f;
            if (FlashTexture.alpha >= 1.0f)
            {
                FlashTexture.alpha = 1.0f;
                break;
            }
            FlashTexture.alpha = alpha;

            yield return 0;
        }

        MainViewTargetGroupController.Instance.ChangeToNextLeftView(true);

        yield return new WaitForSeconds(0.5f);

        CurrentSequenceActionCompleted();
    }

    public void RepeatFlashForElicksanaAppearance()
    {
        StartCoroutine(RepeatFlashForElicksanaAppearanceCoroutine());
    }

    /// <summary>
    /// Two quick flashes, then camera shake and random hit effects on every enemy, a ramp to white,
    /// a sudden clear and a 1 s pause before completing. The hit effect coroutines keep running
    /// after this step until StopGenHitEffectCoroutines is called.
    /// </summary>
    private IEnumerator RepeatFlashForElicksanaAppearanceCoroutine()
    {
        var maxAlpha = 0.8f;
        yield return FlashCoroutine(maxAlpha, Color.white);
        yield return new WaitForSeconds(0.2f);
        yield return FlashCoroutine(maxAlpha, Color.white);
        yield return new WaitForSeconds(0.2f);

        GameInstance.Instance.CameraManager.SetShaking(ScreenType.ScenarioDungeon, 2.0f, 2.0f);
        // The handles are kept so StopGenHitEffectCoroutines can end the endless loops later.
        GenHitEffectCoroutines = GenHitEffectsRandomlyOnMonsters();

        while (true)
        {
            var alpha = FlashTexture.alpha + 0.3f;
            if (FlashTexture.alpha >= 1.0f)
            {
                FlashTexture.alpha = 1.0f;
                break;
            }
            FlashTexture.alpha = alpha;

            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);

        FlashTexture.alpha = 0.0f;

        yield return new WaitForSeconds(1f);

        CurrentSequenceActionCompleted();
    }

    /// <summary>
    /// Starts one endless effect coroutine per enemy in the scenario dungeon and returns their
    /// handles in list order.
    /// </summary>
    private List<Coroutine> GenHitEffectsRandomlyOnMonsters()
    {
        var coroutines = new List<Coroutine>();
        var controller = GameInstance.Instance.ScenarioDungeonController;

        var allMonsterList = controller.AllEnemyList;
        foreach (var monster in allMonsterList)
        {
            var coroutine = StartCoroutine(GenHitEffectsRandomly(monster));
            coroutines.Add(coroutine);
        }

        return coroutines;
    }

    private List<Coroutine> GenHitEffectCoroutines;

    /// <summary>
    /// Loops forever: it waits 0 to 0.2 s, then spawns the user's skill hit effect near the
    /// monster's first hit box and plays the first active skill's hit sound.
    /// </summary>
    private IEnumerator GenHitEffectsRandomly(HeroActor monster)
    {
        var user = GameInstance.Instance.User.Actor;
        
        while (true)
        {
            // Each axis gets an offset in [-1.5, 1.5); for example, a random value of 0.9 gives
            // 0.9 * 3 - 1.5 = 1.2.
            var randX = UnityEngine.Random.value * 3.0f - 1.5f;
            var randY = UnityEngine.Random.value * 3.0f - 1.5f;
            var randZ = UnityEngine.Random.value * 3.0f - 1.5f;
            var randNextTime = UnityEngine.Random.value * 0.2f;

            yield return new WaitForSeconds(randNextTime);

            var hitPosition = monster.actionControl.boxConnector.HitBoxes[0].gameObject.transform.position;
            hitPosition.x += randX;
            hitPosition.y += randY;
            hitPosition.z += randZ;

            var hitEffect = EffectProcedure.CreateSkillHitEffectObject(user);
            EffectProcedure.AdjustEffectHeight(user, hitEffect, hitPosition);
            user.soundControl.PlaySoundOneShotAt(user.HeroData.HeroSkill.ActiveSkills[0].SoundHit, GameInstance.Instance.SoundControl.transform.position);
        }
    }

    /// <summary>
    /// Must follow RepeatFlashForElicksanaAppearance, because until that runs the list is null.
    /// </summary>
    public void StopGenHitEffectCoroutines()
    {
        for (int i = 0; i < GenHitEffectCoroutines.Count; i++)
        {
            StopCoroutine(GenHitEffectCoroutines[i]);
        }

        GenHitEffectCoroutines.Clear();
    }

    public void RepeatFlashForScene06_RemoveFlash()
    {
        StartCoroutine(RepeatFlashForScene06_RemoveFlash_Coroutine());
    }

    /// <summary>
    /// Lowers the flash by 0.05 per frame. The loop only stops on the frame after the alpha goes
    /// below zero, then pins it to 0 and completes the step; starting from 1.0 this takes a little
    /// over twenty frames.
    /// </summary>
    private IEnumerator RepeatFlashForScene06_RemoveFlash_Coroutine()
    {
        while (true)
        {
            var alpha = FlashTexture.alpha - 0.05f;
            if (FlashTexture.alpha < 0.0f)
            {
                FlashTexture.alpha = 0.0f;
                break;
            }
            FlashTexture.alpha = alpha;

            yield return 0;
        }

        CurrentSequenceActionCompleted();
    }

    public void ClearFlash()
    {
        FlashTexture.alpha = 0.0f;
    }

    public void Flash(float maxAlpha, Color color)
    {
        StartCoroutine(FlashCoroutine(maxAlpha, color));
    }

    /// <summary>
    /// Sets the tint, then steps alpha by 0.15 per frame up to at least 1.0 and back down to 0 or
    /// just below, about seven frames each way. The peak is always about 1.0 whatever maxAlpha is
    /// passed.
    /// </summary>
    private IEnumerator FlashCoroutine(float maxAlpha, Color texColor)
    {
        var alpha = 0.0f;
        FlashTexture.color = texColor;
        FlashTexture.alpha = alpha;
        while (alpha < 1.0f)
        {
            alpha += 0.15f;
            FlashTexture.alpha = alpha;
            yield return null;
        }

        while (alpha > 0.0f)
        {
            alpha -= 0.15f;
            FlashTexture.alpha = alpha;
            yield return null;
        }
    }

    /// <summary>
    /// Points the finger 50 units below the level's title, in main render texture coordinates, and
    /// waits for a click on that level. Clicks on anything else are ignored and the handler stays
    /// in place.
    /// </summary>
    public void CreateIndicatorWithClickShield(LevelType levelType, Action callback)
    {
        var level = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
        var clickMarker = ClickHereFinger;
        clickMarker.alpha = 1.0f;
        clickMarker.gameObject.transform.localPosition =
            UiProcedure.WorldToMainRenderTextureRelative(level.LvRendering.BoxConnector.TitleObject.transform.position)
            + new Vector3(0.0f, -50.0f, 0.0f);
        ClickShieldFader.enabled = true;

        DragHandler.OnClickedEventAction = screenPos =>
        {
            var ray = UiProcedure.CreateRayForMainRenderTexture(screenPos);
            var hits = MainSceneCameraDragHandler.SortedRaycastAll(ray, 100.0f);
            PickingHitBox pickedObject = null;
            // The result is the first hit that has a PickingHitBox, or null if none of the hits
            // has one.
            for (int index = 0; index < hits.Length; index++)
            {
                pickedObject = hits[index].collider.gameObject.GetComponent<PickingHitBox>();
                if (pickedObject != null)
                {
                    break;
                }
            }

            // Only the flag belonging to this exact level counts. On success, the finger and fader
            // are hidden and the handler is cleared before the callback runs, so a second click
            // cannot fire it again.
            if (pickedObject != null && pickedObject.Type == PickingHitBox.PickingObjectType.LevelFlag && pickedObject.AttachedLevelActor == level.LvRendering)
            {
                clickMarker.alpha = 0.0f;
                ClickShieldFader.enabled = false;
                DragHandler.OnClickedEventAction = null;
                callback();
            }
        };
    }

    /// <summary>
    /// Must be run through StartCoroutine. It builds a level 1 LevelData for the spec that matches
    /// the inn level type, on the owner room's floor, with a temporary ID and cleared status flags.
    /// It waits for LevelManager to add the data, then hands it to the presentation manager.
    /// </summary>
    public IEnumerator CreateLevelUnderInnOwnerRoom(LevelType levelType)
    {
        // create level Inn level data 
        var specName = CommonCalculator.GetLevelSpecNameFromInnLevelType(levelType);
        var spec = GameInstance.Instance.LevelSpec.FindByName(specName);
        var innOwnerRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.InnOwnerRoom);
        var newLevel = new LevelData
        {
            Name = spec.UniqueName,
            Floor = innOwnerRoom.Floor,
            Spec = spec,
            Level = 1,
            InstanceID = ClientConstants.GenerateTempID(),
        };

        newLevel.Status.RawFlag = 0;
        yield return StartCoroutine(GameInstance.Instance.PlayerData.LevelManager.AddLevelDataAt(newLevel, newLevel.Floor));

        // The first callback attaches the level's base UI; the second advances the tutorial
        // sequence.
        GameInstance.Instance.GlobalObjects.InnCustomizingPresentationManager.AddNewInnLevel(false, innOwnerRoom, newLevel, () =>
        {
            UiProcedure.AttachLevelBaseUI(newLevel);
        }, () =>
        {
            CurrentSequenceActionCompleted();
        });
    }

    public void CurrentSequenceActionCompleteWhenFalse(Func<bool> checker)
    {
        StartCoroutine(WaitUntilFalse(checker));
    }

    /// <summary>
    /// The checker is tested before the first yield, so a checker that is already false completes
    /// the step synchronously inside the caller.
    /// </summary>
    private IEnumerator WaitUntilFalse(Func<bool> checker)
    {
        while (checker())
        {
            yield return null;
        }

        CurrentSequenceActionCompleted();
    }

    public void CurrentSequenceActionCompleteAfterSeconds(float waitInS)
    {
        StartCoroutine(WaitUntilSeconds(waitInS));
    }

    private IEnumerator WaitUntilSeconds(float waitInS)
    {
        // Same timing as DelayAndStartTutorial: a wait of 0 or less completes the step at once,
        // without a frame passing.
        float elapsedInS = 0.0f;
        while (true)
        {
            elapsedInS += Time.deltaTime;
            if (elapsedInS >= waitInS)
            {
                break;
            }

            yield return null;
        }

        CurrentSequenceActionCompleted();
    }

    /// <summary>
    /// A left swipe moves to the next right view. The handler clears itself, and the step completes
    /// once the view has stopped changing.
    /// </summary>
    public void WaitLeftSwipe()
    {
        SwipeController.ShowLeftSwipeUI();
        DragHandler.OnLeftSwipeEventAction = () =>
        {
            DragHandler.OnLeftSwipeEventAction = null;
            SwipeController.Hide();
            MainViewTargetGroupController.Instance.ChangeToNextRightView(true);
            CurrentSequenceActionCompleteWhenFalse(() => { return MainViewTargetGroupController.Instance.IsViewChanging; });
        };
    }

    public void WaitRightSwipe()
    {
        SwipeController.ShowRightSwipeUI();
        DragHandler.OnRightSwipeEventAction = () =>
        {
            DragHandler.OnRightSwipeEventAction = null;
            SwipeController.Hide();
            MainViewTargetGroupController.Instance.ChangeToNextLeftView(true);
            CurrentSequenceActionCompleteWhenFalse(() => { return MainViewTargetGroupController.Instance.IsViewChanging; });
        };
    }

    /// <summary>
    /// The step completes only when the level-up message reports that it is hidden; the mailbox is
    /// refreshed straight away.
    /// </summary>
    public static void ShowLevelUpMsgAndWaitUntilMsgHidden(int level)
    {
        UiSysMsgLevelUp.CreateAndPushMessage(level, () => { GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted(); });
        GameInstance.Instance.PlayerData.MailBox.UpdateNow(null);
    }

    public void TutorialScene7(HeroData ellicksana)
    {
        StartCoroutine(TutorialScene7Coroutine(ellicksana));
    }

    /// <summary>
    /// Waits for the actor to be created, then brings the hero in through the pub door and zooms
    /// the camera on it. It polls every frame until the actor is seated, then completes the step.
    /// </summary>
    private IEnumerator TutorialScene7Coroutine(HeroData ellicksana)
    {
        yield return StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(ellicksana));
        var pubLvData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Pub);
        // If the pub level is missing, an error is logged and the step still completes, so the
        // sequence carries on without the entrance.
        if (pubLvData == null)
        {
            DebugLath.LogError("Failed to create Ellicksana Actor");
            CurrentSequenceActionCompleted();
            yield break;
        }

        pubLvData.AddEnteringHeroFromDoor(ellicksana, ActorFoeType.Enemy, "TutorialEllicksanaScene7", 0, false);
        GameInstance.Instance.GlobalObjects.InnEventCameraControl.SetCameraZoomForActorForTutorialScene7(ellicksana);

        while (true)
        {
            if (ellicksana.Actor.actorState.IsSat())
            {
                break;
            }
            yield return 0;
        }

        CurrentSequenceActionCompleted();
        yield return 0;
    }

    public void TutorialScene7_CheckEllicksanaLeaving()
    {
        StartCoroutine(TutorialScene7_CheckEllicksanaLeaving_Coroutine());
    }

    /// <summary>
    /// A missing hero or actor completes the step at once. Otherwise the leaving tactics run until
    /// the actor's x drops below -30, and then tactics and movement are stopped.
    /// </summary>
    private IEnumerator TutorialScene7_CheckEllicksanaLeaving_Coroutine()
    {
        if (ellicksanaForTutorial == null || ellicksanaForTutorial.Actor == null)
        {
            CurrentSequenceActionCompleted();
            yield break;
        }

        ellicksanaForTutorial.StartTactics("TutorialEllicksanaLeavingScene7");
        while (true)
        {
            var xpos = ellicksanaForTutorial.Actor.transform.position.x;
            if (xpos < -30.0f)
            {
                ellicksanaForTutorial.StopTactics();
                ellicksanaForTutorial.Actor.moveControl.Stop();
                break;
            }
            yield return 0;
        }

        CurrentSequenceActionCompleted();
    }
    

    public void RemoveEllicksana()
    {
        if (ellicksanaForTutorial == null)
        {
            return;
        }

        HeroProcedure.RemoveHeroActorOnly(ellicksanaForTutorial);
    }

    public void DoSomethingComplexUntilUiWinPopUpScenarioDungeonResultIsClosed()
    {
        StartCoroutine(DoSomethingComplexUntilUiWinPopUpScenarioDungeonResultIsClosed_Coroutine());
    }

    /// <summary>
    /// Walks through the window stack. Any top window other than the scenario dungeon result gets
    /// an indicator on its OKButton that closes it, and the loop waits until the stack empties or
    /// the top changes. Once the result window is on top, its ExitButton completes the step and
    /// opens the world map, which ends the coroutine.
    /// </summary>
    private IEnumerator DoSomethingComplexUntilUiWinPopUpScenarioDungeonResultIsClosed_Coroutine()
    {
        var terminateCoroutine = false;
        while (true)
        {
            UiWindow win = null;
            while (true)
            {
                win = MainUiConnector.Instance.WindowStack.Peek();
                if (win != null)
                {
                    break;
                }
                yield return 0;
            }

            var resultWin = win as UiWinPopUpScenarioDungeonResult;
            if (resultWin == null)
            {
                GameInstance.Instance.TutorialManager.CreateIndicatorWithClickShield(win.gameObject, "OKButton", (isLongPress) =>
                {
                    win.OnButtonClicked_Base_Close();
                });
                while (true)
                {
                    if (MainUiConnector.Instance.WindowStack.Count == 0)
                    {
                        break;
                    }

                    var peekedWin = MainUiConnector.Instance.WindowStack.Peek();
                    if (win != peekedWin)
                    {
                        break;
                    }

                    yield return 0;
                }
            }
            else
            {
                // The lambda captures this local, so setting it to true on click is what releases
                // the wait loop below.
                terminateCoroutine = false;
                GameInstance.Instance.TutorialManager.CreateIndicatorWithClickShield(resultWin.gameObject, "ExitButton", (isLongPress) =>
                {
                    terminateCoroutine = true;
                    // The sequence is advanced before the world map opens, so the next action is
                    // already running when OnClickedWorldMap is called.
                    CurrentSequenceActionCompleted();
                    resultWin.OnClickedWorldMap();
                });

                while (terminateCoroutine == false)
                {
                    yield return 0;
                }

                yield break;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Builds hero data with no actor from the named spec, using fixed arguments and a skill set
    /// made by InitHeroSkill.
    /// </summary>
    public static HeroData CreateIntroHero(string uniqueName, long instanceID)
    {
        var spec = GameInstance.Instance.HeroSpec.FindByName(uniqueName);
        var skill = new SkillInfo();
        InitHeroSkill(skill, spec);

        var heroData = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataWithoutActor(
               uniqueName,
               instanceID,
               10,
               0,
               0,
               0,
               skill,
               false,
               0,
               0,
               0,
               0,
               0,
               true);
        return heroData;
    }

    /// <summary>
    /// An active skill name is kept only if a level 1 spec exists for it. Passive skills depend on
    /// evolution level: 2 or more adds the first passive ID, and 4 or more also adds the second,
    /// each only if a level 1 spec exists. For example, evolution 3 yields only the first, and the
    /// spec must then list at least one passive ID.
    /// </summary>
    private static void InitHeroSkill(SkillInfo skill, Inn.Network.API.Definitions.Spec.HeroSpec spec)
    {
        skill.ActiveSkillNames = new List<string>();
        skill.SkillLevel = 1;
        for (int index = 0; index < spec.SkillSpecNames.Count; ++index)
        {
            var skillName = spec.SkillSpecNames[index];
            var skillSpec = GameInstance.Instance.SkillSpec.FindByNameAndLevel(skillName, skill.SkillLevel);
            if (skillSpec != null)
            {
                skill.ActiveSkillNames.Add(skillName);
            }
        }

        skill.PassiveSkillIDs = new List<int>();
        if (spec.EvolutionLevel >= 2)
        {
            var passiveSkillID = spec.PassiveSkillIDs[0];
            var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveSkillID, 1);
            if (passiveSkillSpec != null)
            {
                skill.PassiveSkillIDs.Add(passiveSkillID);
            }
        }

        if (spec.EvolutionLevel >= 4)
        {
            var passiveSkillID = spec.PassiveSkillIDs[1];
            var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveSkillID, 1);
            if (passiveSkillSpec != null)
            {
                skill.PassiveSkillIDs.Add(passiveSkillID);
            }
        }
    }

    /// <summary>
    /// Shows or hides the level UI of every level that has one; levels without one are skipped.
    /// </summary>
    public void SetVisibleInnNameUI(bool isVisible)
    {
        GameInstance.Instance.PlayerData.LevelManager.ForEachLevelData(lvData =>
        {
            if (lvData.LevelUi != null)
            {
                lvData.LevelUi.gameObject.SetActive(isVisible);
            }
        });
    }

    /// <summary>
    /// True only when the actor is the intro boss and the skill's UI name ID matches the boss
    /// skill.
    /// </summary>
    public bool IsIntroBattleBossSpecialSkill(HeroActor actor, Inn.Network.API.Definitions.Spec.SkillSpec skillSpec)
    {
        if (IsIntroBossActor(actor) == true
            && skillSpec.UiNameId == "Tutorial_Boss_01_Skill_01")
        {
            return true;
        }

        return false;
    }

    public bool IsIntroBossActor(HeroActor actor)
    {
        return actor.HeroData.HeroSpec.UniqueName == "Tutorial_Boss_01";
    }

    public void WaitForWindowShowing<T>() where T : UiWindow
    {
        StartCoroutine(WaitForWindowShowingCoroutine<T>());
    }

    /// <summary>
    /// Polls every frame. An empty stack just waits, and a wrong window on top is logged before
    /// waiting.
    /// </summary>
    private IEnumerator WaitForWindowShowingCoroutine<T>() where T : UiWindow
    {
        UiWindow topWin = null;
        T targetWindow = null;
        while (true)
        {
            if (MainUiConnector.Instance.WindowStack.Count == 0)
            {
                yield return 0;
                continue;
            }

            topWin = MainUiConnector.Instance.WindowStack.Peek();
            targetWindow = topWin as T;

            if (targetWindow != null)
            {
                break;
            }

            DebugLath.Log(string.Format("WaitForWindowShowing({0}) : but {1}", typeof(T).ToString(), topWin.GetType().ToString()));
            yield return 0;
        }

        // Once the window is found, the step completes when its contents scale equals Vector3.one;
        // Unity compares vectors approximately, so a scale-in animation that settles at one
        // counts.
        var contentsTransfrom = topWin.PanelContents.transform;
        GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleteWhenFalse(() => { return contentsTransfrom.localScale != Vector3.one; });
    }
}
