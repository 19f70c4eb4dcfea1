/*
 * Moves and turns a hero actor every frame from a coroutine, based on the actor's current state.
 * Pathfinding or direct calls set targetPosition. Rotate turns the transform toward it, and Walk,
 * Run, Fly, Sit and StandUpFromChair step the actor toward it, snapping onto the target once it is
 * passed or nearly reached. Movement steps go through SetPosition, so lastPosition holds the
 * previous step for that overshoot test. Pushes gather in influenceVector; they bend the next step
 * or nudge a hero that isn't moving, and LateUpdate clears them. The public Set*TargetPosition
 * methods pair a target with a state change, and the ActorMove_* methods switch the fly, sit and
 * stand-up movement flags.
 */
using UnityEngine;
using System.Collections;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Log;

public class HeroActorMoveControl : ActorMoveControl {

	public HeroActor actor;   //reverence
    public float flyDistancePerSec;
    private float standUpFromChairDistancePerSec;

    /// <summary>
    /// True only while walking or running; turning, flying, fusion moves and sit moves don't count.
    /// </summary>
    public bool isMoving {
        get {
            if (actor.actorState.IsWalking() || actor.actorState.IsRunning())
                return true;

            return false;
        }
    }

    /// <summary>
    /// Counts the consecutive frames in which Rotate found the hero not yet aligned; it raises turn
    /// speed quadratically and drops back to 0 once the hero is within 0.1 degrees.
    /// </summary>
    private int rotateCount;
    /// <summary>
    /// Sum of this frame's pushes from AddInfluenceVector, consumed and zeroed by Move or
    /// GetInfluence, whichever uses it first, and zeroed again in LateUpdate.
    /// </summary>
    Vector3 influenceVector = Vector3.zero;

    /// <summary>
    /// Fixed speed of the backward sit movement, and also the default stand-up speed.
    /// </summary>
    private static float sitDistancePerSec = 2.5f;

    /// <summary>
    /// Resumes once per frame after all Update calls, and the step order matters: Rotate faces the
    /// target before Walk and Run move along transform.forward, Move consumes the influence before
    /// GetInfluence sees it, and CheckStandStatus runs last on the final state. Nothing runs while
    /// paused or before the actor and its state exist.
    /// </summary>
    IEnumerator Updater() {
        while (true) {
			if (actor != null && actor.actorState != null && actor.Status.IsPaused == false) {
                //http://docs.unity3d.com/ScriptReference/Time-deltaTime.html
                float deltaTime = Time.deltaTime;

                FusionMove(deltaTime);
                Rotate(deltaTime);
                Walk(deltaTime);				
                Run(deltaTime);
                Fly(deltaTime);
                Sit(deltaTime);

                GetInfluence(deltaTime);

                StandUpFromChair(deltaTime);

                CheckStandStatus();
            }

            yield return null;
        }
    }

    /// <summary>
    /// LateUpdate runs after the coroutine in the same frame, so pushes added during Update are
    /// used once and never carry into the next frame.
    /// </summary>
    void LateUpdate() {
        influenceVector = new Vector3(0, 0, 0);
    }

    public void AddInfluenceVector(Vector3 infv) {
        influenceVector += infv;
    }

    // Use this for initialization
    void Start() {
        StartCoroutine(Updater());
    }

    /// <summary>
    /// With a prop matrix, FindPath fills pathStack with waypoints. A non-null ticket stops the
    /// hero and goes back to the caller, and a null one pops the first waypoint as targetPosition.
    /// Without a matrix the position becomes a direct target. The wrappers below change state only
    /// when null comes back.
    /// </summary>
    protected override PathFinderTicket SetTargetPosition(Vector3 pos, PathFinderTicket ticket) {
        pathStack.Clear();
        if (null != actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix) {
            ticket = actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.FindPath(pathStack, actor.Position, pos, ticket);
            if (ticket != null) {
                Stop();
                return ticket;
            } else {
                try {
                    // Pop throws on an empty stack; the exception is only logged, and the previous
                    // target stays.
                    targetPosition = pathStack.Pop();
                } catch (System.Exception) {
                    LoggerLT.Error("Still Zero Stack size;;");
                }
            }
        } else {
            SetDirectTargetPosition(pos);
        }

        return null;
    }

