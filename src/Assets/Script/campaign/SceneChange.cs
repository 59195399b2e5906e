/*
 * LoadLevel, broadcast by the player on touching a Level trigger, loads nextScene by name.
 */
using UnityEngine;

[System.Serializable]
public class SceneChange : MonoBehaviour
{
	public string nextScene;

		// Use this for initialization
	public void Start ()
	{

	}

	public void LoadLevel ()
	{
        Application.LoadLevel(nextScene);
	}
}
