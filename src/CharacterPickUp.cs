using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Handles pickups, the finish check, the countdown and the speed lockout for one level. Its state
/// sits in statics that other scripts read.
/// </summary>
public class CharacterPickUp : MonoBehaviour {
    //The player's bus
    public GameObject Bus;

    //Pick-up points beside the characters
    public GameObject[] PointRed3D;

    //Finish line the bus has to reach
    public GameObject FinishLine;

        //character on the pavement
    public GameObject Character1;
        public GameObject Character2;
        public GameObject Character3;

    //displays the time left
    public GameObject TimeLeftText;

    //GameWon is set once the required characters are picked up and the finish line is reached,
    //GameOver when time runs out or a character is hit while speeding
    public static bool GameWon = false, GameOver = false, Speeding = false;
    public static bool Character1PickedUp, Character2PickedUp, Character3PickedUp, showgomenu;
    public float TimeLeft, PickUpTime;
    public static bool PickUpTimerStarted;

    //changing placements
    public GameObject ControlsGUI;
    public GameObject PauseGUI;
    public GameObject TimeGUI;
    public GameObject SpeedOMeter;
    public GameObject CountdownTimerGO;
    public GameObject PickUp;

    // Use this for initialization
    void Start () {
        // Statics outlive a scene reload, so every flag is cleared here. Otherwise a restarted
        // level would begin won, lost or with passengers aboard.
        GameWon = false;
        GameOver = false;
        Speeding = false;
        Character1PickedUp = false;
        Character2PickedUp = false;
        Character3PickedUp = false;
        showgomenu = false;

        // AudioListener.pause is global and outlives the scene, so it is cleared at each level
        // start.
        AudioListener.pause = false;

        PickUp.SetActive(false);
        PickUpTimerStarted = false;

        Character1.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        Character1.gameObject.GetComponent<BoxCollider>().enabled = true;
        Character2.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        Character2.gameObject.GetComponent<BoxCollider>().enabled = true;
        Character3.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        Character3.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        /* * * *START POINT RED * * * */
        if ( (collider.gameObject.tag == "PointRed3D1") && (Character1PickedUp == false) ) {
            // The body never uses point and repeats once per PointRed3D entry with the same
            // effect. With an empty PointRed3D array, no pickup registers.
            foreach (GameObject point in PointRed3D)
            {
                // A pickup needs Speeding to be false at the moment of entry. Otherwise the point
                // stays visible and can be entered again.
                if (Speeding == false) {
                    collider.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    Character1.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
                    Character1.gameObject.GetComponent<BoxCollider>().enabled = false;
                    Character1PickedUp = true;
                    PickUp.SetActive(true);
                    PickUpTimerStarted = true;
                }
            }
        }
        if ((collider.gameObject.tag == "PointRed3D2") && (Character2PickedUp == false))
            {
                foreach (GameObject point in PointRed3D)
                {
                    if (Speeding == false)
                {
                    collider.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    Character2.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
                    Character2.gameObject.GetComponent<BoxCollider>().enabled = false;
                    Character2PickedUp = true;
                    PickUp.SetActive(true);
                    PickUpTimerStarted = true;
                }
            }
        }
        if ((collider.gameObject.tag == "PointRed3D3") && (Character3PickedUp == false))
        {
            foreach (GameObject point in PointRed3D)
            {
                if (Speeding == false)
                {
                    collider.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    Character3.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
                    Character3.gameObject.GetComponent<BoxCollider>().enabled = false;
                    Character3PickedUp = true;
                    PickUp.SetActive(true);
                    PickUpTimerStarted = true;
                }
            }
        }
        /* * * *END POINT RED * * * */

        if ((collider.gameObject.tag == "FinishPoint3D") && GameOver == false)
        {
            /* * * * START LEVEL 1 to 3 * * * */
            if (Application.loadedLevelName == "Level 1" || Application.loadedLevelName == "Level 2" || Application.loadedLevelName == "Level 3")
            {
                // Levels 1 to 3 need only Character1, 4 to 6 need 1 and 2, and 7 to 10 need all
                // three. A scene with any other name can never be won.
                if (Character1PickedUp == true && Speeding == false)
                {
                    Destroy(FinishLine.gameObject);
                    GameWon = true; //Win the game
                }
            } /* * * *END LEVEL 1 to 3 * * * */
            
            /* * * * START LEVEL 4 to 6 * * * */
            if (Application.loadedLevelName == "Level 4" || Application.loadedLevelName == "Level 5" || Application.loadedLevelName == "Level 6")
            {
                if (Character1PickedUp == true && Character2PickedUp == true && Speeding == false)
                {
                    Destroy(FinishLine.gameObject);
                    GameWon = true; //Win the game
                }
            } /* * * *END LEVEL 4 to 6 * * * */
            
            /* * * * START LEVEL 7 to 10 * * * */
            if (Application.loadedLevelName == "Level 7" || Application.loadedLevelName == "Level 8" || Application.loadedLevelName == "Level 9" || Application.loadedLevelName == "Level 10")
            {
                if (Character1PickedUp == true && Character2PickedUp == true && Character3PickedUp == true && Speeding == false)
                {
                    Destroy(FinishLine.gameObject);
                    GameWon = true; //Win the game
                }
            } /* * * *END LEVEL 7 to 10 * * * */
        }

    }
	
