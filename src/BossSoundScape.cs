/*
 * Plays the sound at soundIndex through the sound manager when started and stops it when disabled;
 * both calls skip when gameplayManager is unset, and re-enabling doesn't replay.
 */
using UnityEngine;

public class BossSoundScape : MonoBehaviour {

    public GameplayManager gameplayManager;

    public int soundIndex;

    // Use this for initialization
    void Start() {
        if (gameplayManager != null)
        {
            gameplayManager.gameManager.soundManager.PlaySoundByIndex(soundIndex);
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        if (gameplayManager != null)
        {
            gameplayManager.gameManager.soundManager.StopSoundByIndex(soundIndex);
        }
    }
}
