using UnityEngine;

/// <summary>
/// Temp is the count shown on the Collectables text.
/// </summary>
public class HurdleCont : MonoBehaviour
{
    public static int Temp;
}
