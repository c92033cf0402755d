using UnityEngine;

/// <summary>
/// A prop the player carries to a builder; Builder clears picked when the building starts.
/// </summary>
public class BuilderProp : MonoBehaviour
{
    public static bool picked;
}
