/*
 * Trigger handler with two modes, chosen by pickableObjectTag. In "Sand" mode, each touched child
 * of a group plays a sound, spawns a one-second effect, is destroyed and updates the progress bar.
 * The level completes when the group is nearly empty. In "Pipe" mode, the first opaque piece
 * touched is carried by snapping it onto prefabInstance's transform. Touching a mode-2 piece with
 * the same texture consumes the carried piece, makes the target opaque and counts it toward
 * maxPickables.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Pickable : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabInstance;
    [SerializeField]
    private AudioClip clip;

    [SerializeField]
    bool destroyAfterTime = true;

    [SerializeField]
    string pickableObjectTag = "Sand";
    [SerializeField]
    int maxPickables = 5;

    int objectCount = 0;
    GameObject pickable;
    private int totalPickables = 0;
    public Image progressBar;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == pickableObjectTag)
        {
            if (pickableObjectTag == "Sand")
            {
                SoundManager.Instance.PlayOneShot(clip);
                if (totalPickables <= 0)
                {
                    // The total is taken once, on the first touch: a parent with 11 children gives
                    // 10.
                    totalPickables = col.transform.parent.childCount - 1;
                    progressBar.transform.parent.gameObject.SetActive(true);
                }
                if (prefabInstance)
                {
                    GameObject instance = Instantiate(prefabInstance, col.transform.position, Quaternion.identity);
                    Destroy(instance, 1f);
                }
                // Destroy is deferred to the end of the frame, so childCount still includes the
                // piece just touched.
                if (col.transform.parent.childCount <= 2)
                {
                    EventManager.Instance.LevelCompleteEvent();
                    Destroy(col.transform.parent.gameObject);
                }
                if (destroyAfterTime)
                {
                    Destroy(col.gameObject);
                }
                // The touched piece is still counted here. With 11 children and a total of 10, the
                // first touch fills (11 - 2) / 10 = 0.9.
                float fillAmount = (float)(col.transform.parent.childCount - 2) / totalPickables;
                progressBar.fillAmount = fillAmount;

            }
            else if (pickableObjectTag == "Pipe")
            {
                Material pickCopy = col.transform.GetComponent<MeshRenderer>().material;
                if (pickable && pickCopy.GetFloat("_Mode") == 2 && pickCopy.mainTexture == pickable.GetComponent<MeshRenderer>().material.mainTexture)
                {
                    Destroy(pickable);
                    SetupMaterialWithBlendMode(pickCopy);
                    // Untagging the target stops it from being matched again.
                    col.gameObject.tag = "Untagged";
                    objectCount++;
                    if (objectCount >= maxPickables)
                    {
                        EventManager.Instance.LevelCompleteEvent();
                    }
                }
                else if (!pickable && col.transform.GetComponent<MeshRenderer>().material.GetFloat("_Mode") == 0)
                {
                    pickable = col.gameObject;
                    pickable.transform.position = prefabInstance.transform.position;
                    pickable.transform.rotation = prefabInstance.transform.rotation;
                    pickable.transform.parent = prefabInstance.transform.parent;
                    // The collider is turned off so the carried piece no longer fires triggers.
                    pickable.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the material fully opaque. It sets the colour to white, _Mode to 0, blending to
    /// One/Zero and depth writes on, clears the alpha keywords, and sets renderQueue to -1 so the
    /// shader's own queue is used.
    /// </summary>
    public static void SetupMaterialWithBlendMode(Material material)
    {
        Color color = Color.white;
        color.a = 1;
        material.color = color;
        material.SetFloat("_Mode", 0);
        material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
        material.SetInt("_ZWrite", 1);
        material.DisableKeyword("_ALPHATEST_ON");
        material.DisableKeyword("_ALPHABLEND_ON");
        material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        material.renderQueue = -1;
    }
}
