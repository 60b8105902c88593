/*
 * Tests of a run in the Game scene, each starting from the fresh scene that Play builds and
 * driving it with text commands through Run. Harmless disables the collider of every tagged object
 * so that a long Climb survives. Place moves a named object into the player's path, and Die lets
 * the first jump land on a trap. The assertions read component state and the captured console log,
 * where analytics, sounds and errors appear as lines.
 */
using UnityEngine;
using Xunit;

/// <summary>The run: start, climb, wall jumps, death, the hat, height targets, camera, FPS, joystick.</summary>
public class GameTests : Play
{
    [Fact]
    public void FirstTapFadesTheTipAndJumpsRight()
    {
        Run("tap 0 5");
        Assert.True(Get<Rigidbody2D>("Player").velocity.x > 0f);
        Run("wait 15");
        Assert.Null(Find("Tip"));
        Assert.True(Find("Player").transform.position.x > 0f);
    }

    [Fact]
    public void HoldingClimbsWrapsBeamsAndSawsAndBringsTrapsFromThePool()
    {
        Harmless();
        Run("tap 0 5", "wait 30");
        // A first jump and landing at the start height still reads 0m.
        Assert.Equal("0m", Get<TextMesh>("Score").text);
        Climb(40);
        // The tower has scrolled down by 20, and each beam and saw has gone back to the top.
        Assert.True(Find("ScrolledElements").transform.position.y <= -20f);
        foreach (string name in new[] { "L1Beam", "L2Beam", "R1Beam", "R2Beam", "SawWithBackground1", "SawWithBackground2" })
        {
            // The lower bound lies just under -5.55, the height from which
            // ASawSlidesAndStartsOverWhenItsGroupWrapsToTheTop sees a group jump back above 10.
            Assert.InRange(Find(name).transform.position.y, -5.6f, 15f);
        }
        // The first left and right beams wrap together, so they stay level.
        Assert.Equal(Find("L1Beam").transform.position.y, Find("R1Beam").transform.position.y);
        int fromPool = 0;
        // Enumerating a Transform yields its direct children, so this counts the traps in Pool
        // that are active.
        foreach (Transform trap in Find("Pool").transform)
        {
            fromPool += trap.gameObject.activeSelf ? 1 : 0;
        }
        Assert.True(fromPool >= 4);
    }

    [Fact]
    public void LandingOnAWallTurnsThePlayerAndSlowsItsFallAndATapJumpsBack()
    {
        Run("tap 0 5", "wait 30");
        // The sign of localScale.x gives the facing: -5 after landing on the right wall, which the
        // first, rightward jump reaches, and 5 after the jump back.
        Assert.Equal(-5f, Find("Player").transform.localScale.x);
        Assert.Equal(1f, Get<Rigidbody2D>("Player").gravityScale);
        Run("tap 0 5");
        Assert.True(Get<Rigidbody2D>("Player").velocity.x < 0f);
        Run("wait 30");
        Assert.Equal(5f, Find("Player").transform.localScale.x);
    }

    [Fact]
    public void ATrapKillsWithBloodShakeAndAnEventAndTheHatComesOff()
    {
        Run("tap 0 5");
        // The same trap spot that Die uses, on the first jump's path.
        Place("RightTrap0", 1.65f, 4f);
        Run("wait 20");
        Assert.NotNull(Find("blood"));
        // The camera normally rests at y 5, so any other height means it is shaking; thirty more
        // waits bring it back.
        Assert.NotEqual(5f, Find("Main Camera").transform.position.y);
        Assert.Contains("Analytics gameOver", log.ToString());
        Assert.Contains("dieType=TrapRight", log.ToString());
        Assert.False(Get<Hat>("Hat").isOnHead());
        Assert.NotNull(Find("MenuGameOver"));
        Run("wait 30");
        Assert.Equal(5f, Find("Main Camera").transform.position.y);
    }

    [Fact]
    public void ASawBleedsAndKills()
    {
        Run("tap 0 5");
        Place("SawWithBackground1", 1.5f, 4f);
        Run("wait 20");
        Assert.True(Get<Animator>("Saw1").GetBool("withBlood"));
        Assert.Contains("dieType=Saw", log.ToString());
    }

