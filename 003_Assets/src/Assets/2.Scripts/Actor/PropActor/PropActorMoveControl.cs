/*
 * Moves and turns a prop actor toward target points, either along a path from the level's prop
 * matrix or straight to the target. Start launches Updater, which runs Rotate and then Run every
 * unpaused frame; both do nothing unless the actor is in the Run_01 state. Move steps along the
 * current targetPosition and snaps onto it when it has passed or nearly reached it. Run calls Stop
 * once the target is reached and the path has ended. Stop sets the target to the current position
 * and switches to LOOP_01, which halts both per-frame steps. targetPosition, lastPosition,
 * pathStack and isHeightDifferent are shared with the base class.
 */
using UnityEngine;
using System;
using System.Collections;
using Inn.Network.API.Definitions.Spec;

public class PropActorMoveControl : ActorMoveControl
{
    public PropActor actor;

    /// <summary>
    /// Multiplies distancePerSec in Move; nothing in this class changes it from 1.
    /// </summary>
    private float SpeedRatio = 1.0f;

    /// <summary>
    /// 멈추는 일을 할 수 있는 모든 행동으로부터 호출되어 진다.
    /// 전투 상황에선 무시되어 진다.
    /// </summary>
    public override void Stop()
    {
        // Targeting the actor's own position makes arrival true at once, and resetting
        // lastPosition starts the next overshoot test from here; StartStand leaves Run_01, so
        // Rotate and Run become no-ops.
        SetDirectTargetPosition( actor.Position );
        lastPosition = actor.Position;
        StartStand();

    }

    /// <summary>
    /// 특정 타겟 포지션을 곧바로 바라보게 한 후 멈춘다.
    /// 이동과 회전을 모두 끝낸 후 호출되어 진다.
    /// </summary>
    /// <param name="rotateTargetPosition"></param>
    public void ImmediateRotateAndStop( Vector3 rotateTargetPosition )
    {
        ImmediateRotate( rotateTargetPosition );
        Stop();
    }

    public void ImmediateRotate( Vector3 rotateTargetPosition )
    {
        float destAngle = CalculateTargetAngle( rotateTargetPosition , actor.Position );
        float pivotAngle = base.transform.rotation.eulerAngles.y;

        if ( destAngle != pivotAngle )
        {
            // Wraps the turn into the range -180 to 180 so it takes the short way: with a
            // destination of 350 and a current yaw of 10, the difference is 340, which becomes
            // -20.
            float difference = destAngle - pivotAngle;
            float modularAngle = 360f;
            if ( Mathf.Abs( difference ) > 180.0f )
            {
                if ( difference > 0.0f )
                {
                    difference -= modularAngle;
                }
                else
                {
                    difference += modularAngle;
                }
            }
            base.transform.Rotate( Vector3.up , difference );
        }
    }

    public override void StartStand()
    {
        actor.ChangeState( PropAnimationType.LOOP_01 );
    }


    protected override PathFinderTicket SetTargetPosition( Vector3 pos , PathFinderTicket ticket )
    {
        pathStack.Clear();

        if ( actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix != null )
        {
            // FindPath fills pathStack. If it returns a ticket, the actor stops and the ticket
            // goes back to the caller; only a null result goes on to take the first waypoint.
            ticket = actor.ContainingLevel.LvRendering.BoxConnector.PropMatrix.FindPath( pathStack , actor.Position , pos , ticket );

            if ( ticket != null )
            {
                Stop();
                return ticket;
            }

            try
            {
                // Pop throws on an empty stack. The exception is caught and logged, and
                // targetPosition keeps its old value.
                targetPosition = pathStack.Pop();
            }
            catch ( System.Exception )
            {
                gartaVel.Engine.Log.LoggerLT.Error( "Still Zero Stack size;;" );
            }
        }
        else
        {
            // 맵 기본 정보가 없을 경우 일단 쌩이동
            SetDirectTargetPosition( pos );
        }

        // Returns null both when movement started and when there is no map data.
        return null;
    }

