/*
 * Each frame mirrors the player's static sunbeam count in this object's sprite, one sprite per
 * count from 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public class machine : MonoBehaviour
{
	public Sprite machine_empty;
	public Sprite machine1;
	public Sprite machine2;
	public Sprite machine3;
	public Sprite machine4;
	public Sprite machine5;
	public int sunbeams;
	
	
	public void Start ()
	{

	}
	
	public void Update ()
	{
		sunbeams = playerscript.sunbeamCounter;
		// Counts outside 0 to 5 match no branch, so the last sprite set stays.
		if(sunbeams == 0)
			GetComponent<SpriteRenderer>().sprite = machine_empty;
		else if(sunbeams == 1)
			GetComponent<SpriteRenderer>().sprite = machine1;
		else if(sunbeams == 2)
			GetComponent<SpriteRenderer>().sprite = machine2;
		else if(sunbeams == 3)
			GetComponent<SpriteRenderer>().sprite = machine3;
		else if(sunbeams == 4)
			GetComponent<SpriteRenderer>().sprite = machine4;
		else if(sunbeams == 5)
			GetComponent<SpriteRenderer>().sprite = machine5;
	

	
		}
}
