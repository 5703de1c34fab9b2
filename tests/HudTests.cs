using UnityEngine;
using Xunit;

// GUIControls, PointAtObject, Level4unlocker, Toast and the following cameras, run through the
// example's level and frame loop.
public class HudTests
{
    static readonly string[] AllAboard = { "drive 0 20 5", "drive -20 40 5", "drive 25 45 5", "drive 0 60 5" };

    static string[] Active(Level level, params string[] names) => names.Where(n => level[n].activeSelf).ToArray();

    [Fact]
    public void Pause_stops_the_game_Resume_gives_it_back_and_Main_menu_works_only_while_paused()
    {
        // Choosing the wheel first makes Resume's restoring of wheel control visible against the
        // pause turning it off.
        var level = LevelTests.Play("Level 1", "tap OptionsButton", "tap OptionsWheel", "tap OptionsBack", "tap PauseButton");
        var bus = level["Bus"].GetComponent<CarControllerV2>();
        var buttons = new[] { "PauseButton", "OptionsButton", "ChangeCam", "ResetPos" }.Select(n => level[n].GetComponent<GUITexture>());
        var pickUp = level["Bus"].GetComponent<CharacterPickUp>();

        Assert.Equal(new[] { "ResumeGO", "MainMenuGo", "MoreCarsGO" }, Active(level, "ResumeGO", "MainMenuGo", "MoreCarsGO", "Canvas"));
        Assert.All(buttons, b => Assert.False(b.enabled));
        Assert.False(bus.steeringWheelControl);
        Assert.True(AudioListener.pause);
        // The countdown holds still through a second of paused frames.
        var timeLeft = pickUp.TimeLeft;
        level.Run("wait 1");
        Assert.Equal(timeLeft, pickUp.TimeLeft);

        level.Run("tap ResumeButton");
        Assert.Equal(new[] { "Canvas" }, Active(level, "ResumeGO", "MainMenuGo", "MoreCarsGO", "Canvas"));
        Assert.All(buttons, b => Assert.True(b.enabled));
        Assert.True(bus.steeringWheelControl);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);

        // Main menu does nothing while playing and ends the run while paused.
        level.Run("tap MainMenuButton");
        Assert.False(level.Ended);
        level.Run("tap PauseButton");
        level.Run("tap MainMenuButton");
        Assert.True(level.Ended);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void Reset_lifts_the_bus_but_not_while_paused_or_in_options()
    {
        var level = LevelTests.Play("Level 1", "tap ResetPos");
        Assert.Equal(3f, level["Bus"].transform.position.y);

        level.Run("tap PauseButton");
        level.Run("tap ResetPos");
        level.Run("tap ResumeButton");
        level.Run("tap OptionsButton");
        level.Run("tap ResetPos");
        Assert.Equal(3f, level["Bus"].transform.position.y);
    }

    /// <summary>
    /// Four fields: enabled cameras, enabled listeners, shown passenger arrows, shown finish
    /// arrows. Arrow goes with the back camera, ArrowFront with the front, ArrowSide with the far
    /// one.
    /// </summary>
    static string Seen(Level level)
    {
        string Enabled<T>(params string[] names) where T : Behaviour => string.Join(",", names.Where(n => level[n].GetComponent<T>().enabled));
        return Enabled<Camera>("BackCamera", "FrontCamera", "FarFrontCamera") + " " + Enabled<AudioListener>("BackCamera", "FrontCamera", "FarFrontCamera")
            + " " + Enabled<MeshRenderer>("Arrow", "ArrowFront", "ArrowSide") + " " + Enabled<MeshRenderer>("FinishArrow", "FinishArrowFront", "FinishArrowSide");
    }