    protected override void SetRunTargetPositionCommon() {
        actor.ChangeState(HeroActorStateType.Run);
        actor.HeroData.StatAttackCountAtPos = 0;
    }

    bool IsReachedToTargetPosition() {
        // Unity's Vector3 equality treats points within about 1e-5 as equal, and the movement
        // steps snap exactly onto targetPosition, so this becomes true on arrival.
        if (targetPosition == actor.Position)
            return true;

        return false;
    }

    /// <summary>
    /// Re-applies the stand for a hero that is already standing. StartStand changes nothing when
    /// its own stand type matches. The two only disagree when there are no active tactics: this
    /// check assumes Peace, but StartStand goes by the level, so an inn-standing hero in a non-inn
    /// level is switched to BStand.
    /// </summary>
    void CheckStandStatus() {
        ActorStandType standType = actor.Tactics.ActiveTactics != null
            ? actor.Tactics.ActiveTactics.StandType
            : ActorStandType.Peace;

        if (standType == ActorStandType.Peace && actor.actorState.IsInnStanding()) {
            StartStand();
        } else if (standType == ActorStandType.Battle && actor.actorState.IsBattleStanding()) {
            StartStand();
        }
    }

    /// <summary>
    /// Turns only while walking, running or turning. A turn ends in Stop once within 0.1 degrees,
    /// while walking and running keep their state.
    /// </summary>
    void Rotate(float deltaTime) {
        if (actor.actorState.IsWalking() == false
            && actor.actorState.IsRunning() == false
            && actor.actorState.IsTurnning() == false
        )
            return;

        Vector3 targetRotatedPosition = targetPosition;
        // Height is flattened so the angle is purely horizontal.
        targetRotatedPosition.y = actor.Position.y;

        Vector3 localScale = actor.transform.localScale;

        // A fully negative scale mirrors the hero, so the target is reflected through the actor's
        // position (2*position - target), and RotateDelta turns around -up to match.
        if (0 > localScale.x && 0 > localScale.y && 0 > localScale.z) {
            targetRotatedPosition += (actor.Position - targetRotatedPosition) * 2.0f;
        }

        float targetAngle = CalculateTargetAngle(targetRotatedPosition, actor.Position);
        float currentAngle = transform.rotation.eulerAngles.y;
        if (Mathf.Abs(targetAngle - currentAngle) < 0.1f) {
            if (actor.actorState.IsTurnning()) {
                Stop();
            }

            rotateCount = 0;

            return;
        } else {
            ++rotateCount;
        }

        float requiredDeltaAngle;

        float diffAngle = targetAngle - currentAngle;
        float circleAngle = 360.0f;
        // Takes the shortest way round: a target of 350 and a current angle of 10 give 340, which
        // becomes -20, a 20 degree turn the other way.
        if (Mathf.Abs(diffAngle) > circleAngle / 2.0f) {
            if (diffAngle > 0) {
                diffAngle -= circleAngle;
            } else {
                diffAngle += circleAngle;
            }
        }


        // Turn speed grows with the square of rotateCount. With RotateSpeed 180, after 10
        // unaligned frames it is 180 + 18*100 = 1980 degrees per second, times CurrentActorSpeed,
        // so a turn that keeps missing speeds up.
        float rotateSpeed = (actor.HeroActorSpec.RotateSpeed + (actor.HeroActorSpec.RotateSpeed / 10.0f) * (rotateCount * rotateCount)) * actor.CurrentActorSpeed;
        float changeAngle = rotateSpeed * deltaTime;
        // The step is clamped so it never overshoots, and its sign follows the shortest direction.
        if (Mathf.Abs(diffAngle) < changeAngle) {
            requiredDeltaAngle = diffAngle;
        } else {
            requiredDeltaAngle = changeAngle;

            if (diffAngle < 0) {
                requiredDeltaAngle *= -1.0f;
            }
        }

        RotateDelta(requiredDeltaAngle);
    }

    void RotateDelta(float delta) {
        Vector3 localScale = actor.transform.localScale;

        if (0 > localScale.x && 0 > localScale.y && 0 > localScale.z) {
            transform.Rotate(-Vector3.up, delta);
        } else {
            transform.Rotate(Vector3.up, delta);
        }
    }

