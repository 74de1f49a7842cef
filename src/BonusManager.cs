/*
 * Spawns a group of bonus coins. It picks a random path container among its children, excluding
 * child 0, and records the coin count on GameplayManager. InvokeRepeating then places one Coin
 * prefab at that path's first point on each tick until the count is reached. Coins are parented to
 * coinsContainer, which lets RemoveAllCoins destroy them all.
 */
using UnityEngine;

public class BonusManager : MonoBehaviour {
    public GameplayManager gameplayManager;
    public GameManager gameManager;

    public GameObject coinsContainer;

    private int pathContainerIndex;
    private float timeInterval;
    private int spawnedQuantity;
    private int quantityToSpawn = 5;

    // Use this for initialization
    void Start () {
        gameManager = gameplayManager.gameManager;
	}

    public void RemoveAllCoins()
    {
        foreach (Transform child in coinsContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void SpawnGroupOfCoins()
    {
        // The integer Random.Range excludes its maximum, so the result runs from 1 to childCount -
        // 1.
        pathContainerIndex = Random.Range(1, transform.childCount);

        spawnedQuantity = 0;

        // Random.Range(-1, 10) gives -1 to 9, so a group has 16 to 26 coins.
        quantityToSpawn = 17 + Random.Range(-1, 10);

        // In Training, a boss passed before (the saved maximum is past the next level) gets a quarter
        // of the coins, e.g. 20 becomes 5 by integer division.
        if((gameManager.gameMode == (int)GameManager.GameMode.Training && gameManager.playerSavedData.maxLevelTrainingReached > gameplayManager.levelIndex+1))
        {
            quantityToSpawn = quantityToSpawn/4;
        }
        gameplayManager.bonusCoinsToCollect = quantityToSpawn;
        gameplayManager.bonusCoinsCollected = 0;
    
        gameplayManager.bonusCoinsDisappeared = 0;
        timeInterval = Random.Range(0.2f, 0.4f);
        // The interval is fixed for the whole group at 0.2 to 0.4 s, and the first coin appears
        // after 0.1 s.
        InvokeRepeating("SpawnCoin", 0.1f, timeInterval);
    }

    public void PlaySpawnSound()
    {
        gameManager.soundManager.PlayCoinsAppearSound();
    }

    //Spawn coins at the start of the chosen path container
    public void SpawnCoin()
    {
        // Ticks outside bonus mode spawn nothing and do not count toward quantityToSpawn.
        if (gameplayManager.isInBonusMode)
        {
            PlaySpawnSound();

            spawnedQuantity++;

            GameObject pathContainer = transform.GetChild(pathContainerIndex).gameObject;
            Vector3 coinPosition = pathContainer.transform.GetChild(0).transform.position;
            GameObject coin = (GameObject)Instantiate(Resources.Load("Prefabs/Coin"), coinPosition, Quaternion.identity);
            coin.transform.parent = coinsContainer.transform;
            coin.GetComponent<Coin>().Initialize(1, pathContainer, 10f, gameManager, gameplayManager);

            if (spawnedQuantity == quantityToSpawn)
                CancelInvoke();
        }
    }
}
