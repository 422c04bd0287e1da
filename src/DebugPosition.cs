using UnityEngine;

/// <summary>
/// Logs the world position every frame.
/// </summary>
public class DebugPosition : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log( transform.position );
	}
}
