using UnityEngine;

public class BloodPoolSpawnerScript : MonoBehaviour
{
    public GameObject BloodPool;

    // Starts disabled; KillScript enables it once the student is dead.
    void Start()
    {
        BloodPool.transform.position = transform.position;
        BloodPool.SetActive(true);
    }
}
