using UnityEngine;

/// <summary>
/// The debug manager object: Main creates it and waits for it.
/// </summary>
public class DebugManager : MonoBehaviour
{
}
