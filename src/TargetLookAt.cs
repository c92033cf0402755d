/*
 * Turns this object every frame to face the target that PointerTarget sets.
 */
using UnityEngine;

public class TargetLookAt : MonoBehaviour {
    public Transform target;

    void Update() {
        transform.LookAt(target);
    }
}
