/*
 * Runs one hero through a reinforce event in the training room. It picks the HeroData to act on,
 * rebuilds its actor and seats it on the event chair, then loops an eating animation with a cake
 * prop while outline brightness and animation speed rise with elapsed time. Afterwards it restores
 * the actor and resumes its tactics. GetTargetHero must run first, because every other method
 * reads targetHero, and SitHero must run before StopEat, because it saves the parent that StopEat
 * puts back. EatCake never finishes by itself, so the caller must start it on ActorController and
 * pass that Coroutine to StopEat.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;
using System.Collections;
using UnityEngine;

public class HeroReinforceHeroActorControl
{
    /// <summary>
    /// Hero handed in by the caller; FinalizeReinforce compares targetHero with it to tell the
    /// original hero from a copy.
    /// </summary>
    private HeroData oriHero;
    private HeroData targetHero;
    /// <summary>
    /// Parent transform saved in SitHero before the actor is parented to the chair, and put back in
    /// StopEat.
    /// </summary>
    private Transform origianlParentOfHero;

    private TrainingRoom_01_Actor trainingRoom;

    private CakePropControl cakeControl = new CakePropControl();

    public HeroReinforceHeroActorControl(HeroData oriHero, TrainingRoom_01_Actor trainingRoom)
    {
        this.oriHero = oriHero;
        this.trainingRoom = trainingRoom;
    }

    public HeroData GetTargetHero()
    {
        // A hero with a nonzero OwnerPartyID is replaced by a copy with a temporary ID, so the
        // event acts on a separate HeroData; otherwise the hero itself is used.
        if (oriHero.OwnerPartyID != 0L)
        {
            targetHero = GameInstance.Instance.PlayerData.HeroManager.CopyHeroDataWithoutActor(oriHero, ClientConstants.GenerateTempID());
        }
        else
        {
            targetHero = oriHero;
        }
        return targetHero;
    }

    public IEnumerator LoadHeroActor()
    {
        // An existing actor is hidden with a disappear effect and removed before CreateActor below
        // builds a new one.
        if (targetHero.Actor != null)
        {
            EffectProcedure.CreateDisappearEffect(targetHero.Actor.Position);
            HeroProcedure.HideHero(targetHero.Actor);
            HeroProcedure.RemoveHeroActorOnly(targetHero);
        }

        GameInstance.Instance.InnHeroCountManager.AddHero(targetHero);
        GameInstance.Instance.InnHeroCountManager.SetHeroMustStay(targetHero);

        yield return GameInstance.Instance.ActorController.StartCoroutine
            (GameInstance.Instance.PlayerData.HeroManager.CreateActor(targetHero));
    }

    public void ReadyForReinforce()
    {
        targetHero.Actor.DisablePicking();
        targetHero.Actor.Status.SetIsReinforceMoveDone(false);
    }

    public IEnumerator SitHero()
    {
        origianlParentOfHero = targetHero.Actor.transform.parent;
        GameObject chair = trainingRoom.ChairForReinforceEvent;

        targetHero.Actor.RemoveContainingLevel();
        // The actor leaves its current level and joins the training room level as an enemy at the
        // chair's position and rotation, and is then parented to the chair.
        trainingRoom.LvData.AddActor(targetHero.Actor, ActorFoeType.enemy, chair.transform.position, chair.transform.rotation.eulerAngles, true);
        CommonProcedure.SetParent(chair, targetHero.Actor.gameObject);
        HeroProcedure.RevealHero(targetHero.Actor, targetHero.Actor.Position);
        targetHero.SuspendTactics();

        string aniName = ClientConstants.CharacterAnimationNames[(int)CharacterAnimationTable.Sit + (int)CharacterAniSuffix.State] as string;
        targetHero.Actor.actionControl.PlayAnimation(aniName);
        // One frame of the sit clip plays before everything pauses, so the hero holds the sit pose
        // until EatCake resumes animation.
        yield return null;
        targetHero.Actor.actionControl.PauseAllAnimation();
    }

    public IEnumerator EatCake()
    {
        targetHero.Actor.actionControl.ResumeAllAnimation();
        string aniName = ClientConstants.CharacterAnimationNames[(int)CharacterAnimationTable.Eat + (int)CharacterAniSuffix.State] as string;
        cakeControl.CreateCake(targetHero.Actor);
        targetHero.Actor.actionControl.PlayAnimation(aniName);

        while(true)
        {
            // Restarts the eat clip each time it ends; the loop stops only when StopEat stops this
            // coroutine.
            if(!targetHero.Actor.actionControl.IsPlaying(aniName))
            {
                targetHero.Actor.actionControl.PlayAnimation(aniName);
            }
            yield return null;
        }
    }

    public void StopEat(Coroutine eatCoroutine)
    {
        targetHero.Actor.transform.parent = origianlParentOfHero;
        targetHero.Actor.SetAnimSpeed(1f);
        GameInstance.Instance.ActorController.StopCoroutine(eatCoroutine);

        cakeControl.RemoveCake();
    }

    public void FinalizeReinforce()
    {
        if (targetHero == oriHero)
        {
            targetHero.StartTactics();
            targetHero.Actor.EnablePicking();
        }
        else
        {
            targetHero.StartTactics("InnLeavingRun");
        }

        GameInstance.Instance.InnHeroCountManager.FreeHeroFromMustStayState(targetHero);
    }

    public void ChangeReinforceTargetColor(float eatTimeElapsed, float eatTimeLimit)
    {
        // At 3 of 6 seconds the brightness is 0.5, a mid grey, which reaches white when the
        // elapsed time equals the limit.
        float brightness = eatTimeElapsed / eatTimeLimit;
        Color changeColor = new Color(brightness, brightness, brightness);
        targetHero.Actor.MaterialControl.OutlineControl.ShowOutLine(changeColor, 0f);
        targetHero.Actor.MaterialControl.RimControl.ShowRimLight(changeColor, 3f);
    }

    public void ChangeAnimationSpeed(float eatTimeElapsed, float eatTimeLimit)
    {
        // Speed grows from 1 towards 11 over the limit and is capped at 10: at half the limit it
        // is 6, and from 0.9 of the limit on it stays at 10.
        float animSpeed = (eatTimeElapsed / eatTimeLimit) * 10f + 1f;
        float maximumAnimationSpeed = 10f;
        targetHero.Actor.SetAnimSpeed(Mathf.Min(animSpeed, maximumAnimationSpeed));
    }

    public void RestoreMainHeroColor()
    {
        targetHero.Actor.MaterialControl.OutlineControl.HideOutline();
        targetHero.Actor.MaterialControl.RimControl.HideRimLight();
    }

    public IEnumerator ShowReinforceDoneAnimation()
    {
        string clipName = ClientConstants.CharacterAnimationNames[(int)CharacterAnimationTable.Eat + (int)CharacterAniSuffix.State] as string;
        Animation animation = targetHero.Actor.GetComponent<Animation>();
        // Samples frame zero of the eat clip to put the actor into that pose before the battle
        // cry.
        animation[clipName].clip.SampleAnimation(targetHero.Actor.gameObject, 0f);

        targetHero.Actor.actionControl.BattleCry();
        while(!targetHero.Actor.actorState.IsStanding())
        {
            yield return new WaitForSeconds(0.2f);
        }
    }
}
