using System;
using UnityEngine;

/// <summary>
/// Today's best score and the plays since launch.
/// </summary>
public static class LoginTimer
{
	public const string DailyBestSave = "DailyBestSave";
	public const string DailyBestDateSave = "DailyBestDateSave";

	public static int OnePlayCount;

	/// <summary>
	/// Kept with its date, so a later day reads 0.
	/// </summary>
	public static int DailyBest
	{
		get { return PlayerPrefs.GetString( DailyBestDateSave ) == Today ? PlayerPrefs.GetInt( DailyBestSave ) : 0; }
		set
		{
			PlayerPrefs.SetString( DailyBestDateSave, Today );
			PlayerPrefs.SetInt( DailyBestSave, value );
		}
	}

	private static string Today { get { return DateTime.Now.ToString( "yyyyMMdd" ); } }
}
