/*
 * Raises the water object every frame until its local height passes a target, then hides the
 * particles and enables this object's Animator. If completeLevel is set, it also raises the level
 * complete event two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FillWater : MonoBehaviour
{
    [SerializeField] GameObject water;
    [SerializeField] GameObject waterParticles;
    [SerializeField] bool completeLevel;

    [SerializeField] float fillAmount = 100;

    [SerializeField] float fillSpeed = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        // Turns the serialized offset into an absolute local height, e.g. start y 1 plus 100 gives
        // 101.
        fillAmount = water.transform.localPosition.y + fillAmount;
        Debug.Log("fillam: " + fillAmount);
        StartCoroutine(Fill());
    }


    IEnumerator Fill()
    {
        while (water.transform.localPosition.y <= fillAmount)
        {
            var newPos = water.transform.position;
            // Scaling by deltaTime makes fillSpeed units per second, so 0.2 rises 0.2 per second.
            newPos.y += fillSpeed * Time.deltaTime;
            water.transform.position = newPos;
            yield return null;
        }
        if (water.transform.localPosition.y >= fillAmount)
        {
            Debug.Log("done");
            waterParticles.SetActive(false);
            GetComponent<Animator>().enabled = true;

            if (completeLevel)
            {
                // Delays the level complete event by two seconds after filling ends.
                yield return new WaitForSeconds(2);
                Debug.Log("level complete");
                EventManager.Instance.LevelCompleteEvent();
            } 
        }
    }

}
