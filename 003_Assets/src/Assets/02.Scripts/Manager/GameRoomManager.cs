/*
 * Keeps, for each game-room level instance, a list of Sit slots built from the room actor's seat
 * objects, and runs the short game event a hero plays at one of them. AddSit must register a room
 * before any lookup, or GetSitList throws. A hero takes a random free slot through ReserveSit.
 * StartGame then runs PlayGameEvent as a coroutine on GameInstance and records it in eventMap. The
 * coroutine shows effects, waits, and sends the network Start request, whose callback adds gold
 * and calls EndGame to free the slot. ForceToExitGame stops the coroutine and destroys the effects
 * recorded in effectObjMap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gartaVel.Engine.Gacha;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class GameRoomManager
{
    /// <summary>
    /// One seat slot. SitMain and SitInit are the objects at the same index in the room's
    /// EventMains and EventInits. A null usingHero marks the slot as free, and that is the only
    /// test IsExistEmptySit and AvailableRandomSit use.
    /// </summary>
    public class Sit
    {
        public long instanceId;
        public GameObject SitMain;
        public GameObject SitInit;

        //dynamic param
        public HeroData usingHero;
        public bool complete;
        public bool startGame;
    }

    /// <summary>
    /// Keyed by the level's InstanceID. The lists are only appended to, by AddSit.
    /// </summary>
    Dictionary<long, List<Sit>> SitListMap = new Dictionary<long, List<Sit>>();
    /// <summary>
    /// Holds the running PlayGameEvent coroutine per seat from StartGame onward. Dictionary.Add
    /// throws on a duplicate key, so StartGame on a seat that is already in the map throws.
    /// </summary>
    Dictionary<Sit, Coroutine> eventMap = new Dictionary<Sit, Coroutine>();
    /// <summary>
    /// Holds the effect and arrow objects PlayGameEvent creates, so that ForceToExitGame can
    /// destroy them while the event is still running.
    /// </summary>
    Dictionary<Sit, GameObject[]> effectObjMap = new Dictionary<Sit, GameObject[]>();

    /// <summary>
    /// Reads EventInits with the same index as EventMains, so EventInits needs at least as many
    /// entries. Calling this twice for the same room appends a second set of slots to the existing
    /// list.
    /// </summary>
    public void AddSit(GameRoom_01_Actor gameRoom)
    {
        for (int i = 0; i < gameRoom.Sit.EventMains.Count; ++i)
        {
            var lvData = gameRoom.LvData;

            List<Sit> list = null;

            // The list is created the first time a room adds a slot.
            if(SitListMap.TryGetValue(lvData.InstanceID, out list) == false)
            {
                list = new List<Sit>();
                SitListMap.Add(lvData.InstanceID, list);
            }

            var newItem = new Sit()
            {
                SitMain = gameRoom.Sit.EventMains[i],
                SitInit = gameRoom.Sit.EventInits[i],
                usingHero = null,

                instanceId = lvData.InstanceID,
                complete = false,
                startGame = false,
            };

            list.Add(newItem);
        }
    }

    /// <summary>
    /// Throws for any level whose InstanceID was never registered through AddSit.
    /// </summary>
    List<Sit> GetSitList(LevelData lvData)
    {
        List<Sit> list = null;        
        if (SitListMap.TryGetValue(lvData.InstanceID, out list) == false)
        {
            string error = string.Format("Invalid access. Target level data's type is {0}", lvData.Spec.Type);
            throw new Exception(error);
        }

        return list;
    }

    public bool IsExistEmptySit(LevelData lvData)
    {
        List<Sit> list = GetSitList(lvData);
        return list.Exists(sit => sit.usingHero == null);
    }

    /// <summary>
    /// Returns null and changes nothing when the hero's level has no free slot. Otherwise it marks
    /// the chosen slot as taken and clears complete.
    /// </summary>
    public Sit ReserveSit(HeroData hero)
    {
        Sit targetEventMain = AvailableRandomSit(hero.Actor.ContainingLevel);
        if (targetEventMain != null)
        {
            targetEventMain.usingHero = hero;
            targetEventMain.complete = false;
        }

        return targetEventMain;
    }

    public void StartGame(Sit sit)
    {
        sit.startGame = true;
        eventMap.Add(sit, GameInstance.Instance.StartCoroutine(PlayGameEvent(sit)));
    }

    /// <summary>
    /// Runs from the network callback at the end of PlayGameEvent. Clearing usingHero makes the
    /// slot selectable again.
    /// </summary>
    public void EndGame(Sit sit)
    {
        sit.complete = true;
        sit.usingHero = null;
        eventMap.Remove(sit);
    }

    /// <summary>
    /// only called from HeroActor.foreceToStandupFromGame
    /// </summary>
    public void ForceToExitGame(Sit sit)
    {
        Coroutine coro = null;
        if (eventMap.TryGetValue(sit, out coro))
        {
            GameInstance.Instance.StopCoroutine(coro);
        }

        GameObject[] objs = null;
        // The effect entry is null for seats other than the two named ones, so each object is
        // null-checked before it is destroyed.
        if (effectObjMap.TryGetValue(sit, out objs))
        {
            foreach (var obj in objs)
            {
                if (obj != null)
                {
                    UnityEngine.Object.DestroyImmediate(obj);
                }
            }
            effectObjMap.Remove(sit);
        }
    }

    /// <summary>
    /// Only seats named EventSitMain_03 and EventSitMain_04 trigger an eye-candy click and, 1.5 s
    /// later, a slot-machine effect. Every seat gets the arrow.
    /// </summary>
    IEnumerator PlayGameEvent(Sit sit)
    {
        GameObject effect = null;
        var levelData = GameInstance.Instance.PlayerData.LevelManager.FindById(sit.instanceId);
        if (sit.SitMain.name == "EventSitMain_03")
        {
            levelData.LvRendering.OnEyeCandyClicked(PickingHitBox.PickingObjectType.Eyecandy3, Vector3.zero);

            yield return new WaitForSeconds(1.5f);
            effect = EffectProcedure.CreateGameRoomEffectObject(levelData.LvRendering, "fx_gameslot_02/fx_gameslot_02");
            effect.transform.parent = sit.usingHero.Actor.ContainingLevel.LvRendering.transform;
            effect.transform.Rotate(new Vector3(0, 180, 0));
            effect.gameObject.transform.localPosition = new Vector3(-5.369571f, 0.0f, -9.423533f);
        }
        else if(sit.SitMain.name == "EventSitMain_04")
        {
            levelData.LvRendering.OnEyeCandyClicked(PickingHitBox.PickingObjectType.Eyecandy2, Vector3.zero);

            yield return new WaitForSeconds(1.5f);
            effect = EffectProcedure.CreateGameRoomEffectObject(levelData.LvRendering, "fx_gameslot_01/fx_gameslot_01");
            effect.transform.parent = sit.usingHero.Actor.ContainingLevel.LvRendering.transform;
            effect.transform.Rotate(new Vector3(0, 180, 0));
            effect.gameObject.transform.localPosition = new Vector3(-2.411478f, 0.0f, -17.2045f);
        }


        var arrow = EffectProcedure.CreateGameRoomEffectObject(levelData.LvRendering, "fx_gamearrow_01/fx_gamearrow_01");
        arrow.transform.parent = sit.usingHero.Actor.ContainingLevel.LvRendering.transform;
        arrow.transform.Rotate(new Vector3(0, 180, 0));
        arrow.gameObject.transform.localPosition = new Vector3(0.6977403f, 3.271228f, -17.34943f);
        // Stored before the 7 s wait, so a forced exit during the wait can still find and destroy
        // the objects.
        effectObjMap[sit] = new GameObject[] { effect, arrow };

        // For the two named seats the request goes out 8.5 s after StartGame (1.5 + 7). For other
        // seats it goes out after 7 s.
        yield return new WaitForSeconds(7.0f);

        if(effect != null)
        {
            UnityEngine.Object.DestroyImmediate(effect);
        }
        UnityEngine.Object.DestroyImmediate(arrow);
        effectObjMap.Remove(sit);

        // The gold change from the reply goes to IncreaseGold. The notification effect appears
        // only while the hero stands in the casino-room level type.
        GameInstance.Instance.Network.GameRoom.Start(new Inn.Network.API.Definitions.PacketInfo.GamerInfo()
        {
            HeroID = sit.usingHero.InstanceID,
            Personality = sit.usingHero.HeroSpec.Personality,
            GameRoomID = sit.instanceId
        }, info =>
        {
            AccountProcedure.IncreaseGold(info.UsedGold, false);

            if (sit.usingHero.Actor.ContainingLevel.Spec.Type == ClientConstants.LevelType_CasinoRoom)
            {
                sit.usingHero.Actor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.UseGold);
            }

            EndGame(sit);
        });
    }

    /// <summary>
    /// Adds each free slot with the same weight of 1. Returns null when no slot in the level is
    /// free.
    /// </summary>
    Sit AvailableRandomSit(LevelData lvData)
    {
        System.Random rand = GameInstance.Instance.RandomGenerator;
        var candidates = new GachaTable<Sit>(rand);

        List<Sit> list = GetSitList(lvData);

        list.ForEach(x =>
        {
            if(x.usingHero == null)
            {
                candidates.AddItem(x, 1);        
            }        
        });

        if (candidates.IsEmpty == true)
            return null;

        Sit choicedItem = candidates.SelectRandomItem();
        return choicedItem;
    }
}
