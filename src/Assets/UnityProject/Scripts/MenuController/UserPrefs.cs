/*
 * Holds the player's progress and settings as static fields that game code reads and changes
 * directly. The static constructor calls Load on the first use of the class, so every field is
 * filled before any read. Save writes every persisted field back to PlayerPrefs and flushes it.
 * Arrays are stored as comma-joined strings and parsed back by LoadInts and LoadBools, and an
 * absent key gives the built-in default.
 */
using System;
using UnityEngine;

// The player's progress and settings, kept through PlayerPrefs and read back when the game starts.
public static class UserPrefs
{
	public const int EPISODES = 3;
	public const int LEVELS = 18;
	/// <summary>
	/// Sizes unlockedCarUpgrades: 7 per car × 4 cars in VehicleManager.vehicleArray gives 28
	/// entries.
	/// </summary>
	public const int UPGRADES_PER_CAR = 7;

	public static int currentLevel, currentEpisode, currentVehicle, currentFontEpisode;
	public static int[] unlockLevelsArrays;
	public static bool[] episodeUnlockArray;
	public static bool isNewEpisodeUnlocked;
	public static int unlockedEpisodeNumber;
	public static int[] starsAgainstLevel;
	public static int LEVELCOMPLETE_TotalCoins, timeBonus, totalCoins;
	public static bool isSound, isMusic, RateUsNeverClicked;
	public static int adCounter, mistakes, accelerometerFactor, resolution;
	public static bool isIgnoreAds, isAllUnlocked, isTutorialShown;
	public static bool[] modesUnlockArray;
	public static bool[] unlockedCarUpgrades;

	// Only while the game runs.
	public static bool isAudioDisabled, isloading;
	/// <summary>
	/// Load and Save leave this field alone; it keeps its initializer's value unless code sets it.
	/// </summary>
	public static bool isAmazonBuild = false;

	/// <summary>
	/// Runs once, before the first access to any member, so callers need not call Load themselves;
	/// calling Load later rereads everything and replaces each array with a new instance.
	/// </summary>
	static UserPrefs ()
	{
		Load ();
	}

	// A new player's values, then whatever was saved.
	public static void Load ()
	{
		// Each second argument is used only when the key was never saved.
		currentLevel = PlayerPrefs.GetInt ("currentLevel", 1);
		currentEpisode = PlayerPrefs.GetInt ("currentEpisode", 1);
		currentVehicle = PlayerPrefs.GetInt ("currentVehicle", 1);
		currentFontEpisode = PlayerPrefs.GetInt ("currentFontEpisode", 0);
		// The default has one entry per episode (EPISODES = 3); a saved string of another length
		// comes back with that length.
		unlockLevelsArrays = LoadInts ("unlockLevelsArrays", new int[] { 1, 1, 1 });
		episodeUnlockArray = LoadBools ("episodeUnlockArray", new bool[] { true, false, false });
		isNewEpisodeUnlocked = PlayerPrefs.GetInt ("isNewEpisodeUnlocked", 0) == 1;
		unlockedEpisodeNumber = PlayerPrefs.GetInt ("unlockedEpisodeNumber", 0);
		starsAgainstLevel = LoadInts ("starsAgainstLevel", new int[LEVELS]);
		LEVELCOMPLETE_TotalCoins = PlayerPrefs.GetInt ("LEVELCOMPLETE_TotalCoins", 0);
		timeBonus = PlayerPrefs.GetInt ("timeBonus", 0);
		totalCoins = PlayerPrefs.GetInt ("totalCoins", 0);
		isSound = PlayerPrefs.GetInt ("isSound", 1) == 1;
		isMusic = PlayerPrefs.GetInt ("isMusic", 1) == 1;
		RateUsNeverClicked = PlayerPrefs.GetInt ("RateUsNeverClicked", 0) == 1;
		adCounter = PlayerPrefs.GetInt ("adCounter", 0);
		mistakes = PlayerPrefs.GetInt ("mistakes", 0);
		accelerometerFactor = PlayerPrefs.GetInt ("accelerometerFactor", 2);
		resolution = PlayerPrefs.GetInt ("resolution", 0);
		isIgnoreAds = PlayerPrefs.GetInt ("isIgnoreAds", 0) == 1;
		isAllUnlocked = PlayerPrefs.GetInt ("isAllUnlocked", 0) == 1;
		isTutorialShown = PlayerPrefs.GetInt ("isTutorialShown", 0) == 1;
		modesUnlockArray = LoadBools ("modesUnlockArray", new bool[] { true, false, false, false });
		// The length is read from VehicleManager at load time, so adding a car changes the default
		// size but not the size of an array already saved.
		unlockedCarUpgrades = LoadBools ("unlockedCarUpgrades", new bool[UPGRADES_PER_CAR * VehicleManager.vehicleArray.Length]);
		// These two are reset to false on every Load and never written by Save.
		isAudioDisabled = false;
		isloading = false;
	}

