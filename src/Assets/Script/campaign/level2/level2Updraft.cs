/*
 * Reveals floodUpdraft when pressed, but the first press seen by any instance only clears
 * firstSwitch.
 */
using UnityEngine;

[System.Serializable]
public class level2Updraft : MonoBehaviour
{
public GameObject floodUpdraft;

public Sprite button;
/// <summary>
/// Static, so it is shared by all instances and kept across scene loads.
/// </summary>
public static bool firstSwitch = true;

    // Use this for initialization
    public void  Start (){
		floodUpdraft.SetActive(false);
	}

	public void ButtonPress (){
		if(firstSwitch)
			firstSwitch = false;
		else
			floodUpdraft.SetActive(true);
		
		Destroy(gameObject);
		GetComponent<SpriteRenderer>().sprite = button;
	}
}
