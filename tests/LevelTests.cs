/*
 * Plays scenes through Level by feeding it text commands in order, then checks CharacterPickUp's
 * static flags and the active and enabled states of named scene objects. Each test builds fresh
 * levels with Play, and its asserts read whatever statics the latest level left behind.
 */
using UnityEngine;
using Xunit;

// The scripts share statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// CharacterPickUp's jobs, run through the example's level and frame loop.
public class LevelTests
{
    /// <summary>
    /// Builds the named scene and runs each command in the given order before returning the level,
    /// so a test can keep calling Run on it.
    /// </summary>
    internal static Level Play(string scene, params string[] commands)
    {
        var level = new Level(scene);
        foreach (var command in commands) level.Run(command);
        return level;
    }

    [Fact]
    public void A_slow_pick_up_hides_point_and_passenger_and_shows_PickUp_for_about_a_second()
    {
        var level = Play("Level 1", "drive 0 20 5");

        Assert.True(CharacterPickUp.Character1PickedUp);
        Assert.False(level["PointRed3D1"].GetComponent<MeshRenderer>().enabled);
        Assert.False(level["Character1"].GetComponentInChildren<SkinnedMeshRenderer>().enabled);
        Assert.False(level["Character1"].GetComponent<BoxCollider>().enabled);
        Assert.True(level["PickUp"].activeSelf);
        // PickUp must still be showing 0.5 s later and be gone after 0.7 s in all.
        level.Run("wait 0.5");
        Assert.True(level["PickUp"].activeSelf);
        level.Run("wait 0.2");
        Assert.False(level["PickUp"].activeSelf);
    }

    [Fact]
    public void The_finish_wins_only_with_the_passengers_that_the_level_group_needs_and_stays_won()
    {
        var won = Play("Level 1", "drive 0 20 5", "drive 0 60 5");
        Assert.True(CharacterPickUp.GameWon);
        // Sixty more seconds outlasts the countdown, yet the won level does not reach game over.
        won.Run("wait 60");
        Assert.False(CharacterPickUp.GameOver || won["GameOverMenu"].activeSelf);

        // Level 4 needs one more passenger before the finish counts as a win.
        var level = Play("Level 4", "drive 0 20 5", "drive 0 60 5");
        Assert.False(CharacterPickUp.GameWon);
        level.Run("drive -20 40 5");
        level.Run("drive 0 60 5");
        Assert.True(CharacterPickUp.GameWon);
        Assert.True(level["YouWonMenu"].activeSelf);

        // Level 7 also refuses the win until one more pickup.
        level = Play("Level 7", "drive 0 20 5", "drive -20 40 5", "drive 0 60 5");
        Assert.False(CharacterPickUp.GameWon);
        level.Run("drive 25 45 5");
        level.Run("drive 0 60 5");
        Assert.True(CharacterPickUp.GameWon);
    }

    [Fact]
    public void The_countdown_shows_the_time_and_ends_the_game_at_zero_with_the_HUD_hidden()
    {
        // After one second the text reads 59.0 s, so the count starts at 60; 1 + 59.1 = 60.1 s
        // goes past zero.
        var level = Play("Level 1", "wait 1");
        Assert.Equal("59.0 s", level["TimeLeftText"].GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(CharacterPickUp.GameOver);

        level.Run("wait 59.1");
        Assert.True(CharacterPickUp.GameOver);
        Assert.Equal("0.0 s", level["TimeLeftText"].GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(level["GameOverMenu"].activeSelf);
        Assert.All(new[] { "ControlsGUI", "PauseGUI", "TimeGUI", "SpeedOMeter" }, name => Assert.False(level[name].activeSelf));
    }

    [Fact]
    public void Speeding_shuts_the_points_and_finish_and_a_hit_passenger_ends_the_game()
    {
        var level = Play("Level 1", "drive 0 20 12");
        Assert.False(CharacterPickUp.Character1PickedUp);
        Assert.False(level["PointRed3D1"].GetComponent<BoxCollider>().enabled);
        Assert.False(level["FinishLine"].GetComponent<BoxCollider>().enabled);

        // The same drive with a last argument of 9 and then 12: only 12 ends the game.
        Play("Level 1", "drive 3 19 9");
        Assert.False(CharacterPickUp.GameOver);
        Play("Level 1", "drive 3 19 12");
        Assert.True(CharacterPickUp.GameOver);
    }
}
