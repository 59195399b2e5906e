/*
 * Controls the umbrella-carrying player. Update sets gravity and drag, reads action keys unless on
 * water and move keys unless hiding, then clears grounded, which collision callbacks set again.
 * Trigger callbacks react by tag and reach other objects through BroadcastMessage calls named
 * LoadLevel, ButtonPress and Teleport. The flags umbrellaOpen, isPoking, isShielding and isHiding
 * pick sprites and gate actions; the nimboid script reads isShielding. The static sunbeamCounter
 * is read by level scripts.
 */
using UnityEngine;

[System.Serializable]
public class playerscript : MonoBehaviour
{
	public int speed = 10;
	public int jumpspeed = 20;
	/// <summary>
	/// True means facing left: the left key sets it and the right key clears it.
	/// </summary>
	public bool direction = true;
	public bool umbrellaOpen;
	public bool grounded;
	public bool onWater;
	public bool inUpdraft;
	public bool isPoking;
	public bool isShielding;
	public bool isHiding;

	/// <summary>
	/// Static, so it survives scene loads and is shared with the level scripts that poll it.
	/// </summary>
	public static int sunbeamCounter;
	public int numSunbeams = 5;

	/// <summary>
	/// Respawn starts from element 0, so it needs at least one entry.
	/// </summary>
	public GameObject[] respawnPoints;
	

	public Sprite closedNeutralSprite;
	public Sprite closedUpSprite;
	public Sprite closedForwardSprite;

	public Sprite openNeutralSprite;
	public Sprite openUpSprite;
	public Sprite openForwardSprite;


	public Sprite onWaterSprite;
	public Sprite hideSprite;

public Sprite sunbeam;


	public AudioClip collectSound;
	public AudioClip umbOpened;
	public AudioClip umbClosed;
	public AudioClip splash;
	public AudioClip nimboid;
	
	public void Start ()
	{
	
	}
	
	public void OnTriggerEnter2D (Collider2D trig)
	{
		if(trig.tag == "Water")
		{
			AudioSource.PlayClipAtPoint(splash, transform.position);

			// With the umbrella open the player floats: onWater blocks jumping and the action keys
			// until leaving the water.
			if(umbrellaOpen)
			{
				this.onWater = true;
			
				GetComponent<SpriteRenderer>().sprite = onWaterSprite;
			
			
			
			}
			else if(respawnPoints.Length > 0)
				Respawn();
		}
		else if(trig.tag == "Level")
		{
			// The trigger's LoadLevel handler changes scene; the counter is static, so it is
			// cleared here for the next level.
			trig.gameObject.BroadcastMessage("LoadLevel");
			sunbeamCounter = 0;//****resets sunbeams after each level
			
			}
		else if(trig.tag == "Sunbeam")
		{
		
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
			Destroy(trig.gameObject);
			sunbeamCounter = sunbeamCounter+1;
		
		}
		else if(trig.tag == "Updraft")
		{
		
			this.inUpdraft = true;
		
		}else if (isPoking && trig.tag=="Button"){
			trig.gameObject.BroadcastMessage("ButtonPress");
		}
		else if(trig.tag =="Puddle")
		{
				AudioSource.PlayClipAtPoint(splash, transform.position);
		
			trig.gameObject.BroadcastMessage("Teleport",gameObject);
		}
		else if(trig.name == "nimboid" && !isHiding)
		{
			
					// Hiding under the umbrella protects from a nimboid; otherwise the player is
					// sent to a respawn point.
					AudioSource.PlayClipAtPoint(nimboid, transform.position);
			
			
			Respawn();
		}
	}
	public void OnTriggerStay2D (Collider2D trig)
	{
		if (isPoking && trig.tag=="Button"){
			trig.gameObject.BroadcastMessage("ButtonPress");
		}
	}
	public void OnCollisionEnter2D (Collision2D coll)
	{
		// The blockage breaks only once numSunbeams (5 by default) are held; grounded is cleared
		// since the surface may be gone.
		if (coll.gameObject.name=="blockage" && sunbeamCounter>=numSunbeams){
			Destroy(coll.gameObject);
			grounded = false;
		}
	}
	public void OnCollisionStay2D (Collision2D coll)
	{
		// An upward first contact normal counts as standing on something.
		if (coll.contacts[0].normal.y>0){
			grounded = true;
			
			// Drags the player toward the platform's centre: 1 unit apart at deltaTime 0.02 moves
			// 0.12 units.
			if(coll.gameObject.name == "moving platform")
				transform.Translate(new Vector2(coll.gameObject.transform.position.x - transform.position.x,0)*Time.deltaTime*6);
		}
	}
	public void OnTriggerExit2D (Collider2D trig)
	{
		if(trig.tag == "Water")
		{
			onWater = false;
			
			if(umbrellaOpen)
				GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
			else
				GetComponent<SpriteRenderer>().sprite = closedNeutralSprite;
		}else if(trig.tag == "Updraft")
		{
		
			this.inUpdraft = false;
		
		}
	}
	
