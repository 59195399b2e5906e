using UnityEngine;

[System.Serializable]
public class UpdraftL3 : MonoBehaviour
{
	public GameObject updraft1;
	public object sunbeam; 


	public void Start ()
	{
		updraft1.SetActive(false);
	}

	public void Update ()
	{
		sunbeam = playerscript.sunbeamCounter;
		if(object.Equals(sunbeam, 5))
		updraft1.SetActive(true);
	}

}