    public void ImmediateRotateAndStop(Vector3 rotateTargetPosition) {
        ImmediateRotate(rotateTargetPosition);
        Stop();
    }

    /// <summary>
    /// Snaps to the target's heading in one call with the same shortest-way wrap, without mirror
    /// handling and without a state change.
    /// </summary>
    public void ImmediateRotate(Vector3 rotateTargetPosition) {
        float targetAngle = CalculateTargetAngle(rotateTargetPosition, actor.Position);
        float currentAngle = transform.rotation.eulerAngles.y;
        if (targetAngle != currentAngle) {
            float diffAngle = targetAngle - currentAngle;
            float circleAngle = 360.0f;
            if (Mathf.Abs(diffAngle) > circleAngle / 2.0f) {
                if (diffAngle > 0) {
                    diffAngle -= circleAngle;
                } else {
                    diffAngle += circleAngle;
                }
            }

            transform.Rotate(Vector3.up, diffAngle);
        }
    }


    public void ImmediateRotateAndStop(float targetRotationY) {
        ImmediateRotate(targetRotationY);
        Stop();
    }

    /// <summary>
    /// Sets the yaw in degrees directly and keeps pitch and roll.
    /// </summary>
    public void ImmediateRotate(float targetRotationY) {
        Vector3 euler = new Vector3(transform.rotation.eulerAngles.x, targetRotationY, transform.rotation.eulerAngles.z);
        transform.eulerAngles = euler;
    }

    /// <summary>
    /// Clears movement by targeting the current position and resetting lastPosition, then picks the
    /// peace or battle stand.
    /// </summary>
    public override void Stop() {
        SetDirectTargetPosition(actor.Position);
        lastPosition = actor.Position;
        StartStand();
    }

    void Walk(float deltaTime) {
        if (actor.actorState.IsWalking() == false)
            return;

        float distancePerSec = actor.HeroActorSpec.WalkSpeed * actor.CurrentActorSpeed;

        Move(deltaTime, distancePerSec, 1);

        // Stops only when the target is reached and IsPathEnded reports the path done.
        if (IsReachedToTargetPosition() == true && IsPathEnded()) {
            Stop();
        }
    }

    /// <summary>
    /// Slides along a world X axis, not along the hero's facing, at
    /// FusionMoveSpeed*CurrentActorSpeed per second, with no target or wall check.
    /// </summary>
    void FusionMove(float deltaTime) {
        if (actor.actorState.IsFusioning() == false)
            return;

        Vector3 fusionDir = Vector3.zero;
        if (actor.actorState.IsFusioningL()) {
            fusionDir = Vector3.right; // <- left
		} else if (actor.actorState.IsFusioningR()) {
            fusionDir = Vector3.left; // -> right
        }

        var distance = actor.HeroActorSpec.FusionMoveSpeed * actor.CurrentActorSpeed * deltaTime;
        Vector3 rltPos = fusionDir * distance;
        Vector3 newPos = actor.Position + rltPos;

        SetPosition(newPos);
    }

    void Run(float deltaTime) {
        if (actor.actorState.IsRunning() == false)
            return;

        float distancePerSec = actor.HeroActorSpec.RunSpeed * actor.CurrentActorSpeed;

        Move(deltaTime, distancePerSec, 1);

        if (IsReachedToTargetPosition() == true && IsPathEnded()) {
            Stop();
        }
    }

    /// <summary>
    /// Knockback movement: dir -1 moves along -forward toward the wall point set in
    /// ActorMove_DownStart. Reaching it clears isFlyActivated without changing state here.
    /// </summary>
    void Fly(float deltaTime) {
        if (isFlyActivated == false)
            return;

        if (actor.actorState.IsFlyingBack() == false)
            return;

        Move(deltaTime, flyDistancePerSec, -1);

        if (IsReachedToTargetPosition() == true && IsPathEnded() == true) {
            isFlyActivated = false;
        }
    }

