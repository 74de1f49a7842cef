using UnityEngine;

/// <summary>
/// A boss hazard that turns around its centre while it moves. Reset puts it back at its scene angle.
/// </summary>
public class RotatingBoss : MonoBehaviour
{
    // Degrees per second; a negative value turns the other way.
    public float rotationSpeed = 90f;

    private GameManager gameManager;
    private Quaternion startRotation;
    private bool isMoving;

    void Awake()
    {
        startRotation = transform.localRotation;
    }

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        // Solid in arcade, where hits cost lives; a trigger in practice, as BlockEnemy does.
        GetComponent<Collider2D>().isTrigger = gameManager.gameMode != (int)GameManager.GameMode.Arcade;
    }

    void Update()
    {
        if (isMoving)
        {
            transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
        }
    }

    public void StartMoving()
    {
        isMoving = true;
        if (gameManager == null)
        {
            gameManager = FindObjectOfType<GameManager>();
        }
        gameManager.soundManager.PlayRotationSound();
    }

    public void Reset()
    {
        isMoving = false;
        transform.localRotation = startRotation;
    }
}
