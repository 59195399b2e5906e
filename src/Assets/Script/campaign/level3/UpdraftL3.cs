/*
 * Each frame copies the player's static sunbeam count and enables updraft1 once it equals exactly
 * 5.
 */
using UnityEngine;

[System.Serializable]
public class UpdraftL3 : MonoBehaviour
{
	public GameObject updraft1;
	public int sunbeams;


	public void Start ()
	{
		updraft1.SetActive(false);
	}

	public void Update ()
	{
		sunbeams = playerscript.sunbeamCounter;
		if(sunbeams == 5)
		updraft1.SetActive(true);
	}

}
