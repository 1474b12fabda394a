/*
 * Picks which of three music layers is audible from the player's sanity each frame: 80 plays Full
 * alone, 60 plays Med alone and 20 plays Low alone, and any other value leaves the volumes as last
 * set.
 */
using UnityEngine;

public class JukeboxScript : MonoBehaviour
{
    public PlayerScript Player;
    public AudioSource Full;
    public AudioSource Med;
    public AudioSource Low;

    public void Update()
    {
        if (Player.Sanity == 80)
        {
            Full.volume = 1;
            Med.volume = 0;
            Low.volume = 0;
        }
        if (Player.Sanity == 60)
        {
            Full.volume = 0;
            Med.volume = 1;
            Low.volume = 0;
        }
        if (Player.Sanity == 20)
        {
            Full.volume = 0;
            Med.volume = 0;
            Low.volume = 1;
        }
    }

}
