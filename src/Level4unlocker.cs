using UnityEngine;

public class Level4unlocker : MonoBehaviour {
	
	
	// Update is called once per frame
	void Update () 
	{
		// Saves the unlock on every frame while the level is won.
		if (CharacterPickUp.GameWon == true)
		{
			PlayerPrefs.SetInt ("SavedLevel4", 1);
			LevelSelect.canopenlevel4 = true;
			LevelSelect.level4unlocked = 1;
		}
	}
}
