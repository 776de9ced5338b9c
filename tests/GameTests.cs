/*
 * Plays the game through Host.Step with scripted key words and checks the summary lines, the
 * scene's objects and PlayerMovement's static hp, score and hiscore. Host.Begin rebuilds every
 * object, but those statics survive from test to test, so tests set them before relying on them,
 * and the hiscore test puts hiscore back to 10000. At 0.02 s a frame, 50 frames make one second.
 */
using System;
using UnityEngine;
using Xunit;

// The engine's state is static: all tests stay in this class.
public class GameTests
{
    /// <summary>
    /// Returns the last frame's line, or "" when frames is 0.
    /// </summary>
    static string Run(int frames = 1, string keys = "")
    {
        var line = "";
        for (int i = 0; i < frames; i++)
        {
            line = Host.Step(keys);
        }
        return line;
    }

    static void Play()
    {
        Host.Begin("SampleScene");
        // One frame runs the Start methods so the game is ready.
        Run();
    }

    // The first student, put in the player's lane and hit by a shot.
    static moveStudent Hit()
    {
        Play();
        // 100 more frames is 2 s, one spawnRate interval, so one student has been copied, and as
        // the newest object it is last in the scene.
        Run(100);
        var student = Engine.scene[^1].GetComponent<moveStudent>();
        // Moving it into the player's lane at -0.6, two units left, lets the next shot meet it
        // within a few frames.
        student.transform.position = new Vector3(-2, -0.6f, 0);
        Host.Step("fire");
        Run(5);
        return student;
    }

    [Fact]
    public void TitleFireStartsTheGameAndEscQuits()
    {
        Host.Begin("Title");
        PlayerMovement.hp = 0;
        Assert.StartsWith("SampleScene", Host.Step("fire"));
        Assert.Contains("HP 5", Run());
        Host.Begin("Title");
        Assert.Equal("Title", Host.Step("esc"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GameOverEscReturnsToTitleAndFireStartsAgain()
    {
        Host.Begin("GameOver");
        Assert.Equal("Title", Host.Step("esc"));
        Host.Begin("GameOver");
        PlayerMovement.score = 300;
        Host.Step("fire");
        Assert.Contains("Score 0 | HP 5 | HiScore 10000", Run());
    }

    [Fact]
    public void MusicLoopsAfterTheIntroAndStopsAtGameOver()
    {
        Play();
        // 196 frames in is still under the intro's 200 frames, and ten more pass its end.
        Assert.Contains("music intro", Run(195));
        Assert.Contains("music loop", Run(10));
        PlayerMovement.hp = 0;
        Assert.Equal("GameOver", Run());
    }

    [Fact]
    public void PlayerWalksALaneAtItsSpeedEndsAMoveFirstAndStaysInTheFourLanes()
    {
        Play();
        Assert.Contains("Score 0 | HP 5 | HiScore 10000", Host.Step("up"));
        Assert.Contains("Player 0.00,-0.50", Host.Step("down"));
        Assert.Contains("Player 0.00,0.40", Run(15));
        Assert.Contains("Player 0.00,1.40", Run(60, "up"));
        Assert.Contains("Player 0.00,-1.60", Run(60, "down"));
    }

    [Fact]
    public void FireShootsFromThePlayerOnceADelay()
    {
        Play();
        var output = new System.IO.StringWriter();
        // Catches the "sound shot" line that PlayOneShot writes.
        Console.SetOut(output);
        Assert.Matches(@"Player 0.00,-0.60 isFiring .* Shot\(Clone\) 0.00,-0.60", Host.Step("fire"));
        Assert.Contains("sound shot", output.ToString());
        Assert.Equal(4, GameObject.Find("Shot(Clone)").GetComponent<SpriteRenderer>().sortingOrder);
        Host.Step("fire");
        // The second press falls inside the 0.5 s delay, so no new shot appears.
        Assert.Single(Engine.scene, g => g.name == "Shot(Clone)");
        Assert.DoesNotContain("isFiring", Run(25));
    }

    [Fact]
    public void ShotFliesLeftUntilPastTheEdge()
    {
        Play();
        Host.Step("fire");
        // Shot speed -10 × 0.02 s gives -0.20 per frame.
        Assert.Contains("Shot(Clone) -0.20,-0.60", Run());
        GameObject.Find("Shot(Clone)").transform.position = new Vector3(-32.5f, -0.6f, 0);
        // -32.5 - 0.2 = -32.7, and by the next frame the shot is gone.
        Assert.Contains("Shot(Clone) -32.70", Run());
        Assert.DoesNotContain("Shot", Run());
    }

    [Fact]
    public void SpawnerSendsAStudentIntoALaneEveryTwoSeconds()
    {
        Play();
        Assert.DoesNotContain("Student", Run(99));
        var line = Run();
        var order = Engine.scene[^1].GetComponent<SpriteRenderer>().sortingOrder;
        Assert.InRange(order, 0, 3);
        // The lane's y is 1.4 minus the sorting order, so orders 0 to 3 give 1.4, 0.4, -0.6 and
        // -1.6.
        Assert.Contains($"(Clone) -34.56,{1.4 - order:0.00}", line);
    }

    [Fact]
    public void ShotSendsAStudentBackForAWhileThenItWalksOnAndHurts()
    {
        var student = Hit();
        var x = student.transform.position.x;
        Assert.Contains("flipped", Run());
        Assert.Null(GameObject.Find("Shot(Clone)"));
        // Sent back at speedReverse 8 × 0.02 = 0.16 units per frame to the left.
        Assert.Equal(x - 8 * 0.02f, student.transform.position.x, 3);
        PlayerMovement.score = 1000;
        Run(50);
        x = student.transform.position.x;
        Assert.DoesNotContain("flipped", Run());
        // With score 1000, the expected step is (speed + 1) × 0.02.
        Assert.Equal(x + (student.speed + 1) * 0.02f, student.transform.position.x, 3);
        student.transform.position = new Vector3(-0.7f, 0.4f, 0);
        Assert.DoesNotContain("Student", Run());
        // Reaching -0.7,0.4 removes the student and takes its damage off hp.
        Assert.Equal(5 - student.damage, PlayerMovement.hp);
    }

    [Fact]
    public void StudentSentBackIgnoresShotsAndScoresPastTheEdge()
    {
        var student = Hit();
        Run(25);
        Host.Step("fire");
        GameObject.Find("Shot(Clone)").transform.position = student.transform.position;
        Assert.Contains("Shot(Clone)", Run());
        student.transform.position = new Vector3(-34.5f, -0.6f, 0);
        // A sent-back student past the left edge scores 100 and costs no hp.
        Assert.Contains("Score 100 | HP 5 | HiScore 10000", Run(2));
    }

    [Fact]
    public void HiScoreFollowsAScoreThatPassesIt()
    {
        var student = Hit();
        PlayerMovement.score = 10000;
        student.transform.position = new Vector3(-34.5f, -0.6f, 0);
        Assert.Contains("Score 10100 | HP 5 | HiScore 10100", Run(2));
        Play();
        Assert.Contains("HiScore 10100", Run());
        // Puts the shared static back for the tests that expect HiScore 10000.
        PlayerMovement.hiscore = 10000;
    }
}