    [Fact]
    public void Change_camera_cycles_back_front_far_with_one_camera_and_its_arrows_and_a_restart_begins_at_the_back()
    {
        var level = LevelTests.Play("Level 1", "wait 0.1");
        Assert.Equal("BackCamera BackCamera Arrow FinishArrow", Seen(level));
        level.Run("tap ChangeCam");
        level.Run("wait 0.1");
        Assert.Equal("FrontCamera FrontCamera ArrowFront FinishArrowFront", Seen(level));
        level.Run("tap PauseButton");
        // Change camera is ignored while paused.
        level.Run("tap ChangeCam");
        level.Run("tap ResumeButton");
        level.Run("wait 0.1");
        Assert.Equal("FrontCamera FrontCamera ArrowFront FinishArrowFront", Seen(level));
        level.Run("tap ChangeCam");
        level.Run("wait 0.1");
        Assert.Equal("FarFrontCamera FarFrontCamera ArrowSide FinishArrowSide", Seen(level));

        // Running out the 60 s clock brings the lose menu; its restart reloads the level.
        level.Run("wait 61");
        level.Run("tap LostRestart");
        Assert.Equal("BackCamera BackCamera Arrow FinishArrow", Seen(level));

        // Three taps go round to the back camera again.
        level.Run("tap ChangeCam");
        level.Run("tap ChangeCam");
        level.Run("tap ChangeCam");
        level.Run("wait 0.1");
        Assert.Equal("BackCamera BackCamera Arrow FinishArrow", Seen(level));
    }

