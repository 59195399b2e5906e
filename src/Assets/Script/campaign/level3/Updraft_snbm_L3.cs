using UnityEngine;

[System.Serializable]
public class Updraft_snbm_L3 : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector; nothing here reads it.
	/// </summary>
	public GameObject updraft1;

		// Use this for initialization
	public void Start ()
	{
	
	}
	
		// Update is called once per frame
	public void Update ()
	{
	
	}
}