    /// <summary>
    /// dir 1 moves forward and -1 backward. On flat moves the direction is transform.forward, so it
    /// depends on Rotate having turned the hero; with isHeightDifferent set, the hero heads
    /// straight at the target in 3D.
    /// </summary>
    public void Move(float deltaTime, float distancePerSec, int dir) {
		if (IsReachedToTargetPosition() == true) {
			return;
		}

        Vector3 direction = Vector3.zero;
        if(isHeightDifferent == true) {
            direction = (targetPosition - actor.Position).normalized * dir;
        }
        else {
            direction = transform.forward * dir;
        }

        Vector3 relativePosition = Vector3.zero;
        Vector3 diff = targetPosition - actor.Position;
        float distance = distancePerSec * deltaTime;
        // Within one step of the target, the hero moves exactly onto it: at 4 units/s and 0.02 s
        // the step is 0.08, so a remaining 0.05 is taken whole.
        if (diff.magnitude < distance) {
            relativePosition = diff;
        } else {
            relativePosition = direction * distance;
        }

        Vector3 newPosition = actor.Position + relativePosition;

        if (influenceVector.sqrMagnitude > 0) {
            // The push bends the step: it is added, scaled by the step length, then the sum is
            // renormalized to the same distance and kept only if the prop matrix reports a valid
            // position. Zeroing it here stops GetInfluence from applying it again this frame.
            Vector3 influencedPosition = relativePosition + influenceVector * relativePosition.magnitude;
            influencedPosition.Normalize();
            influencedPosition *= distance;

            influenceVector = new Vector3(0, 0, 0);

            Vector3 pos = actor.Position + influencedPosition;
            if (actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.IsValidPosition(pos)) {
                newPosition = pos;
            }
        }

        // Snapping when the step crossed or nearly reached the target makes
        // IsReachedToTargetPosition true on the next check.
        if (true == IsPassedByOrNearlyReachedToTarget(lastPosition, newPosition, targetPosition)) {
            newPosition = targetPosition;
        }

        SetPosition(newPosition);
    }

    /// <summary>
    /// Pushes a hero whose Move did not consume the influence this frame. The push is one frame of
    /// walk speed in the push direction and is applied only at a valid position.
    /// </summary>
    void GetInfluence(float deltaTime) {
        if (influenceVector.sqrMagnitude > 0) {
            Vector3 targetPosition = actor.Position;

            float walkSpeed = actor.HeroActorSpec.WalkSpeed * deltaTime;
            Vector3 relativePosition = influenceVector;
            relativePosition.Normalize();
            relativePosition *= walkSpeed;

            influenceVector = new Vector3(0, 0, 0);
            Vector3 pos = actor.Position + relativePosition;
            if (actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.IsValidPosition(pos)) {
                targetPosition = pos;
            }

            SetPosition(targetPosition);
        }
    }

    /// <summary>
    /// Movement steps end here so that lastPosition matches the actor for the next overshoot test.
    /// </summary>
    public void SetPosition(Vector3 pos) {
        actor.SetPosition(pos);
        lastPosition = pos;
    }

    public bool IsPassedByOrNearlyReachedToTarget(Vector3 lastPosition, Vector3 pos, Vector3 target) {
        // Counts as passed when the directions to the target before and after the step no longer
        // agree (dot <= 0). A step landing exactly on the target normalizes to a zero vector and
        // gives dot 0.
        float dot = 0.0f;
        if (true == isHeightDifferent) {
            Vector3 lastDiff = (target - lastPosition).normalized;
            Vector3 currentDiff = (target - pos).normalized;
            dot = Vector3.Dot(lastDiff, currentDiff);
        } else {
            Vector2 lastDiff = new Vector2(target.x - lastPosition.x, target.z - lastPosition.z).normalized;
            Vector2 currentDiff = new Vector2(target.x - pos.x, target.z - pos.z).normalized;
            dot = Vector2.Dot(lastDiff, currentDiff);
        }

        if (dot <= 0.0f)
            return true;

        // is near
        float diffSqr = 0.0f;
        // Counts as near when the squared distance from the previous position is under 0.2² (0.04)
        // while running, or under 0.1² otherwise. For example, 0.15 away while running gives
        // 0.0225 and snaps.
        if (true == isHeightDifferent)
            diffSqr = (targetPosition - lastPosition).sqrMagnitude;
        else
            diffSqr = (new Vector2(target.x - lastPosition.x, target.z - lastPosition.z)).sqrMagnitude;

		if(actor.actorState.IsRunning()) {
			if(diffSqr < 0.2f*0.2f) {
				return true;
			}
		} else {
			if(diffSqr < 0.1f*0.1f) {
				return true;
			}
		}

        return false;
    }

