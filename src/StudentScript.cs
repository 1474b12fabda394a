/*
 * Moves a student NPC on a simple schedule. It heads for its locker destination on start, switches
 * to idle on arrival, and goes to its free-time destination when the clock reads 7:10. Walk and
 * Run each set both the animation and the NavMeshAgent speed. If both are set, Run wins because it
 * is applied second. StopMoving halts the agent without clearing its path.
 */
using UnityEngine;

public class StudentScript : MonoBehaviour
{
    public ClockScript Clock;
    public PlayerScript Player;
    public UnityEngine.AI.NavMeshAgent Pathfinding;
    public GameObject Character;

    public BloodPoolSpawnerScript BloodPool;

    public AudioSource ScreamSource;
    public AudioClip[] Screams;

    public Collider MyCollider;
    public Destinations YourNPCDestinations;

    public string IdleAnimation, WalkAnimation, RunAnimation, ScaredAnimation, TalkAnimation, AttackingAnimation;

    public int Gender;

    public bool Run;
    public bool Walk;
    public bool Dead;

    /// <summary>
    /// Makes the idle cross-fade play once per trip and is reset whenever a new destination is set.
    /// </summary>
    bool hasReachedDestination = false;

    // Start is called before the first frame update
    public void Start()
    {
        Pathfinding.SetDestination(YourNPCDestinations.LockerDestination.position);

        if (Walk == true)
        {
            Character.GetComponent<Animation>().CrossFade(WalkAnimation);
            Pathfinding.speed = 1f;
        }
        if (Run == true)
        {
            Character.GetComponent<Animation>().CrossFade(RunAnimation);
            Pathfinding.speed = 4.5f;
        }
    }

    public void Update()
    {
        // pathPending is checked first because remainingDistance is not reliable while the path is
        // still being computed.
        if (!hasReachedDestination && !Pathfinding.pathPending && Pathfinding.remainingDistance <= Pathfinding.stoppingDistance)
        {
            hasReachedDestination = true;
            Character.GetComponent<Animation>().CrossFade(IdleAnimation);
        }

        // This holds on every frame of that clock minute, so the destination, speed and animation
        // are reapplied each frame until the minute changes.
        if (Clock.currentHour == 7 && Clock.currentMinute == 10)
        {
            Pathfinding.SetDestination(YourNPCDestinations.FreetimeDestination.position);
            hasReachedDestination = false;
            if (Walk == true)
            {
                Character.GetComponent<Animation>().CrossFade(WalkAnimation);
                Pathfinding.speed = 1f;
            }
            if (Run == true)
            {
                Character.GetComponent<Animation>().CrossFade(RunAnimation);
                Pathfinding.speed = 4.5f;
            }
        }

    }

    public void StopMoving()
    {
        Pathfinding.isStopped = true;
    }

}
