/*
 * Runs a boss block through a list of positions. After each wait of timeToHide, a position whose z
 * is not -1 gets a faint preview with a sound. After timeToCharge the block turns solid and
 * collidable, and after timeToHit it hides again. A z of -1 is only an extra pause. When the list
 * runs out it asks GameplayManager to load the next level. If the player touches it while solid,
 * it turns red and Reset restarts the whole sequence while the block slides back to the first
 * position.
 */
using System.Collections;
using UnityEngine;

public class BlockEnemy : MonoBehaviour {

    public Vector3[] positions;

    private GameManager gameManager;
    private GameplayManager gameplayManager;

    /// <summary>
    /// Starting at -2 makes the coroutine wait timeToHide twice (-2 to -1, then -1 to 0) before the
    /// first position, which is 0.5 s with the default values.
    /// </summary>
    private int index = -2;

    private bool isMoving;
    private bool isResetting;

    private float timeToCharge = 0.4f;
    private float timeToHit = 0.05f;
    private float timeToHide = 0.25f;

    // Use this for initialization
    void Start () {
        gameManager = FindObjectOfType<GameManager>();
        gameplayManager = FindObjectOfType<GameplayManager>();
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
    }

   

    public IEnumerator BlocksCoroutine()
    {
        // If positions is empty, the index reaches 0 == Length after the lead-in, the loop breaks,
        // and the next level loads after about 0.5 s.
        while(index >= -2 && index < positions.Length)
        {
            yield return new WaitForSeconds(timeToHide);

            // isResetting is cleared only as the sequence leaves its lead-in, so hits during the
            // first 0.25 s after a Reset are ignored.
            if(index == -1)
                isResetting = false;

            index++;

            if (index == positions.Length)
                break;

            if (index >= 0 && index < positions.Length)
            {
                // A z of -1 marks a gap step. Preview also copies z into the transform position
                // for attack steps.
                if (positions[index].z != -1)
                {
                    Preview();
                    yield return new WaitForSeconds(timeToCharge);
                    Hit();
                    yield return new WaitForSeconds(timeToHit);
                    Hide();
                } else
                {
                    yield return new WaitForSeconds(timeToHide);
                }
            }
        }

        LoadNextLevel();

        yield return null;
    }

    void Hide()
    {
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        GetComponent<Collider2D>().enabled = false;
    }

    void Preview()
    {
        gameManager.soundManager.PlayBossBlockSound1();
        transform.position = positions[index];
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
        GetComponent<Collider2D>().enabled = false;
    }

    void Hit()
    {
        gameManager.soundManager.PlayBossBlockSound2();
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

        GetComponent<Collider2D>().enabled = true;

        // In Main mode the collider is solid and OnCollisionEnter2D fires. In other modes it is a
        // trigger and OnTriggerEnter2D fires. Both handlers act the same way.
        if (gameManager.gameMode == (int)GameManager.GameMode.Main)
            GetComponent<Collider2D>().isTrigger = false;
      else
            GetComponent<Collider2D>().isTrigger = true;

        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void StartMoving()
    {
        StartCoroutine(BlocksCoroutine());
    }

    public void LoadNextLevel()
    {
        gameplayManager.LoadNextLevel();
    }

    /// <summary>
    /// The loop ends only when x and y match positions[0]; z is ignored. It needs at least one
    /// position.
    /// </summary>
    IEnumerator BackToStartPosition()
    {
        yield return new WaitForSeconds(0.5f);
        do
        {
            transform.position = Vector3.MoveTowards(transform.position, positions[0], 50 * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        } while (transform.position.x != positions[0].x || transform.position.y != positions[0].y);

        gameManager.isEnemyMoving = true;

        yield return null;
    }

    public void Reset()
    {
        if (!isResetting)
        {
            isResetting = true;
            // This also stops any earlier BackToStartPosition. Both new coroutines run together,
            // so the block slides back during the 0.5 s lead-in.
            StopAllCoroutines();
            index = -2;
            gameManager.isEnemyMoving = true;
            //Back to start position
            StartCoroutine(BackToStartPosition());
            //And start over
            StartCoroutine(BlocksCoroutine());
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            Reset();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            Reset();
        }
    }
}