    /// <summary>
    /// Work is entered only when SetTargetPosition returned null; a returned ticket goes back to
    /// the caller with the hero stopped.
    /// </summary>
    public PathFinderTicket SetWorkTargetPosition(Vector3 position, PathFinderTicket ticket) {
        PathFinderTicket ret = SetTargetPosition(position, ticket);
        if (null == ret) {
            SetWorkTargetPositionCommon();
        }

        return ret;
    }

    void SetWorkTargetPositionCommon() {
        actor.ChangeState(HeroActorStateType.Work);
    }

    public void SetWorkDirectTargetPosition(Vector3 position, bool isHeightDifferent) {
        SetDirectTargetPosition(position, isHeightDifferent);
        SetWorkTargetPositionCommon();
    }

    public void SetWorkDirectTargetPosition(Vector3 position) {
        this.SetWorkDirectTargetPosition(position, false);
    }

    public PathFinderTicket SetWalkTargetPosition(Vector3 position, PathFinderTicket ticket) {
        PathFinderTicket ret = SetTargetPosition(position, ticket);
        if (null == ret) {
            SetWalkTargetPositionCommon();
        }

        return ret;
    }

    public void SetWalkDirectTargetPosition(Vector3 position, bool isHeightDifferent) {
        SetDirectTargetPosition(position, isHeightDifferent);
        SetWalkTargetPositionCommon();
    }

    public void SetWalkDirectTargetPosition(Vector3 position) {
        this.SetWalkDirectTargetPosition(position, false);
    }

    /// <summary>
    /// Skill moves face the target first and then set it, without any state change.
    /// </summary>
    public void SetSkillMoveDirectTargetPosition(Vector3 position) {
        ImmediateRotate(position);
        SetDirectTargetPosition(position);
    }

    public PathFinderTicket SetSkillMoveTargetPosition(Vector3 position, PathFinderTicket ticket) {
        ImmediateRotate(position);

        PathFinderTicket ret = SetTargetPosition(position, ticket);

        return ret;
    }

    void SetWalkTargetPositionCommon() {
        actor.ChangeState(HeroActorStateType.Walk);
        actor.HeroData.StatAttackCountAtPos = 0;
    }

	public void AddTargetPosition(Vector3 pos) {
        // Stack.ToArray lists items top first, so pushing pos and then the array backwards
        // rebuilds the old order above pos, which makes pos the last waypoint: a stack with A on
        // top and B below it pops A, B, pos afterwards.
        Vector3[] vec3 = pathStack.ToArray();
        pathStack.Clear();

        pathStack.Push(pos);
		for(int i = vec3.Length - 1; 0 <= i; --i)
            pathStack.Push(vec3[i]);
    }

	public void SetRotateTargetAngleForStaring(SkillSpec spec) {
		// Self-area skills, and enemies already within StaringAngle, need no turn.
		if(spec.SkillTarget == SkillTargetType.SelfArea)
			return;
		
		HeroActor heroActor = actor;		
		if(HeroProcedure.GetAngleToTargetEnemy(heroActor) <= heroActor.HeroActorSpec.StaringAngle)
			return;

		SetRotateTargetAngle ( actor.ActionTargetActor.transform.position );
	}

	/// <summary>
	/// Sets a target to turn toward without moving, and picks TurnL for a negative shortest angle
	/// and TurnR otherwise; Rotate then turns until aligned and calls Stop.
	/// </summary>
	public void SetRotateTargetAngle(Vector3 rotateTargetPosition) {
		SetDirectTargetPosition(rotateTargetPosition);

        float targetAngle = CalculateTargetAngle(targetPosition, actor.Position);
        float currentAngle = transform.rotation.eulerAngles.y;

        float diffAngle = targetAngle - currentAngle;
        float circleAngle = 360.0f;
        if (Mathf.Abs(diffAngle) > circleAngle / 2.0f) {
            if (diffAngle > 0) {
                diffAngle -= circleAngle;
            } else {
                diffAngle += circleAngle;
            }
        }

        if (diffAngle < 0) {
            actor.ChangeState(HeroActorStateType.TurnL);
        } else {
            actor.ChangeState(HeroActorStateType.TurnR);
        }
    }

