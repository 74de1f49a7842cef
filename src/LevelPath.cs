using UnityEngine;

/// <summary>
/// Forwards curve node events to the parent LevelController, which must sit on the direct parent.
/// </summary>
public class LevelPath : MonoBehaviour
{
    /// <summary>
    /// The path whose pathIndex is 0 should also be the first LevelPath child, since laps come from
    /// pathIndex 0 and speed from cursor 0.
    /// </summary>
    public int pathIndex = 0;
    private LevelController levelController;

    // Start is called before the first frame update
    void Start()
    {
        levelController = transform.parent.GetComponent<LevelController>();
    }

    public void OnNodeReached(int nodeIndex)
    {
        levelController.OnNodeReached(nodeIndex, pathIndex);
    }
}
