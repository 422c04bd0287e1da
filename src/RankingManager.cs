using UnityEngine;

/// <summary>
/// What the ranking server gets: the user's name and the sum of all runs' scores.
/// </summary>
public static class RankingManager
{
	public const string UserNameSave = "UserNameSave";
	public const string TotalScoreSave = "TotatlScoreSave";

	public static string UserName
	{
		get { return PlayerPrefs.GetString( UserNameSave ); }
		set { PlayerPrefs.SetString( UserNameSave, value ); }
	}

	public static int TotalScore
	{
		get { return PlayerPrefs.GetInt( TotalScoreSave ); }
		set { PlayerPrefs.SetInt( TotalScoreSave, value ); }
	}
}
