/*
 * Makes a path enemy face the player while the game is not in boss mode, and in boss mode flash
 * red for 0.4 s whenever the player touches it. Both trigger and solid contact are handled,
 * because LevelController makes enemy colliders triggers in Story mode and solid in Arcade mode.
 */
using UnityEngine;

public class PathEnemy : MonoBehaviour
{
    private GameplayManager gameplayManager;
    private Vector3 targetPosition;
    
    // Start is called before the first frame update
    void Start()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameplayManager.isInBossMode)
        {
            // Pointing the local x axis at the player rotates the sprite toward it each frame.
            transform.right = gameplayManager.player.transform.position - transform.position;
        }
    }

    private void ChangeToHitColor()
    {
        GetComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 1f);
    }

    private void ChangeToNormalColor()
    {
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && gameplayManager.isInBossMode)
        {
            ChangeToHitColor();
            // Invoked by name, so the method name must stay ChangeToNormalColor.
            Invoke("ChangeToNormalColor", 0.4f);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" && gameplayManager.isInBossMode)
        {
            ChangeToHitColor();
            Invoke("ChangeToNormalColor", 0.4f);
        }
    }
}
