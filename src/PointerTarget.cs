/*
 * Points a shared pointer at this object while enabled, and hides and clears it when disabled.
 */
using UnityEngine;

public class PointerTarget : MonoBehaviour
{
    public GameObject pointer;

    void OnEnable()
    {
        pointer.SetActive(true);
        pointer.GetComponent<TargetLookAt>().target = transform;
    }

    void OnDisable()
    {
        // The pointer is checked here because it may already be destroyed during teardown.
        if (pointer) {
            pointer.SetActive(false);
            pointer.GetComponent<TargetLookAt>().target = null;
        }
    }

    void Start()
    {
        pointer.SetActive(true);
        pointer.GetComponent<TargetLookAt>().target = transform;
    }
}
