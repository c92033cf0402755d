/*
 * When an object tagged Player enters the trigger, it swaps the car controls for the excavator
 * controls. It also makes that object's rigidbody kinematic, so physics no longer moves it.
 */
using UnityEngine;

public class ExcavatorDetector : MonoBehaviour
{


    public GameObject carControls;
    public GameObject excavatorControls;


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            carControls.SetActive(false);
            excavatorControls.SetActive(true);
            col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
