/*
 * Turns two sets of 3D arrows every frame so the player can find the next character to collect and
 * the finish line. The finish arrows aim at FinishLine, while the character arrows aim at
 * whichever character is nearest Bus and are then redirected by the static pick-up flags in
 * CharacterPickUp. Each arrow has three copies, one per camera, and the GUIControls camera flags
 * choose which copy renders. Update runs its blocks in a fixed order and later blocks overwrite
 * earlier ones, so the level check decides visibility and the pick-up checks decide aim.
 */
using UnityEngine;

public class PointAtObject : MonoBehaviour {
    /// <summary>
    /// Back-camera character arrow. ArrowSide serves the far/side camera and ArrowFront the front
    /// camera, and all three always get the same LookAt target.
    /// </summary>
    public GameObject Arrow;
    public GameObject ArrowSide;
    public GameObject ArrowFront;
    //finish line
    public GameObject FinishArrow;
    /// <summary>
    /// The finish arrows use the same per-camera split but are never hidden by the pick-up checks
    /// in Update.
    /// </summary>
    public GameObject FinishArrowSide;
    public GameObject FinishArrowFront;
    /* * * * * * * * * * */
   
    public Transform FinishLine; //What the finish arrows point towards
    /// <summary>
    /// Positions are still measured after CharacterPickUp hides a character, so a collected
    /// character stays in the distance comparison until the pick-up blocks override the aim.
    /// </summary>
    public Transform Character1, Character2, Character3; //Characters to pick up
    public Transform Bus; //player's bus

