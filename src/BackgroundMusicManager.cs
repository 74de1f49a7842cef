/*
 * Plays the game's background music: a set of level tracks taken from the children of
 * koreographsContainer, plus separate boss, bonus and end tracks. DisableAllTracks deactivates
 * every track except an optional named special track, so the Play and Start methods leave one
 * track active. Pause, stop and resume pick the target by game mode, checking bonus before boss
 * and otherwise using the level track at levelIndex / 10. The mute choice is kept in the "MusicOn"
 * PlayerPrefs key. "squareBeat" events from Koreographer bump a shared beat counter that goes to
 * the player and the SFX manager. Start fills the track array, so the other methods rely on it
 * having run.
 */
using UnityEngine;
using SonicBloom.Koreo;
using System.Collections;
using System.Collections.Generic;

public class BackgroundMusicManager : MonoBehaviour
{

    /// <summary>
    /// Filled in Start in the container's child order, so element i is the track for levels 10*i to
    /// 10*i+9.
    /// </summary>
    private GameObject[] koreographs;

    public PlayerController player;
    public SFXManager sfxManager;


    public GameplayManager gameplayManager;
  

    public GameObject bossKoreo;
    public GameObject bonusKoreo;
    public GameObject koreographsContainer;
    public GameObject endKoreo;

    /// <summary>
    /// Only incremented, once per squareBeat event, so it counts beats since Start.
    /// </summary>
    private int beatCounter;

    /// <summary>
    /// -1 means no level track has been picked yet. FadeOutMusic checks for that before indexing.
    /// StartNextTrack, ResumeCurrentTrack and the pause, stop and resume methods set it.
    /// </summary>
    private int index = -1;


    void Start()
    {
        //Add all musics to the koreographs array
        koreographs = new GameObject[koreographsContainer.transform.childCount];
        // The array has to be filled before DisableAllTracks and StartNextTrack run just below,
        // because both index into it.
        int i = 0;
        foreach (Transform child in koreographsContainer.transform)
        {
            koreographs[i] = child.gameObject;
            i++;
        }

        //Set all to inactive
        DisableAllTracks();

        //Start the first koreograph track only
        if (gameplayManager.levels[gameplayManager.levelIndex].GetComponent<LevelController>().levelType != LevelController.LevelType.Boss)
            StartNextTrack(true);

        // On a first run the key is missing, so music defaults to on. Either branch below also
        // plays a GUI sound through SetMute or UnsetMute.
        if(!PlayerPrefs.HasKey("MusicOn"))
            PlayerPrefs.SetInt("MusicOn",1);

      
        if (PlayerPrefs.GetInt("MusicOn")==0)
        {
            SetMute();
        }
        else
        {
            UnsetMute();
        }

        //Register for the Square Beat custom events
        Koreographer.Instance.RegisterForEvents("squareBeat", SquareBeat);
        Koreographer.Instance.RegisterForEvents("squareBeat2", SquareBeat2);
    }

    private void SquareBeat(KoreographyEvent evt)
    {
        // The counter is incremented before it is passed on, so the first beat delivered is 1.
        beatCounter++;
        player.SquareBeat(beatCounter);
        sfxManager.Beat(beatCounter);
    }

    private void SquareBeat2(KoreographyEvent evt)
    {
        
    }


    public void PauseMusic()
    {
        // Bonus is checked before boss, so if both flags are set the bonus track is paused.
        if (gameplayManager.isInBonusMode)
        {
            bonusKoreo.GetComponent<AudioSource>().Pause();
        }
        else if (gameplayManager.isInBossMode)
        {
            bossKoreo.GetComponent<AudioSource>().Pause();
        }
        else
        {
            // The index is recomputed from the current levelIndex instead of reusing the stored
            // one, so it follows level changes.
            index = LevelTrackIndex();

            koreographs[index].GetComponent<AudioSource>().Pause();
        }
    }

    public void StopMusic()
    {
        if (gameplayManager.isInBonusMode)
        {
            bonusKoreo.GetComponent<AudioSource>().Stop();
        }
        else if (gameplayManager.isInBossMode)
        {
            bossKoreo.GetComponent<AudioSource>().Stop();
        }
        else
        {
            index = LevelTrackIndex();

            koreographs[index].GetComponent<AudioSource>().Stop();
        }
    }

    public void ResumeMusic()
    {
        if (gameplayManager.isInBonusMode)
        {
            bonusKoreo.GetComponent<AudioSource>().UnPause();
        }
        else if (gameplayManager.isInBossMode)
        {
            bossKoreo.GetComponent<AudioSource>().UnPause();
        }
        else
        {
            index = LevelTrackIndex();

            koreographs[index].GetComponent<AudioSource>().UnPause();
        }

    }

    /// <summary>
    /// Ten levels share one track, e.g. levelIndex 23 gives index 2; past the last track, the last.
    /// </summary>
    private int LevelTrackIndex()
    {
        return Mathf.Min(gameplayManager.levelIndex / 10, koreographs.Length - 1);
    }

