/*
 * Each LateUpdate, moves this object to the character's position plus _offset.
 */
using UnityEngine;

public class FollowCharacter : MonoBehaviour
{
	public Vector3 _offset;

	void LateUpdate()
	{
		transform.position = MainCharacter._this._transform.position + _offset;
	}
}
