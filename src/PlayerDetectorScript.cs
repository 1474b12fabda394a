/*
 * Toggles the assigned KillScript by trigger contact: it is off at start, on when the Player
 * collider enters, and off when it exits.
 */
using UnityEngine;

public class PlayerDetectorScript : MonoBehaviour
{
    public Collider Player;
    public KillScript Victim;

    // Start is called before the first frame update
    public void Start()
    {
        Victim.enabled = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other == Player)
        {
            Victim.enabled = true;
        }
        else
        {
            // Any other collider entering also disables it, even while the player is still inside.
            Victim.enabled = false;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other == Player)
        {
            Victim.enabled = false;
        }
    }
}
