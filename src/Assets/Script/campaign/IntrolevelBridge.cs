/*
 * Keeps Bridge2 hidden until ButtonPress, broadcast by a poking player, swaps this object's
 * sprite, shows Bridge2 and destroys Bridge1.
 */
using UnityEngine;

[System.Serializable]
public class IntrolevelBridge : MonoBehaviour
{
public GameObject Bridge1;
public GameObject Bridge2;
public Sprite button;

    // Use this for initialization
    public void  Start (){
		Bridge2.SetActive(false);
	}
		
	public void ButtonPress (){
		GetComponent<SpriteRenderer>().sprite = button;
        Bridge2.SetActive(true);
	    Destroy(Bridge1);
	}
}
