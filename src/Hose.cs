using UnityEngine;

/// <summary>
/// The water spray; its power is set from the ski's speed.
/// </summary>
public class Hose : MonoBehaviour
{
    public static float m_Power;
}
