/*
 * Static procedures that change a hero's data and its scene actor: equipment moves between hero
 * slots and the player inventory, HP and experience change, kills are resolved, and actors are
 * placed in levels, hidden and torn down. Each equipment change and each level-up ends with
 * StatProcedure.Refresh, so derived stats follow the new gear or level. Actor teardown goes in one
 * of two ways: at once, through RemoveHeroActorOnly, or deferred, where DelayedHeroActorRemover
 * detaches the actor from its HeroData right away and destroys it later. Party setup runs in a set
 * order: GenHeroActorsOfParty starts actor creation, and then the coroutine
 * WaitCreatingHeroActorsOfParty waits for each actor, parks it off camera and collects it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Content;
using Inn.Network.API.Definitions.Quest;
using Inn.Network.API.Definitions.Stageplay;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;

public class HeroProcedure
{
    // ------------------------------------------------------------------------
    public static void EquipItems(HeroData heroData, List<ItemInfo> equipmentsPacked)
    {
        // The list is rebuilt in packet order, so list position equals slot number. An empty or
        // invalid entry adds a null placeholder to keep later slots aligned. For example, a packet
        // of [sword, null, helm] gives three entries, with the sword in slot 0 and the helm in
        // slot 2.
        heroData.Equipments.Clear();

        for (int i = 0; i < equipmentsPacked.Count; i++)
        {
            ItemInstance item = null;

            if ((equipmentsPacked[i] != null) &&
                (equipmentsPacked[i].BaseItemIndex != ItemGenBaseSpec.InvalidIndex))
            {
                item = equipmentsPacked[i].Unpack();
                item.OwnerHeroInstanceId = heroData.InstanceID;
                item.EquippedSlotIndex = i;
            }

            heroData.Equipments.Add(item);
        }

        // Stats are refreshed once, after every slot is filled, not once per item.
        StatProcedure.Refresh(heroData);

    }
    // ------------------------------------------------------------------------
    public static void EquipItem(HeroData heroData, ItemInstance equipment, int index)
    {
        // The index must already exist in Equipments. Any item in that slot is overwritten here
        // and is not returned to the inventory by this method.
        heroData.Equipments[index] = equipment;
        equipment.OwnerHeroInstanceId = heroData.InstanceID;
        equipment.EquippedSlotIndex = index;

        ItemInventoryData inventoryData = GameInstance.Instance.PlayerData.InventoryData;
        // The item now lives only in the hero's slot, so it is taken out of the inventory to avoid
        // being listed in both places.
        inventoryData.RemoveItem(equipment);

        StatProcedure.Refresh(heroData);
    }
    // ------------------------------------------------------------------------
    public static ItemInstance UnequipItem(HeroData heroData, int index)
    {
        // The slot must hold an item. Its owner and slot fields are reset before it goes back into
        // the inventory.
        ItemInstance item = heroData.Equipments[index];
        item.OwnerHeroInstanceId = 0;
        item.EquippedSlotIndex = 0;

        ItemInventoryData inventoryData = GameInstance.Instance.PlayerData.InventoryData;
        inventoryData.AddItem(item, false);

        // The slot is set to null rather than removed, so the other slots keep their indexes.
        heroData.Equipments[index] = null;

        StatProcedure.Refresh(heroData);

        return item;
    }
    // ------------------------------------------------------------------------
    public static void ModifylHp(HeroData heroData, float value)
    {
        // -------- To Get Max value 
        float currentHp  = heroData.Parameters.CurHP;
        // The new HP is clamped between 0 and MaxHP. For example, with CurHP 80 and max 100,
        // adding 50 gives 130, which is clamped to 100; adding -200 gives 0.
        float maxHp = heroData.Parameters.MaxHP(false);

        // --------- To Update 
        currentHp += value;
        currentHp = Mathf.Clamp(currentHp, 0.0f, maxHp);

        //-------- To Update 
        HeroProcedure.ModifyCurrentHP(heroData, Convert.ToInt32(currentHp));
    }
    // ------------------------------------------------------------------------
    public static void DamageTo(HeroData heroData, float value)
    {
        
        // This does nothing when there is no hero or no spawned actor, so damage to a hero without
        // an actor is dropped.
        if (heroData != null && heroData.Actor != null)
        {
	        heroData.Actor.Damage(value); 
        }
    }
    // ------------------------------------------------------------------------
    public static void ModifyCurrentHP(HeroData hero, int newHP)
    {
        // The value is written directly, without clamping; range checks are left to callers such
        // as ModifylHp.
        hero.Parameters.CurHP = newHP;
    }
    // ------------------------------------------------------------------------
    public static void Kill(HeroData heroData)
    {
        // Enemies and friends are both hidden rather than destroyed. Neutral heroes throw an
        // exception, and any other FoeType value falls through with no effect.
        switch(heroData.FoeType)
        {
        case ActorFoeType.Enemy:

            // Clear All Combat Icon.
            heroData.Actor.CombatHeadEvent.ClearAll();
            KillMonster(heroData);
            break;  

        case ActorFoeType.Friend:
            KillFriend(heroData);
            break;

        case ActorFoeType.Neutral:
            throw new Exception("Killing NPC Hero");

        }
    }
    // ------------------------------------------------------------------------
    public static void RemoveMonster(HeroData heroData)
    {
        if (heroData == null)
            return;

        // The monster is only hidden and made unhittable: the aura is removed, rendering is turned
        // off and the hit box is deactivated. The actor and its data stay alive.
        heroData.Actor.DestroyAuraEffect();

        heroData.Actor.TurnOffRendering();

        // Deactivate HitBox
        heroData.Actor.actionControl.ActorAction_HitBox_Deactivate();
    }
    // ------------------------------------------------------------------------
    private static void KillMonster(HeroData heroData)
    {
        RemoveMonster(heroData);
    }
    // ------------------------------------------------------------------------
    private static void GenGoldProp(HeroActor hero)
    {
        Vector3 direction = hero.transform.eulerAngles;
        // Zeroing the x (pitch) angle keeps only the heading, so the spawned relic is placed
        // level.
        direction.x = 0;

        hero.HeroData.GenUnattachedRelicAt(hero.Position, direction, null);
    }
    // ------------------------------------------------------------------------
    public static void GiveKillReward(HeroData defender)
    {
        // Nothing is handled for PvP kills. Killing a friend logs a warning and returns.
        if (defender.Actor.Status.IsPvP)
            return;

        if (defender.FoeType == ActorFoeType.Friend)
        {
            DebugLath.LogWarning("[HeroData] KillReward is called by killing friend");
            return;
        }
    }
    // ------------------------------------------------------------------------
    public static List<long> HandleExpGained(HeroData heroData, int baseExpGained)
    {
        // Max 레벨이면 경험치 증폭 없음!
        List<long> expList = new List<long>();
        // A hero already at max level gains nothing and gets back an empty list.
        if (heroData.CurrentLevel >= heroData.HeroSpec.MaxLevel)
            return expList;

        long totalExp = (long)baseExpGained;
        long expLeft = totalExp;
        bool levelUpped = false;
        // Each pass either spends enough experience to reach the next level or banks the
        // remainder. For example, with CurrentExp 30, a gain of 150, and 100 then 120 needed for
        // the next two levels: the first pass needs 70, so the level goes up and 80 is left; the
        // second pass needs 120, so CurrentExp becomes 80. The returned list is [100, 120].
        while( expLeft > 0 )
        {
            // 다음 레벨로 올라가는데 필요한 경험치
            long neededExpToLevelUp = HeroProcedure.BaseExpNeededToLevelUp(heroData);
            // The list records the requirement read on each pass, one entry per level checked.
            expList.Add(neededExpToLevelUp);
            
            // 레벨업 하는데 필요한 경험치에서 현재 경험치를 뺀 값을 구해 레벨업까지 필요한 경험치를 구하자!
            long expForLevelUp = neededExpToLevelUp - heroData.CurrentExp;

            // A value of 0 means no LevelUpSpec row was found. Without this exit, the level-up
            // test below would still pass, because expForLevelUp would be zero or negative.
            if (neededExpToLevelUp <= 0)
            {
                heroData.CurrentExp = 0;
                break;
            }

            // 레벨업 되었을 경우, 남은 경험치는 다음 레벨로 넘기도록 구현
			if (expLeft >= expForLevelUp)
			{
				//---------------------
				//LEVEL UP!!
				heroData.CurrentLevel++;
                //---------------------

                // 히어로 데이터를 레벨업 이후의 값으로 갱신
                if (heroData.CurrentLevel >= heroData.HeroSpec.MaxLevel)
                {
                    // Max 레벨 도달
                    expLeft = 0;
                    // Reaching max level throws away any leftover experience. In the shown code,
                    // this is the only branch that adds to the LEVEL_UP mission count.
                    levelUpped = true;
                    heroData.CurrentExp = 0;
                    GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.LEVEL_UP, 1);
                    break;
                }
                else 
                {
                    // Max 레벨이 아님
                    expLeft -= expForLevelUp;
                    levelUpped = true;
                    // CurrentExp is reset because the next pass measures progress from zero toward
                    // the new level's requirement.
                    heroData.CurrentExp = 0;
                }
            }
		    else
			{
                heroData.CurrentExp += expLeft;
                expLeft = 0;				        
			}
        }

        // Stats are refreshed and the level-up effect is played once, however many levels were
        // gained. Otherwise only the exp-gain effect plays, when an actor exists.
        if (levelUpped)
        {
            StatProcedure.Refresh(heroData);
            if( heroData.Actor != null )
            {
                heroData.Actor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.LevelUp);
            }
        }
        else
        {
            if (heroData.Actor != null)
            {
                heroData.Actor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.GainExp);
            }
        }

        return expList;
    }

    public static void ForceToLevelUp(HeroData heroData)
    {
        // Unlike HandleExpGained, this changes only the level and the exp. It does not refresh
        // stats or create a notification effect.
        if (heroData.CurrentLevel >= heroData.HeroSpec.MaxLevel)
        {
            throw new Exception("Cannot force to level up hero who already in max level.");
        }

        // 히어로 데이터를 레벨업 이후의 값으로 갱신
        heroData.CurrentLevel++;

        // 경험치 리셋
        heroData.CurrentExp = 0;
    }

    // ------------------------------------------------------------------------
    private static void KillFriend(HeroData heroData)
    {
        heroData.Actor.TurnOffRendering();

        heroData.Actor.actionControl.ActorAction_HitBox_Deactivate();

        Vector3 position = heroData.Actor.Position;
        Vector3 direction = heroData.Actor.transform.eulerAngles;

        // In PvP the friend is hidden, but no relic is dropped at its position.
        if (!heroData.Actor.Status.IsPvP)
            heroData.GenRelicAt(position, direction, null);
    }
    // ------------------------------------------------------------------------
    public static void RemoveHero(HeroData heroData)
    {
        // The actor is removed first, while heroData.Actor is still set. The data removal then
        // reads Actor to choose the manager, and by that point Actor is null.
        RemoveHeroActorOnly(heroData);
        RemoveHeroDataOnly(heroData);
    }
    // ------------------------------------------------------------------------
    public static void RemoveHeroDataOnly(HeroData heroData)
    {
        heroData.DestroyRelic();

        // A hero that is not hired, has an actor and is not in PvP goes back to the spawn manager.
        // Every other hero, including any hero whose actor is already gone, is removed from the
        // player's HeroManager.
        if (!heroData.IsHired && heroData.Actor != null && !heroData.Actor.Status.IsPvP)
        {
            // for mission hero.
            GameInstance.Instance.HeroSpawnManager.RemoveImmediately(heroData);            
        }
        else
        {
            GameInstance.Instance.PlayerData.HeroManager.RemoveHeroData(heroData.InstanceID);
        }
    }
    // ------------------------------------------------------------------------
    public static void RemoveHeroActorOnly(HeroData heroData)
    {
        // Actor is set to null at the end of this method, so a second call returns here.
        if (heroData.Actor == null)
            return;

        heroData.Actor.CleanIndicators();

        heroData.DestroyRelic();

        LevelData levelData = heroData.Actor.ContainingLevel;
        if ( levelData != null )
        {
            // The actor is taken out of its level before anything is destroyed. Inn levels also
            // keep a hero queue, which has to drop the hero as well.
            levelData.RemoveActor(heroData.Actor);

            if (levelData.IsInnLevel)
            {
                GameInstance.Instance.InnHeroCountManager.RemoveHeroFromQueue(heroData);
            }
        }
        heroData.Actor.TavernHeadEvent.ClearAll();
        heroData.Actor.CombatHeadEvent.ClearAll();

        // The actor is unparented before the assets are unloaded and the object is destroyed.
        heroData.Actor.gameObject.transform.parent = null;

        heroData.Actor.EffectManager.UnloadEffects();
        heroData.Actor.Tactics.StopTactics();

        string actorName = heroData.HeroSpec.ActorName;
        HeroActorSpec heroActorSpec = GameInstance.Instance.HeroActorSpec.FindByName(actorName);

        GameInstance.Instance.ActorController.UnloadPrefabs(heroActorSpec.PrefabName);
        // Materials are unloaded using the live gameObject, so this has to run before
        // DestroyImmediate.
        GameInstance.Instance.ActorController.UnloadMaterials(heroData.Actor.gameObject, heroActorSpec.PrefabName);
        GameInstance.Instance.ActorController.UnloadAnimations(heroActorSpec.PrefabName);

        UnityEngine.Object.DestroyImmediate(heroData.Actor.gameObject);

        // The GameObject is destroyed first and then the HeroActor component, followed by clearing
        // the reference on the data.
        UnityEngine.Object.DestroyImmediate(heroData.Actor);

        heroData.Actor = null;
    }
    // ------------------------------------------------------------------------
    public static void RemoveHeroDelayed(HeroData heroData)
    {
        // The hero disappears from view now, and the real teardown runs later when the
        // DelayedTaskManager processes the task.
        heroData.Actor.TurnOffRendering();

        GameInstance.Instance.DelayedTaskManager.AddTask(new DelayedHeroActorRemover(heroData));
    }
    // ------------------------------------------------------------------------
    public class DelayedHeroActorRemover : DelayedTask
    {
        /// <summary>
        /// Holds the actor after the constructor takes it away from the HeroData. This field is the
        /// only reference the deferred Process uses.
        /// </summary>
        private HeroActor TargetActor;

        public DelayedHeroActorRemover(HeroData TargetHeroData)
        {
            if ((this != null) && (TargetHeroData != null))
            {
                // InstanceID 0 marks a spawned, unhired hero, which goes back to the spawn
                // manager. Any other ID is treated as a hired hero and deactivated.
                if (TargetHeroData.InstanceID == 0)
                {
                    GameInstance.Instance.HeroSpawnManager.RemoveImmediately(TargetHeroData);
                }
                else
                {
                    GameInstance.Instance.PlayerData.HeroManager.DeactivateHiredHero(TargetHeroData);
                }

                TargetActor = TargetHeroData.Actor;
                // The HeroData loses its actor immediately, so code that checks Actor sees null
                // before Process has run.
                TargetHeroData.Actor = null;
            }
        }

        public override void Process()
        {
            // Process does nothing if the actor or its gameObject is already gone.
            if ((this != null) &&
                (TargetActor != null) &&
                (TargetActor.gameObject != null))
            {
                TargetActor.CleanIndicators();

                LevelData levelData = TargetActor.ContainingLevel;
                if (levelData != null)
                {
                    levelData.RemoveActor(TargetActor);
                }

                // Only the speech bubble is cleared here, not every head event as in
                // RemoveHeroActorOnly.
                TargetActor.TavernHeadEvent.ClearEvent(HeadEventType.SpeechBubble);

                TargetActor.gameObject.transform.parent = null;

                string actorName = TargetActor.HeroData.HeroSpec.ActorName;
                HeroActorSpec heroActorSpec = GameInstance.Instance.HeroActorSpec.FindByName(actorName);

                string szHeroNameID = GameInstance.Instance.HeroNameLangSpec.FindByName(TargetActor.HeroData.HeroSpec.UiNameId);

                GameInstance.Instance.ActorController.UnloadPrefabs(heroActorSpec.PrefabName);
                GameInstance.Instance.ActorController.UnloadMaterials(TargetActor.gameObject, heroActorSpec.PrefabName);
                GameInstance.Instance.ActorController.UnloadAnimations(heroActorSpec.PrefabName);

                TargetActor.EffectManager.UnloadEffects();
                
                GameObject dungeonLvBaseObj = GameInstance.Instance.GlobalObjects.LevelActorManager.DungeonLvBase;
                // Unused assets are unloaded only when the dungeon level base has no children
                // left.
                if (dungeonLvBaseObj.transform.childCount == 0)
                {
                    Resources.UnloadUnusedAssets();
                }

                UnityEngine.Object.DestroyImmediate(TargetActor.gameObject);

                UnityEngine.Object.DestroyImmediate(TargetActor);
            }
        }
    }
    // ------------------------------------------------------------------------
    public static float GetDistance2Between(Actor src, Actor dst)
    {
        // Returns the squared distance, which avoids a square root. Compare it against a squared
        // radius: an offset of (3, 0, 4) gives 25, not 5.
        Vector3 disV3 = (dst.gameObject.transform.position - src.gameObject.transform.position);
        return disV3.sqrMagnitude;
    }
    // ------------------------------------------------------------------------
    public static float GetDistance2Between(Actor src, Vector3 dstPos)
    {
        Vector3 disV3 = (dstPos - src.gameObject.transform.position);
        return disV3.sqrMagnitude;
    }
    // ------------------------------------------------------------------------
    public static float GetDistanceLackingToTargetEnemy(
        HeroActor attacker, 
        HeroActor defender, 
        float attackRadius)
    {
        // A missing target gives float.MaxValue, so it can never count as in range.
        if (defender == null)
            return float.MaxValue;

        Vector3 defenderPos = defender.Position;
        Vector3 attackerPos = attacker.Position;

        // 캐릭터와 몬스터의 거리
        float lackingDist = Vector3.Distance(defenderPos, attackerPos);
        // 캐릭터와 몬스터의 거리를 계산할 때 캐릭터와 위치값을 사용하기 때문에 실제 캐릭터의 몸의 크기는 원 안으로 들어간다
        // 이 상황에서 몬스터에게 공격을 하려면 몬스터의 정중앙이 아닌 HittingBound 값까지만 이동하도록 한다
        // 마찬가지로 캐릭터의 몸크기로 인해 캐릭터 자신의 공격범위가 몬스터의 정중앙까지 닿지 않으므로 캐릭터의 공격범위 값을 빼준다
        // 갭 = 스타트 지점 - 캐릭터 이동해야할 거리 - 공격 범위
        lackingDist -= defender.HeroActorSpec.BodyRadius;
        // The result is how much farther the attacker must move. For example, a distance of 10, a
        // body radius of 1.5 and an attack radius of 2 give 6.5; a distance of 3 gives -0.5, and
        // zero or less means the target is already in reach.
        lackingDist -= attackRadius;

        return lackingDist;
    }
    // ------------------------------------------------------------------------
    public static void AssignActorsTo(
        LevelData lvData,
        List<HeroActor> actors,
        ActorFoeType foeType,
        LevelActorConnectorType posType)
    {
        List<GameObject> formationPositions = lvData.LvRendering.BoxConnector.FindPositions(posType);

        // The party is looked up from the first actor's OwnerPartyID, and its Form decides where
        // each actor stands.
        long partyID = actors[0].HeroData.OwnerPartyID;
        PartyData party = GameInstance.Instance.PlayerData.PartyManager.FindByID(partyID);
        if (party == null)
        {
            DebugLath.LogError("failed to find PartyData by id : " + partyID);
            return;
        }

        AssignActorsTo(lvData, actors, foeType, posType, party.Form);
    }
	
	
	// ------------------------------------------------------------------------
    public static void AssignActorsTo(
        LevelData lvData,
        List<HeroActor> actors,
        ActorFoeType foeType,
        LevelActorConnectorType posType,
        Party form)
    {
        List<GameObject> formationPositions = lvData.LvRendering.BoxConnector.FindPositions(posType);

        if (actors.Count == 0)
        {
            DebugLath.LogError("no actors to be assigned");
            return;
        }

        // With no formation anchors for posType, every actor is added without a position.
        if (formationPositions.Count > 0)
        {
            for (int i = 0; i < actors.Count; ++i)
            {
                HeroActor hero = actors[i];
                int index = 0;
                // Form slot keys are 1-based. A hero found under key 3 gets FormationIndex 2 and
                // stands at formationPositions[2].
                foreach (var key in form.Heroes)
                {
                    if (key.Value.InstanceID == actors[i].HeroData.InstanceID)
                    {
                        index = key.Key;
                    }
                }
                // A hero missing from the form keeps index 0, so it gets FormationIndex -1 and is
                // placed at the first anchor.
                hero.FormationIndex = index - 1;

                if (index > 0)
                {
                        lvData.AddActor(hero, foeType, formationPositions[index - 1]);
                }
                else
                {
                    lvData.AddActor(hero, foeType, formationPositions[0]);
                }
            }
        }
        else
        {
            for (int i = 0; i < actors.Count; ++i)
            {
                HeroActor hero = actors[i];
                lvData.AddActor(hero, foeType);
            }
        }
    }
    // ------------------------------------------------------------------------
    public static float GetAngleToTargetEnemy(HeroActor attacker)
    {
        // Returns 0 when there is no live target or when the target shares the attacker's
        // position.
        if (attacker.ActionTargetActor == null ||
            attacker.ActionTargetActor.AmIAlive == false)
            return 0.0f;

        Vector3 dir = (attacker.ActionTargetActor.Position - attacker.Position).normalized;
        if (dir == Vector3.zero)
            return 0.0f;

        // Vector3.Angle gives an unsigned angle from 0 to 180 degrees, so it does not show whether
        // the target is to the left or to the right.
        return Vector3.Angle(dir, attacker.gameObject.transform.forward);
    }
    public static long BaseExpNeededToLevelUp(HeroData heroData)
	{
		// Looks up the requirement by grade and by the next level. If no row is found, it returns
		// 0, which HandleExpGained reads as the end of levelling.
		LevelUpSpec modifyData = GameInstance.Instance.LevelUp.GetExp(heroData.HeroSpec.Grade, heroData.CurrentLevel + 1);
		if (modifyData == null)
			return 0;

        return modifyData.Exp;
	}
    public static void TeleportHeroFromContainingLevel(HeroActor hero)
    {
        // The disappear effect is created at the current position before the hero leaves the
        // level.
        EffectProcedure.CreateDisappearEffect(hero.Position);
        RemoveHeroFromContainingLevel(hero);
    }
    public static void RemoveHeroFromContainingLevel(HeroActor hero)
    {
        if (hero == null)
            return;

        if( hero.ContainingLevel != null )
        {
            // The level's actor list and the actor's link back to its level are both cleared, so
            // neither one points at the other afterwards.
            hero.ContainingLevel.RemoveActor(hero);
            hero.RemoveContainingLevel();
        }
    }
    public static void HideHero(HeroActor hero)
    {
        // The hero is parked at the off-camera position with its tactics, animation and head UI
        // paused. RevealHero undoes each of these steps in the same order.
        hero.SetPosition(ClientConstants.CameraInvisiblePosition);
        hero.Tactics.SuspendTactics();
        hero.Status.SetIsPaused(true);
        hero.actionControl.PauseAllAnimation();
        hero.TavernHeadEvent.SetVisibility(false);
        hero.Status.SetIsHidden(true);
    }
    public static void RevealHero(HeroActor hero, Vector3 pos)
    {
        hero.SetPosition(pos);
        hero.Tactics.ResumeTactics();
        hero.Status.SetIsPaused(false);
        hero.actionControl.ResumeAllAnimation();
        hero.TavernHeadEvent.SetVisibility(true);
        hero.Status.SetIsHidden(false);
    }
    public static bool CanRecruit(HeroData hero)
    {
        // Only a hero that belongs to no party, with OwnerPartyID 0, can be recruited.
        if (hero.OwnerPartyID != 0)
            return false;

		return true;
    }
    public static IEnumerator RemoveHeroActorsOfParty(long[] heroInstanceIDList)
    {
        for (int i = 0; i < heroInstanceIDList.Length; i++)
        {
            HeroData hero =
                GameInstance.Instance.PlayerData.HeroManager.FindById(heroInstanceIDList[i]);

            // Waits a frame at a time while the inn manager is still creating this hero, so the
            // actor is not torn down halfway through creation.
            while (hero.IsCreatingByInnHeroCountManager)
            {
                yield return null;
            }

            if (hero.Actor != null)
            {
                EffectProcedure.CreateDisappearEffect(hero.Actor.Position);
                RemoveHeroActorOnly(hero);
            }
        }
    }
    public static List<HeroData> GenHeroActorsOfParty(long[] heroIDList)
    {
        List<HeroData> heroDataList = new List<HeroData>();
        for (int i = 0; i < heroIDList.Length; i++)
        {
            // An ID of 0 is an empty party slot and is skipped.
            if (heroIDList[i] != 0)
            {                
                HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(heroIDList[i]);                
                heroDataList.Add(hero);
            }
        }
        for (int i = 0; i < heroDataList.Count; i++)
        {
            HeroData hero = heroDataList[i];
            // A hero that already has an actor is logged and skipped, but it stays in the returned
            // list.
            if (hero.Actor != null)
            {
                Debug.LogError("HeroActor must be null when battle party newly created!!");
                continue;
            }

            // Creation is started on ActorController without waiting. Callers should pass the
            // returned list to WaitCreatingHeroActorsOfParty.
            GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(hero));
        }
        return heroDataList;
    }
    public static IEnumerator WaitCreatingHeroActorsOfParty(List<HeroData> heroDataList, List<HeroActor> heroActorList)
    {
        for (int i = 0; i < heroDataList.Count; i++)
        {
            HeroData hero = heroDataList[i];
            // Heroes are awaited one at a time, in list order, so heroActorList ends up in the
            // same order as heroDataList.
            yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.WaitForActorCreationgDone(hero));

            if (GameInstance.Instance.TutorialManager.IsPlayingTutorial)
            {
                // During a tutorial, each finished hero adds 3 to the loading screen value.
                GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(3);
            }

            // A freshly created actor is taken out of its level, unparented and parked off camera,
            // ready for the caller to place.
            HeroProcedure.RemoveHeroFromContainingLevel(hero.Actor);
            hero.Actor.gameObject.transform.parent = null;
            hero.Actor.SetPosition(ClientConstants.CameraInvisiblePosition);

            // Each hero starts the party at full HP, using the same rounding as ModifylHp.
            HeroProcedure.ModifyCurrentHP(hero, Convert.ToInt32(hero.Parameters.MaxHP(false)));

            // Results are appended to the caller's list, which acts as this coroutine's output.
            heroActorList.Add(hero.Actor);
        }
    }
}
