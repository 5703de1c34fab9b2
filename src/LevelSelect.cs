using UnityEngine;

public class LevelSelect : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads in one run.
	/// </summary>
	public static bool canopenlevel4;
	public static int level4unlocked;
}
