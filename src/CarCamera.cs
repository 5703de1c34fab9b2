using UnityStandardAssets.Utility;

// The back camera, following the bus.
public class CarCamera : FollowTarget {
}
