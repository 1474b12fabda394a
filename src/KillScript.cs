/*
 * Runs a knife kill on one student when the player presses F beside them, choosing sound,
 * animations, placement and timing by the player's sanity tier: 100 or 80 is high, 60 or 40 is
 * medium, and 20 or 0 is low. Update checks range and state, plays a scream and a knife sound,
 * freezes both characters and starts the Killing coroutine. Killing sets the animations, moves the
 * camera pivot, and moves the student to the tier's kill spot. It waits out the animation, then
 * restores movement and camera, lowers sanity, shows blood, marks the student dead and disables
 * this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ControlFreak2;

[System.Serializable]
public class Destinations
{
    public Transform LockerDestination;
    public Transform FreetimeDestination;
    public Transform ClassDestination;
}

public class KillScript : MonoBehaviour
{
    public StudentScript Student;
    public PlayerScript Player;

    public RPG_Camera Camera;
    public Animation PlayerA;
    public Animation StudentA;

    public Transform[] KillSpot;

    public AudioSource source;
    public AudioClip[] KnifeSounds;

    public int KillMetod;

    public void Start()
    {
    }

    public void Update()
    {
        // The range is 0.5 units between the two positions. CanMove is cleared below, so a second
        // press during the kill is ignored.
        if (CF2Input.GetKeyDown(KeyCode.F) && Player.CanMove && !Student.Dead && Vector3.Distance(Player.transform.position, Student.transform.position) < 0.5f)
        {
            // Random.Range with ints excludes the upper bound, so any scream can be picked;
            // Screams must not be empty.
            int screamIndex = Random.Range(0, Student.Screams.Length);
            Student.ScreamSource.clip = Student.Screams[screamIndex];
            Student.ScreamSource.Play();

            if (Player.Sanity == 100 || Player.Sanity == 80)
            {
                // KnifeSounds needs at least three clips, one per tier, just as KillSpot needs
                // three spots below.
                source.clip = KnifeSounds[0];
                source.Play();
            }

            if (Player.Sanity == 60 || Player.Sanity == 40)
            {
                source.clip = KnifeSounds[1];
                source.Play();
            }

            if (Player.Sanity == 20 || Player.Sanity == 0)
            {
                source.clip = KnifeSounds[2];
                source.Play();
            }

            Student.StopMoving();
            Student.MyCollider.enabled = false;
            Player.CanMove = false;
            StartCoroutine(Killing());
        }
    }

    IEnumerator Killing()
    {
        if (Player.Sanity == 100 || Player.Sanity == 80)
        {
            // The pose state's weight and KillMetod both record the tier as 1, 2 or 3, and Gender
            // 0 selects the f02_ variant of the student's animation.
            PlayerA["f02_yanderePose_00"].weight = 1;
            KillMetod = 1;
            Player.IdleAnimation = "f02_knifeHighSanityA_00";
            if (Student.Gender == 0)
            {
                Student.AttackingAnimation = "f02_knifeHighSanityB_00";
            }
            else
                Student.AttackingAnimation = "knifeHighSanityB_00";
        }
        if (Player.Sanity == 60 || Player.Sanity == 40)
        {
            PlayerA["f02_yanderePose_00"].weight = 2;
            KillMetod = 2;
            Player.IdleAnimation = "f02_knifeMedSanityA_00";
            if (Student.Gender == 0)
            {
                Student.AttackingAnimation = "f02_knifeMedSanityB_00";
            }
            else
                Student.AttackingAnimation = "knifeMedSanityB_00";
        }
        if (Player.Sanity == 20 || Player.Sanity == 0)
        {
            PlayerA["f02_yanderePose_00"].weight = 3;
            KillMetod = 3;
            Player.IdleAnimation = "f02_knifeLowSanityA_00";
            if (Student.Gender == 0)
            {
                Student.AttackingAnimation = "f02_knifeLowSanityB_00";
            }
            else
                Student.AttackingAnimation = "knifeLowSanityB_00";
        }
        Camera.cameraPivot = Player.PosCam;
        PlayerA.CrossFade(Player.IdleAnimation);
        StudentA.CrossFade(Student.AttackingAnimation);

        // Sanity has not changed since the tier was chosen above, so the same branch matches here.
        if (Player.Sanity == 100 || Player.Sanity == 80)
        {
            Student.transform.position = KillSpot[0].position;
            Student.transform.rotation = KillSpot[0].rotation;

            yield return new WaitForSeconds(2);

            Player.IdleAnimation = "f02_idleShort_01";
            // Disabling stops Update from starting another kill. The coroutine keeps running,
            // because disabling a component does not stop its coroutines.
            this.enabled = false;
            Camera.cameraPivot = Player.CamFocus;
            Player.CanMove = true;
            Player.Sanity -= 20;
            Player.Blood.SetActive(true);
            Student.BloodPool.enabled = true;
            StudentA.enabled = false;

            Student.Dead = true;
            // This yield break is needed: after 80 drops to 60, the medium branch below would
            // match and run a second kill.
            yield break;
        }

        if (Player.Sanity == 60 || Player.Sanity == 40)
        {
            Student.transform.position = KillSpot[1].position;
            Student.transform.rotation = KillSpot[1].rotation;

            yield return new WaitForSeconds(6.6f);

            Player.IdleAnimation = "f02_idleShort_01";
            this.enabled = false;
            Player.CanMove = true;
            Camera.cameraPivot = Player.CamFocus;
            Player.Sanity -= 20;
            Player.Blood.SetActive(true);
            Student.BloodPool.enabled = true;
            StudentA.enabled = false;
            Student.StopMoving();
            Student.Dead = true;
            // Likewise, after 40 drops to 20, the low branch would otherwise match.
            yield break;
        }

        if (Player.Sanity == 20 || Player.Sanity == 0)
        {
            Student.transform.position = KillSpot[2].position;
            Student.transform.rotation = KillSpot[2].rotation;

            yield return new WaitForSeconds(6.5f);

            Player.IdleAnimation = "f02_idleShort_01";
            this.enabled = false;
            Player.CanMove = true;
            Camera.cameraPivot = Player.CamFocus;
            // This tier sets sanity to 0 rather than subtracting, so 20 and 0 both end at 0.
            Player.Sanity = 0;
            Player.Blood.SetActive(true);
            Student.BloodPool.enabled = true;
            StudentA.enabled = false;
            Student.StopMoving();
            Student.Dead = true;
        }
    }

}
