using System;
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// A new unique id at each read.
	/// </summary>
	public static string GenerateId { get { return Guid.NewGuid().ToString( "N" ); } }

	/// <summary>
	/// Turns the transform about z so that its up side faces the target.
	/// </summary>
	public static void LookAt2D( this Transform transform, Vector3 target, Vector2 up )
	{
		Vector3 dir = target - transform.position;
		float angle = ( Mathf.Atan2( dir.y, dir.x ) - Mathf.Atan2( up.y, up.x ) ) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler( new Vector3( 0, 0, angle ) );
	}
}
