using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// This uses LateUpdate so the target has already moved this frame. The offset is in world
    /// space, so rotation is never followed.
    /// </summary>
    public class FollowTarget : MonoBehaviour
    {
        // The target we are following
        public Transform target;

        // The offset relative to the target
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);
        // Update is called once per frame
        private void LateUpdate()
        {
            // Set the position of the camera's transform to be the same as the target's.
            transform.position = target.position + offset;
        }
    }
}
