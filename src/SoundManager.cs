using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// These are the AudioSources on this object in component order. Each index used below must
	/// match that order, and every index must be below the component count.
	/// </summary>
	private AudioSource[] sounds;
    /// <summary>
    /// This stays 0 until PlaySoundByIndex is called, so resuming or stopping before then acts on
    /// source 0.
    /// </summary>
    private int currentBossSoundScapeIndex;

	/// <summary>
	/// The default must exist before PlaySound checks SoundsOn. A missing key would otherwise leave
	/// sounds silent.
	/// </summary>
	void Start()
	{
		// set to sound on by default
		if (!PlayerPrefs.HasKey("SoundsOn")) {
			PlayerPrefs.SetInt("SoundsOn", 1);
		}
		// load all AudioSources from player
		sounds = GetComponents<AudioSource>();
	}

	public void PlaySound (int index) {
		// don't play sound if SoundsOFF
		if (PlayerPrefs.HasKey("SoundsOn") && PlayerPrefs.GetInt("SoundsOn") == 1) {
			// Only a stored value of 1 counts as on. Any other value keeps the source silent.
			sounds[index].Play();
		}
	}

	// stop all SFX
	public void StopAllSounds () {
		// This stops every source, including music-like loops such as the boss soundscape.
		foreach (AudioSource sound in sounds) {
			sound.Stop();
		}
	}

	// resume "Boss Soundscape" SFX
	public void ResumeBossSoundscapeSound () {
		// Resumes whatever index PlaySoundByIndex last stored.
		PlaySound(currentBossSoundScapeIndex);
	}

	// play "Pause Button" SFX
	public void PlayPauseSound () {
		PlaySound(0);
	}

	// play "Lights On" SFX
	public void PlayLightsOnSound () {
		PlaySound(1);
	}

	// play "Lights Off" SFX
	public void PlayLightsOffSound () {
		PlaySound(2);
	}

	// play "Jump" SFX
	public void PlayJumpSound () {
		// modify pitch a bit
		sounds[3].pitch = 1.25f + Random.Range(-0.2f, 0.2f);
		// Pitch varies between 1.05 and 1.45 so repeated jumps do not sound identical.
		PlaySound(3);
	}

	// play "Land" SFX
	public void PlayGroundedSound () {
		// modify pitch a bit
		sounds[4].pitch = 1.0f + Random.Range(-0.1f, 0.1f);
		PlaySound(4);
	}

	// play "Training Collision" SFX
	public void PlayTrainingCollisionSound () {
		// modify pitch a bit
		sounds[5].pitch = 1.0f + Random.Range(0.0f, 0.1f);
		PlaySound(5);
	}

	// play "Arcade Collision" SFX
	public void PlayArcadeCollisionSound () {
		// modify pitch a bit
		sounds[6].pitch = 1.0f + Random.Range(-0.1f, 0.1f);
		PlaySound(6);
	}

	// play "Arcade Collision Preview" SFX
	public void PlayArcadeCollisionPreviewSound () {
		// modify pitch a bit
		sounds[6].pitch = 1.5f + Random.Range(-0.1f, 0.1f);
		PlaySound(6);
	}

	// play "Coins Appear" SFX
	public void PlayCoinsAppearSound () {
		// The isPlaying check stops repeated calls from restarting the clip before it ends.
		if (!sounds[7].isPlaying) {
			PlaySound(7);
		}
	}

	// play "Coins Collected" SFX
	public void PlayCoinsCollectedSound () {
		// modify pitch a bit
		sounds[8].pitch = 1.0f + Random.Range(0.0f, 0.15f);
		PlaySound(8);
	}

	// play "Boss Appear" SFX
	public void PlayBossAppearSound (float pitch = 1.0f, float volume = 1.0f) {
		// modify volume and pitch
		sounds[9].volume = volume;
		// The pitch and volume stay set on source 9 after the call, and a later call without
		// arguments resets them to 1.
		sounds[9].pitch = pitch;

		PlaySound(9);
	}

	// play "Boss Switch On" SFX
	public void PlayBossSwitchOnSound () {
		PlaySound(10);
	}

	// play "Boss Switch Off" SFX
	public void PlayBossSwitchOffSound () {
		PlaySound(11);
	}

	// play "Boss Bonus Stop" SFX
	public void PlayBonusModeEndedSound () {
		PlaySound(12);
	}

	// play "Boss Wheel" SFX
    public void PlayBossWheelSound () {
		PlaySound(13);
	}

	// play "Boss Block 1" SFX
    public void PlayBossBlockSound1 () {
		// modify pitch a bit
		sounds[14].pitch = 1.0f + Random.Range(-0.2f, 0.1f);
		PlaySound(14);
	}

	// stop "Boss Block 1" SFX
	public void StopBossBlockSound1 () {
		sounds[14].Stop();
	}

	// play "Boss Block 2" SFX
	// stops "Boss Block 1" SFX if playing
	public void PlayBossBlockSound2 () {
		// The first block sound is stopped first so the two never overlap.
		StopBossBlockSound1();
		PlaySound(15);
	}

	// play "Boss Laser 1" SFX
	public void PlayBossLaserSound1 () {
		PlaySound(16);
	}

	// stop "Boss Laser 1" SFX
	public void StopBossLaserSound1 () {
		sounds[16].Stop();
	}

	// play "Boss Laser 2" SFX
	// stops "Boss Laser 1" SFX if playing
	public void PlayBossLaserSound2 () {
		// The first laser sound is stopped first so the two never overlap.
		StopBossLaserSound1();
		PlaySound(17);
	}

	// play "GUI" SFX
	// used for buttons
	public void PlayGUISound1 () {
		// modify pitch a bit
		sounds[18].pitch = 1.0f + Random.Range(-0.05f, 0.05f);
		PlaySound(18);
	}

	// play alternative "GUI" SFX
	// used for buttons
	public void PlayGUISound2 () {
		// modify pitch a bit
		sounds[19].pitch = 1.0f + Random.Range(-0.1f, 0.0f);
		PlaySound(19);
	}

	// play "Boss 5 Explosion" SFX
	public void PlayLastBossExplosionSound () {
		PlaySound(20);
	}

	// we remember a track index
	public void PlaySoundByIndex (int index) {
		// The index is stored first, so it is remembered even when sounds are off and nothing
		// plays.
		currentBossSoundScapeIndex = index;
		PlaySound(index);
	}

	public void StopSoundByIndex (int index) {
		if (sounds[index] != null) {
			sounds[index].Stop();
		}
	}

	// stop remembered track
	public void StopCurrentBossSoundscape () {
		sounds[currentBossSoundScapeIndex].Stop();
	}

	// "Boss Soundscape" SFX, group of sounds

	// play "Lava" SFX
	public void PlayLavaSound () {
		PlaySound(21);
	}

	// play "Blade" SFX
	public void PlayBladeSound () {
		PlaySound(22);
	}

	// play "Wind" SFX
	public void PlayWindSound () {
		PlaySound(23);
	}

	// play "Rotation" SFX
	public void PlayRotationSound () {
		PlaySound(24);
	}

	// play "Empty" SFX
	public void PlayEmptySound () {
		PlaySound(25);
	}

	// play "Touch Key" SFX
	public void PlayTouchKeySound () {
		PlaySound(26);
	}

	// play "Key Going Down" SFX
	public void PlayKeyGoingDownSound () {
		PlaySound(27);
	}

	// stop "Key Going Down" SFX
	public void StopKeyGoingDownSound () {
		sounds[27].Stop();
	}

	// play "Final Fade" SFX
	public void PlayFinalFadeSound () {
		// Like the coins sound, this is not restarted while it is already playing.
		if (!sounds[28].isPlaying) {
			PlaySound(28);
		}
	}

	// play "Boss Hit" SFX
	public void PlayBossHitSound () {
		// modify pitch a bit
		sounds[29].pitch = 1.0f + Random.Range(-0.05f, 0.05f);
		PlaySound(29);
	}

	// play "Buy" SFX
	public void PlayBuySound () {
		PlaySound(30);
	}

	// play "Ending Landing" SFX
	public void PlayEndingLandingSound () {
		// modify pitch a bit
		sounds[31].pitch = 1.0f + Random.Range(-0.1f, 0.1f);
		PlaySound(31);
	}

	// play "Laser Landscape" SFX
	public void PlayLaserLandscapeSound () {
		PlaySound(32);
	}

	// play "Spiky Walls" SFX
	public void PlaySpikyWallsSound () {
		PlaySound(34);
	}
}
