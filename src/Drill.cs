using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Breaks rocks in contact with the drill. Touching a Rock starts particles, a looping sound and
/// its Vibrate animation, and adds it to a list. Each touch restarts a three-second BreakRock
/// timer. If contact lasts the full time, each listed rock becomes a broken-rock prefab, the
/// progress bar updates, and the last rock activates _parking.
/// </summary>
public class Drill : MonoBehaviour
{
    [SerializeField]
    private MachineType _machineType;

    [SerializeField]
    private GameObject _brokenRockPrefab;

    [SerializeField]
    private GameObject _parking;

    [SerializeField]
    private Vector3 _rotationSpeed = new Vector3(0, 150, 0);
    [SerializeField]
    private GameObject _particles;

    [SerializeField]
    private Image _progressBar;
    [SerializeField]
    private AudioClip _clip;

    private Coroutine lastCoroutine;
    private int totalPickables = 0;
    bool  done = false;

    List<GameObject> interactiveObjects = new List<GameObject>();

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Rock")
        {
            _particles.SetActive(true);
            SoundManager.Instance.PlayLoop(_clip);
            other.GetComponent<Animator>().SetBool("Vibrate", true);

            if (totalPickables <= 0)
            {
                // The parent's child count minus one is used as the rock total, so the parent is
                // expected to hold one extra child; the total is set once, on the first touch.
                totalPickables = other.transform.parent.childCount - 1;
                _progressBar.transform.parent.gameObject.SetActive(true);
            }


            if (!interactiveObjects.Contains(other.gameObject))
                interactiveObjects.Add(other.gameObject);

            if (lastCoroutine != null)
                StopCoroutine(lastCoroutine);

            // Each new rock restarts the timer, so all listed rocks break together three seconds
            // after the latest contact.
            lastCoroutine = StartCoroutine(BreakRock(interactiveObjects));

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Rock")
        {
            SoundManager.Instance.StopLoop();
            _particles.SetActive(false);
            other.GetComponent<Animator>().SetBool("Vibrate", false);

            interactiveObjects.Remove(other.gameObject);
            // Stopping the shared coroutine cancels breaking for every listed rock, not only the
            // one that left.
            StopCoroutine(lastCoroutine);
        }
    }

    IEnumerator BreakRock(List<GameObject> objects)
    {
        Debug.Log("number of rocks: " + objects.Count);
        yield return new WaitForSeconds(3);

       _particles.SetActive(false);
        SoundManager.Instance.StopLoop();

        foreach (var obj in objects)
        {
            Instantiate(_brokenRockPrefab, transform.position, Quaternion.identity);

            if (obj.transform.parent.childCount <= 1)
            {
                done = true;
            }

            // Destroy lands at frame end, so the count still includes this rock: with
            // totalPickables 4 and 5 children, the fill is (5 - 2) / 4 = 0.75, the share of rocks
            // left after this one.
            float progress = (float)(obj.transform.parent.childCount - 2) / totalPickables;
            _progressBar.fillAmount = progress;


            Destroy(obj);

            // Waiting a frame lets the Destroy take effect before the next rock's parent count is
            // read.
            yield return new WaitForEndOfFrame();

            if (done)
            {
                _progressBar.transform.parent.gameObject.SetActive(false);
                _progressBar.fillAmount = 0;
                _parking.SetActive(true);
                interactiveObjects.Clear();
                break;
            }
        }

        interactiveObjects.Clear();
    }

}
