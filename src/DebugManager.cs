using UnityEngine;

/// <summary>
/// The debug manager object that Main creates and waits for. Nothing in the game uses it yet.
/// </summary>
public class DebugManager : MonoBehaviour
{
}
