/*
 * Stores the playerscript on its parent at start; Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class zipTriggerScript : MonoBehaviour
{
public playerscript ps;

	public void Start ()
	{
	ps = transform.parent.GetComponent<playerscript>();
	}
	
	public void Update ()
	{
	
	}
}