    public void SetMute()
    {
        // Every level track and the boss and bonus tracks go to volume 0. endKoreo is not touched.
        gameplayManager.gameManager.soundManager.PlayGUISound1();
        foreach (GameObject trk in koreographs)
        {

            trk.GetComponent<AudioSource>().volume = 0;
        }

        bossKoreo.GetComponent<AudioSource>().volume = 0;
        bonusKoreo.GetComponent<AudioSource>().volume = 0;
      
    }

    public void UnsetMute()
    {
        gameplayManager.gameManager.soundManager.PlayGUISound1();

        // The counter gives only the first level track 0.95. All other level tracks get 1, the
        // boss track 0.3 and the bonus track 1.
        int i = 0;
        foreach (GameObject trk in koreographs)
        {
            if (i == 0)
                trk.GetComponent<AudioSource>().volume = 0.95f;
            else
                trk.GetComponent<AudioSource>().volume = 1;

            i++;
        }

        bossKoreo.GetComponent<AudioSource>().volume = 0.3f;
        bonusKoreo.GetComponent<AudioSource>().volume = 1;
    }

    public void FadeOutMusic()
    {
        // Boss is checked before bonus here. A level track is faded only once index has been set
        // (>= 0); otherwise nothing happens.
        GameObject trackToFade = null;
        if (gameplayManager.isInBossMode)
        {
            trackToFade = bossKoreo;
        }
        else if (gameplayManager.isInBonusMode)
        {
            trackToFade = bonusKoreo;
        }
        else if (index >= 0)
        {
            trackToFade = koreographs[index];
        }

        if (trackToFade != null)
        {
            StartCoroutine(_FadeOut(trackToFade, 1f));
        }
    }

    /// <summary>
    /// Lowers the volume linearly each frame by startVolume * deltaTime / FadeTime, so the fade
    /// takes about FadeTime seconds whatever the starting level. For example, from 0.95 with
    /// FadeTime 1, a 0.1 s frame removes 0.095. If the track is already muted (volume 0), the loop
    /// is skipped and the track stops at once. Afterwards the original volume is restored, so a
    /// later Play starts at the old level.
    /// </summary>
    IEnumerator _FadeOut(GameObject koreo, float FadeTime)
    {
        AudioSource audio = koreo.GetComponent<AudioSource>();
        float startVolume = audio.volume;

        while (audio.volume > 0)
        {
            audio.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audio.Stop();
        audio.volume = startVolume;
    }

    public void ResumeCurrentTrack()
    {
        DisableAllTracks();

        index = LevelTrackIndex();

        koreographs[index].SetActive(true);
        // Calls Play, not UnPause, so the level track restarts from its beginning.
        koreographs[index].GetComponent<AudioSource>().Play();
    }

    public void PlayBossMusic()
    {
        DisableAllTracks("boss");

        // Only activates the boss object. No Play call is made here.
        bossKoreo.SetActive(true);
    }

    public void PlayBonusMusic()
    {

        DisableAllTracks("bonus");

        bonusKoreo.SetActive(true);

    }

    public void StopBossMusic()
    {
     
        bossKoreo.SetActive(false);
    }

    public void StopBonusMusic()
    {
   

        bonusKoreo.SetActive(false);
    }

    public void PlayEndMusic()
    {
        DisableAllTracks("end");

        endKoreo.SetActive(true);
    }

    public void StopEndMusic()
    {
        endKoreo.SetActive(false);
    }

    public void StartNextTrack(bool fromStart=false)
    {
        // Integer division groups ten levels per track; for example levelIndex 25 gives 2. If that
        // is at or past the number of child tracks, nothing changes and the current track keeps
        // playing.
        int next = gameplayManager.levelIndex / 10;

        if(next < koreographsContainer.transform.childCount)
        {
            index = next;
            DisableAllTracks();

            //Start new track
            koreographs[index].SetActive(true);
            koreographs[index].GetComponent<AudioSource>().Play();
            
            // Start passes true, so SFXManager.LoadNext runs only on later track changes.
            if(!fromStart)
                sfxManager.LoadNext();
        }
      
    }

    /// <summary>
    /// exception names the one special track ("boss", "bonus" or "end") to leave untouched. null or
    /// any other string disables all of them. Level tracks are always deactivated.
    /// </summary>
    private void DisableAllTracks(string exception = null)
    {
        if (exception != "boss")
            StopBossMusic();

        if (exception != "bonus")
            StopBonusMusic();

        if (exception != "end")
            StopEndMusic();

        for (int i = 0; i < koreographsContainer.transform.childCount; i++)
        {
            koreographs[i].SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            // Pressing G advances to the track for the current levelIndex and also calls
            // SFXManager.LoadNext.
            StartNextTrack();
        }
    }
}
