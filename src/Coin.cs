using UnityEngine;

/// <summary>
/// A bonus-round coin: it runs through the child points of its path container. Touched by the
/// player it is collected; at the last point it disappears. Either way it is destroyed, and once
/// every coin is collected or gone the bonus round ends.
/// </summary>
public class Coin : MonoBehaviour
{
    private int value;
    private GameObject pathContainer;
    private float speed;
    private GameManager gameManager;
    private GameplayManager gameplayManager;
    private int nextPoint = 1;
    private bool isDone;

    public void Initialize(int newValue, GameObject newPathContainer, float newSpeed, GameManager newGameManager, GameplayManager newGameplayManager)
    {
        value = newValue;
        pathContainer = newPathContainer;
        speed = newSpeed;
        gameManager = newGameManager;
        gameplayManager = newGameplayManager;
        nextPoint = 1;
    }

    void Update()
    {
        if (pathContainer == null || isDone)
        {
            return;
        }
        if (nextPoint >= pathContainer.transform.childCount)
        {
            Disappear();
            return;
        }
        Vector3 target = pathContainer.transform.GetChild(nextPoint).position;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            nextPoint++;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !isDone)
        {
            Collect();
        }
    }

    private void Collect()
    {
        isDone = true;
        gameManager.AddCoins(value);
        gameManager.soundManager.PlayCoinsCollectedSound();
        gameplayManager.bonusCoinsCollected++;
        Finish();
    }

    private void Disappear()
    {
        isDone = true;
        gameplayManager.bonusCoinsDisappeared++;
        Finish();
    }

    private void Finish()
    {
        Destroy(gameObject);
        if (gameplayManager.AreAllCoinsCollectedOrDisappeared())
        {
            gameplayManager.EndBonusMode();
        }
    }
}
