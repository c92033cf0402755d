/*
 * Lets the player tilt a dumper's arm and body from two input axes each frame, clamping each part
 * to its own angle range, and counts tagged items that enter its trigger. Each matching collider
 * is retagged so it is counted once. When the count reaches the number of children under items,
 * the dumper either starts the end-of-level camera sequence or activates the next destination and
 * hands its rigidbody back to physics, and then detaches items from its parent. The end sequence
 * waits five seconds and then raises the level-complete event through the EventManager singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Dumper : MonoBehaviour
{
    public float angle_ArmMin = -90;
    public float angle_bodyMin = -80;
    public Transform arm;
    public Transform body;
   
    public float angle_ArmMax;
    public float angle_bodyMax;
    public Transform items;
    public GameObject endCamera;
    public GameObject[] nextDestination;
    public bool dropItems = true;
    public GameObject dumperControls;
    public string dropableTag = "Rock";
    public bool endLevelAfterDrop = true;
    private int itemCount = 0;
    private int destCount = 0;

    void Update()
    {

        float rotate = CrossPlatformInputManager.GetAxis("Horizontal1");
        RotateX(arm, rotate, angle_ArmMax, angle_ArmMin);


        float rot = CrossPlatformInputManager.GetAxis("Vertical1");
        RotateX(body, rot, angle_bodyMax, angle_bodyMin);
    }

    void RotateX(Transform arm, float rot, float maxAngle, float minAngle)
    {
        // Euler angles come back in 0..360, so values above 180 are shifted to negative. For
        // example, 350 becomes -10, which lets Clamp work against negative minimums such as -90.
        float angle = arm.localEulerAngles.x;
        angle = (angle > 180) ? angle - 360 : angle;
        // Only x is kept, and y and z are reset to zero each frame. At angle -90 with min -90, an
        // input of -1 gives -91, which is clamped back to -90.
        arm.localEulerAngles = new Vector3(Mathf.Clamp(angle + rot, minAngle, maxAngle), 0, 0);
    }

    void RotateY(Transform arm, float rot, float maxAngle, float minAngle)
    {
        float angle = arm.localEulerAngles.y;
        angle = (angle > 180) ? angle - 360 : angle;
        arm.localEulerAngles = new Vector3(0, Mathf.Clamp(angle + rot, minAngle, maxAngle), 0);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == dropableTag)
        {
            // Retagging stops the same item from being counted again if it re-enters the trigger.
            other.gameObject.tag = "Untagged";
            itemCount += 1;
            // With 3 children under items, the third distinct drop meets this test.
            if (itemCount >= items.childCount)
            {
                if (endLevelAfterDrop)
                {
                    StartCoroutine(LevelEndCoroutine());
                }
                else if (nextDestination.Length > 0)
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    nextDestination[destCount].SetActive(true);
                    destCount += 1;
                    // destCount is held at the last index, so later completions reactivate the
                    // final destination instead of indexing past the array.
                    if (destCount >= nextDestination.Length)
                    {
                        destCount = nextDestination.Length - 1;
                    }
                }
                // Runs whichever branch was taken above once the count is reached.
                items.parent = null;
            }
        }
    }

    IEnumerator LevelEndCoroutine()
    {
        endCamera.SetActive(true);
        endCamera.GetComponent<Animator>().enabled = true;
        // WaitForSeconds uses scaled time, so a timeScale of 0 would hold the event back.
        yield return new WaitForSeconds(5);
        EventManager.Instance.LevelCompleteEvent();
    }
}