    // [[ Military Angle ]]
    //     0
    //  270  90
    //    180
    public float CalculateTargetAngle(Vector3 targetPos, Vector3 curPos) {
        // Vector3.Angle is unsigned (0 to 180), so a target on the -x side is mirrored to 360 -
        // angle: straight along -x gives 90, which is returned as 270. The height difference is
        // part of the vector unless it was flattened first, as Rotate does.
        Vector3 diffVector = targetPos - curPos;
        float angle = Vector3.Angle(Vector3.forward, diffVector);

        if (diffVector == Vector3.zero)
            angle = 0;

        if (targetPos.x < curPos.x) {
            angle = 360.0f - angle;
        }

        return angle;
    }

    public override void StartStand() {
        // Active tactics decide. Without them, no level or an inn level means Peace, and any other
        // level means Battle.
        ActorStandType standType = actor.Tactics.ActiveTactics != null
            ? actor.Tactics.ActiveTactics.StandType
            : ((actor.ContainingLevel == null)
                ? ActorStandType.Peace
                : ((actor.ContainingLevel.IsInnLevel == true)
                    ? ActorStandType.Peace
                    : ActorStandType.Battle
                    )
            );

		// The state changes only when the hero is not already in that stand, so repeated calls
		// don't restart it.
		if (standType == ActorStandType.Battle) {
            if (actor.actorState.IsBattleStanding() == false) {
                actor.ChangeState(HeroActorStateType.BStand);
            }
		} else {
            if (actor.actorState.IsInnStanding() == false) {
                actor.ChangeState(HeroActorStateType.Stand);
            }
		}
	}

    // sit
    public void SitBegin(Vector3 position) {
        // Sets the seat as the target; movement waits until ActorMove_SitStartBegin sets
        // isSitMoveActivated.
        SetDirectTargetPosition(position);
        actor.ChangeState(HeroActorStateType.Sit);
    }

    /// <summary>
    /// Moves backward along -forward at sitDistancePerSec, only in the sit-start state while the
    /// flag is set. The last bit is taken whole, and the hero snaps when the seat is passed.
    /// </summary>
    void Sit(float deltaTime) {
        if (actor.actorState.IsStartSitting() == false)
            return;

        if (isSitMoveActivated == false)
            return;

        if (IsReachedToTargetPosition() == true)
            return;
        
        Vector3 direction = transform.forward * -1.0f;

        Vector3 relativePosition = Vector3.zero;
        Vector3 diff = targetPosition - actor.Position;
        float distance = sitDistancePerSec * deltaTime;
        if (diff.magnitude < distance) {
            relativePosition = diff;
        } else {
            relativePosition = direction * distance;
        }

        Vector3 newPosition = actor.Position + relativePosition;
        if (true == IsPassedByOrNearlyReachedToTarget(lastPosition, newPosition, targetPosition)) {
            newPosition = targetPosition;
        }

        SetPosition(newPosition);
    }

    public Vector3 LastPosition { get { return lastPosition; } }

    /// <summary>
    /// Shifts each remaining waypoint and the current target by diff and keeps the stack order.
    /// </summary>
    public void ChangeTargetPosition(Vector3 diff) {
        if (pathStack.Count > 0) {
            Vector3[] vec3 = pathStack.ToArray();
            pathStack.Clear();
            for (int i = vec3.Length - 1; 0 <= i; --i)
                pathStack.Push(vec3[i] + diff);
        }

        targetPosition += diff;
    }

    // stand up from chair
    public void StandUpFromChairBegin(Vector3 position, float moveSpeed) {
        standUpFromChairDistancePerSec = moveSpeed;
        SetDirectTargetPosition(position);

        // A hero already sitting leaves its sit state; otherwise it enters Sit with the End start
        // type.
        if(actor.actorState.IsSitting() == true)
            actor.actorState.ExitState();
        else
            actor.ChangeState(HeroActorStateType.Sit, HeroActorSitStartType.End);
    }

    public void StandUpFromChairBegin(Vector3 position) {
        this.StandUpFromChairBegin(position, sitDistancePerSec);
    }

