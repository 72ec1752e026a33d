/*
 * Behavior-tree actions that steer a computer-controlled player toward a target, walk it around
 * near the target, attack and idle. Every action reads state shared through the base class:
 * `player` supplies the model animations, the weapon type and the coroutine host, and `ai`
 * supplies the target, the nav agent, `moveDir` and `attack`. The tree calls `OnStart` first, then
 * calls `OnUpdate` each frame until it returns something other than Running, then calls `OnEnd`.
 * The tasks that enable `ai.agent` disable it again in `OnEnd`. The other tasks steer with
 * `ai.moveDir` and bend their heading with `detectObstacle` and `adjustDirToAvoidObstacle`.
 */
using System.Collections;
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// Walks to `ai.target` by nav agent and attacks once the path distance drops below 4, succeeding
/// only when the target is gone or inactive.
/// </summary>
[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_PickSupply : OtherPlayerAI_BaseAction
{
    public OtherPlayerAI_PickSupply()
    {
    }


    public override void OnStart()
    {
        player.model.walk();

        // `ai.target.position` is read without a null check here, so a target must already be set
        // when this task starts.
        ai.agent.enabled = true;
        ai.agent.SetDestination(ai.target.position);
        ai.agent.Resume();
    }

    public override TaskStatus OnUpdate()
    {
        // The null test comes first because the second condition dereferences `ai.target`.
        if (null == ai.target || !ai.target.gameObject.active) {
            return TaskStatus.Success;
        }

        // The destination is set again every frame so the agent follows a target that moves.
        ai.agent.SetDestination(ai.target.position);
        
        // `remainingDistance` is measured along the agent's path. While it stays under 4, `attack`
        // is called every frame.
        if (ai.agent.remainingDistance < 4f)
        {
            ai.attack();
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        ai.agent.Stop();
        // Disabling the agent returns it to the state it had before `OnStart` enabled it.
        ai.agent.enabled = false;
    }
}

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_Pursue : OtherPlayerAI_BaseAction
{
    /// <summary>
    /// This value is 5 for a ranged weapon and 2 for melee. It is the boundary between the approach
    /// phase and the close phase.
    /// </summary>
    private float stopDistance;

    /// <summary>
    /// The coroutines run on `player` and the handles are kept so `OnEnd` can stop every one of
    /// them.
    /// </summary>
    private Coroutine pursueTask;
    private Coroutine closeDistanceTask;
    private Coroutine farDistanceTask;


    public OtherPlayerAI_Pursue()
    {
    }


    public override void OnStart()
    {
        if (player.weapon.isRangeWeapon())
        {
            stopDistance = 5;
        }
        else
        {
            stopDistance = 2;
        }

        player.model.walk();

        if (null != pursueTask)
        {
            player.StopCoroutine(pursueTask);
        }
        pursueTask = player.StartCoroutine(doPursueTask());
    }

    public override TaskStatus OnUpdate()
    {
        // Distance never ends this task; it succeeds only when the target is cleared, and the
        // coroutines otherwise keep alternating.
        if (null == ai.target)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        if (null != farDistanceTask)
        {
            player.StopCoroutine(farDistanceTask);
            farDistanceTask = null;
        }
        if (null != closeDistanceTask)
        {
            player.StopCoroutine(closeDistanceTask);
            closeDistanceTask = null;
        }
        if (null != pursueTask)
        {
            player.StopCoroutine(pursueTask);
            pursueTask = null;
        }

        player.model.idle();
    }

    /// <summary>
    /// Yielding a `Coroutine` waits for it to finish. The loop therefore runs the far phase until
    /// the player is within `stopDistance`, then runs the close phase until the player is outside
    /// it, and repeats.
    /// </summary>
    private IEnumerator doPursueTask()
    {
        while (true)
        {
            if (null != farDistanceTask)
            {
                player.StopCoroutine(farDistanceTask);
            }
            farDistanceTask = player.StartCoroutine(doFarDistanceTask());
            yield return farDistanceTask;

            if (null != closeDistanceTask)
            {
                player.StopCoroutine(closeDistanceTask);
            }
            closeDistanceTask = player.StartCoroutine(doCloseDistanceTask());
            yield return closeDistanceTask;
        }
    }

    private IEnumerator doFarDistanceTask()
    {
        // Distance is checked only at the start of each pass. After facing the target, the player
        // holds that heading for 0.5–1 s, so it can move inside `stopDistance` before the loop
        // notices.
        while (null != ai.target && Vector3.Distance(transform.position, ai.target.position) > stopDistance)
        {
            player.model.walk();
            player.lookAt(ai.target);

            var dir = transform.forward;
            var t = 0f;
            float redirectInterval = Random.Range(0.5f, 1f);
            while (t < redirectInterval)
            {
                var obstacle = detectObstacle(dir);
                if (null != obstacle) {
                    // On each frame that an obstacle is detected, the heading is turned by a
                    // random 45–180 degrees.
                    dir = adjustDirToAvoidObstacle(dir, obstacle, Random.Range(45f, 180f));
                }
                ai.moveDir(dir);

                t += Time.deltaTime;
                yield return 0;
            }
        }
    }

    private IEnumerator doCloseDistanceTask()
    {
        while (null != ai.target && Vector3.Distance(transform.position, ai.target.position) <= stopDistance)
        {
            var t = 0f;
            float walkDuration = Random.Range(0.5f, 1f);
            // `insideUnitCircle` gives a vector shorter than 1, which is passed to `moveDir`
            // without being normalized.
            var rndXZ = Random.insideUnitCircle;
            var dir = new Vector3(rndXZ.x, 0, rndXZ.y);

            player.model.walk();
            while (t < walkDuration) {
                var obstacle = detectObstacle(dir);
                if (null != obstacle) {
                    dir = adjustDirToAvoidObstacle(dir, obstacle, Random.Range(45f, 180f));
                } else if (Random.value < 0.3f) {
                    if (Random.value < 0.5) {
                        dir = Quaternion.AngleAxis(10f, transform.up) * dir;
                    } else {
                        dir = Quaternion.AngleAxis(-10f, transform.up) * dir;
                    }
                }
                ai.moveDir(dir);

                t += Time.deltaTime;
                yield return 0;
            }

            // The target can be cleared during the walk, and the code below dereferences it.
            if (null == ai.target) {
                yield break;
            }

            float standDuration = Random.Range(0.2f, 1f);

            player.model.idle();
            player.lookAt(ai.target);
            t = 0f;
            // The stand loop yields before it checks anything. It ends early once the target
            // drifts more than 10 degrees off `forward`, and the outer loop then rechecks the
            // distance.
            while (t < standDuration) {
                yield return 0;
                t += Time.deltaTime;

                if (null == ai.target) {
                    yield break;
                }

                if (Vector3.Angle(ai.target.position - transform.position, transform.forward) > 10f) {
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Moves and attacks near the target. It fails once the target is farther than 8 (ranged weapon) or
/// 4 (melee), and succeeds when the target is null.
/// </summary>
[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_PursuePlayerClose : OtherPlayerAI_BaseAction
{
    private float stopDistance;
    private float redirectTime;
    private float elapsed;
    private Vector3 direction;

    private const int State_MoveTowards = 1;
    private const int State_Attack      = 2;
    private int state;

    public OtherPlayerAI_PursuePlayerClose()
    {
    }


    public override void OnStart()
    {
        if (player.weapon.isRangeWeapon())
        {
            stopDistance = 8f;
        }
        else
        {
            stopDistance = 4f;
        }

        redirect();
        player.model.walk();
    }

    public override TaskStatus OnUpdate()
    {
        if (null == ai.target)
        {
            return TaskStatus.Success;
        }

        if (Vector3.Distance(transform.position, ai.target.position) > stopDistance) {
            return TaskStatus.Failure;
        }

        // A decision is made every `redirectTime`. A moving player that faces within 30 degrees of
        // the target stops to attack; any other case picks a new direction.
        if (elapsed >= redirectTime)
        {
            if (State_MoveTowards == state) {
                if (Vector3.Angle(ai.target.position - transform.position, transform.forward) < 30) {
                    startAttack();
                } else {
                    redirect();
                }
            } else {
                redirect();
            }
        }

        switch (state) {
        case State_MoveTowards:
            // This allows a turn of 4π rad/s (720 degrees per second). At 60 fps that is about
            // 0.21 rad, or 12 degrees, per frame.
            float maxRadians = 4 * Mathf.PI * Time.deltaTime;
            transform.forward = Vector3.RotateTowards(transform.forward, direction, maxRadians, 0f);
            ai.moveDir(transform.forward);

            // The player also attacks while moving whenever it faces within 30 degrees of the
            // target.
            if (Vector3.Angle(ai.target.position - transform.position, transform.forward) < 30) {
                ai.attack();
            }
            break;
        case State_Attack:
            ai.attack();
            break;
        }

        elapsed += Time.deltaTime;
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }

    private void redirect()
    {
        // A ranged weapon heads straight at the target 30% of the time and melee 70%. A chase
        // lasts 0.1–0.3 s and a random heading lasts 0.5–1 s.
        float chaseRate = player.weapon.isRangeWeapon() ? 0.3f : 0.7f;
        if (Random.value < chaseRate)
        {
            direction = ai.target.position - transform.position;
            // Zeroing y keeps the heading horizontal.
            direction.y = 0f;
            redirectTime = Random.Range(0.1f, 0.3f);
        }
        else
        {
            var rndXZ = Random.insideUnitCircle;
            direction = new Vector3(rndXZ.x, 0f, rndXZ.y);
            redirectTime = Random.Range(0.5f, 1f);
        }

        var obstacle = detectObstacle(direction);
        if (null != obstacle) {
            // Here the avoidance turn is narrower, at 45–90 degrees.
            direction = adjustDirToAvoidObstacle(direction, obstacle, Random.Range(45f, 90f));
        }

        elapsed = 0f;
        state   = State_MoveTowards;
        player.model.walk();
    }

    /// <summary>
    /// The player stands and attacks every frame for 0.1–0.3 s, after which `OnUpdate` always calls
    /// `redirect`.
    /// </summary>
    private void startAttack()
    {
        state = State_Attack;
        player.model.idle();
        elapsed = 0f;
        redirectTime = Random.Range(0.1f, 0.3f);
    }
}

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_PursuePlayerFar : OtherPlayerAI_BaseAction
{
    private float stopDistance;
    private float redirectTime;
    private float elapsed;
    private Vector3 direction;
    

    public OtherPlayerAI_PursuePlayerFar()
    {
    }


    public override void OnStart()
    {
        // The stop distances match the Pursue task: the task succeeds closer than 5 with a ranged
        // weapon and closer than 2 with melee.
        if (player.weapon.isRangeWeapon())
        {
            stopDistance = 5;
        }
        else
        {
            stopDistance = 2;
        }
        player.model.walk();


        ai.agent.enabled = true;
        // `Resume` and `Stop` are called only when the agent is on the nav mesh.
        if (ai.agent.isOnNavMesh) {
            ai.agent.Resume();
        }

        redirect();          
    }

    public override TaskStatus OnUpdate()
    {
        if (null == ai.target)
        {
            return TaskStatus.Success;
        }

        if (Vector3.Distance(transform.position, ai.target.position) < stopDistance) {
            return TaskStatus.Success;
        }

        // The path to the target is recomputed every 0.5 s.
        if (elapsed >= redirectTime)
        {
            redirect();
        }

        elapsed += Time.deltaTime;
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        if (ai.agent.isOnNavMesh) {
            ai.agent.Stop();
        }
        ai.agent.enabled = false;
    }

    private void redirect()
    {
        // Both checks keep `SetDestination` from running on an agent that is disabled or off the
        // nav mesh.
        if (ai.agent.enabled && ai.agent.isOnNavMesh) {
            ai.agent.SetDestination(ai.target.position);
        }
        elapsed = 0f;
        redirectTime = 0.5f;
    }
}

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_Stand : OtherPlayerAI_BaseAction
{
    private float elapsed;
    private float duration;
    

    public OtherPlayerAI_Stand()
    {
    }


    public override void OnStart()
    {
        // The player idles for a random 1–5 s and then the task succeeds. The comparison runs
        // before the increment, so the success can land one frame late.
        duration = Random.Range(1f, 5f);
        elapsed = 0f;
        player.model.idle();
    }

    public override TaskStatus OnUpdate()
    {
        if (elapsed >= duration)
        {
            return TaskStatus.Success;
        }

        elapsed += Time.deltaTime;
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
