/*
 * Teleport, broadcast by the player on entering a puddle, moves the given object to destination's
 * position.
 */
using UnityEngine;

[System.Serializable]
public class puddleTeleport : MonoBehaviour
{
	public GameObject destination;

		// Use this for initialization
	public void Start ()
	{

	}
	

	public void Teleport (GameObject traveler)
	{
		traveler.transform.position = destination.transform.position;
	}
}
