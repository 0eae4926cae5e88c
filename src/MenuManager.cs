using UnityEngine;

/// <summary>
/// The menu scene's choices that the race reads: the boat, the mode and the level.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static int TexInt, mode, CurrentLevel;
}