    [Fact]
    public void Options_stop_the_game_set_the_steering_open_the_store_and_Back_closes_them()
    {
        var level = LevelTests.Play("Level 1", "tap OptionsButton");
        Assert.Equal(new[] { "Options" }, Active(level, "Options", "SpeedOMeter"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);

        level.Run("tap OptionsWheel");
        Assert.True(level["Bus"].GetComponent<CarControllerV2>().steeringWheelControl);
        Assert.True(GUIControls.UsingWheelControls && !GUIControls.UsingTouchControls);
        level.Run("tap OptionsTouch");
        Assert.False(level["Bus"].GetComponent<CarControllerV2>().steeringWheelControl);
        Assert.True(!GUIControls.UsingWheelControls && GUIControls.UsingTouchControls);
        level.Run("tap OptionsMoreCarsAndGames");
        Assert.Equal("https://play.google.com/store/apps/developer?id=TelreRa", Application.lastOpenedURL);

        level.Run("tap OptionsBack");
        Assert.Equal(new[] { "SpeedOMeter" }, Active(level, "Options", "SpeedOMeter"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void The_more_cars_panel_opens_each_store_page_only_while_paused()
    {
        // The URL is static and kept from earlier tests, so it is cleared first.
        Application.lastOpenedURL = null;
        var level = LevelTests.Play("Level 1", "tap Offroad");
        Assert.Null(Application.lastOpenedURL);

        level.Run("tap PauseButton");
        var opened = new[] { "Offroad", "MonsterTruck", "DriftRacingTurbo", "ViewAllGames" }.Select(name =>
        {
            level.Run("tap " + name);
            return Application.lastOpenedURL;
        }).ToArray();
        Assert.Equal(new[] {
            "market://details?id=com.MELLATO.OffroadSimulator4x4",
            "market://details?id=com.TelreRa.BuggySimulator3D",
            "market://details?id=com.TelreRa.CityDrivingSimulator3D",
            "https://play.google.com/store/apps/developer?id=TelreRa" }, opened);
        level.Run("tap ResumeButton");
    }

    [Fact]
    public void The_win_menu_continues_to_the_next_level_once_restarts_and_quits()
    {
        // The ad count is static across tests, so only its growth is checked.
        var ads = AdmobVNTIS_Interstitial.calls;
        // Level 1 needs only the first passenger.
        var level = LevelTests.Play("Level 1", "drive 0 20 5", "drive 0 60 5", "tap WonContinue");
        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.Equal(ads + 1, AdmobVNTIS_Interstitial.calls);

        level = LevelTests.Play("Level 9", AllAboard);
        level.Run("tap WonContinue");
        Assert.Equal("Level 10", Application.loadedLevelName);
        Assert.Equal(ads + 2, AdmobVNTIS_Interstitial.calls);

        // On Level 10, Continue asks for no ad.
        foreach (var command in AllAboard) level.Run(command);
        level.Run("tap WonContinue");
        Assert.Equal(ads + 2, AdmobVNTIS_Interstitial.calls);
        level.Run("tap WonRestart");
        Assert.Equal("Level 10", Application.loadedLevelName);
        // Restart clears the won state and the pick-ups.
        Assert.False(CharacterPickUp.GameWon || CharacterPickUp.Character1PickedUp);

        foreach (var command in AllAboard) level.Run(command);
        level.Run("tap WonQuit");
        Assert.True(level.Ended);
    }

    [Fact]
    public void The_lose_menu_restarts_with_audio_on_and_quits()
    {
        var level = LevelTests.Play("Level 2", "wait 61", "tap LostRestart");
        Assert.Equal("Level 2", Application.loadedLevelName);
        Assert.False(CharacterPickUp.GameOver);
        Assert.False(AudioListener.pause);

        level.Run("wait 61");
        level.Run("tap LostQuit");
        Assert.True(level.Ended);
    }

    [Fact]
    public void Free_roam_asks_for_one_ad_at_50_seconds_and_one_at_120()
    {
        var ads = AdmobVNTIS_Interstitial.calls;
        // 49.9 s is just short of 50; 70.2 s more brings 120.1 s, past both marks.
        var level = LevelTests.Play("Free Roam", "wait 49.9");
        Assert.Equal(ads, AdmobVNTIS_Interstitial.calls);

        level.Run("wait 70.2");
        Assert.Equal(ads + 2, AdmobVNTIS_Interstitial.calls);
    }

    [Fact]
    public void Winning_level_3_unlocks_level_4_and_winning_level_1_does_not()
    {
        LevelTests.Play("Level 1", "drive 0 20 5", "drive 0 60 5");
        Assert.Equal(0, PlayerPrefs.GetInt("SavedLevel4"));
        Assert.False(LevelSelect.canopenlevel4);

        // Level 3, like Level 1, is won with the first passenger alone.
        LevelTests.Play("Level 3", "drive 0 20 5", "drive 0 60 5");
        Assert.Equal(1, PlayerPrefs.GetInt("SavedLevel4"));
        Assert.True(LevelSelect.canopenlevel4);
        Assert.Equal(1, LevelSelect.level4unlocked);
    }

    /// <summary>
    /// The arrow's forward must match the unit direction to the target within 1e-4.
    /// </summary>
    static bool Aims(Level level, string arrow, string target)
    {
        var from = level[arrow].transform;
        return Vector3.Distance(from.forward, (level[target].transform.position - from.position).normalized) < 1e-4f;
    }

    [Fact]
    public void The_arrows_point_at_the_nearest_waiting_passenger_and_the_finish_and_hide_once_all_are_aboard()
    {
        var level = LevelTests.Play("Level 4", "wait 0.1");
        // Nearest from the start: Character1 at (3, 20), 20.2 away, against 43.5 and 53.0.
        Assert.True(Aims(level, "Arrow", "Character1") && Aims(level, "FinishArrow", "FinishLine"));
        level.Run("drive 0 20 5");
        // From (0, 20) Character2 at (-17, 40) is 26.2 away and Character3 at (28, 45) 37.5.
        Assert.True(Aims(level, "Arrow", "Character2"));
        level.Run("drive 15 30 5");
        // From (15, 30) Character2 is 33.5 away and Character3 19.8, so the arrow turns.
        Assert.True(Aims(level, "Arrow", "Character3") && Aims(level, "FinishArrow", "FinishLine"));

        level = LevelTests.Play("Level 1", "drive 0 20 5");
        // With Level 1's one passenger aboard, the passenger-arrow field is empty, leaving "
        // FinishArrow" after the second space.
        Assert.Equal(" FinishArrow", Seen(level).Split(' ', 3)[2]);
    }

    [Fact]
    public void Toast_asks_for_the_java_toast_object_with_the_message_and_length()
    {
        Toast.showText("Level 4 unlocked", Toast.LENGTH_LONG);

        Assert.Equal("admob.admob", AndroidJavaObject.last.className);
        // Toast.LENGTH_LONG is passed on as 1.
        Assert.Equal(new object[] { "Level 4 unlocked", 1 }, AndroidJavaObject.last.args);
    }

    [Fact]
    public void The_cameras_keep_their_offset_from_the_bus_and_the_back_camera_stops_once_the_level_ends()
    {
        var level = LevelTests.Play("Level 1", "drive 0 20 5");
        var bus = level["Bus"].transform;
        Vector3 Offset(string camera) => level[camera].transform.position - bus.position;
        // The offsets set when the level was built.
        Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 3f, -8f), Offset("BackCamera")), 4);
        Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 7.5f, 0f), Offset("FarFrontCamera")), 4);

        level.Run("drive 0 60 5");
        var stopped = level["BackCamera"].transform.position;
        // After the win the back camera stays where it stopped while the far camera keeps
        // following.
        level.Run("drive 0 40 5");
        Assert.Equal(stopped, level["BackCamera"].transform.position);
        Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 7.5f, 0f), Offset("FarFrontCamera")), 4);
    }
}