	public static void Save ()
	{
		PlayerPrefs.SetInt ("currentLevel", currentLevel);
		PlayerPrefs.SetInt ("currentEpisode", currentEpisode);
		PlayerPrefs.SetInt ("currentVehicle", currentVehicle);
		PlayerPrefs.SetInt ("currentFontEpisode", currentFontEpisode);
		// An int array is stored as, for example, "1,1,1" and read back by LoadInts.
		PlayerPrefs.SetString ("unlockLevelsArrays", string.Join (",", unlockLevelsArrays));
		// string.Join on a bool[] writes each value's ToString, such as "True,False,False", which
		// bool.Parse reads back.
		PlayerPrefs.SetString ("episodeUnlockArray", string.Join (",", episodeUnlockArray));
		PlayerPrefs.SetInt ("isNewEpisodeUnlocked", isNewEpisodeUnlocked ? 1 : 0);
		PlayerPrefs.SetInt ("unlockedEpisodeNumber", unlockedEpisodeNumber);
		PlayerPrefs.SetString ("starsAgainstLevel", string.Join (",", starsAgainstLevel));
		PlayerPrefs.SetInt ("LEVELCOMPLETE_TotalCoins", LEVELCOMPLETE_TotalCoins);
		PlayerPrefs.SetInt ("timeBonus", timeBonus);
		PlayerPrefs.SetInt ("totalCoins", totalCoins);
		PlayerPrefs.SetInt ("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt ("isMusic", isMusic ? 1 : 0);
		PlayerPrefs.SetInt ("RateUsNeverClicked", RateUsNeverClicked ? 1 : 0);
		PlayerPrefs.SetInt ("adCounter", adCounter);
		PlayerPrefs.SetInt ("mistakes", mistakes);
		PlayerPrefs.SetInt ("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt ("resolution", resolution);
		PlayerPrefs.SetInt ("isIgnoreAds", isIgnoreAds ? 1 : 0);
		PlayerPrefs.SetInt ("isAllUnlocked", isAllUnlocked ? 1 : 0);
		PlayerPrefs.SetInt ("isTutorialShown", isTutorialShown ? 1 : 0);
		PlayerPrefs.SetString ("modesUnlockArray", string.Join (",", modesUnlockArray));
		PlayerPrefs.SetString ("unlockedCarUpgrades", string.Join (",", unlockedCarUpgrades));
		// Flushes to storage now; without it the values set above are held in memory only.
		PlayerPrefs.Save ();
	}

	static int[] LoadInts (string key, int[] fallback)
	{
		// A null default tells a never-saved key from a saved string; a saved empty string would
		// split into one empty item, which int.Parse rejects with a FormatException.
		string saved = PlayerPrefs.GetString (key, null);
		return saved == null ? fallback : Array.ConvertAll (saved.Split (','), int.Parse);
	}

	static bool[] LoadBools (string key, bool[] fallback)
	{
		string saved = PlayerPrefs.GetString (key, null);
		return saved == null ? fallback : Array.ConvertAll (saved.Split (','), bool.Parse);
	}
}
