/*
 * Activates scoopCutter when a collider tagged DigArea enters this trigger and deactivates it on
 * any such exit, even if another DigArea still overlaps.
 */
using UnityEngine;

public class AreaDetector : MonoBehaviour
{
    public GameObject scoopCutter;
    public BoxCollider[] colliders;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "DigArea")
        {
            scoopCutter.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "DigArea")
        {
            scoopCutter.SetActive(false);
        }
    }
}
