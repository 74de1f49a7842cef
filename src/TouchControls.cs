using UnityEngine;

/// <summary>
/// The touch area that GameManager holds. Jumps are read through Input, so it has no members.
/// </summary>
public class TouchControls : MonoBehaviour {
}
