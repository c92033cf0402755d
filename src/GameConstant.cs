using UnityEngine;

/// <summary>
/// Holds no fields or behaviour; both Unity callbacks are empty, so attaching it changes nothing.
/// </summary>
public class GameConstant : MonoBehaviour
{



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
