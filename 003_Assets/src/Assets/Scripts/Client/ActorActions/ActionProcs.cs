/// <summary>
/// Tick-driven hero action procedures built on ActionProcBase. OnStateStart runs once per use,
/// DoTickNormal runs each tick and returns Running, Success or Failure, and
/// DoTickEscapeToSafePositionInterruptHandler runs instead when an escape interrupt is pending. The
/// battle-cry, comeback and enemy-detection procedures have private constructors and one lazily
/// created shared instance, and keep per-actor data only in the TacticsContext. The buy,
/// attack-repositioning and labor procedures keep state in their own fields, so each actor needs
/// its own instance. The two labor procedures run the same eight-state loop: carry a box from a
/// door to the hero's line, drop it, walk back out through the door, and then either fetch another
/// box or hand the hero to a party coroutine.
/// </summary>
public class ActionProcBattleCry : ActionProcBase {
    private ActionProcBattleCry() {
    }
    /// <summary>
    /// Shared by every caller of Create; the class has no other fields, so one instance can serve
    /// all actors at once.
    /// </summary>
    private static ActionProcBase Instance = null;
    public static ActionProcBase Create() {
        if (Instance == null) {
            Instance = new ActionProcBattleCry();
        }
        return Instance;
    }
    /// <summary>
    /// Rotates via ImmediateRotateAndStop(180f) before starting the cry, so any movement is halted
    /// while the animation plays; DoTickNormal then polls actorState until the cry ends.
    /// </summary>
    internal override void OnStateStart(TacticsContext context) {
        context.OwnerActor.moveControl.ImmediateRotateAndStop(180f);
        context.OwnerActor.actionControl.BattleCry();
    }
    /// <summary>
    /// Stays Running while actorState reports IsBattleCrying and returns Success on the first tick
    /// it does not.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        // The debug string is built only when status logging is on, which avoids per-tick string
        // concatenation otherwise.
        if (GameInstance.IsActorStatusLogging) {
            context.DevActionProcState = "BattleCry:" + context.OwnerActor.actorState.DevGetStateString();
        }
        if (context.OwnerActor.actorState.IsBattleCrying()) {
            return TacticsActionProcessor.Return.Running;
        }
        return TacticsActionProcessor.Return.Success;
    }
    /// <summary>
    /// The escape interrupt is cleared and ignored, so an escape request never cuts the battle cry
    /// short; ticking continues exactly as in the normal path.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}