	public void Update ()
	{
		// Order matters: grounded is cleared last, so jumps only work when a collision-stay
		// callback set it since the previous frame.
		fallingUpdate();
		
		if(!onWater)
			actionKeysUpdate();
		if(!isHiding)
			moveKeysUpdate();
		
		grounded = false;
	}


	
	public void OnGUI ()
	{
		GUI.Box(new Rect(10,10,100,90), "Game Menu");
		
		if(GUI.Button(new Rect(20,40,80,20), "Restart"))
		{
			
			
			// The static counter survives the scene reload, so restart clears it explicitly.
			sunbeamCounter = 0;//**** resets sunbeams when restart
			Application.LoadLevel("Introlevel");
		}
		
		if(GUI.Button(new Rect(20,70,80,20), "Quit"))
			Application.Quit();

		GUI.Box(new Rect(120,10,200,30),"You've found: "+sunbeamCounter+"/5 Sunbeams!");
	}

	public void fallingUpdate ()
	{
		// Open in an updraft, negative gravity lifts the player; open elsewhere, low gravity and
		// high drag make a glide; closed, heavy gravity and no drag.
		if(umbrellaOpen)
		{
			if (inUpdraft)
			{
				GetComponent<Rigidbody2D>().gravityScale = -2;
				GetComponent<Rigidbody2D>().drag = 2;
			}
			else
			{
				GetComponent<Rigidbody2D>().gravityScale = 2;
				GetComponent<Rigidbody2D>().drag = 5;
			}
		}
		else
		{
			GetComponent<Rigidbody2D>().gravityScale = 8;
			GetComponent<Rigidbody2D>().drag = 0;
		}
	}
	