	// Use this for initialization
	void Start () {
        // Only the character arrows are switched on here. The finish arrows keep their scene
        // renderer state until a camera flag is set.
        Arrow.gameObject.GetComponent<MeshRenderer>().enabled = true;
        ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = true;
        ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

    // Update is called once per frame
    void Update () {
        /* * * * * * * * * * * * * * * * * * * * * * * * * * * * *  * * * * * * * * * * * * 
         * * * * * * Finish arrows point at the finish line  * * * * * * * * * * * * * * * 
         * * * * * * * * * * * * * * * * * * * * * * * * * * * * *  * * * * * * * * * * * */
        FinishArrow.gameObject.transform.LookAt(FinishLine);
        FinishArrowSide.gameObject.transform.LookAt(FinishLine);
        FinishArrowFront.gameObject.transform.LookAt(FinishLine);
        /* * * * * Show only the arrows for the camera in use * * * *  */
        if (GUIControls.usingBackCam) //using backCam
        {
            // These are separate ifs, not else-ifs. If more than one camera flag is true, the
            // far-camera block runs last and wins. If none is true, the renderers keep last
            // frame's state.
            Arrow.gameObject.GetComponent<MeshRenderer>().enabled = true;
            FinishArrow.gameObject.GetComponent<MeshRenderer>().enabled = true;

            ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;

            ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        if (GUIControls.usingFrontCam) //using FrontCam
        {
            ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = true;
            FinishArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = true;

            Arrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrow.gameObject.GetComponent<MeshRenderer>().enabled = false;

            ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        if (GUIControls.usingFarCamera) //Using Far/Side Camera
        {
            ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = true;
            FinishArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = true;

            ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;

            Arrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
            FinishArrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        /* * * * * * * * * * * * * * * * * * * * * * * * * * * * *  * * * * * * * * * * * * */


        //If all characters of the level have been picked up then stop pointing to them.
        if (Application.loadedLevelName == "Level 1" || Application.loadedLevelName == "Level 2" || Application.loadedLevelName == "Level 3")
        {
            // This runs after the camera blocks, so once a level's required characters are
            // collected the character arrows end every frame hidden, even though a camera block
            // has just re-enabled one. Levels 1 to 3 need only Character1, the same rule as the
            // win check in CharacterPickUp.
            if (CharacterPickUp.Character1PickedUp == true)
            {
                Arrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        if (Application.loadedLevelName == "Level 4" || Application.loadedLevelName == "Level 5" || Application.loadedLevelName == "Level 6")
        {
            if (CharacterPickUp.Character1PickedUp == true && CharacterPickUp.Character2PickedUp == true)
            {
                Arrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        // Levels 4 to 6 need Characters 1 and 2, and levels 7 to 10 need all three. A scene name
        // outside these lists never hides the character arrows.
        if (Application.loadedLevelName == "Level 7" || Application.loadedLevelName == "Level 8" || Application.loadedLevelName == "Level 9" || Application.loadedLevelName == "Level 10")
        {
            if (CharacterPickUp.Character1PickedUp == true && CharacterPickUp.Character2PickedUp == true && CharacterPickUp.Character3PickedUp == true)
            {
                Arrow.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowSide.gameObject.GetComponent<MeshRenderer>().enabled = false;
                ArrowFront.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }

        /* * * * * * * * * * * * * * * * * * * * * * * * * * * * *  * * * * * * * * * * * * 
         * * * * *  Pointing to which character is closest* * * * * * * * * * * * * * * 
         * * * * * * * * * * * * * * * * * * * * * * * * * * * * *  * * * * * * * * * * * */
        float closestDistance1 = Vector3.Distance(Bus.position, Character1.position);
        // These straight-line distances are recomputed each frame and feed both the
        // nearest-character choice and the pick-up overrides below.
        float closestDistance2 = Vector3.Distance(Bus.position, Character2.position);
        float closestDistance3 = Vector3.Distance(Bus.position, Character3.position);

        // Ties are not broken by an else. Every block whose test passes calls LookAt, and the last
        // one wins. With distances 4, 4 and 9 the first two blocks both run, so the arrows end up
        // aimed at Character2.
        if (closestDistance1 <= closestDistance2 && closestDistance1 <= closestDistance3)
        {
            Arrow.gameObject.transform.LookAt(Character1);
            ArrowSide.gameObject.transform.LookAt(Character1);
            ArrowFront.gameObject.transform.LookAt(Character1);
        }
        if (closestDistance2 <= closestDistance1 && closestDistance2 <= closestDistance3)
        {
            Arrow.gameObject.transform.LookAt(Character2);
            ArrowSide.gameObject.transform.LookAt(Character2);
            ArrowFront.gameObject.transform.LookAt(Character2);
        }
        if (closestDistance3 <= closestDistance1 && closestDistance3 <= closestDistance2)
        {
            Arrow.gameObject.transform.LookAt(Character3);
            ArrowSide.gameObject.transform.LookAt(Character3);
            ArrowFront.gameObject.transform.LookAt(Character3);
        }

        /* * * * * *  * * * * * * * * * * * * * 
         *  If character 1 is picked up * * * * 
         * * * * * *  * * * * * * * * * * * * */

        if(CharacterPickUp.Character1PickedUp == true && closestDistance2 <= closestDistance3)
        {
            // With Character1 collected, the arrows aim at the nearer of Characters 2 and 3. This
            // replaces the nearest-of-three choice, which may still have been Character1.
            Arrow.gameObject.transform.LookAt(Character2);
            ArrowSide.gameObject.transform.LookAt(Character2);
            ArrowFront.gameObject.transform.LookAt(Character2);
        }
        if (CharacterPickUp.Character1PickedUp == true && closestDistance3 <= closestDistance2)
        {
            Arrow.gameObject.transform.LookAt(Character3);
            ArrowSide.gameObject.transform.LookAt(Character3);
            ArrowFront.gameObject.transform.LookAt(Character3);
        }

        /* * * * * *  * * * * * * * * * * * * * 
         *  If character 2 is picked up * * * * 
         * * * * * *  * * * * * * * * * * * * */
        if (CharacterPickUp.Character2PickedUp == true && closestDistance1 <= closestDistance3)
        {
            Arrow.gameObject.transform.LookAt(Character1);
            ArrowSide.gameObject.transform.LookAt(Character1);
            ArrowFront.gameObject.transform.LookAt(Character1);
        }
        // Example with distances 5, 8 and 3 and only Character2 collected: the test above fails
        // because 5 > 3, this one passes, and the arrows aim at Character3.
        if (CharacterPickUp.Character2PickedUp == true && closestDistance3 <= closestDistance1)
        {
            Arrow.gameObject.transform.LookAt(Character3);
            ArrowSide.gameObject.transform.LookAt(Character3);
            ArrowFront.gameObject.transform.LookAt(Character3);
        }

        /* * * * * *  * * * * * * * * * * * * * 
         *  If character 3 is picked up * * * * 
         * * * * * *  * * * * * * * * * * * * */
        if (CharacterPickUp.Character3PickedUp == true && closestDistance1 <= closestDistance2)
        {
            // If two flags are set, whichever single-flag block runs last decides the aim, until
            // the two-flag checks below overwrite it.
            Arrow.gameObject.transform.LookAt(Character1);
            ArrowSide.gameObject.transform.LookAt(Character1);
            ArrowFront.gameObject.transform.LookAt(Character1);
        }
        if (CharacterPickUp.Character3PickedUp == true && closestDistance2 <= closestDistance1)
        {
            Arrow.gameObject.transform.LookAt(Character2);
            ArrowSide.gameObject.transform.LookAt(Character2);
            ArrowFront.gameObject.transform.LookAt(Character2);
        }

        /* * * * * * * * * * * * * * * * 
         * two characters are picked up
         * point to remaining character
         * * * * * * * * * * * * * * * */

        if (CharacterPickUp.Character1PickedUp == true && CharacterPickUp.Character2PickedUp == true)
        {
            // With two characters collected, only one remains, so these checks overwrite every
            // distance-based choice. With all three collected, the last block runs last and aims
            // at Character1.
            Arrow.gameObject.transform.LookAt(Character3);
            ArrowSide.gameObject.transform.LookAt(Character3);
            ArrowFront.gameObject.transform.LookAt(Character3);
        }
        if (CharacterPickUp.Character1PickedUp == true && CharacterPickUp.Character3PickedUp == true)
        {
            Arrow.gameObject.transform.LookAt(Character2);
            ArrowSide.gameObject.transform.LookAt(Character2);
            ArrowFront.gameObject.transform.LookAt(Character2);
        }
        if (CharacterPickUp.Character2PickedUp == true && CharacterPickUp.Character3PickedUp == true)
        {
            Arrow.gameObject.transform.LookAt(Character1);
            ArrowSide.gameObject.transform.LookAt(Character1);
            ArrowFront.gameObject.transform.LookAt(Character1);
        }
    }
}
