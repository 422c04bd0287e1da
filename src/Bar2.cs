using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The best score's marker bar.
/// </summary>
public class Bar2 : MonoBehaviour
{
	public Image	image;
	public Image	bestBarImage;
}
