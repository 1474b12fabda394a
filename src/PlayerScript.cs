/*
 * Drives the player character each frame from ControlFreak2 input. It handles camera-relative
 * movement with turning, walk and sprint animations, and keys that toggle post-processing, reload
 * SchoolScene, switch to crouch animations and step the time scale between 1 and 9. It puts the
 * player back at the origin after a fall below y -5. CanMove gates all movement; KillScript clears
 * it during a kill and also reads and lowers Sanity, which starts at 100 here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.AI;
using RootMotion.FinalIK;
using ControlFreak2;

using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class PlayerScript : MonoBehaviour
{
    public PostProcessVolume PostProcessing;

    public PlayerScript Player;
    public bool Running;
    public bool weaponEquiped;
    public bool killing;
    public string KillAnimation;
    public float Sanity;

    [Space(10)]
    public Camera mainCamera;
    public GameObject Blood;

    public CharacterController Controller;
    public Animation MyAnimation;

    [Space(10)]
    public GameObject[] Hairs;
    public Transform PosCam;
    public Transform CamFocus;

    public bool CanMove = true;
    [Space(10)]
    public float WalkSpeed = 1;
    public float RunSpeed = 5;
    [Space(10)]
    public string IdleAnimation = "f02_idleShort_01";
    public string WalkAnimation = "f02_newWalk_01";
    public string SprintAnimation = "f02_sprint_00";

    public string CrouchIdleAnimation = "f02_crouchIdle_00";
    public string CrouchWalkAnimation = "f02_crouchWalk_00";
    public string CrouchRunAnimation = "f02_crouchRun_00";

    void Start()
    {
        Blood.SetActive(false);
        Sanity = 100;
    }

    private Vector3 targetDirection;
    private Quaternion targetRotation;

    public void Update()
    {
        if (CF2Input.GetKeyDown(KeyCode.Alpha0))
        {
            PostProcessing.gameObject.SetActive(!PostProcessing.gameObject.activeSelf);
        }

        if (CF2Input.GetKeyDown("!"))
        {
            SceneManager.LoadScene("SchoolScene");
        }

        if (CF2Input.GetKeyDown(KeyCode.C))
        {
            // The crouch names are written through the Player field, while the CrossFade calls
            // below read this component's own fields; RunSpeed is set on this component.
            Player.IdleAnimation = Player.CrouchIdleAnimation;
            Player.WalkAnimation = Player.CrouchWalkAnimation;
            Player.SprintAnimation = Player.CrouchRunAnimation;
            RunSpeed = 1.5f;
        }

        if (CF2Input.GetKeyDown(KeyCode.V))
        {
            Player.IdleAnimation = "f02_idleShort_01";
            Player.WalkAnimation = "f02_walk_00";
            Player.SprintAnimation = "f02_sprint_00";
            RunSpeed = 5;
        }

        // The clock's WaitForSeconds runs on scaled time, so raising timeScale also speeds up the
        // in-game clock. Starting from 1, these bounds keep it in whole steps from 1 to 9.
        if (CF2Input.GetKeyDown(KeyCode.Equals) && Time.timeScale < 9)
        {
            Time.timeScale += 1;
        }

        if (CF2Input.GetKeyDown(KeyCode.Minus) && Time.timeScale > 1)
        {
            Time.timeScale -= 1; 
        }

        if (this.transform.position.y < -5)
        {
            this.transform.position = Vector3.zero;
        }

        Running = CanMove && CF2Input.GetKey(KeyCode.LeftShift);

        if (CanMove == true)
        {
            // This is a fixed downward step each frame, not scaled by deltaTime. With default
            // gravity it is about 0.98 units, and the controller's collision stops it at the
            // ground.
            Controller.Move(Physics.gravity * 0.10f);

            float v = CF2Input.GetAxisRaw("Vertical");
            float h = CF2Input.GetAxisRaw("Horizontal");

            if (mainCamera.orthographic == true)
            {
                targetDirection = new Vector3(h, 0.0f, v);
            }
            else
            {
                Vector3 forward = mainCamera.transform.forward;
                forward.y = 0.0f;
                forward = forward.normalized;

                // Turns the flattened forward a quarter turn clockwise seen from above: forward
                // (0,0,1) gives right (1,0,0), so positive Horizontal moves right of the camera
                // view.
                Vector3 right = new Vector3(forward.z, 0.0f, -forward.x);

                targetDirection = h * right + v * forward;
            }

            // Smoothly rotate towards the target point.
            if (targetDirection != Vector3.zero)
            {
                targetRotation = Quaternion.LookRotation(targetDirection);

                // A Lerp factor of deltaTime*10 closes about a sixth of the remaining angle per
                // frame at 60 fps.
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 10);
            }

            else
            {
                targetRotation = Quaternion.identity;
            }

            //What movement animation to use if "Forward" is pressed
            if (v != 0 || h != 0)
            {
                ////If the "Running" boolean is true, then... run
                if (Running == true)
                {
                    MyAnimation.CrossFade(SprintAnimation);
                    // Movement follows transform.forward, not targetDirection, so the character
                    // walks where it faces and curves as it turns.
                    Controller.Move(transform.forward * RunSpeed * Time.deltaTime);
                }

                //If the "Running" boolean is false, then... Walk
                if (Running != true)
                {
                    MyAnimation.CrossFade(WalkAnimation);
                    Controller.Move(transform.forward * WalkSpeed * Time.deltaTime);
                }
            }

            //Idle animation
            else
            {
                MyAnimation.CrossFade(IdleAnimation);
            }
        }

        else
        {
            // KillScript swaps IdleAnimation to its kill animation while CanMove is false, so this
            // crossfade plays whatever name it set.
            MyAnimation.CrossFade(IdleAnimation);
        }

    }
}
