/*
 * Hides floodCloud until ButtonPress shows it; this button then removes itself, Destroy taking
 * effect after the current frame.
 */
using UnityEngine;

[System.Serializable]
public class level1Cloud : MonoBehaviour
{
public GameObject floodCloud;

public Sprite button;

    // Use this for initialization
    public void  Start (){
		floodCloud.SetActive(false);
	}
		
	public void ButtonPress (){
		floodCloud.SetActive(true);
		Destroy(gameObject);
		GetComponent<SpriteRenderer>().sprite = button;	 
		 }
}
