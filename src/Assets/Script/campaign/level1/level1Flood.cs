/*
 * Keeps the flood water and ground hidden until ButtonPress, sent when the poking player touches
 * this button, shows both and removes the button.
 */
using UnityEngine;

[System.Serializable]
public class level1Flood : MonoBehaviour
{
public GameObject floodWater;
public GameObject floodGround;

public Sprite button;

    // Use this for initialization
    public void  Start (){
		floodWater.SetActive(false);
		floodGround.SetActive(false);
	}

	public void ButtonPress (){
		floodWater.SetActive(true);
		floodGround.SetActive(true);
		Destroy(gameObject);
		GetComponent<SpriteRenderer>().sprite = button;
	}
}