	public void moveKeysUpdate ()
	{
		if(Input.GetKey(KeyCode.UpArrow) && grounded && !onWater)
		{		
			Vector2 v = GetComponent<Rigidbody2D>().velocity;
			v.y = jumpspeed;
			GetComponent<Rigidbody2D>().velocity = v;
		}
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			// Moves speed units per second, e.g. 10 at a 0.02 s frame is 0.2 units.
			transform.Translate(new Vector2(-1,0)*Time.deltaTime*speed);
			if(!direction && !isPoking)
			{
				var theScale = transform.localScale.x *-1;
				Vector3 v = transform.localScale;
				v.x = theScale;
				transform.localScale = v;
				direction = true;
			}
		}
		if(Input.GetKey(KeyCode.RightArrow))
		{
			transform.Translate(new Vector2(1,0)*Time.deltaTime*speed);
			if(direction && !isPoking)
			{
				var theScale2 = transform.localScale.x * -1;
				Vector3 v = transform.localScale;
				v.x = theScale2;
				transform.localScale = v;
				direction = false;
			}
		}
	}
	
	public void actionKeysUpdate ()
	{
		if(Input.GetKeyDown(KeyCode.E))
		{
				// The sprite is chosen from the state before the toggle below.
				if(isShielding)
				{
					AudioSource.PlayClipAtPoint(umbClosed, transform.position);					

					GetComponent<SpriteRenderer>().sprite = closedForwardSprite;
				}

				else if(isPoking)
				{
					AudioSource.PlayClipAtPoint(umbOpened, transform.position);					

					GetComponent<SpriteRenderer>().sprite = openForwardSprite;
				}
				else if(umbrellaOpen)
				{
					AudioSource.PlayClipAtPoint(umbClosed, transform.position);
				
					GetComponent<SpriteRenderer>().sprite = closedNeutralSprite;
				}
				else
				{
					AudioSource.PlayClipAtPoint(umbOpened, transform.position);					

					GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
				}

			// Closing turns a shield into a poke and opening turns a poke into a shield, e.g.
			// poking then E leaves isShielding true with the umbrella open.
			var wasPoking = isPoking;
			isPoking = isShielding;
			isShielding = wasPoking;
			umbrellaOpen = !umbrellaOpen;

		}
	
		if(Input.GetKeyDown(KeyCode.W))
		{
			// W raises the umbrella: open hides under it, closed pokes upward.
			if(umbrellaOpen)
			{
				isHiding = true;
				GetComponent<SpriteRenderer>().sprite = openUpSprite;
			}
			else
			{
				isPoking = true;
				GetComponent<SpriteRenderer>().sprite = closedUpSprite;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.S) && umbrellaOpen)
		{
			isHiding = true;
			GetComponent<SpriteRenderer>().sprite = hideSprite;
		}
		
		if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
		{
			// A or D: an open umbrella shields forward, a closed one pokes forward.
			if(umbrellaOpen)
			{
				isShielding = true;
				GetComponent<SpriteRenderer>().sprite = openForwardSprite;
			}
			else
			{
				isPoking = true;
				GetComponent<SpriteRenderer>().sprite = closedForwardSprite;
			}
			
			// Turns to face the pressed key: A while facing right, or D while facing left, flips
			// the scale.
			if((Input.GetKeyDown(KeyCode.A) && !direction) || (!Input.GetKeyDown(KeyCode.A) && direction))
			{
				var theScale = transform.localScale.x * -1;
				Vector3 v = transform.localScale;
				v.x = theScale;
				transform.localScale = v;
				direction = !direction;
			}
		}
		
		if(Input.GetKeyUp(KeyCode.A))
		{
			// If D is still held, turn to face right instead of ending the action.
			if(Input.GetKey(KeyCode.D))
			{
				if(direction)
				{
					var theScale2 = transform.localScale.x * -1;
					Vector3 v = transform.localScale;
					v.x = theScale2;
					transform.localScale = v;
					direction = !direction;
				}
			}
			else if(isPoking)
			{
				isPoking = false;
				GetComponent<SpriteRenderer>().sprite = closedNeutralSprite;
			}
			else if(isShielding)
			{
				isShielding = false;
				GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
			}
		}
		if(Input.GetKeyUp(KeyCode.D))
		{
			if(Input.GetKey(KeyCode.A))
			{
				if(!direction)
				{
					var theScale3 = transform.localScale.x * -1;
					Vector3 v = transform.localScale;
					v.x = theScale3;
					transform.localScale = v;
					direction = !direction;
				}
			}
			else if(isPoking)
			{
				isPoking = false;
				GetComponent<SpriteRenderer>().sprite = closedNeutralSprite;
			}
			else if(isShielding)
			{
				isShielding = false;
				GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
			}
		}
		
		if(Input.GetKeyUp(KeyCode.W))
		{
			// Releasing W ends whichever of poke, shield or hide is active, checked in that order.
			if(isPoking)
			{
				isPoking = false;
				GetComponent<SpriteRenderer>().sprite = closedNeutralSprite;
			}
			else if(isShielding)
			{
				isShielding = false;
				GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
			}
			else if(isHiding)
			{
				isHiding = false;
				GetComponent<SpriteRenderer>().sprite = openNeutralSprite;
			}
		}
		
		if(Input.GetKeyUp(KeyCode.S) && isHiding)
		{
			isHiding = false;
			GetComponent<SpriteRenderer>().sprite = openNeutralSprite;			
		}
	}
	
	public void Respawn ()
	{
		isPoking = false;//// ***** this removes player's poking ability when respawning
		var nearestPos = respawnPoints[0].transform.position;
		// Picks the point nearest in x only, earlier points winning ties; a player at x 12 with
		// points at 0, 10, 20 goes to 10.
		for(var i = 1; i < respawnPoints.Length; i++)
		{
			if(Mathf.Abs(respawnPoints[i].transform.position.x - gameObject.transform.position.x) < Mathf.Abs(nearestPos.x - gameObject.transform.position.x))
				nearestPos = respawnPoints[i].transform.position;
		}
		
		gameObject.transform.position = nearestPos;
	}
}
