/*
 * Attaches a weapon to the player's hand on the R key and enables the KillScripts in the scene.
 * Start makes the weapon an ordinary physics object and disables the KillScripts found at that
 * moment. Pressing R freezes the Rigidbody, snaps the weapon to the hold pose, parents it to the
 * hand, blends in the fist animation, shows the blood projector and enables the cached
 * KillScripts.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
    public Rigidbody _rg;
    public Collider _c;
    public Transform playerHand;
    public GameObject the_weapon;
    public Transform _weaponPos;
    public Animation player_anim;
    public Projector blood_weapon;

    // Cached references
    private List<KillScript> allKillScripts;

    public void Start()
    {
        blood_weapon.enabled = false;
        _c.isTrigger = false;
        _rg.isKinematic = false;

        // Only KillScripts on active objects when Start runs are cached, so ones that appear later
        // are never toggled here.
        allKillScripts = new List<KillScript>(FindObjectsOfType<KillScript>());
        foreach (var killScript in allKillScripts)
        {
            killScript.enabled = false;
        }
    }

    public void Update()
    {
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.R))
        {
            _c.isTrigger = true;
            _rg.isKinematic = true;
            _rg.useGravity = false;
            _rg.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
            blood_weapon.enabled = true;
            // Putting the clip on layer 1 with the hand as its mixing transform limits the blended
            // fist pose to the hand's bones, over the other animations.
            player_anim["f02_fist_00"].layer = 1;
            player_anim["f02_fist_00"].AddMixingTransform(playerHand);
            player_anim.Blend("f02_fist_00");
            the_weapon.transform.position = _weaponPos.position;
            the_weapon.transform.rotation = _weaponPos.rotation;
            the_weapon.transform.parent = playerHand;

            // Enable Kill scripts in the scene
            foreach (var killScript in allKillScripts)
            {
                killScript.enabled = true;
            }
        }
    }
}
