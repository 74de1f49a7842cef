using System.Collections;
using UnityEngine;

/// <summary>
/// The Game scene's background effects: one set for each music track (children of
/// tracksContainer, in track order), a boss set and a bonus set. Only one set is shown at a time,
/// and the shown set pulses on each music beat, as the title effects do.
/// </summary>
public class SFXManager : MonoBehaviour
{
    public GameplayManager gameplayManager;
    public GameObject tracksContainer;
    public GameObject bossFX;
    public GameObject bonusFX;
    public float restScale = 1f;
    public float beatScale = 1.2f;

    private int currentIndex;
    private GameObject shownFX;

    void Start()
    {
        // The first set follows the level the game starts on, as the first music track does.
        currentIndex = Mathf.Min(gameplayManager.levelIndex / 10, tracksContainer.transform.childCount - 1);
        if (!gameplayManager.isInBossMode)
        {
            ShowCurrentFX();
        }
    }

    public void ShowCurrentFX()
    {
        Show(tracksContainer.transform.GetChild(currentIndex).gameObject);
    }

    public void ShowBossFX()
    {
        Show(bossFX);
    }

    public void ShowBonusFX()
    {
        Show(bonusFX);
    }

    /// <summary>
    /// Past the last set the last one stays, as the music keeps its last track.
    /// </summary>
    public void LoadNext()
    {
        currentIndex = Mathf.Min(currentIndex + 1, tracksContainer.transform.childCount - 1);
        ShowCurrentFX();
    }

    public void Beat(int beatCounter)
    {
        if (shownFX == null || !gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (Transform child in shownFX.transform)
        {
            child.localScale = new Vector3(beatScale, beatScale, 1f);
            if (beatCounter % 2 == 0)
            {
                child.Rotate(new Vector3(0f, 0f, 45f));
            }
        }
        StartCoroutine(Unbeat());
    }

    private IEnumerator Unbeat()
    {
        yield return new WaitForSeconds(0.05f);
        if (shownFX != null)
        {
            foreach (Transform child in shownFX.transform)
            {
                child.localScale = new Vector3(restScale, restScale, 1f);
            }
        }
    }

    private void Show(GameObject fx)
    {
        foreach (Transform set in tracksContainer.transform)
        {
            set.gameObject.SetActive(false);
        }
        bossFX.SetActive(false);
        bonusFX.SetActive(false);
        fx.SetActive(true);
        shownFX = fx;
    }
}
