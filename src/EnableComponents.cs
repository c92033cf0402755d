using UnityEngine;

public class EnableComponents : MonoBehaviour
{
    //harici component acmak icin kullandigim kod
    public BoxCollider col;

    void Start()
    {
        // col must be assigned; if left null, this line throws at start.
        col.enabled = true;
    }
}
