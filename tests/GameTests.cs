/*
 * Each test makes the calls a player would, Click, Press, Hold and Wait, and then checks the
 * Game's public fields: the panels shown, the player's tile and step budget, the music clip and
 * group, the post-processing values, the camera and the trees. The helpers build on one another:
 * Enter clicks Play and an exit and waits for the garden, Walk taps keys one move apart, and Trip
 * walks a route out and back into the house. The item and door positions in Game.Build fix the
 * coordinates and budgets checked below.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

// The stand-in engine keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene through its buttons, keys and frames.
public class GameTests
{
    /// <summary>
    /// Routes from the front door at (6, 6), out to an item and back through the door at (6, 7):
    /// LampTrip to the lamp item at (8, 5), SofaTrip to the sofa item at (4, 4).
    /// </summary>
    static readonly KeyCode[] LampTrip = { UpArrow, UpArrow, RightArrow, LeftArrow, DownArrow, DownArrow, LeftArrow };
    static readonly KeyCode[] SofaTrip = { RightArrow, DownArrow, DownArrow, RightArrow, LeftArrow, UpArrow, UpArrow, LeftArrow, LeftArrow };
    /// <summary>
    /// xUnit makes a new instance for every test, and the Game constructor clears the engine's
    /// static lists before building, so each test starts on a fresh main menu.
    /// </summary>
    readonly Game game = new Game();

    /// <summary>
    /// Runs after the field initializer has built the scene. Debug.Log writes to Console.Error in
    /// this engine, and swapping in the null writer silences it for the whole process, not just
    /// this test.
    /// </summary>
    public GameTests()
    {
        // PlayerScript logs its steps every frame.
        System.Console.SetError(System.IO.TextWriter.Null);
    }

    void Enter(string exit = "Outside")
    {
        // When the house is already showing, as after a Trip, Play is not on screen, so this click
        // only returns that message and the exit click alone acts.
        game.Click("Play");
        game.Click(exit);
        // 90 frames; FrontExitOpensTheGardenAtItsDoor shows the garden appearing between 0.9 and
        // 1.1 s after the exit click.
        game.Wait(1.5f);
    }

    void Walk(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            game.Press(key);
            // Each key is down for one frame, and then 18 frames pass; ATapWalksOneTileForItsCost
            // shows a move still under way after 0.1 s and finished by 0.3 s.
            game.Wait(0.3f);
        }
    }

    // Out of the house, along the keys and back in.
    void Trip(KeyCode[] keys)
    {
        Enter();
        Walk(keys);
        // Walk's last 0.3 s plus this 0.2 s make the 0.5 s after the door step by which
        // ItemsAreCarriedToTheHouse sees the house again.
        game.Wait(0.2f);
    }

    void AssertAt(float x, float z)
    {
        Vector3 position = game.player.playerPos.transform.position;
        // x and z are compared exactly and y is ignored, so the move must have ended precisely on
        // the tile.
        Assert.Equal((x, z), (position.x, position.z));
    }

    [Fact]
    public void MainMenuOpensOptionsAndTheHouse()
    {
        // Null means the button was on screen and its action ran, yet the main menu stays up.
        Assert.Null(game.Click("Achievements"));
        Assert.True(game.mainMenu.activeSelf);
        game.Click("Options");
        Assert.True(game.optionsMenu.activeSelf);
        game.Click("Resume");
        Assert.False(game.optionsMenu.activeSelf);
        game.Click("Play");
        Assert.True(game.house.activeSelf);
        Assert.False(game.mainMenu.activeSelf);
        Assert.True(game.pauseMenuButton.activeSelf);
    }

    [Fact]
    public void PauseExitsToTheMainMenu()
    {
        Enter();
        game.Click("Pause");
        Assert.True(game.optionsMenu.activeSelf);
        game.Click("Exit");
        Assert.True(game.mainMenu.activeSelf);
        Assert.False(game.house.activeSelf || game.garden.activeSelf || game.optionsMenu.activeSelf);
    }

    [Fact]
    public void WallsTurnBothWaysWithWrapAround()
    {
        game.Click("Play");
        Animator animator = game.house.GetComponent<Animator>();
        game.Click("WallRight");
        game.Click("WallRight");
        // Two clicks with no wait between them give 2.
        Assert.Equal(2, animator.GetInteger("Pared"));
        game.Wait(0.6f);
        game.Click("WallLeft");
        // 0.6 s passes between each of the later clicks. Values wrap both ways: turning left from
        // 1 gives 4, and turning right from 4 gives 1.
        Assert.Equal(1, animator.GetInteger("Pared"));
        game.Wait(0.6f);
        game.Click("WallLeft");
        Assert.Equal(4, animator.GetInteger("Pared"));
        game.Wait(0.6f);
        game.Click("WallRight");
        Assert.Equal(1, animator.GetInteger("Pared"));
    }

    [Fact]
    public void FrontExitOpensTheGardenAtItsDoor()
    {
        Enter();
        // Two paid steps and back in through the door, so the 8 checked below shows the budget
        // refilled on going out again.
        Walk(UpArrow, DownArrow, LeftArrow);
        game.Wait(0.2f);
        float nearPlane = game.camera.nearClipPlane;
        game.Click("Outside");
        game.Wait(0.9f);
        Assert.False(game.garden.activeSelf);
        game.Wait(0.2f);
        Assert.True(game.garden.activeSelf);
        Assert.False(game.house.activeSelf);
        AssertAt(6, 6);
        Assert.Equal(8, game.player.currentStepsAvailable);
        game.Wait(0.3f);
        // Compared with the near plane read in the house, before the click.
        Assert.True(game.camera.nearClipPlane < nearPlane);
    }

    [Fact]
    public void BackExitShowsTheSilhouette()
    {
        Enter("OutsideBack");
        // (6, 14) lies in the row that Build marks with renderSilouette.
        AssertAt(6, 14);
        Assert.True(game.player.silouette.activeSelf);
    }

    [Fact]
    public void ATapWalksOneTileForItsCost()
    {
        Enter();
        game.Press(UpArrow);
        // The second key comes one frame after the first, while the move is still running; only
        // one tile is walked and one step is spent.
        game.Press(RightArrow);
        game.Wait(0.1f);
        Vector3 position = game.player.playerPos.transform.position;
        Assert.InRange(position.x, 6.1f, 6.9f);
        game.Wait(0.2f);
        AssertAt(7, 6);
        Assert.Equal(7, game.player.currentStepsAvailable);
        // The slider shows steps left over the budget: 7 / 8 = 0.875.
        Assert.Equal(7f / 8f, game.player.stepSlider.value);
        // The first Down returns to (6, 6), and the second would enter the obstacle at (5, 6); the
        // player stays put and the count drops only once, from 7 to 6.
        Walk(DownArrow, DownArrow);
        AssertAt(6, 6);
        Assert.Equal(6, game.player.currentStepsAvailable);
    }

    [Fact]
    public void ItemsAreCarriedToTheHouse()
    {
        Enter();
        Walk(UpArrow, UpArrow, RightArrow);
        Sphere lampItem = game.player.carry;
        Assert.Same(game.lamp, lampItem.referenceHouseObject);
        Assert.False(lampItem.renderer.enabled);
        Assert.True(game.carriedItem.activeSelf);
        Walk(LeftArrow, RightArrow);
        AssertAt(8, 6);
        Walk(DownArrow, DownArrow);
        game.Press(LeftArrow);
        Assert.True(game.lamp.activeSelf);
        // 8 + 1, the lamp item's movementIncrease, already when the door key is pressed.
        Assert.Equal(9, game.player.maxSteps);
        game.Wait(0.4f);
        Assert.False(game.house.activeSelf);
        game.Wait(0.1f);
        Assert.True(game.house.activeSelf);
        // Play is not on screen in the house, so only Outside acts, and the budget refills to the
        // new maximum of 9.
        Enter();
        Assert.Equal(9, game.player.currentStepsAvailable);
        Walk(UpArrow, UpArrow, RightArrow);
        // The same three keys end on (8, 5), the tile the lamp item stood on.
        AssertAt(8, 5);
    }

    [Fact]
    public void TheStarWinsAndStopsTheKeys()
    {
        Enter("OutsideBack");
        // From (6, 14), two moves to (6, 16), where Build placed the star marked isLastSphere.
        Walk(LeftArrow, LeftArrow);
        Assert.True(game.win.activeSelf);
        Vector3 position = game.player.playerPos.transform.position;
        Walk(RightArrow);
        Assert.Equal(position, game.player.playerPos.transform.position);
    }

    [Fact]
    public void NoStepsLeftEndsTheGame()
    {
        Enter();
        // Eight paid steps spend the whole starting budget of 8.
        Walk(UpArrow, DownArrow, UpArrow, DownArrow, UpArrow, DownArrow, UpArrow, DownArrow);
        Assert.True(game.gameOver.activeSelf);
        Vector3 position = game.player.playerPos.transform.position;
        // The door costs no steps, so only the lost control keeps the player off it.
        Walk(LeftArrow);
        Assert.Equal(position, game.player.playerPos.transform.position);
        Assert.Equal("death", game.sound.audio.clip.name);
        Assert.True(game.sound.audio.isPlaying);
        // The bar loop is stopped, so the death clip is not replaced when it ends.
        game.Wait(4f);
        Assert.Equal("death", game.sound.audio.clip.name);
    }

    [Fact]
    public void SpaceZoomsOut()
    {
        Enter();
        // From the starting size of 3, one second of holding brings the size to at least 6; a
        // second after release it is back within a narrow range around 3.
        game.Hold(Space, 1f);
        Assert.True(game.camera.orthographicSize >= 6f);
        game.Wait(1f);
        Assert.InRange(game.camera.orthographicSize, 2.85f, 3.05f);
    }

    [Fact]
    public void EachMoveFadesTheColours()
    {
        Enter();
        Walk(UpArrow);
        UnityEngine.PostProcessing.PostProcessingProfile profile = game.profile;
        // One step of eight gives saturation 1 - 1/8 = 0.875, vignette 0.35/8 = 0.04375, and
        // aberration and grain 1/8 = 0.125, each checked to 5 decimals.
        Assert.Equal(1f - 1f / 8, profile.colorGrading.settings.basic.saturation, 5);
        Assert.Equal(0.35f / 8, profile.vignette.settings.intensity, 5);
        Assert.Equal(1f / 8, profile.chromaticAberration.settings.intensity, 5);
        Assert.Equal(1f / 8, profile.grain.settings.intensity, 5);
        // The first Up of the route was already walked, so the rest of it leads to the lamp and
        // back into the house.
        Walk(LampTrip.Skip(1).ToArray());
        game.Wait(0.2f);
        // Back in the house the four values are reset: full saturation and no vignette, aberration
        // or grain.
        Assert.Equal((1f, 0f, 0f, 0f), (profile.colorGrading.settings.basic.saturation, profile.vignette.settings.intensity, profile.chromaticAberration.settings.intensity, profile.grain.settings.intensity));
        Enter();
        Walk(UpArrow);
        // The lamp raised the budget to 9, so one step now takes 1/9 off the saturation.
        Assert.Equal(1f - 1f / 9, profile.colorGrading.settings.basic.saturation, 5);
    }

    [Fact]
    public void MusicLoopsAndAdvancesWithTheSteps()
    {
        game.Click("Play");
        game.Click("Outside");
        // 66 frames after the click counting Click's own frame, the garden's music has not started
        // yet.
        game.Wait(1.1f);
        Assert.False(game.sound.audio.isPlaying);
        game.Wait(0.3f);
        Assert.Equal("bars 0.0", game.sound.audio.clip.name);
        game.Wait(2f);
        Assert.Equal("bars 0.1", game.sound.audio.clip.name);
        game.Wait(2f);
        Assert.Equal("bars 0.0", game.sound.audio.clip.name);
        int[] groups = new[] { UpArrow, DownArrow, UpArrow, DownArrow, UpArrow }.Select(key =>
        {
            Walk(key);
            return game.sound.compasActual;
        }).ToArray();
        // Steps 1 to 5 of the budget of 8 give groups 0, 1, 1, 1, 2, read after each move.
        Assert.Equal(new[] { 0, 1, 1, 1, 2 }, groups);
        // Group 2 came while a clip played, and its first clip followed that one.
        game.Wait(0.5f);
        Assert.Equal("bars 2.0", game.sound.audio.clip.name);
        // Down returns to (6, 6) and Left enters the door, so back in the house the group is 0 and
        // the opening clip is set.
        Walk(DownArrow, LeftArrow);
        game.Wait(0.2f);
        Assert.Equal(0, game.sound.compasActual);
        Assert.Equal("opening", game.sound.audio.clip.name);
    }

    [Fact]
    public void FifteenStepsLightTheWall()
    {
        Trip(LampTrip);
        Assert.Equal("wall", game.wall.sprite.name);
        Trip(SofaTrip);
        // 8 + 1 + 6, from the lamp and sofa items' movementIncrease values.
        Assert.Equal(15, game.player.maxSteps);
        // Only after both trips does the wall change to the lit sprite that Build wired into
        // ModificarCasa.
        Assert.Equal("lit wall", game.wall.sprite.name);
    }

    [Fact]
    public void TreesFaceTheCameraAtRandomSpeeds()
    {
        Enter();
        foreach (GameObject tree in game.trees)
        {
            Vector3 toCamera = (game.camera.transform.position - tree.transform.position).normalized;
            // Exact equality with the normalised direction to the camera; the stub's LookAt sets
            // forward to exactly that.
            Assert.Equal((toCamera.x, toCamera.y, toCamera.z), (tree.transform.forward.x, tree.transform.forward.y, tree.transform.forward.z));
            float speed = tree.GetComponent<Animator>().speed;
            Assert.InRange(speed, 0.9f, 1.1f);
            // Within 10% of 1 but not exactly 1, so the speed was changed and not left at its
            // default.
            Assert.NotEqual(1f, speed);
        }
    }

    [Fact]
    public void RestartBringsAFreshSceneAndQuitEnds()
    {
        Enter("OutsideBack");
        Walk(LeftArrow, LeftArrow);
        PlayerScript player = game.player;
        // The new player can only come from Build. The loader given to SceneManager runs it at the
        // end of the frame that Click adds, so game.player has already changed when Click returns.
        Assert.Null(game.Click("Restart"));
        Assert.NotSame(player, game.player);
        Assert.True(game.mainMenu.activeSelf);
        Assert.False(game.win.activeSelf || game.garden.activeSelf);
        game.Click("Quit");
        Assert.True(Application.quitting);
    }

    // The music groups for the step budgets that the items give: 9 after the lamp, 15 after both.
    [Theory]
    [InlineData(9, new[] { 0, 1, 1, 3, 3, 3, 4 })]
    [InlineData(15, new[] { 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 4, 4, 6 })]
    public void MusicGroupsFollowTheStepBudget(int maxSteps, int[] groups)
    {
        // Enter's Play click works only here, from the main menu; after this first trip, Enter
        // clicks only the exit, because the house is showing.
        Trip(LampTrip);
        if (maxSteps == 15)
        {
            Trip(SofaTrip);
        }
        Enter();
        Assert.Equal(maxSteps, game.player.maxSteps);
        // Up and Down alternate between (6, 6) and (7, 6), so each move spends one step; the group
        // is read after each step.
        int[] played = groups.Select((group, move) =>
        {
            Walk(move % 2 == 0 ? UpArrow : DownArrow);
            return game.sound.compasActual;
        }).ToArray();
        Assert.Equal(groups, played);
    }
}
