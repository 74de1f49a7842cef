/*
 * Animates the final boss eye, made of a bulb, a ball and two lids found as children by position.
 * MakeEyeVisible shows it with the lids at scale 2.5. CloseEye moves them back to 2.5, OpenEye
 * moves them to 0 and pulses the ball, and Explode closes the eye and then plays the rays, the
 * white flash and the ending load. While isMoving and the game's enemy flag are both set, the ball
 * tracks the player's height. All these coroutines share the lid and ball objects, so each step
 * stops every coroutine before starting its own.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BossEye : MonoBehaviour {

    private GameObject player;
    private GameObject eyeBulb;
    private GameObject eyeBall;
    private GameObject eyeLidTop;
    private GameObject eyeLidBottom;

    private Vector3 eyeBallStartPosition;
    private float startDistanceWithPlayer;
    private float distanceWithPlayer;

    private bool isMoving;

    public GameObject lookAtObject;
    public Color hitColor;
    public GameObject raysContainer;
    public GameplayManager gameplayManager;
    public GameObject canvasWhite;


    // Use this for initialization
    void Start () {
        player = FindObjectOfType<PlayerController>().gameObject;
        FindChildren();

        foreach(Transform ray in raysContainer.transform) {
            ray.gameObject.SetActive(false);
        }

        raysContainer.SetActive(false);
        canvasWhite.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        
        if(isMoving && gameplayManager.gameManager.isEnemyMoving)
        {
            // Maps the player's world y to a local ball offset. For example, with a start y of
            // -1.9, a player at 0.1 gives -(2) / (2) * 0.2 = -0.2, and a player at the start y
            // gives 0. MoveTowards caps the motion at 1 unit per second.
            float positionY = -(player.transform.position.y-eyeBallStartPosition.y) / (0.1f - eyeBallStartPosition.y) *0.2f;

            Vector3 newPosition = eyeBall.transform.localPosition;
            newPosition.y = positionY;
         
            eyeBall.transform.localPosition = Vector3.MoveTowards(eyeBall.transform.localPosition, newPosition , Time.deltaTime * 1f);
        } else
        {
            // Whenever tracking is off, the ball snaps back to the centre.
            eyeBall.transform.localPosition = new Vector3(0, 0, 0);
        }        
	}

    /// <summary>
    /// The direction comes from the top lid alone, and both lids grow by the same amount. The
    /// do-while always takes at least one step and stops at the first step past the target, without
    /// clamping to it.
    /// </summary>
    IEnumerator MoveLidsToSize(float newScale, float speed)
    {
        float direction = 1;
        if(newScale < eyeLidTop.transform.localScale.y)
        {
            direction = -1;
        }
        do
        {
            eyeLidTop.transform.localScale += new Vector3(0, direction*Time.deltaTime*speed, 0);
            eyeLidBottom.transform.localScale += new Vector3(0, direction * Time.deltaTime * speed, 0);
            yield return new WaitForFixedUpdate();
        }

        // Si normalSize plus grand que la scale actuelle et qu'elle est plus petite que normalSize OU si normalSize plus petit que la scale actuelle et qu'elle est plus grande que normalSize --> On boucle et on augmente ou on réduit le lidSize
        while ((eyeLidTop.transform.localScale.y < newScale && direction==1) || (eyeLidTop.transform.localScale.y > newScale && direction == -1));

        yield return null;
    }

    /// <summary>
    /// Shrinks the ball's x scale while the bulb shows hitColor, waits timeToWaitAfter, then
    /// regrows it at double speed and sets it to exactly (0.7, 0.7, 1). Tracking is off throughout.
    /// With OpenEye's values (0.3, speed 3), shrinking from 0.7 takes about 0.13 s.
    /// </summary>
    IEnumerator ScaleBulb(float scaleTo, float speed, float timeToWaitAfter)
    {
        eyeBulb.GetComponent<SpriteRenderer>().color = hitColor;
        isMoving = false;
        do
        {
            eyeBall.transform.localScale -= new Vector3(Time.deltaTime * speed, 0, 0);
            yield return new WaitForFixedUpdate();
        } while (eyeBall.transform.localScale.x > scaleTo);

        yield return new WaitForSeconds(timeToWaitAfter);
        eyeBulb.GetComponent<SpriteRenderer>().color = Color.white;

        do
        {
            eyeBall.transform.localScale += new Vector3(Time.deltaTime * speed *2, 0, 0);
            yield return new WaitForFixedUpdate();
        } while (eyeBall.transform.localScale.x < 0.7f);
        eyeBall.transform.localScale = new Vector3(0.7f, 0.7f, 1);
        isMoving = true;

        yield return null;
    }

    public void UpdateSize(int number_of_current_hits)
    {
        // The lid target grows with the hit count; for example, 4 hits give 0.74, and 2.5 (the
        // closed scale) is passed after about 13.5 hits.
        float newTargetScale = number_of_current_hits * 0.185f;
        StopAllCoroutines();
        StartCoroutine(MoveLidsToSize(newTargetScale, 1));
    }

    void FindChildren()
    {
        eyeBulb = transform.GetChild(0).gameObject;
        eyeBall = transform.GetChild(1).gameObject;
        eyeLidTop = eyeBulb.transform.GetChild(0).gameObject;
        eyeLidBottom = eyeBulb.transform.GetChild(1).gameObject;
        // The world position is captured here and compared with the player's world y in Update.
        // Because MakeEyeVisible calls FindChildren again, it is recaptured then.
        eyeBallStartPosition = eyeBall.transform.position;
    }

    //STEP 1
    public void MakeEyeVisible()
    {
        FindChildren();
        eyeBulb.GetComponent<SpriteRenderer>().enabled = true;
        eyeBall.GetComponent<SpriteRenderer>().enabled = true;
        eyeLidTop.transform.localScale = new Vector3(1, 2.5f, 1);
        eyeLidBottom.transform.localScale = new Vector3(1, 2.5f, 1);
        isMoving = false;
    }

    //STEP 2
    public void CloseEye()
    {
        isMoving = false;
        StopAllCoroutines();
        StartCoroutine(MoveLidsToSize(2.5f, 5));
    }

    //STEP 3
    public void OpenEye(float timeToStayOpen)
    {
        // ScaleBulb sets isMoving back to false right away, so tracking only resumes once the ball
        // has regrown.
        isMoving = true;
        GetComponent<ParticleSystem>().Play();
        StopAllCoroutines();
        StartCoroutine(MoveLidsToSize(0, 5));
        StartCoroutine(ScaleBulb(0.3f, 3, timeToStayOpen));
    }

    //STEP 4
    public void Explode()
    {
        CloseEye();

        StartCoroutine(RaysAppearAnimation());
    }

    /// <summary>
    /// After 2 s, rays switch on one by one, each with a boss sound 0.05 higher in pitch. Each wait
    /// is the previous one divided by 1.2: 1.25, 1.04, 0.87 and so on. The 13th wait (about 0.14)
    /// is the first at or below 0.16, and from then on each step calls FadeIn.
    /// </summary>
    public IEnumerator RaysAppearAnimation()
    {
        yield return new WaitForSeconds(2);

        float pitch = 1;
       
        gameplayManager.gameManager.soundManager.PlayLastBossExplosionSound();

       

        float time = 1.5f;
        raysContainer.SetActive(true);
        foreach (Transform t in raysContainer.transform)
        {
            gameplayManager.gameManager.soundManager.PlayBossAppearSound(pitch, 1);
            pitch += 0.05f;
            t.gameObject.SetActive(true);
            if (time > 0) {
                time = time / 1.2f;
            } else
            {
                time = 0.1f;
            }

            if (time <= 0.16f)
                FadeIn();

            yield return new WaitForSeconds(time);
        }
        yield return null;
    }

    public void FadeIn()
    {
        // The active check means only the first call starts the fade.
        if (!canvasWhite.activeInHierarchy) { 
            canvasWhite.SetActive(true);
           StartCoroutine( FadeInCanvas());
        }
    }

    /// <summary>
    /// The alpha rises at 1.5 per second, so the screen is white after about 0.67 s. It holds for 4
    /// s, during which the rays and eye parts are hidden and LoadEnding runs. It then fades out at
    /// 0.25 per second, taking about 4 s.
    /// </summary>
    private IEnumerator FadeInCanvas()
    {
        float alpha = 0;
        do
        {
            canvasWhite.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            alpha = alpha + Time.deltaTime * 1.5f;
           
            yield return new WaitForFixedUpdate();
        } while (alpha < 1);

        yield return new WaitForSeconds(4);
        raysContainer.SetActive(false);
        eyeBall.SetActive(false);
        eyeBulb.SetActive(false);
        eyeLidBottom.SetActive(false);
        eyeLidTop.SetActive(false);
        gameplayManager.LoadEnding();
        GetComponent<SpriteRenderer>().enabled = false;

        StartCoroutine(FadeOutCanvas());

        yield return null;
    }

    IEnumerator FadeOutCanvas()
    {
        float alpha = 1;
        do
        {
            canvasWhite.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            alpha = alpha - Time.deltaTime * 0.25f;
           
            yield return new WaitForFixedUpdate();
        } while (alpha > 0);
        yield return null;
    }
}
