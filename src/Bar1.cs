using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A marker bar with a number: each hundred, the daily best and the previous score.
/// </summary>
public class Bar1 : MonoBehaviour
{
	public Image	image;
	public Text		hundredText;
}
