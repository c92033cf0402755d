/*
 * Spawns stone prefabs at a fixed point while textures scroll, then after a timed period stops
 * spawning and freezes the scrolling. It then plays an animation and raises level completion.
 * OnEnable starts both the repeating spawn and the timing coroutine, and the static done flag is
 * the only thing that halts spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StoneCollector : MonoBehaviour
{
    [SerializeField] private GameObject _stonePrefab;
    [SerializeField] private Transform _stonePosition;
    [SerializeField] private TextureOffsetChagne[] _textureOffsetMeshes;
    [SerializeField] private float _time=15f;

    /// <summary>
    /// Static, so once set it stops spawning for every instance; GamePlayUIManager resets it when a
    /// level loads.
    /// </summary>
    public  static bool done=false;
    
    void OnEnable()
    {
        foreach(TextureOffsetChagne offsetChagne in _textureOffsetMeshes)
        {
            offsetChagne.enabled=true;
        }
        // One stone spawns at once. The repeating call begins after 3 seconds and then fires every
        // second.
        CollectStones();
      InvokeRepeating("CollectStones",3, 1f);
      StartCoroutine("Wait");
    }

    void CollectStones()
    {
       if(!done)
       {
          Instantiate(_stonePrefab,_stonePosition.position,_stonePosition.rotation);
       }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(_time);

        // The invoke is never cancelled, so CollectStones keeps running but spawns nothing once
        // this flag is set.
        done=true;
        foreach(TextureOffsetChagne offsetChagne in _textureOffsetMeshes)
        {
            offsetChagne.enabled=false;
        }
        GetComponent<Animator>().enabled=true;
        // With the default _time of 15, level completion fires 20 seconds after enabling.
        yield return new WaitForSeconds(5);
        EventManager.Instance.LevelCompleteEvent();
    }
}
