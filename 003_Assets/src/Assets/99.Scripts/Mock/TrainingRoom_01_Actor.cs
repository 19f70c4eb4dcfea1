/*
 * Level actor for a training room that runs events by locking the room and hiding its heroes,
 * sparing the current trainees' training targets. At start it attaches open animations to the two
 * door managers. When its asset loads, it finds the Door_L, Door_R and ChairMain children and
 * records the doors' starting pose. InitilizeEvent locks the doors and hides heroes, keeping their
 * positions. FinalizeEvent reveals those heroes at the kept positions and unlocks. Locks are
 * counted, and heroes added while locked are hidden too.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Inn.GameLogicData.LevelData.Actors;
using System.Collections.Generic;
using gartaVel.Engine.Log;

public class TrainingRoom_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;
    /// <summary>
    /// Number of outstanding LockLevel calls. IsLevelLocked reports it as above zero, and the doors
    /// stay disabled during that time.
    /// </summary>
    int levelLockCount = 0;
    GameObject doorL;
    GameObject doorR;
    /// <summary>
    /// World position and rotation of each door at load time. They are written back on every lock
    /// and unlock to reset the door pose.
    /// </summary>
    Vector3 doorLPos;
    Quaternion doorLRot;
    Vector3 doorRPos;
    Quaternion doorRRot;


    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);

        // Index 0 is the left door and index 1 the right, so the door feature needs at least two
        // managers.
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "TrainingRoom_01_DoorL_OpenStart_01", "TrainingRoom_01_DoorL_OpenEnd_01", true);
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "TrainingRoom_01_DoorR_OpenStart_01", "TrainingRoom_01_DoorR_OpenEnd_01", true);

        doorLManager = doorFeature.DoorManagers[0];
        doorRManager = doorFeature.DoorManagers[1];
    }

    public override void OnAssetLoaded()
    {
        base.OnAssetLoaded();
        // Scans this object and its active children by name. If several children share a name, the
        // last one found is kept. LockLevel and UnlockLevel need both doors to have been found.
        Transform[] tempTransform = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tempTransform.Length; ++i)
        {
            if (tempTransform[i].name == "Door_L")
            {
                doorL = tempTransform[i].gameObject;
                doorLPos = tempTransform[i].position;
                doorLRot = tempTransform[i].rotation;
            }
            if (tempTransform[i].name == "Door_R")
            {
                doorR = tempTransform[i].gameObject;
                doorRPos = tempTransform[i].position;
                doorRRot = tempTransform[i].rotation;
            }
            if (tempTransform[i].name == "ChairMain")
            {
                ChairForReinforceEvent = tempTransform[i].gameObject;
            }
        }
        LoadReservationLineData();
    }

    public override void OnFlagClicked()
    {
        SwingLevelFlagImmediately();
        UiWinTrainingRoom.Create();
    }

    public override void InitilizeEvent(List<HeroData> eventHeroes)
    {
        // The removal step can only take out heroes that the hide step already recorded, so it
        // must come after it.
        LockLevel();        
        DisappearAllActorsExceptEventHeroes();

        RemoveEventTargetsFromDisappearedList(eventHeroes);
    }


    void LockLevel()
    {
        // Doors are disabled only on the first lock. Nested locks just raise the count.
        if (levelLockCount == 0)
        {
            doorLManager.Disable();
            doorRManager.Disable();
        }

        levelLockCount++;
        // Snaps both doors back to their load-time pose, even if they were part way through an
        // animation.
        doorL.transform.position = doorLPos;
        doorL.transform.rotation = doorLRot;
        doorR.transform.position = doorRPos;
        doorR.transform.rotation = doorRRot;
    }

    private void UnlockLevel()
    {
        // Counterpart to LockLevel. The doors re-enable only when the count returns to zero, so
        // two locks need two unlocks.
        levelLockCount--;

        if (levelLockCount == 0)
        {
            doorLManager.Enable();
            doorRManager.Enable();
        }
        doorL.transform.position = doorLPos;
        doorL.transform.rotation = doorLRot;
        doorR.transform.position = doorRPos;
        doorR.transform.rotation = doorRRot;
    }

    private void DisappearAllActorsExceptEventHeroes()
    {
        LvData.ForEachActor((hero) =>
        {
            DisappearHeroExceptEventHero(hero, true);
        });
    }

    private void RemoveEventTargetsFromDisappearedList(List<HeroData> eventHeroes)
    {
        if (eventHeroes == null)
        {
            return;
        }

        // The two lists are parallel, so the same index is removed from both to keep each hero
        // paired with its position.
        for (int i = 0; i < eventHeroes.Count; ++i)
        {
            var hero = eventHeroes[i];
            if (!disappearedHeroes.Contains(hero.Actor))
            {
                continue;
            }

            int indexOfDisappearedHero = disappearedHeroes.IndexOf(hero.Actor);
            disappearedHeroes.RemoveAt(indexOfDisappearedHero);
            originalPosOfDisappearedHeroes.RemoveAt(indexOfDisappearedHero);
        }
    }

    TrainingDataManager.TraineeData trainee1data;
    TrainingDataManager.TraineeData trainee2data;

    /// <summary>
    /// Fetches the first trainee's data once and caches it. Returns that trainee's target actor, or
    /// null when it has no target.
    /// </summary>
    HeroActor trainee1target
    {
        get
        {
            if (trainee1data == null)
            {
                trainee1data = GameInstance.Instance.PlayerData.TrainingDataManager.GetTrainee(0);
            }

            if (trainee1data.TrainingTarget != null)
            {
                return trainee1data.TrainingTarget.Actor;
            }
            return null;
        }
    }

    /// <summary>
    /// Same as trainee1target, but for the trainee at index 1.
    /// </summary>
    HeroActor trainee2target
    {
        get
        {
            if (trainee2data == null)
            {
                trainee2data = GameInstance.Instance.PlayerData.TrainingDataManager.GetTrainee(1);
            }

            if (trainee2data.TrainingTarget != null)
            {
                return trainee2data.TrainingTarget.Actor;
            }
            return null;
        }
    }

    /// <summary>
    /// Already hidden heroes are skipped, so they are neither recorded nor revealed by this actor.
    /// The two trainee targets are spared, and a null target never equals the non-null hero here.
    /// </summary>
    private void DisappearHeroExceptEventHero(HeroActor hero, bool createEffect)
    {
        if (hero.Status.IsHidden)
        {
            return;
        }

        if (hero == trainee1target)
        {
            return;
        }

        if (hero == trainee2target)
        {
            return;
        }

        disappearedHeroes.Add(hero);
        originalPosOfDisappearedHeroes.Add(hero.Position);

        // Heroes added during an event pass false and vanish without the effect.
        if (createEffect)
        {
            EffectProcedure.CreateDisappearEffect(hero.Position);
        }

        HeroProcedure.HideHero(hero);
    }

    /// <summary>
    /// Heroes are revealed first, then the unlock decrements the count and resets the door pose.
    /// </summary>
    public override void FinalizeEvent()
    {
        RestoreAllHeroFromDisappearance();
        UnlockLevel();
    }

    public override void OnActorAdded(HeroActor heroActor, bool isEventHero)
    {
        // Event heroes who join a locked room stay visible. Any other new hero is hidden.
        if(IsLevelLocked && !isEventHero)
        {
            DisappearHeroExceptEventHero(heroActor, false);            
        }
    }

    /// <summary>
    /// Parallel lists in which entry i of each belongs to the same hero, who is revealed at that
    /// position.
    /// </summary>
    List<HeroActor> disappearedHeroes = new List<HeroActor>();
    List<Vector3> originalPosOfDisappearedHeroes = new List<Vector3>();

    /// <summary>
    /// Only plays reveal effects at the recorded positions. The heroes themselves are revealed, and
    /// the lists cleared, by FinalizeEvent.
    /// </summary>
    public override void CreateRestoreEffectForAllHeroFromDisappearance()
    {
        for (int i = 0; i < disappearedHeroes.Count; ++i)
        {
            CreateRestoreEffect(originalPosOfDisappearedHeroes[i]);
        }
    }

    private void CreateRestoreEffect(Vector3 oriPos)
    {
        EffectProcedure.CreateRevealEffect(oriPos);
    }

    private void RestoreAllHeroFromDisappearance()
    {
        for (int i = 0; i < disappearedHeroes.Count; ++i)
        {
            RestoreFromDisappearance(disappearedHeroes[i], originalPosOfDisappearedHeroes[i]);
        }

        // Cleared so the next event starts with empty lists.
        disappearedHeroes.Clear();
        originalPosOfDisappearedHeroes.Clear();
    }

    private void RestoreFromDisappearance(HeroActor hero, Vector3 oriPos)
    {
        HeroProcedure.RevealHero(hero, oriPos);
    }

    LevelActorAutoDoorManager doorLManager;
    LevelActorAutoDoorManager doorRManager;

    public override bool IsLevelLocked
    {
        get { return levelLockCount > 0; }
    }

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return "TrainingRoom_01_Title_Idle_01"; }
    }

    public string AnimationNameForEvolutionEvent
    {
        get { return "TrainingRoom_01_DoorR_Upgrade_01"; }
    }

    public string AnimationNameForReinforceEvent
    {
        get { return "TrainingRoom_01_PC_Upgrade_01"; }
    }

    public GameObject ChairForReinforceEvent { get; private set; }
}
