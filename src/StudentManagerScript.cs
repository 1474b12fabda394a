/*
 * Only holds two public GameObject references and defines no methods.
 */
using UnityEngine;

public class StudentManagerScript : MonoBehaviour
{
    public GameObject StudentChan;
    public GameObject StudentKun;

}
