/*
 * Drives a bomb-planting sequence on the character. Entering the plant area hides the joystick and
 * starts the "Plant Bomb" animation. That animation calls PlaceBomb, which drops the bomb, reveals
 * the wait area and restores the joystick. Entering the wait area plays the blast cutscene and
 * completes the level.
 */
using UnityEngine;

public class PlantBomb : MonoBehaviour
{
    [SerializeField]
    GameObject bomb;
    [SerializeField]
    Transform bombPosition;
    [SerializeField]
    GameObject blastCutScene;
    [SerializeField]
    GameObject waitArea;
    [SerializeField]
    GameObject characterJoystick;

    Animator anim;

    private void OnEnable()
    {
        // The joystick is shown each time this component is enabled.
        characterJoystick.SetActive(true);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Plant Area")
        {
            characterJoystick.SetActive(false);
            anim = GetComponent<Animator>();
            anim.SetTrigger("Plant Bomb");
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            // The area is switched off so it can only trigger once.
            other.gameObject.SetActive(false);
        }
        else if (other.gameObject.tag == "Wait Area")
        {
            blastCutScene.SetActive(true);
            other.gameObject.GetComponent<BoxCollider>().enabled = false;
            other.gameObject.SetActive(false);
            // Completion fires 0.4 seconds before the cutscene ends: a 5-second timeline gives 4.6
            // seconds.
            Invoke("LevelComplete", (float)blastCutScene.GetComponent<UnityEngine.Playables.PlayableDirector>().duration - 0.4f);
        }
    }

    /// <summary>
    /// Called by name from the planting animation started above.
    /// </summary>
    private void PlaceBomb()
    {
        bomb.transform.parent = null;
        bomb.transform.rotation = bombPosition.rotation;
        // Only x comes from bombPosition; the bomb keeps its current y and z.
        bomb.transform.position = new Vector3(bombPosition.position.x, bomb.transform.position.y, bomb.transform.position.z);
        waitArea.SetActive(true);
        characterJoystick.SetActive(true);
    }

    private void LevelComplete()
    {
        EventManager.Instance.LevelCompleteEvent();
    }
}
