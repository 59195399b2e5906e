/*
 * While the player stays in this trigger, flips the parent's x scale by side and pushes the player
 * away, weakly when shielding.
 */
using UnityEngine;

[System.Serializable]
public class bigNimboidScript : MonoBehaviour
{
	public playerscript ps;
	
	public void Start ()
	{
		ps = GameObject.Find("player").GetComponent<playerscript>();
	}
	
	public void Update ()
	{

	}
	
	public void OnTriggerStay2D (Collider2D trig)
	{
		if(trig.name == "player")
		{
			var xdif = trig.transform.position.x - transform.position.x;
			
			Vector3 parentScale = transform.parent.localScale;
			parentScale.x = (xdif > 0 ? -1 : 1) * Mathf.Abs(transform.parent.localScale.x);
			transform.parent.localScale = parentScale;
			if(ps.isShielding)
			{
				var dir = new Vector2(Mathf.Sign(xdif),0);
				trig.GetComponent<Rigidbody2D>().AddForce(20 * dir);
			}
			else if(xdif != 0)
			{
				// Force falls with distance: xdif 0.5 gives 1000, xdif 2 gives 250, always away
				// from this object.
				var push = new Vector2(1/xdif,0);
				trig.GetComponent<Rigidbody2D>().AddForce(500 * push);
			}
		}
	}
}