    protected override void SetRunTargetPositionCommon()
    {
        actor.actionControl.ResumeAllAnimation();
        // Loop wrap keeps the run animation repeating until the state changes.
        actor.actionControl.GetComponent<Animation>().wrapMode = WrapMode.Loop;
        actor.ChangeState( PropAnimationType.Run_01 );
    }


    IEnumerator Updater()
    {
        while ( true )
        {
            // A missing or paused actor skips this frame's work, but the loop keeps going and
            // never exits on its own.
            if ( null != actor && actor.Status.IsPaused == false )
            {
                float deltaTime = Time.deltaTime;

                Rotate( deltaTime );
                Run( deltaTime );

            }
            yield return null;
        }
    }

    void Start()
    {
        StartCoroutine( Updater() );
    }


    /// <summary>
    /// Returns the yaw toward targetPos in degrees, 0 to 360, measured from +z. Vector3.Angle gives
    /// an unsigned 0 to 180, so a target on the -x side is mirrored. Example: from the origin to
    /// (1,0,0) gives 90, and to (-1,0,0) gives 360 - 90 = 270.
    /// </summary>
    public static float CalculateTargetAngle( Vector3 targetPos , Vector3 curPos )
    {
        Vector3 direction = targetPos - curPos;
        float result = Vector3.Angle( Vector3.forward , direction );

        // Identical positions give a yaw of 0.
        if ( direction == Vector3.zero )
            result = 0;

        // x축으로 뒤집힘. 대충 보니 이유는 모르겠고,
        // x축이 오른쪽에서 왼쪽으로 갈 수록 계산된 각도에서 점점 멀어진다...
        if ( targetPos.x < curPos.x )
            result = 360 - result;

        return result;
    }

    // 회전 처리
    void Rotate( float deltaTime )
    {
        // 달리기 상태가 아닌 경우 회전 불필요..?
        if ( ( actor.actorState != PropAnimationType.Run_01 ) )
            return;

        // 이동방향의 각도 획득
        Vector3 targetPos = targetPosition;
        // Flattens the target to the actor's height so that only horizontal direction affects the
        // angle.
        targetPos.y = actor.Position.y;

        float tragetAngle = CalculateTargetAngle( targetPos , actor.Position );
        float forwardAngle = transform.rotation.eulerAngles.y;

        // 회전하는 속도
        int speedBuff = 10;
        // The turn is capped per frame. speedBuff 10 gives 360 + 36 × 100 = 3960 degrees per
        // second, which at deltaTime 1/60 is 66 degrees per frame.
        float rotateAngle;

        float difference = tragetAngle - forwardAngle;
        float modularAngle = 360.0f;
        if ( Mathf.Abs( difference ) > 180.0f )
        {
            if ( difference > 0.0f )
            {
                difference -= modularAngle;
            }
            else
            {
                difference += modularAngle;
            }
        }

        float correctAngle = 360 + ( 36 * ( speedBuff * speedBuff ) );
        float availableLength = correctAngle * deltaTime;

        // 도달하지 못하는 경우가 있기 때문에 완충작용.
        if ( Mathf.Abs( difference ) < availableLength )
        {
            // A difference smaller than this frame's cap is applied exactly, so the actor lands on
            // the target yaw instead of overshooting back and forth.
            rotateAngle = difference;
        }
        else
        {
            rotateAngle = availableLength;
            if ( difference < 0.0f )
            {
                rotateAngle *= -1;
            }
        }

        transform.Rotate( Vector3.up , rotateAngle );

    }

    void Run( float deltaTime )
    {
        // 달리기 상태가 아닌 경우 이동 불필요..?
        if ( ( actor.actorState != PropAnimationType.Run_01 ) )
            return;

        // Runs at 4 units per second along the direction Move picks; dir 1 means forward.
        Move( deltaTime , 4.0f , 1 );

        // IsPathEnded comes from the base class. Stopping requires both arriving at the current
        // point and the path being over.
        if ( IsReachedToTargetPosition() && IsPathEnded() )
        {
            Stop();
        }
    }

