using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When this component is enabled, it picks a step from dropCementParking. If the parking is
/// inactive, a fill camera replaces the main camera for three seconds with physics frozen, then the
/// parking is activated. If the parking is active, the mixer snaps to dropPoint and raises
/// cementFill until it passes flatSurfacePosition, then brings back the main camera and raises
/// level complete.
/// </summary>
public class ConcreteMixer : MonoBehaviour
{
    public GameObject fillCementCamera;
    public GameObject dropCementCamera;
    public GameObject dropCementParking;
    public Transform dropPoint;
    public Transform cementFill;
    public float flatSurfacePosition = -0.46f;
    Camera mainCamera;

    private void OnEnable()
    {
        mainCamera = Camera.main;
        if (!dropCementParking.activeSelf)
        {
            StartCoroutine(FillMixer());
        }
        else
        {
            EmptyMixer();
        }
    }

    IEnumerator FillMixer()
    {
        EnableComponents(true);
        yield return new WaitForSeconds(3f);
        EnableComponents(false);
        dropCementParking.SetActive(true);
    }

    private void EnableComponents(bool enable)
    {
        fillCementCamera.SetActive(enable);
        mainCamera.enabled = !enable;
        GetComponent<Rigidbody>().isKinematic = enable;
        // Disabling the component does not stop the running FillMixer coroutine, so the parking
        // still gets activated after the wait.
        this.enabled = enable;
    }

    private void EmptyMixer()
    {
        transform.position = dropPoint.position;
        transform.rotation = dropPoint.rotation;
        GetComponent<Rigidbody>().isKinematic = true;
        dropCementCamera.SetActive(true);
        mainCamera.enabled = false;
        StartCoroutine(FillCement());
    }

    IEnumerator FillCement()
    {
        yield return new WaitForSeconds(0.5f);
        // Rises 0.8 units per second, so going from y = -1.46 to past -0.46 takes about 1.25
        // seconds.
        while (cementFill.position.y <= flatSurfacePosition)
        {
            cementFill.position += new Vector3(0, 0.8f * Time.deltaTime, 0);
            yield return null;
        }
        dropCementCamera.SetActive(false);
        mainCamera.enabled = true;

        EventManager.Instance.LevelCompleteEvent();

    }
}
