/*
 * Counts one passed obstacle when any 2D collider enters this trigger while the enemy is moving.
 * It raises the score, increments the shared internalCounter, resizes the boss eye and refreshes
 * the progress bar, and adds an extra sound on level 34.
 */
using UnityEngine;

public class IncreaseScoreObject : MonoBehaviour
{
    GameManager gameManager;
    GameplayManager gameplayManager;

	// Use this for initialization
	void Start ()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
        gameManager = gameplayManager.gameManager;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        
        //Check for enemy obstacle
        if (gameManager.isEnemyMoving)
        {
            if(gameplayManager.levelIndex == 34)
            {
                gameManager.soundManager.PlaySpikyWallsSound();
            }

            gameManager.IncreaseScore();

            gameplayManager.internalCounter++;
            gameplayManager.UpdateBossEye();

            gameManager.UpdateProgressBar(gameplayManager.internalCounter, gameplayManager.changeObstacleNumber, false);
        }
    }
}