    // 목적지에 도달했는지 여부 보고..
    private bool IsReachedToTargetPosition()
    {
        // 타겟팅 포인트에 도달하였을 경우
        if ( targetPosition == actor.Position )
            return true;

        return false;
    }

    public void Move( float deltaTime , float distancePerSec , int dir )
    {
        // IsReachedToTargetPosition uses Vector3 ==, which Unity treats as equal within a very
        // small tolerance, so arrival relies on the snaps below putting the actor exactly on
        // targetPosition.
        if ( IsReachedToTargetPosition() )
        {
            return;
        }

        // 현재 바라보고 있는 방향 또는 목적지로 향하는 방향의 좌표 획득
        Vector3 direction;

        // With a height difference, the actor moves straight at the target in 3D; otherwise it
        // follows its facing, which Rotate steers toward the target.
        if ( isHeightDifferent )
        {
            direction = ( targetPosition - actor.Position ).normalized * dir;
        }
        else
        {
            direction = transform.forward * dir;
        }

        Vector3 move;

        Vector3 distance = targetPosition - actor.Position;
        float len = SpeedRatio * distancePerSec * deltaTime;

        // The last step is shortened to the remaining gap. Example: 0.05 left with len = 4 × 0.016
        // = 0.064 moves exactly 0.05.
        if ( distance.magnitude < len )
        {
            move = distance;
        }
        else
        {
            move = direction * len;
        }


        // 움직인 후의 위치 좌표 획득
        Vector3 pos = actor.Position + move;

        // 타겟의 좌표를 지나치거나, 거의 맞닿아 있으면(도달하면) 움직인 후의 위치를 타겟의 좌표로 정정
        if ( IsPassedByOrNearlyReachedToTarget( lastPosition , pos , targetPosition ) )
        {
            // Snaps onto the target so the equality test in IsReachedToTargetPosition succeeds.
            pos = targetPosition;
        }

        SetPosition( pos );
    }


    public void SetPosition( Vector3 pos )
    {
        actor.SetPosition( pos );

        // lastPosition feeds the next overshoot test in IsPassedByOrNearlyReachedToTarget.
        lastPosition = pos;
    }

    /// <summary>
    /// Compares the unit directions toward the target from the previous and new positions. A dot
    /// product of 0 or less means the target is now behind, or was hit exactly, since a zero vector
    /// normalizes to zero. Example: last (0,0), target (1,0), new (1.2,0) gives (1,0)·(-1,0) = -1,
    /// so the target was passed.
    /// </summary>
    public bool IsPassedByOrNearlyReachedToTarget( Vector3 lastPosition , Vector3 pos , Vector3 target )
    {
        float dot = 0f;

        if ( isHeightDifferent )
        {
            Vector3 posVec = ( target - lastPosition ).normalized;
            Vector3 posVec2 = ( target - pos ).normalized;
            dot = Vector3.Dot( posVec , posVec2 );
        }
        else
        {
            Vector2 posVec = new Vector2( target.x - lastPosition.x , target.z - lastPosition.z ).normalized;
            Vector2 posVec2 = new Vector2( target.x - pos.x , target.z - pos.z ).normalized;
            dot = Vector2.Dot( posVec , posVec2 );
        }

        if ( dot <= 0f ) // 지나쳤으면
            return true;

        float distanceDiffSqrMagnitude = 0f;

        if ( isHeightDifferent )
        {
            // A squared distance under 0.01 means the previous position was within 0.1 units,
            // which counts as arrived.
            distanceDiffSqrMagnitude = ( targetPosition - lastPosition ).sqrMagnitude;
        }
        else
        {
            distanceDiffSqrMagnitude = new Vector2( target.x - lastPosition.x , target.z - lastPosition.z ).sqrMagnitude;
        }

        if ( distanceDiffSqrMagnitude < 0.01f ) // Footing position 보정 오류로 인해서 타겟 점에 도달하기 전에 멈추어 버리는 현상( 오차범위는 계속 측정해볼 필요가 있음 )
            return true;

        return false;
    }





}
