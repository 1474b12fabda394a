// Stand-in for the RPG camera asset: it keeps its camera at its starting offset from cameraPivot.
using UnityEngine;

public class RPG_Camera : MonoBehaviour
{
    public Transform cameraPivot;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - cameraPivot.position;
    }

    void Update()
    {
        transform.position = cameraPivot.position + offset;
    }
}