public class ActionProcBuyItem : ActionProcBase {
    /// <summary>
    /// Set when a purchase request is sent and cleared by the network callback; while true,
    /// DoTickNormal does not advance the countdown.
    /// </summary>
    private bool WaitResponse;
    /// <summary>
    /// Seconds to linger once no response is pending; it is only decremented, so the value left
    /// after one run carries into the next OnStateStart of the same instance.
    /// </summary>
    private float WaitSecond = 1f;
    public ActionProcBuyItem() {
    }
    /// <summary>
    /// The store is keyed by the hero's containing level InstanceID. Products not found as
    /// equipment in the player inventory are skipped, and the loop returns after sending the first
    /// request, so at most one item is bought per run. With no store or no matching product,
    /// WaitResponse stays false and the procedure just waits out WaitSecond.
    /// </summary>
    internal override void OnStateStart(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        long storeId = hero.ContainingLevel.InstanceID;
        if (GameInstance.Instance.PlayerData.StoreDataManager.HasStore(storeId)) {
            long[] productIds = GameInstance.Instance.PlayerData.StoreDataManager.GetOnConsignmentSaleProducts(storeId);
            ItemInventoryData inventory = GameInstance.Instance.PlayerData.InventoryData;
            for (int i = 0; i < productIds.Length; i++) {
                long itemId = productIds[i];
                ItemInstance item = inventory.FindEquipmentItem(itemId);
                if (item == null) {
                    continue;
                }
                WaitResponse = true;
                // item and itemId are declared inside the loop body, so the lambda captures the
                // values for this product. The callback removes the item, records the sale with
                // the server response and releases the wait.
                GameInstance.Instance.Network.Store.BuyEquipmentByHero(new Inn.Network.API.Definitions.PacketInfo.BuyEquipmentByHeroRequestInfo(){BuyerHeroId = hero.HeroData.InstanceID, StoreLevelId = storeId, TargetItemId = item.InstanceID}, new Inn.Client.Network.RawClients.CallbackDelegate<Inn.Network.API.Definitions.PacketInfo.SoldEquipmentToHeroInfo>((Inn.Network.API.Definitions.PacketInfo.SoldEquipmentToHeroInfo response) => {
                    GameInstance.Instance.PlayerData.InventoryData.RemoveItem(item);
                    GameInstance.Instance.PlayerData.StoreDataManager.SellConsignmentSaleProduct(storeId, itemId, response);
                    WaitResponse = false;
                } ));
                return;
            }
        }
    }
    /// <summary>
    /// Example at 60 frames per second: deltaTime is about 0.0167, so from 1 second roughly 60
    /// ticks pass after the response before Success. WaitSecond is checked before it is
    /// decremented, so Success comes one tick after it drops to zero or below.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        if (!WaitResponse) {
            if (WaitSecond <= 0f) {
                return TacticsActionProcessor.Return.Success;
            }
            WaitSecond -= UnityEngine.Time.deltaTime;
        }
        return TacticsActionProcessor.Return.Running;
    }
    /// <summary>
    /// Escape abandons the purchase with Failure, but a request already sent still has its callback
    /// registered, so the inventory and store update when the response arrives.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        context.ClearInterrupt();
        return TacticsActionProcessor.Return.Failure;
    }
}
public class ActionProcChangeAttackPos : ActionProcBase {
    /// <summary>
    /// Set in OnStateStart when the owner is dead or there is no living target; DoTickNormal then
    /// fails on its first tick.
    /// </summary>
    public bool noTargetPos;
    /// <summary>
    /// Destination picked once in OnStateStart and reused every tick; it is not recomputed if the
    /// target moves.
    /// </summary>
    public UnityEngine.Vector3 TargetPosition;
    public ActionProcChangeAttackPos() {
    }
    /// <summary>
    /// Swings the owner around the target: the horizontal offset from target to owner is rotated
    /// about the vertical axis by a random angle from Next(15, 30), with a random sign. Example:
    /// owner 4 units east of the target and angle 20 gives a point 4 units from the target, 20
    /// degrees around from east. The result goes through TowardInsideWall with the current position
    /// before being stored.
    /// </summary>
    internal override void OnStateStart(TacticsContext context) {
        HeroActor target = context.OwnerActor.ActionTargetActor;
        if (!context.OwnerActor.AmIAlive || target == null || !target.AmIAlive) {
            noTargetPos = true;
            return;
        }
        UnityEngine.Vector3 targetPos = context.OwnerActor.ActionTargetActor.Position;
        UnityEngine.Vector3 myPos = context.OwnerActor.Position;
        UnityEngine.Vector3 offset = myPos - targetPos;
        // Zeroing y keeps the rotation in the horizontal plane, so the destination sits at the
        // target's height and the radius equals the horizontal distance.
        offset.y = 0f;
        float angle = GameInstance.Instance.RandomGenerator.Next(15, 30);
        // The parity of a second random draw picks clockwise or counter-clockwise.
        if (GameInstance.Instance.RandomGenerator.Next() % 2 == 0) {
            angle *= -1f;
        }
        offset = UnityEngine.Quaternion.AngleAxis(angle, UnityEngine.Vector3.up) * offset;
        UnityEngine.Vector3 destination = offset + targetPos;
        TargetPosition = context.OwnerActor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.TowardInsideWall(myPos, destination);
    }
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        if (noTargetPos) {
            return TacticsActionProcessor.Return.Failure;
        }
        if (GameInstance.IsActorStatusLogging) {
            context.DevActionProcState = "ChangeAttackPos";
        }
        // Squared distance is compared with sqrDiagonalSize, which by its name is already squared,
        // so no square root is needed.
        float distance2 = HeroProcedure.GetDistance2Between((Actor)context.OwnerActor, TargetPosition);
        if (distance2 < context.OwnerActor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.sqrDiagonalSize) {
            if (context.OwnerActor.ActionTargetActor != null && context.OwnerActor.ActionTargetActor.AmIAlive) {
                // Faces along the line from TargetPosition to the target rather than from the
                // current position, so the heading matches the chosen standing spot even if the
                // owner stopped slightly off it.
                context.OwnerActor.transform.rotation = UnityEngine.Quaternion.LookRotation(context.OwnerActor.ActionTargetActor.Position - TargetPosition, UnityEngine.Vector3.up);
                context.OwnerActor.moveControl.Stop();
            } else {
                context.OwnerActor.moveControl.Stop();
            }
            return TacticsActionProcessor.Return.Success;
        }
        // Running is preferred over walking; each tick re-issues the direct move so a change in
        // runnable or walkable state takes effect at once.
        if (ActorStateProcedure.IsRunnable(context.OwnerActor)) {
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(TargetPosition, false);
            return TacticsActionProcessor.Return.Running;
        }
        if (ActorStateProcedure.IsWalkable(context.OwnerActor)) {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(TargetPosition, false);
            return TacticsActionProcessor.Return.Running;
        }
        // When the owner can neither run nor walk, the procedure reports Success without having
        // reached TargetPosition.
        return TacticsActionProcessor.Return.Success;
    }
    /// <summary>
    /// Escape stops movement before failing so the owner does not keep heading toward the old
    /// attack position.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        context.ClearInterrupt();
        context.OwnerActor.moveControl.Stop();
        return TacticsActionProcessor.Return.Failure;
    }
}
public class ActionProcComeback_NoWait : ActionProcBase {
    private ActionProcComeback_NoWait() {
    }
    private static ActionProcBase Instance = null;
    public static ActionProcBase Create() {
        if (Instance == null) {
            Instance = new ActionProcComeback_NoWait();
        }
        return Instance;
    }
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        Inn.Network.API.Definitions.Types.ActorFoeType foeType = hero.HeroData.FoeType;
        // FoeType 0 selects the player-side formation markers; any other value selects the enemy
        // markers. FormationIndex must be a valid index into the chosen list.
        System.Collections.Generic.List<UnityEngine.GameObject> positions = foeType == (Inn.Network.API.Definitions.Types.ActorFoeType)0 ? hero.ContainingLevel.LvRendering.BoxConnector.PcPositions : hero.ContainingLevel.LvRendering.BoxConnector.EnemyPositions;
        UnityEngine.Vector3 homePos = positions[hero.FormationIndex].transform.position;
        UnityEngine.Vector3 myPos = context.OwnerActor.Position;
        float distance2 = 0f;
        // Distance is measured on the x/z plane only, so height differences between the marker and
        // the hero do not prevent arrival.
        distance2 = new UnityEngine.Vector2(homePos.x - myPos.x, homePos.z - myPos.z).sqrMagnitude;
        // The threshold is squared, about 0.55 units of real distance. Example: dx 0.4 and dz 0.3
        // give 0.16 + 0.09 = 0.25, below 0.3, so the hero stops and the procedure succeeds.
        if (distance2 < 0.3f) {
            hero.moveControl.Stop();
            return TacticsActionProcessor.Return.Success;
        }
        // The run order is re-issued on every tick until arrival, and the procedure never waits at
        // home, which matches the NoWait in its name.
        hero.moveControl.SetRunDirectTargetPosition(homePos);
        return TacticsActionProcessor.Return.Running;
    }
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        context.ClearInterrupt();
        context.OwnerActor.moveControl.Stop();
        return TacticsActionProcessor.Return.Failure;
    }
}
public class ActionProcDetectEnemy : ActionProcBase {
    private ActionProcDetectEnemy() {
    }
    private static ActionProcBase Instance = null;
    public static ActionProcBase Create() {
        if (Instance == null) {
            Instance = new ActionProcDetectEnemy();
        }
        return Instance;
    }
    /// <summary>
    /// Inverted result: the procedure keeps Running while the level has no live enemy for the owner
    /// and returns Failure as soon as one appears, so the Failure marks a detection. No escape
    /// handler is overridden here, so ActionProcBase decides that case.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        LevelData level = context.OwnerActor.ContainingLevel;
        if (level.IsThereLiveEnemyFor(context.OwnerActor)) {
            return TacticsActionProcessor.Return.Failure;
        }
        return TacticsActionProcessor.Return.Running;
    }
}
public class ActionProcDoAlchemyRoomLabor : ActionProcBase {
    /// <summary>
    /// Passed back into each SetWalkTargetPosition or SetWorkTargetPosition call and replaced by
    /// the return value, so the same ticket follows the path requests across ticks and states.
    /// </summary>
    private PathFinderTicket pathFinderTicket;
    private UnityEngine.GameObject targetDoor;
    private LevelFeatureDoor doorFeature;
    private string workAniName;
    /// <summary>
    /// Countdown used only by DoDropingBox; zero means the drop has not started yet.
    /// </summary>
    private int waitTickCount;
    /// <summary>
    /// Index shared by EventInits, EventMains and DoorManagers on doorFeature, so all three must
    /// hold an entry for the hero's WorkingDoorIndex.
    /// </summary>
    private int doorIndex = -1;
    /// <summary>
    /// Cycle order: HoldBox, MovingBackToDoorInit, MovingBackToLine, DropBox, SearchDoorToOut,
    /// MovingToDoorInit, MovingToDoorMain, then HoldBox again or TerminateWork. Starting at HoldBox
    /// means the first action is picking up a box.
    /// </summary>
    private ActionProcDoAlchemyRoomLabor.State CurrentState = ActionProcDoAlchemyRoomLabor.State.HoldBox;
    public ActionProcDoAlchemyRoomLabor() {
    }
    /// <summary>
    /// Resets the cycle to HoldBox and targets the door's EventInits point, so a reused instance
    /// restarts from picking up a box.
    /// </summary>
    internal override void OnStateStart(TacticsContext context) {
        context.OwnerActor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.LaborAlchemy);
        doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>((Inn.Network.API.Definitions.Types.LevelFeatureType)0);
        workAniName = ClientConstants.CharacterAnimationNames[49];
        doorIndex = context.OwnerActor.HeroData.WorkingDungeonPartyInfo.WorkingDoorIndex;
        targetDoor = doorFeature.EventInits[doorIndex];
        CurrentState = ActionProcDoAlchemyRoomLabor.State.HoldBox;
    }
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        // Once the hero stops working, the states between reaching the door main point and getting
        // back to the door init point keep running, so a hero carrying a box through the door
        // finishes that walk. Any other state stands the hero up, removes the carried prop and
        // ends with Success.
        if (!hero.HeroData.WorkingDungeonPartyInfo.IsWorking) {
            switch (CurrentState) {
            case ActionProcDoAlchemyRoomLabor.State.MovingToDoorMain:
            case ActionProcDoAlchemyRoomLabor.State.HoldBox:
            case ActionProcDoAlchemyRoomLabor.State.MovingBackToDoorInit:
                break;
            default:
                hero.ChangeState(HeroActorStateType.Stand);
                hero.DestroyHoldingProp();
                return TacticsActionProcessor.Return.Success;
            }
        }
        // SearchDoorToOut and the two walking-back states return their own result, which can be
        // Failure; the other states always fall through to Running.
        switch (CurrentState) {
        case ActionProcDoAlchemyRoomLabor.State.SearchDoorToOut:
            return DoSearchingDoor(context);
        case ActionProcDoAlchemyRoomLabor.State.MovingToDoorInit:
            DoMovingToDoorInit(context);
            break;
        case ActionProcDoAlchemyRoomLabor.State.MovingToDoorMain:
            DoMovingToDoorMain(context);
            break;
        case ActionProcDoAlchemyRoomLabor.State.HoldBox:
            DoHoldingBox(context);
            break;
        case ActionProcDoAlchemyRoomLabor.State.MovingBackToDoorInit:
            return DoMovingBackToDoorInit(context);
        case ActionProcDoAlchemyRoomLabor.State.MovingBackToLine:
            return DoMovingBackToLine(context);
        case ActionProcDoAlchemyRoomLabor.State.DropBox:
            DoDropingBox(context);
            break;
        case ActionProcDoAlchemyRoomLabor.State.TerminateWork:
            DoTerminateWork(context);
            // Resetting to HoldBox before Success means the next run of this instance starts from
            // picking up a box even if OnStateStart is skipped.
            CurrentState = ActionProcDoAlchemyRoomLabor.State.HoldBox;
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }
    private void DoTerminateWork(TacticsContext context) {
        // The hand-off runs as a coroutine on ActorController, so it continues after this
        // procedure has already returned Success.
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.AccountData.AlchemyParty.ChangeHero(context.OwnerActor));
    }
    /// <summary>
    /// Starts the pathfinding walk toward the EventInits door point and moves on at once; arrival
    /// is checked by DoMovingToDoorInit on later ticks.
    /// </summary>
    private TacticsActionProcessor.Return DoSearchingDoor(TacticsContext context) {
        if (doorFeature == null) {
            gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoAlchemyRoomLabor] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(doorPos, pathFinderTicket);
        CurrentState = ActionProcDoAlchemyRoomLabor.State.MovingToDoorInit;
        return TacticsActionProcessor.Return.Running;
    }
    private void DoMovingToDoorInit(TacticsContext context) {
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        // Arrival uses Vector3 equality, which in Unity is approximate within a very small
        // tolerance, so the mover must actually land on the door point.
        if (context.OwnerActor.Position == doorPos) {
            // On arrival the hero turns to the door's yaw, switches to the EventMains point and
            // walks there in a straight line while the door is asked to open.
            context.OwnerActor.moveControl.ImmediateRotate(targetDoor.transform.eulerAngles.y);
            targetDoor = doorFeature.EventMains[doorIndex];
            doorPos = targetDoor.transform.position;
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(doorPos, true);
            doorFeature.DoorManagers[doorIndex].RequestOpenDoor(context.OwnerActor);
            CurrentState = ActionProcDoAlchemyRoomLabor.State.MovingToDoorMain;
        } else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != doorPos) {
            pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(doorPos, pathFinderTicket);
        }
    }
    private void DoMovingToDoorMain(TacticsContext context) {
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        if (context.OwnerActor.Position == doorPos) {
            // A hero still moving faster than speed 1 at the door main point always goes back for
            // another box; only a slow or stopped hero gets the coin flip to terminate.
            if (context.OwnerActor.CurrentActorSpeed > 1f) {
                CurrentState = ActionProcDoAlchemyRoomLabor.State.HoldBox;
                return;
            }
            // NextDouble() <= 0.5 gives close to an even chance of ending work versus fetching
            // another box.
            if (GameInstance.Instance.RandomGenerator.NextDouble() <= 0.5) {
                CurrentState = ActionProcDoAlchemyRoomLabor.State.TerminateWork;
            } else {
                CurrentState = ActionProcDoAlchemyRoomLabor.State.HoldBox;
            }
        } else if (context.OwnerActor.moveControl.GetFinalDestinationPosition() != doorPos) {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(doorPos, true);
        }
    }
    /// <summary>
    /// Creates the box prop and walks directly back to the EventInits point in one tick, so HoldBox
    /// never lasts more than one tick.
    /// </summary>
    private void DoHoldingBox(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        hero.CreateAlchemyRoomBoxProp();
        targetDoor = doorFeature.EventInits[doorIndex];
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        hero.moveControl.SetWorkDirectTargetPosition(doorPos, false);
        CurrentState = ActionProcDoAlchemyRoomLabor.State.MovingBackToDoorInit;
    }
    private TacticsActionProcessor.Return DoMovingBackToDoorInit(TacticsContext context) {
        UnityEngine.Vector3 destination = targetDoor.transform.position;
        // At the door init point on the way back, the hero paths to its line and the door is asked
        // to close behind it.
        if (context.OwnerActor.Position == destination) {
            UnityEngine.GameObject line = context.OwnerActor.Line;
            if (line == null) {
                gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoAlchemyRoomLabor] Failed to find line.");
                return TacticsActionProcessor.Return.Failure;
            }
            destination = line.transform.position;
            pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(destination, pathFinderTicket);
            doorFeature.DoorManagers[doorIndex].RequestCloseDoor(context.OwnerActor);
            CurrentState = ActionProcDoAlchemyRoomLabor.State.MovingBackToLine;
        } else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != destination) {
            pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(destination, pathFinderTicket);
        }
        return TacticsActionProcessor.Return.Running;
    }
    /// <summary>
    /// Unlike the door steps, the move is re-requested only while a ticket is held; with no ticket
    /// the hero is left to finish its current movement.
    /// </summary>
    private TacticsActionProcessor.Return DoMovingBackToLine(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        UnityEngine.GameObject line = hero.Line;
        if (line == null) {
            gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoAlchemyRoomLabor] Failed to find line.");
            return TacticsActionProcessor.Return.Failure;
        }
        UnityEngine.Transform lineTransform = line.transform;
        UnityEngine.Vector3 linePos = lineTransform.position;
        if (hero.Position == linePos) {
            hero.moveControl.ImmediateRotate(lineTransform.eulerAngles.y);
            CurrentState = ActionProcDoAlchemyRoomLabor.State.DropBox;
        } else if (pathFinderTicket != null) {
            pathFinderTicket = hero.moveControl.SetWorkTargetPosition(linePos, pathFinderTicket);
        }
        return TacticsActionProcessor.Return.Running;
    }
    /// <summary>
    /// The first call removes the box and loads 30; each later call decrements, and the call that
    /// reaches zero moves to SearchDoorToOut. Counting the loading call, the drop takes 31 ticks
    /// and leaves waitTickCount at zero for the next cycle.
    /// </summary>
    private void DoDropingBox(TacticsContext context) {
        if (waitTickCount == 0) {
            context.OwnerActor.DestroyHoldingProp();
            waitTickCount = 30;
            return;
        }
        if (--waitTickCount == 0) {
            CurrentState = ActionProcDoAlchemyRoomLabor.State.SearchDoorToOut;
        }
    }
    /// <summary>
    /// Escape is refused while the hero is between the door main point and the return to the door
    /// init point, where the normal tick continues. States near the line drop the carried prop
    /// first, and every other path clears the interrupt and fails.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        switch (CurrentState) {
        case ActionProcDoAlchemyRoomLabor.State.SearchDoorToOut:
        case ActionProcDoAlchemyRoomLabor.State.MovingToDoorInit:
            break;
        case ActionProcDoAlchemyRoomLabor.State.MovingToDoorMain:
        case ActionProcDoAlchemyRoomLabor.State.HoldBox:
        case ActionProcDoAlchemyRoomLabor.State.MovingBackToDoorInit:
            return DoTickNormal(context);
        case ActionProcDoAlchemyRoomLabor.State.MovingBackToLine:
        case ActionProcDoAlchemyRoomLabor.State.DropBox:
            context.OwnerActor.DestroyHoldingProp();
            break;
        }
        context.ClearInterrupt();
        return TacticsActionProcessor.Return.Failure;
    }
    /// <summary>
    /// The numeric values are not used by the shown code; states are compared only by name.
    /// </summary>
    private enum State : int {
        SearchDoorToOut = 0,
        MovingToDoorInit = 1,
        MovingToDoorMain = 2,
        HoldBox = 3,
        MovingBackToDoorInit = 4,
        MovingBackToLine = 5,
        DropBox = 6,
        TerminateWork = 7,
    }
}
/// <summary>
/// Same labor loop as the alchemy procedure, differing only in the notification effect, the box
/// prop created and the party that receives the hero when work ends.
/// </summary>
public class ActionProcDoBlacksmithLabor : ActionProcBase {
    private PathFinderTicket pathFinderTicket;
    private UnityEngine.GameObject targetDoor;
    private LevelFeatureDoor doorFeature;
    private string workAniName;
    private int waitTickCount;
    private int doorIndex = -1;
    private ActionProcDoBlacksmithLabor.State CurrentState = ActionProcDoBlacksmithLabor.State.HoldBox;
    public ActionProcDoBlacksmithLabor() {
    }
    /// <summary>
    /// Resets the cycle to HoldBox and looks up the door feature with feature type 0 and the door
    /// points for the hero's WorkingDoorIndex.
    /// </summary>
    internal override void OnStateStart(TacticsContext context) {
        context.OwnerActor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.LaborBlacksmith);
        doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>((Inn.Network.API.Definitions.Types.LevelFeatureType)0);
        workAniName = ClientConstants.CharacterAnimationNames[49];
        doorIndex = context.OwnerActor.HeroData.WorkingDungeonPartyInfo.WorkingDoorIndex;
        targetDoor = doorFeature.EventInits[doorIndex];
        CurrentState = ActionProcDoBlacksmithLabor.State.HoldBox;
    }
    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        // As in the alchemy loop, a hero who stops working mid-transit through the door finishes
        // that walk before standing down.
        if (!hero.HeroData.WorkingDungeonPartyInfo.IsWorking) {
            switch (CurrentState) {
            case ActionProcDoBlacksmithLabor.State.MovingToDoorMain:
            case ActionProcDoBlacksmithLabor.State.HoldBox:
            case ActionProcDoBlacksmithLabor.State.MovingBackToDoorInit:
                break;
            default:
                hero.ChangeState(HeroActorStateType.Stand);
                hero.DestroyHoldingProp();
                return TacticsActionProcessor.Return.Success;
            }
        }
        switch (CurrentState) {
        case ActionProcDoBlacksmithLabor.State.SearchDoorToOut:
            return DoSearchingDoor(context);
        case ActionProcDoBlacksmithLabor.State.MovingToDoorInit:
            DoMovingToDoorInit(context);
            break;
        case ActionProcDoBlacksmithLabor.State.MovingToDoorMain:
            DoMovingToDoorMain(context);
            break;
        case ActionProcDoBlacksmithLabor.State.HoldBox:
            DoHoldingBox(context);
            break;
        case ActionProcDoBlacksmithLabor.State.MovingBackToDoorInit:
            return DoMovingBackToDoorInit(context);
        case ActionProcDoBlacksmithLabor.State.MovingBackToLine:
            return DoMovingBackToLine(context);
        case ActionProcDoBlacksmithLabor.State.DropBox:
            DoDropingBox(context);
            break;
        case ActionProcDoBlacksmithLabor.State.TerminateWork:
            DoTerminateWork(context);
            // Reset to HoldBox before reporting Success so the next run of this instance restarts
            // the cycle.
            CurrentState = ActionProcDoBlacksmithLabor.State.HoldBox;
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }
    private void DoTerminateWork(TacticsContext context) {
        // Hands the hero to ItemModifyParty rather than AlchemyParty; the coroutine runs on
        // ActorController beyond this procedure's lifetime.
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.AccountData.ItemModifyParty.ChangeHero(context.OwnerActor));
    }
    private TacticsActionProcessor.Return DoSearchingDoor(TacticsContext context) {
        if (doorFeature == null) {
            gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoBlacksmithLabor] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(doorPos, pathFinderTicket);
        CurrentState = ActionProcDoBlacksmithLabor.State.MovingToDoorInit;
        return TacticsActionProcessor.Return.Running;
    }
    private void DoMovingToDoorInit(TacticsContext context) {
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        if (context.OwnerActor.Position == doorPos) {
            context.OwnerActor.moveControl.ImmediateRotate(targetDoor.transform.eulerAngles.y);
            targetDoor = doorFeature.EventMains[doorIndex];
            doorPos = targetDoor.transform.position;
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(doorPos, true);
            doorFeature.DoorManagers[doorIndex].RequestOpenDoor(context.OwnerActor);
            CurrentState = ActionProcDoBlacksmithLabor.State.MovingToDoorMain;
        } else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != doorPos) {
            pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(doorPos, pathFinderTicket);
        }
    }
    private void DoMovingToDoorMain(TacticsContext context) {
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        if (context.OwnerActor.Position == doorPos) {
            // Speed above 1 at the door main point always loops back to HoldBox; otherwise
            // NextDouble() <= 0.5 decides termination.
            if (context.OwnerActor.CurrentActorSpeed > 1f) {
                CurrentState = ActionProcDoBlacksmithLabor.State.HoldBox;
                return;
            }
            if (GameInstance.Instance.RandomGenerator.NextDouble() <= 0.5) {
                CurrentState = ActionProcDoBlacksmithLabor.State.TerminateWork;
            } else {
                CurrentState = ActionProcDoBlacksmithLabor.State.HoldBox;
            }
        } else if (context.OwnerActor.moveControl.GetFinalDestinationPosition() != doorPos) {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(doorPos, true);
        }
    }
    private void DoHoldingBox(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        // The blacksmith box prop is created here and removed in DoDropingBox or when work ends.
        hero.CreateBlacksmithBoxProp();
        targetDoor = doorFeature.EventInits[doorIndex];
        UnityEngine.Vector3 doorPos = targetDoor.transform.position;
        hero.moveControl.SetWorkDirectTargetPosition(doorPos, false);
        CurrentState = ActionProcDoBlacksmithLabor.State.MovingBackToDoorInit;
    }
    private TacticsActionProcessor.Return DoMovingBackToDoorInit(TacticsContext context) {
        UnityEngine.Vector3 destination = targetDoor.transform.position;
        if (context.OwnerActor.Position == destination) {
            UnityEngine.GameObject line = context.OwnerActor.Line;
            if (line == null) {
                gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoBlacksmithLabor] Failed to find line.");
                return TacticsActionProcessor.Return.Failure;
            }
            destination = line.transform.position;
            pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(destination, pathFinderTicket);
            // The door close request is made as the hero starts pathing to its line from the door
            // init point.
            doorFeature.DoorManagers[doorIndex].RequestCloseDoor(context.OwnerActor);
            CurrentState = ActionProcDoBlacksmithLabor.State.MovingBackToLine;
        } else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != destination) {
            pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(destination, pathFinderTicket);
        }
        return TacticsActionProcessor.Return.Running;
    }
    private TacticsActionProcessor.Return DoMovingBackToLine(TacticsContext context) {
        HeroActor hero = context.OwnerActor;
        UnityEngine.GameObject line = hero.Line;
        if (line == null) {
            gartaVel.Engine.Log.LoggerLT.Log("[ActionProcDoBlacksmithLabor] Failed to find line.");
            return TacticsActionProcessor.Return.Failure;
        }
        UnityEngine.Transform lineTransform = line.transform;
        UnityEngine.Vector3 linePos = lineTransform.position;
        if (hero.Position == linePos) {
            hero.moveControl.ImmediateRotate(lineTransform.eulerAngles.y);
            CurrentState = ActionProcDoBlacksmithLabor.State.DropBox;
        } else if (pathFinderTicket != null) {
            pathFinderTicket = hero.moveControl.SetWorkTargetPosition(linePos, pathFinderTicket);
        }
        return TacticsActionProcessor.Return.Running;
    }
    /// <summary>
    /// 31 ticks from box removal to SearchDoorToOut: one tick loads 30, then 30 decrements.
    /// </summary>
    private void DoDropingBox(TacticsContext context) {
        if (waitTickCount == 0) {
            context.OwnerActor.DestroyHoldingProp();
            waitTickCount = 30;
            return;
        }
        if (--waitTickCount == 0) {
            CurrentState = ActionProcDoBlacksmithLabor.State.SearchDoorToOut;
        }
    }
    /// <summary>
    /// Same escape rules as the alchemy loop: transit through the door continues normally, states
    /// near the line drop the prop, and the rest fail after clearing the interrupt.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context) {
        switch (CurrentState) {
        case ActionProcDoBlacksmithLabor.State.SearchDoorToOut:
        case ActionProcDoBlacksmithLabor.State.MovingToDoorInit:
            break;
        case ActionProcDoBlacksmithLabor.State.MovingToDoorMain:
        case ActionProcDoBlacksmithLabor.State.HoldBox:
        case ActionProcDoBlacksmithLabor.State.MovingBackToDoorInit:
            return DoTickNormal(context);
        case ActionProcDoBlacksmithLabor.State.MovingBackToLine:
        case ActionProcDoBlacksmithLabor.State.DropBox:
            context.OwnerActor.DestroyHoldingProp();
            break;
        }
        context.ClearInterrupt();
        return TacticsActionProcessor.Return.Failure;
    }
    private enum State : int {
        SearchDoorToOut = 0,
        MovingToDoorInit = 1,
        MovingToDoorMain = 2,
        HoldBox = 3,
        MovingBackToDoorInit = 4,
        MovingBackToLine = 5,
        DropBox = 6,
        TerminateWork = 7,
    }
}
