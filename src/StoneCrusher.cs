/*
 * Handles each tagged item that enters the trigger. It plays a sound, optionally spawns a prefab
 * at the item's position, destroys the item and fills a progress bar from how many siblings remain
 * under its parent. When two or fewer children remain, it switches on the end camera, destroys the
 * parent and raises level completion five seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoneCrusher : MonoBehaviour
{
    [SerializeField] private GameObject prefabInstance;
    [SerializeField] private AudioClip clip;
    [SerializeField]private Image progressBar;
    [SerializeField] GameObject endCamera;
    int totalPickables;
    [SerializeField]
    private bool destroyAfterTime = true;
    [SerializeField]
    private string itemTag="Rock";

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == itemTag)
        {
            SoundManager.Instance.PlayOneShot(clip);
            if(totalPickables<=0)
            {
                // This is captured on the first item only, as the parent's child count minus one.
                totalPickables = col.transform.parent.childCount-1;
                progressBar.transform.parent.gameObject.SetActive(true);
            }
          
            if (prefabInstance) {
                Instantiate (prefabInstance, col.transform.position, Quaternion.identity);
            }
            // Destroy is deferred to the end of the frame, so childCount here still includes the
            // current item.
            if(col.transform.parent.childCount<=2)
            {
                endCamera.SetActive(true);
                 Invoke("LevelComplete",5);
                Destroy(col.transform.parent.gameObject);
            }
            if (destroyAfterTime) {
                Destroy (col.gameObject);
            }
            // For the same reason, the count still includes this item. For example, if the first
            // hit finds 11 children, totalPickables is 10 and the fill is (11-2)/10 = 0.9.
            float fillAmount = (float)(col.transform.parent.childCount-2)/ totalPickables;
            progressBar.fillAmount=fillAmount;
        }
    }

    void LevelComplete()
    {
        EventManager.Instance.LevelCompleteEvent();
    }
}
