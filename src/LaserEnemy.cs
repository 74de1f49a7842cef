using System.Collections;
using UnityEngine;

/// <summary>
/// A boss hazard that charges and fires, over and over. While charging it shows a harmless preview
/// with its collider off; when it fires its collider is on and it hits the player.
/// </summary>
public class LaserEnemy : MonoBehaviour
{
    public float timeToCharge = 1f;
    public float timeToFire = 0.5f;
    public float timeToRest = 1f;

    private GameManager gameManager;

    void Awake()
    {
        Hide();
    }

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        // Solid in arcade, where hits cost lives; a trigger in practice, as BlockEnemy does.
        GetComponent<Collider2D>().isTrigger = gameManager.gameMode != (int)GameManager.GameMode.Arcade;
    }

    public void StartMoving()
    {
        if (gameManager == null)
        {
            gameManager = FindObjectOfType<GameManager>();
        }
        StopAllCoroutines();
        gameManager.soundManager.PlayLaserLandscapeSound();
        StartCoroutine(LaserCoroutine());
    }

    IEnumerator LaserCoroutine()
    {
        while (true)
        {
            Preview();
            yield return new WaitForSeconds(timeToCharge);
            Fire();
            yield return new WaitForSeconds(timeToFire);
            Hide();
            yield return new WaitForSeconds(timeToRest);
        }
    }

    void Preview()
    {
        gameManager.soundManager.PlayBossLaserSound1();
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
        GetComponent<Collider2D>().enabled = false;
    }

    void Fire()
    {
        gameManager.soundManager.PlayBossLaserSound2();
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        GetComponent<Collider2D>().enabled = true;
    }

    void Hide()
    {
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        GetComponent<Collider2D>().enabled = false;
    }

    public void Reset()
    {
        StopAllCoroutines();
        if (gameManager != null)
        {
            gameManager.soundManager.StopBossLaserSound1();
        }
        Hide();
    }
}
