using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays its sprites once on the image and comes to rest on the first; count is the number of
/// frames played, so setting it to 0 replays them.
/// </summary>
public class ImageChange : MonoBehaviour
{
	[SerializeField]
	private Image			image;
	[SerializeField]
	private List<Sprite>	spriteList;
	[SerializeField]
	private float			interval = 0.1f;

	public int				count;
	private float			timer;

	// Update is called once per frame
	protected virtual void Update ()
	{
		if( this.count >= this.spriteList.Count ) {
			return;
		}
		this.timer += Time.deltaTime;
		if( this.timer < this.interval ) {
			return;
		}
		this.timer = 0;
		this.count++;
		this.image.sprite = this.spriteList[this.count % this.spriteList.Count];
	}
}
