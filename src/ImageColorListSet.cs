using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background colours set in the scene.
/// </summary>
public class ImageColorListSet : MonoBehaviour
{
	[SerializeField]
	private List<Color>	colorList;

	public List<Color> ColorList { get { return this.colorList; } }
}
