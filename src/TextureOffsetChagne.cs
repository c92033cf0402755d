/*
 * Scrolls the renderer's main texture continuously in the inspector-set direction and speed.
 */
using UnityEngine;

public class TextureOffsetChagne : MonoBehaviour
{
    public Renderer rend;
    public float speed = 1f;
    public Vector2 ScrollOffset = Vector2.zero;
    void Start()
    {
          rend = GetComponent<Renderer>();
    }

    void Update()
    {
      // The offset grows linearly with game time. For example, speed 2 at 3 seconds gives 6.
      float offset = Time.time * speed;
rend.material.SetTextureOffset ("_MainTex", new Vector2(ScrollOffset.x * offset,ScrollOffset.y * offset));
    }
}
