/*
 * Patrols left and right by speed units per physics step, turning around and flipping its x scale
 * at each end.
 */
using UnityEngine;

[System.Serializable]
public class smallMonsterscript : MonoBehaviour
{
	public float speed;
	public bool direction = true;
	public int range;
	public int rangecounter = 0;
	

	// Use this for initialization
	public void Start ()
	{

	}
	
	public void FixedUpdate ()
	{
		// Starting at 0 turns it right first; the counter then runs up to range and back down.
		if(rangecounter == 0 || rangecounter == range)
		{
			direction = !direction;
			var theScale = transform.localScale.x * -1;
			Vector3 v = transform.localScale;
			v.x = theScale;
			transform.localScale = v;
		}
		if(direction)
		{
			transform.Translate(new Vector2(-1,0)*speed);
			rangecounter = rangecounter - 1;
		}
		if(!direction)
		{
			transform.Translate(new Vector2(1,0)*speed);
			rangecounter = rangecounter + 1;
		}
	}
}
