using UnityEngine;

/// <summary>
/// What the ranking server gets: the user's name and the sum of all runs' scores.
/// </summary>
public static class RankingManager
{
	public const string UserNameSave = "UserNameSave";
	public const string TotatlScoreSave = "TotatlScoreSave";

	public static string UserName
	{
		get { return PlayerPrefs.GetString( UserNameSave ); }
		set { PlayerPrefs.SetString( UserNameSave, value ); }
	}

	public static int TotatlScore
	{
		get { return PlayerPrefs.GetInt( TotatlScoreSave ); }
		set { PlayerPrefs.SetInt( TotatlScoreSave, value ); }
	}
}
