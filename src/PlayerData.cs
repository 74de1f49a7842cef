/*
 * Serializable save record of arcade, training and shared progress; ShopItem reads its coins and
 * equippedSkin through GameManager.playerSavedData.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData {
	// arcade
	public int arcadeBestScore;
	public int arcadeLives;
	public bool isExtraLifePopupAlreadyShown;
	public int lastArcadeLevelReached;
	// training/practice
	public int trainingBestScore;
	public int trainingLastScore;
	public int maxLevelTrainingReached;
	public int lastTrainingLevelReached;
	// common
	public int timesPlayed;
	public int coins;
	public int equippedSkin;
	public List<int> boughtSkins;
	public List<int> completedAchievements;
	public List<int> collectedAchievements;
}
