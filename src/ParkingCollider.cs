/*
 * Trigger zones count how many objects with the zone's own tag are inside them, keeping the count
 * between 0 and 2. At 2, a coroutine fills the parking progress bar. If the bar reaches full while
 * the count is still 2, it hides the bar, calls ParkingManager.OnParking, clears the count and
 * destroys the zone's parent. Any matching exit lowers the count, empties and hides the bar, and
 * stops this instance's fill.
 */
using UnityEngine;

public class ParkingCollider : MonoBehaviour {
    /// <summary>
    /// Static, so every instance shares one count across both wheels and all zones in the scene;
    /// GamePlayUIManager resets it when a level loads.
    /// </summary>
    internal static int count = 0; // 2 is max count
    private GamePlayUIManager gpuic;
    Coroutine lastCoroutine;
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == transform.tag) {
            count++;
            // Clamping keeps the count at 2 even when more matching colliders enter, so the start
            // condition below still holds.
            if (count > 2) {
                count = 2;
            }
            Debug.Log("Count: " + count);
            if (count == 2) {
                // Stopping the previous fill first keeps a single fill coroutine per instance.
                if (lastCoroutine != null) {
                    StopCoroutine(lastCoroutine);
                }
                lastCoroutine = StartCoroutine(FillProgressBar());
            }
        }
    }
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == transform.tag) {
            count--;
            Debug.Log("Count: " + count);
            if (count < 0) {
                count = 0;
            }
            // The fill may have started on the other wheel's marker, so gpuic is looked up here too.
            if (!gpuic) {
                gpuic = FindObjectOfType<GamePlayUIManager>();
            }
            if (gpuic) {
                gpuic.parkingProgressBar.fillAmount = 0;
                gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(false);
            }
            if (lastCoroutine != null) {
                StopCoroutine(lastCoroutine);
            }
        }
    }

    System.Collections.IEnumerator FillProgressBar() {
        if (!gpuic) {
            gpuic = FindObjectOfType<GamePlayUIManager>();
        }
        gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(true);
        // An exit drops the count below 2, which ends this loop on whichever instance started it.
        while (count == 2 && gpuic) {
            Debug.Log("progress: " + gpuic.parkingProgressBar.fillAmount);
            if (gpuic.parkingProgressBar.fillAmount >= 1) {
                Debug.Log("fillingggggggg");
                gpuic.parkingProgressBar.fillAmount = 0;
                gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(false);
                ParkingManager pm = FindObjectOfType<ParkingManager>();
                pm.OnParking();
                count = 0;
                // Removing the parent removes this zone, so it cannot start another fill.
                Destroy(transform.parent.gameObject);
                break;
            }
            // At 0.5 per second, an empty bar takes about two seconds to reach 1.
            gpuic.parkingProgressBar.fillAmount += Time.deltaTime * 0.5f;
            yield return null;
        }
    }
}
