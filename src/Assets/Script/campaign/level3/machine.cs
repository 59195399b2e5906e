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
	public object sunbeams;
	
	
	public void Start ()
	{

	}
	
	public void Update ()
	{
		sunbeams = playerscript.sunbeamCounter;
		if(object.Equals(sunbeams, 0))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine_empty;
		else if(object.Equals(sunbeams, 1))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine1;
		else if(object.Equals(sunbeams, 2))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine2;
		else if(object.Equals(sunbeams, 3))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine3;
		else if(object.Equals(sunbeams, 4))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine4;
		else if(object.Equals(sunbeams, 5))
			(this.gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = machine5;
	

	
		}
}
