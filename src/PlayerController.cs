/*
 * Controls the player square: Space makes it jump while grounded, landing on Floor re-arms the
 * jump, beats make it dance, and touching an enemy hands off to GameplayManager and in Arcade mode
 * can kill it. Start finds the managers, remembers the start position, collects the skins and
 * calls ResetPlayer, which prebuilds a hidden fragmentation so Die only needs to show and explode
 * it. Any end squares copy the player's dances and jumps, and R reloads the scene at any time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    private GameplayManager gameplayManager;
    private GameManager gameManager;
    public ParticleSystem dustLeft;
    public ParticleSystem dustRight;
    /// <summary>
    /// Force added once per jump; end squares get 70% to 90% of it.
    /// </summary>
    private float jumpSpeed = 1100f;
    /// <summary>
    /// Cleared by Jump and set again by a Floor collision; it gates both jumping and dancing.
    /// </summary>
    private bool grounded = true;
    private Rigidbody2D body;
    private Vector3 currentPosition;
    private Vector3 startPosition;
    private Animator anim;
    private GameObject fragmentationObject;
    private GameObject[] pieces;
    private GameObject spriteObject;
    private GameObject hatsContainer;
    private GameObject skinsContainer;
    private GameObject[] hats;
    private GameObject[] skins;
    private Vector3 hatStartPosition;
    private Vector3 accessoryStartPosition;
    public GameObject beatBackgroundSquare;
    public GameObject endSquares;
    /// <summary>
    /// Last enemy collision, used by ArcadeDie when it is called without a collision.
    /// </summary>
    private Collision2D dieCollision;

    // Start is called before the first frame update
    void Start()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
        gameManager = FindObjectOfType<GameManager>();
        body = GetComponent<Rigidbody2D>();
        startPosition = transform.position;
        spriteObject = transform.Find("Sprite").gameObject;
        anim = spriteObject.GetComponent<Animator>();
        // Starts empty so the first ResetPlayer has no fragments to destroy.
        pieces = new GameObject[0];
        // Must run before ResetPlayer, whose EquipSkin indexes the skins array.
        InitializeSkins();
        ResetPlayer();
    }

    public void SquareBeat(int beatCounter)
    {
        if (grounded)
        {
            // Even beats play the full dance and odd beats the smaller one, so beat 4 gives
            // PlayerDance and beat 5 PlayerDanceLess.
            if (beatCounter % 2 == 0)
            {
                anim.Play("PlayerDance");
            }
            else
            {
                anim.Play("PlayerDanceLess");
            }

            if (endSquares != null)
            {
                if (endSquares.activeInHierarchy)
                {
                    foreach (Transform child in endSquares.transform)
                    {
                        if (beatCounter % 2 == 0)
                        {
                            // Each end square's first child holds its Animator.
                            child.GetChild(0).GetComponent<Animator>().Play("PlayerDance");
                        }
                        else
                        {
                            child.GetChild(0).GetComponent<Animator>().Play("PlayerDanceLess");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes Die: restores collider and sprite, re-equips the skin with physics off, clears the
    /// last death's pieces and builds a fresh hidden fragmentation for the next death.
    /// </summary>
    public void ResetPlayer()
    {
        transform.position = startPosition;
        GetComponent<BoxCollider2D>().enabled = true;
        spriteObject.GetComponent<SpriteRenderer>().enabled = true;
        EquipSkin();
        // Must come before CreateFragmentationPrefab, which replaces the pieces array these
        // destroys read from.
        CleanUpFragments();
        CreateFragmentationPrefab();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (gameManager.isGameStarted && buttonPressed())
        {
            Jump();
        }
    }

    public void Jump()
    {
        if (grounded)
        {
            // The first Story jump before the tutorial is passed hides the tutorial text and loads
            // the first level a second later; the flag keeps this to one time.
            if (gameManager.gameMode == (int)GameManager.GameMode.Story && gameManager.tutorialPassed == false && gameplayManager.isFirstJumpDone == false)
            {
                gameManager.HideTutorialText1(true);
                Invoke("LoadFirstLevel", 1f);
                gameplayManager.isFirstJumpDone = true;
            }
            anim.Play("PlayerJump", -1, 0f);
            PlayJumpSound();
            grounded = false;
            body.AddForce(Vector2.up * jumpSpeed);
            if (endSquares != null)
            {
                if (endSquares.activeInHierarchy)
                {
                    // The landing sound is timed at 0.375 s rather than tied to the end squares'
                    // collisions.
                    Invoke("PlayEndingLandingSound", 0.375f);
                    foreach (Transform child in endSquares.transform)
                    {
                        child.GetChild(0).GetComponent<Animator>().Play("PlayerJump", -1, 0f);
                        child.GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpSpeed * Random.Range(0.7f, 0.9f));
                    }
                }
            }
        }
    }

    private void LoadFirstLevel()
    {
        gameplayManager.LoadNextLevel(false, 0, false);
        gameplayManager.isFirstJumpDone = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Enemy")
        {
            gameplayManager.HandlePlayerAndEnemyCollision();
            // Puts game speed back to normal after the gameplay manager has handled the hit.
            Time.timeScale = 1f;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Floor")
        {
            // Dust and landing sound play only after the game has started, so landing at scene
            // load is silent.
            if (gameManager.isGameStarted)
            {
                PlayGroundedSound();
                dustLeft.Play();
                dustRight.Play();
            }
            grounded = true;
        }
        else if (coll.gameObject.tag == "Enemy")
        {
            dieCollision = coll;
            // Lives drop on every enemy collision; death follows only in Arcade mode, while
            // enemies move and lives are at 0 or below.
            gameplayManager.DecreaseArcadeLives();
            if (gameManager.gameMode == (int)GameManager.GameMode.Arcade && gameManager.isEnemyMoving && gameplayManager.arcadeLives <= 0)
            {
                ArcadeDie(coll);
            }
        }
    }

    /// <summary>
    /// Pushes the pieces away from the enemy; with the player at (0,0) and the enemy at (3,4), the
    /// direction is (-0.6,-0.8), and Die scales it to a force of (-450,-600) on each piece.
    /// </summary>
    public void ArcadeDie(Collision2D coll = null)
    {
        gameplayManager.HandlePlayerAndEnemyCollision();
        Vector3 deathForce = transform.position;
        if (coll != null)
        {
            deathForce -= coll.transform.position;
        }
        else
        {
            // Without an argument, the stored dieCollision must already be set by an earlier enemy
            // collision.
            deathForce -= dieCollision.transform.position;
        }
        deathForce.Normalize();
        Die(deathForce);
    }

    private void PlayEndingLandingSound()
    {
        gameManager.soundManager.PlayEndingLandingSound();
    }

    private void PlayJumpSound()
    {
        gameManager.soundManager.PlayJumpSound();
    }

    private void PlayGroundedSound()
    {
        gameManager.soundManager.PlayGroundedSound();
    }

    private void PlayDieSound()
    {
        gameManager.soundManager.PlayArcadeCollisionSound();
    }

    private bool buttonPressed()
    {
        return Input.GetKeyDown(KeyCode.Space);
    }

    public void EquipSkin()
    {
        // Turns every skin off first, so at most the saved skin is active afterward.
        UnequipAllSkins();
        // A negative equippedSkin means no skin. Otherwise it must be below skins.Length. Physics
        // stays off so the skin rides along with the player, back in its place after a death.
        if (gameManager.playerSavedData.equippedSkin >= 0)
        {
            skins[gameManager.playerSavedData.equippedSkin].SetActive(true);
            skins[gameManager.playerSavedData.equippedSkin].GetComponent<Rigidbody2D>().simulated = false;
            skins[gameManager.playerSavedData.equippedSkin].transform.localPosition = accessoryStartPosition;
        }
    }

    private void UnequipAllSkins()
    {
        for (var i = 0; i < skins.Length; i += 1)
        {
            skins[i].SetActive(false);
        }
    }

    private void CleanUpFragments()
    {
        if (pieces.Length > 0)
        {
            foreach (GameObject piece in pieces)
            {
                Destroy(piece);
            }
        }
    }

    private void InitializeSkins()
    {
        skinsContainer = transform.Find("Sprite/Skins").gameObject;
        skins = new GameObject[skinsContainer.transform.childCount];
        int i = 0;
        foreach (Transform child in skinsContainer.transform)
        {
            skins[i] = child.gameObject;
            skins[i].SetActive(false);
            // Overwritten on each child, so all skins share the last child's local position as
            // their rest position.
            accessoryStartPosition = child.localPosition;
            i += 1;
        }
    }

    private void CreateFragmentationPrefab()
    {
        // Built at the sprite's position under the player, with the sprite's sorting layer and
        // order so the pieces draw where the square did.
        fragmentationObject = (GameObject)Instantiate(Resources.Load("Prefabs/Fragmentation"), spriteObject.transform.position, Quaternion.identity);
        fragmentationObject.transform.SetParent(transform);
        fragmentationObject.GetComponent<Explodable>().extraPoints = 9;

        fragmentationObject.GetComponent<Explodable>().sortingLayerName = spriteObject.GetComponent<SpriteRenderer>().sortingLayerName;
        fragmentationObject.GetComponent<Explodable>().orderInLayer = spriteObject.GetComponent<SpriteRenderer>().sortingOrder;

        // Splits the sprite at once into child pieces, which are collected into pieces and kept
        // hidden until Die.
        fragmentationObject.GetComponent<Explodable>().fragmentInEditor();
        pieces = new GameObject[fragmentationObject.transform.childCount];
        int i = 0;
        foreach (Transform child in fragmentationObject.transform)
        {
            pieces[i] = child.gameObject;
            i += 1;
        }
        fragmentationObject.SetActive(false);
    }

    public void Die(Vector2 velocity)
    {
        // Collider off, so no more collisions arrive while dead; ResetPlayer turns it back on.
        GetComponent<BoxCollider2D>().enabled = false;
        spriteObject.GetComponent<SpriteRenderer>().enabled = false;
        if (gameManager.playerSavedData.equippedSkin >= 0)
        {
            // Turning physics on lets the worn skin fall on its own.
            skins[gameManager.playerSavedData.equippedSkin].GetComponent<Rigidbody2D>().simulated = true;
        }
        fragmentationObject.SetActive(true);
        fragmentationObject.GetComponent<Explodable>().explode();
        PlayDieSound();
        foreach (GameObject piece in pieces)
        {
            // Destroyed pieces compare equal to null in Unity, so they are skipped.
            if (piece != null)
            {
                piece.GetComponent<Rigidbody2D>().AddForce(velocity * 750f);
            }
        }
    }
}
