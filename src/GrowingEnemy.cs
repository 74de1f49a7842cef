using UnityEngine;

/// <summary>
/// A boss hazard that grows while it moves, up to maxScale. Reset puts it back to its scene size.
/// </summary>
public class GrowingEnemy : MonoBehaviour
{
    public float growSpeed = 0.5f;
    public float maxScale = 3f;

    private GameplayManager gameplayManager;
    private Vector3 startScale;
    private bool isMoving;

    void Awake()
    {
        startScale = transform.localScale;
    }

    void Start()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
        // Solid in arcade, where hits cost lives; a trigger in practice, as BlockEnemy does.
        GetComponent<Collider2D>().isTrigger = gameplayManager.gameManager.gameMode != (int)GameManager.GameMode.Arcade;
    }

    void Update()
    {
        if (isMoving && transform.localScale.x < maxScale)
        {
            float grown = Mathf.Min(maxScale, transform.localScale.x + growSpeed * Time.deltaTime);
            transform.localScale = new Vector3(grown, grown, transform.localScale.z);
        }
    }

    public void StartMoving()
    {
        isMoving = true;
        if (gameplayManager == null)
        {
            gameplayManager = FindObjectOfType<GameplayManager>();
        }
        gameplayManager.PlayBossSound();
    }

    public void Reset()
    {
        isMoving = false;
        transform.localScale = startScale;
    }
}
