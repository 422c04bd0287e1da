using UnityEngine;

/// <summary>
/// Subclass of ImageChange so Bururun can drive the sound-off images separately.
/// </summary>
public class ImageChangeCustomB : ImageChange
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
        base.Update();
    }
}
