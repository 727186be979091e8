using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Keys for ObscuredPrefs. Names ending in "_" are prefixes, joined to a level, world, item or
/// achievement id, so "LEVEL_UNLOCKED_" + id forms one key per level.
/// </summary>
public static class PrefsPath 
{
	/// <summary>
	/// Changing a key string orphans the progress saved under the old one.
	/// </summary>
	public static ObscuredString allMusicKey = "ALL_MUSIC";
	public static ObscuredString allCuttersKey = "ALL_CUTTERS";
	public static ObscuredString allLevelsKey = "ALL_LEVELS";
	
	public static ObscuredString noAdsKey = "NO_ADS";
	public static ObscuredString appRated = "APP_RATED";
	public static ObscuredString optionsScreenshot = "OPTIONS_SCREENSHOT_ENABLED";
	public static ObscuredString hintShown = "HINT_SHOWN";
	
	public static ObscuredString musicEnabled = "MusicEnabled";
	public static ObscuredString sfxEnabled = "SFXEnabled";
	
	public static ObscuredString dangerFireWood = "DANGER_FIRE_WOOD_SHOWN";

	public static ObscuredString starsRecord = "STARS_RECORD_";
	public static ObscuredString timeRecord = "TIME_RECORD_";

	public static ObscuredString timesGameWasLaunched = "GAME_STAT_LAUNCH_COUNT";
	public static ObscuredString timeInGameTotal = "IN_GAME_TOTAL_TIME";

	public static ObscuredString musicSelected = "MUSIC_SELECTED";
	public static ObscuredString diamondsCount = "DIAMONDS_COUNT";
	public static ObscuredString hintsCount = "HINTS_COUNT";
	
	public static ObscuredString worldUnlocked = "WORLD_UNLOCKED_";
	public static ObscuredString levelUnlocked = "LEVEL_UNLOCKED_";
	public static ObscuredString levelFinished = "LEVEL_FINISHED_";
	
	public static ObscuredString itemUnlocked = "ITEM_UNLOCKED_";
	public static ObscuredString selectedItem = "ITEM_SELECTED_";
	
	public static ObscuredString cutterSelected = "CUTTER_SELECTED";
	
	public static ObscuredString showSpecialOfferNextTime = "NEXT_SPECIAL_OFFER";
	
	public static ObscuredString achievementUnlocked = "ACHIEVEMENT_UNLOCKED_";
}
