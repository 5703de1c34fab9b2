using UnityEngine;

/// <summary>
/// On the bus. Measures the bus's speed every frame for CharacterPickUp and holds the steering
/// choice that GUIControls sets.
/// </summary>
public class CarControllerV2 : MonoBehaviour {
    //units a second; 10 or more is speeding
    public static float speed;
    public bool steeringWheelControl;
    Vector3 lastPosition;

	void Start () {
        lastPosition = transform.position;
	}

	// While time stands still the speed is left as it is.
	void Update () {
        if (Time.deltaTime > 0f)
        {
            speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime;
        }
        lastPosition = transform.position;
	}
}