    [Fact]
    public void FallingBelowTheScreenKillsOnce()
    {
        Run("tap 0 5", "wait 120");
        Assert.Contains("dieType=fell", log.ToString());
        // Splitting on the event gives one more part than it has matches, so 2 parts means it was
        // reported exactly once, despite 120 waits below the screen.
        Assert.Equal(2, log.ToString().Split("Analytics gameOver").Length);
        Assert.NotNull(Find("MenuGameOver"));
    }

    [Fact]
    public void TheHatIsWornAsSelectedKnockedOffByATrapAndPutBackOnByTouch()
    {
        PlayerPrefs.SetInt("SelectedHat", 5);
        // The hat reads the selected hat when the scene loads, so the scene is loaded again after
        // the setting.
        Application.LoadLevel("Game");
        Run("wait 2");
        Assert.Equal("hat5", Get<SpriteRenderer>("Hat").sprite.name);
        Assert.Equal(0.06f, Get<BoxCollider2D>("Hat").size.x);

        Run("tap 0 5");
        // This trap sits 0.9 higher than in Die, so it strikes the hat and not the player: the hat
        // falls and no menu opens.
        Place("RightTrap0", 1.65f, 4.9f);
        Run("wait 20");
        Assert.False(Get<Hat>("Hat").isOnHead());
        Assert.Equal(0, Hat.getScoreWithHat());
        Assert.Contains("Sound: hat down", log.ToString());
        Assert.Null(Find("MenuGameOver"));

        // The hat touches the player's head, so it goes back on at a new touch.
        Place("Hat", 0f, 8f);
        Run("wait 1");
        Find("Hat").transform.position = Find("Player").transform.position;
        Run("wait 1");
        Assert.True(Get<Hat>("Hat").isOnHead());
    }

    [Fact]
    public void AHatPutBackOnWhileTouchingASawAfterTheMenuOpensIsKnockedOffAgain()
    {
        Die();
        // The dead player is held still, so that the hat goes back on while it touches the saw.
        Get<Rigidbody2D>("Player").isKinematic = true;
        Vector3 head = Find("HatPoint").transform.position;
        Place("Saw1", head.x, head.y);
        Place("Hat", head.x, head.y);
        Run("wait 1");
        // The hat is set back on while it overlaps the saw; the next wait must knock it off again
        // without logging an error.
        Get<Hat>("Hat").setOnHead(true);
        Run("wait 1");
        Assert.False(Get<Hat>("Hat").isOnHead());
        Assert.DoesNotContain("Error", log.ToString());
    }

    [Fact]
    public void AFirstClimbPast100UnlocksWestwoodAndTheShopButtonShowsANewHat()
    {
        Harmless();
        Run("tap 0 5");
        Climb(101);
        Assert.Equal(1, PlayerPrefs.GetInt("over100", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("over100Hat", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("westwood_unlock", 0));
        // With no more input the player falls below the screen, which opens the menu and its shop
        // button.
        Run("wait 120");
        Assert.Equal("shop new hat", Get<SpriteRenderer>("ShopBtn").sprite.name);
    }

    [Fact]
    public void ASawSlidesAndStartsOverWhenItsGroupWrapsToTheTop()
    {
        Harmless();
        Run("wait 60");
        Assert.True(Find("Saw1").transform.localPosition.x > 1f);
        // Placing the group at -5.55 and holding for three commands wraps it above 10 and resets
        // its saw near the group's left end.
        Place("SawWithBackground1", 0f, -5.55f);
        Run("hold 3");
        Assert.InRange(Find("Saw1").transform.localPosition.x, 0f, 0.1f);
        Assert.True(Find("SawWithBackground1").transform.position.y > 10f);
    }

    [Fact]
    public void TheCameraFitsAWideScreen()
    {
        Screen.height = 1440;
        // The camera is fitted when the scene loads, so the new screen height needs a reload.
        Application.LoadLevel("Game");
        Run("wait 2");
        Assert.Equal(4.8f, Get<Camera>("Main Camera").orthographicSize);
        Assert.Equal(8.7f, Find("Score").transform.position.y, 3);
    }

    [Fact]
    public void TheFpsLabelShowsTheFrameTime()
    {
        Run("wait 90");
        // 16.7 ms is 1000 ms over 60 frames, rounded to one decimal.
        Assert.Equal("16.7 ms (60 fps)", GUI.label);
    }

    [Fact]
    public void AJoystickButtonActsAsATap()
    {
        // Joystick button 4 starts the first jump as a screen tap does.
        Run("key Joystick1Button4");
        Assert.True(Get<Rigidbody2D>("Player").velocity.x > 0f);
    }
}