    /// <summary>
    /// Moves forward by a fixed step with no remaining-distance clamp and relies on the
    /// passed-or-near test to land on the target.
    /// </summary>
    void StandUpFromChair(float deltaTime) {
        if (actor.actorState.IsStandingUpFromChair() == false)
            return;

        if (isStandUpFromChairMoveActivated == false)
            return;

        if (IsReachedToTargetPosition() == true)
            return;

        Vector3 direction = transform.forward;

        Vector3 relativePosition = Vector3.zero;
        float distance = standUpFromChairDistancePerSec * deltaTime;
        relativePosition = direction * distance;

        Vector3 newPosition = actor.Position + relativePosition;
        if (true == IsPassedByOrNearlyReachedToTarget(lastPosition, newPosition, targetPosition)) {
            newPosition = targetPosition;
        }

        SetPosition(newPosition);
    }

    /// <summary>
    /// Only walking or running heroes are pushed, by at most one frame of their current speed:
    /// distance 1 at walk speed 2 and 0.02 s moves 0.04.
    /// </summary>
    public void MoveByForce(Vector3 direction, float distance) {
        float walkSpeed;

        if (actor.actorState.IsWalking()) {
            walkSpeed = actor.HeroActorSpec.WalkSpeed * actor.CurrentActorSpeed * Time.deltaTime;
        } else {
            if (actor.actorState.IsRunning()) {
                walkSpeed = actor.HeroActorSpec.RunSpeed * actor.CurrentActorSpeed * Time.deltaTime;
            } else
                return;
        }

        float moveDist;
        if(walkSpeed < distance) {
            moveDist = walkSpeed;
        } else {
            moveDist = distance;
        }

        DebugLath.LogError("MOVE BY FORCE");

        Debug.DrawRay(actor.Position, direction, Color.red);

        direction.y = 0;

        Debug.DrawRay(actor.Position, direction, Color.yellow);

        // Keeps the push within 60 degrees of the facing, so a push 90 degrees to the side is
        // rotated to 60.
        if (Vector3.Angle(direction, actor.Forward) > 60f) {
            direction = Vector3.RotateTowards(actor.Forward, direction, Mathf.PI / 3, 0.0f);
        }

        direction.y = 0;

        Debug.DrawRay(actor.Position, direction, Color.green);

        SetPosition(direction.normalized * moveDist + actor.Position);

        // The hero then faces the push direction.
        gameObject.transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
    }

    public void ActorMove_DownStart() {
        // hero flyback
        Vector3 forward = transform.forward * -1;
        // forward is read before the rotation below, so the offset uses the facing at call time: a
        // flyDistancePerSec of 6 puts the point 2 units back. With knockback fly disabled, the
        // target is the current position.
        Vector3 moveValue = forward * flyDistancePerSec / 3;

        // move for stun
        if (!actor.Status.IsKnockBackFlyDisabled)
        {
            ImmediateRotate(actor.actionControl.powerfulHitEnemyPosition);
        }
        else
        {
            moveValue = Vector3.zero;
        }

        Vector3 targetVec = actor.Position;
        targetVec.x += moveValue.x;
        targetVec.y += moveValue.y;
        targetVec.z += moveValue.z;

        Vector3 hitWallPos = actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.TowardInsideWall(actor.Position, targetVec);
        Vector3 hitWallDistance = actor.Position - hitWallPos;
        // Mirrors the wall point through the hero; facing this point makes forward point away from
        // the target, so Fly's dir -1 travels toward it.
        Vector3 rotateTargetPosition = actor.Position + hitWallDistance;

        ImmediateRotate(rotateTargetPosition);

        SetDirectTargetPosition(hitWallPos);

        // Fly moves only while this flag is set and the state is flying back.
        isFlyActivated = true;
    }

    public void ActorMove_SitStartBegin() {
        // Sit moves only between ActorMove_SitStartBegin and ActorMove_SitStartFinish, and
        // StandUpFromChair only between the SitEnd pair.
        isSitMoveActivated = true;
    }

    public void ActorMove_SitStartFinish() {
        isSitMoveActivated = false;
    }

    public void ActorMove_SitEndBegin() {
        isStandUpFromChairMoveActivated = true;
    }

    public void ActorMove_SitEndFinish() {
        isStandUpFromChairMoveActivated = false;
    }
}