    void OnCollisionEnter(Collision collision)
    {
        // A speed of 10 or more counts as a hit. This sets only GameOver; GUIControls then shows the
        // lose menu and sets showgomenu.
        if( (collision.gameObject.tag == "Character") && (CarControllerV2.speed >= 10f) )
        { //if a character is hit while speeding
            GameOver = true;
        }
    }


    void Update()
    {
        // The text is written before the decrement, so it shows the previous frame's value.
        TimeLeftText.gameObject.GetComponent<Text>().text = TimeLeft.ToString("F1") + " s";
        TimeLeft = TimeLeft - Time.deltaTime;

        if ( Character1PickedUp == true || Character2PickedUp == true || Character3PickedUp == true )
        { //If characters are picked up
            if(PickUpTimerStarted == true)
                {
                PickUpTime = PickUpTime - Time.deltaTime;
            }
        }

        // While no pickup timer runs, PickUpTime is held at 1. Each pickup therefore shows the
        // PickUp object for about one second, e.g. 60 frames at 60 fps.
        if (PickUpTimerStarted == false)
        {
            PickUpTime = 1f;
            PickUp.SetActive(false);
            PickUpTimerStarted = false;
        }
        // Ending the timer here only clears the flag; the check above hides the object on the next
        // frame.
        if (PickUpTime <= 0f)
        {
            PickUpTimerStarted = false;
            PickUpTime = 1f;
        }
        
        /* * * * * GAME OVER * * * * * */
        if (TimeLeft <= 0f && GameWon == false)
                { //time has run out
            // In this class only this path sets showgomenu, which FixedUpdate uses to hide the
            // HUD. TimeLeft is clamped so the text reads 0.0 s. A won level is not lost.
            GameOver = true;
            showgomenu = true;
            TimeLeft = 0f;
                }

        /* * * * * CharacterPickUp Speeding * * * * * */
        if (CarControllerV2.speed >= 10f)
        {
            // A speed of exactly 10 lands here, so the else-if below only handles speeds under 10.
            // While speeding, the finish and pick-up colliders are off, so no trigger can fire.
            Speeding = true;
            // The finish line is destroyed once the level is won.
            if (FinishLine != null)
            {
                FinishLine.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            foreach (GameObject PointRed in PointRed3D)
            {
                PointRed.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else if(CarControllerV2.speed <= 10f)
        {
            Speeding = false;
            if (FinishLine != null)
            {
                FinishLine.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            foreach (GameObject PointRed in PointRed3D)
            {
                PointRed.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
    void FixedUpdate()
    {
        // This runs every physics step. It shows or hides the HUD by showgomenu, and while that is
        // false it forces Time.timeScale back to 1.
        if (showgomenu == true)
        {
            ControlsGUI.SetActive(false);
            PauseGUI.SetActive(false);
            TimeGUI.SetActive(false);
            SpeedOMeter.SetActive(false);
        }
        else
        {
            ControlsGUI.SetActive(true);
            PauseGUI.SetActive(true);
            TimeGUI.SetActive(true);
            SpeedOMeter.SetActive(true);

            Time.timeScale = 1f;
        }
    }
}
