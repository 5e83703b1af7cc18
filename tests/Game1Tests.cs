/*
 * Drives the whole Game1 with keys and frames. The tests cover the starting menu state, focus
 * movement, the level-select limits in and out of trial, starting a one-player game, pausing, game
 * over with the return to the menu, and quitting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNABlocker;
using Xunit;

public class Game1Tests
{
    static bool bottomRowUsed(GameEngine e)
    {
        // A used cell on row 14 is taken as the sign that the falling column has landed.
        for (int col = 0; col < 10; col++)
            if (e.blockGrid.blockArray[col, 14].inUse)
                return true;
        return false;
    }

    [Fact]
    public void StartsOnTheMenuWithStartFocusedAndASongPlaying()
    {
        TheGame.Run(g =>
        {
            // The state LoadContent leaves: menu mode, start focused, and track 0 started by
            // mediaPlayerControl(0).
            Assert.Null(g.one);
            Assert.Same(g.start, g.focused);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        });
    }

    [Fact]
    public void ArrowsMoveTheFocusAndEnterClicksTheFocusedButton()
    {
        TheGame.Run(g =>
        {
            g.ToMenu();
            g.Press(Keys.Down);
            Assert.Same(g.start.below, g.focused);
            // The second Up finds start.above null, so focus stays on start.
            g.Press(Keys.Up, Keys.Up);
            Assert.Same(g.start, g.focused);
            g.Press(Keys.Enter);
            Assert.True(g.start.getLevelSelect());
        });
    }

    [Fact]
    public void LevelSelectStaysWithinOneToFourAndAtOneInTrial()
    {
        TheGame.Run(g =>
        {
            g.ToMenu();
            // In trial the two Rights leave the level at 1. Out of trial, five Rights stop at 4
            // and five Lefts stop at 1.
            g.Press(Keys.Enter, Keys.Right, Keys.Right);
            Assert.Equal(1, g.start.getLevel());
            Guide.SimulateTrialMode = false;
            g.Press(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Right);
            Assert.Equal(4, g.start.getLevel());
            g.Press(Keys.Left, Keys.Left, Keys.Left, Keys.Left, Keys.Left);
            Assert.Equal(1, g.start.getLevel());
        });
    }

    [Fact]
    public void SecondStartClickRunsAOnePlayerGameAtTheLevelWhoseColumnFalls()
    {
        TheGame.Run(g =>
        {
            g.ToMenu();
            Guide.SimulateTrialMode = false;
            // Enter opens level select, Right raises it to 2, and the second Enter starts the
            // game; the velocity of 2 after one frame matches that level.
            g.Press(Keys.Enter, Keys.Right, Keys.Enter);
            GameEngine one = g.one;
            Assert.NotNull(one);
            Assert.True(one.gameStarted);
            Assert.Equal(PlayerIndex.One, one.controllingPlayer);
            g.Frame();
            Assert.Equal(2, one.score.getVelocity());
            for (int i = 0; i < 200 && !bottomRowUsed(one); i++)
                g.Frame(Keys.A);
            Assert.True(bottomRowUsed(one));
        });
    }

    [Fact]
    public void PauseStopsTheColumn()
    {
        TheGame.Run(g =>
        {
            GameEngine one = g.StartGame();
            // While paused, 200 frames leave the bottom row empty; after unpausing, the column
            // lands.
            g.Press(Keys.P);
            Assert.True(one.pause);
            for (int i = 0; i < 200; i++)
                g.Frame(Keys.A);
            Assert.False(bottomRowUsed(one));
            g.Press(Keys.P);
            for (int i = 0; i < 200 && !bottomRowUsed(one); i++)
                g.Frame(Keys.A);
            Assert.True(bottomRowUsed(one));
        });
    }

    [Fact]
    public void AFullTopRowEndsTheGameAndTheMenuButtonBringsTheMenuBack()
    {
        TheGame.Run(g =>
        {
            GameEngine one = g.StartGame();
            for (int col = 0; col < 10; col++)
            {
                // A texture of its own in each cell, so that no four match.
                one.blockGrid.blockArray[col, 0].setTexture(new Microsoft.Xna.Framework.Graphics.Texture2D(g.GraphicsDevice, 45, 45));
                one.blockGrid.blockArray[col, 0].inUse = true;
            }
            for (int i = 0; i < 200 && !one.blockGrid.getGameOver(); i++)
                g.Frame(Keys.A);
            Assert.True(one.blockGrid.getGameOver());
            g.Frame();
            Assert.False(one.gameStarted);
            g.Press(Keys.Enter);
            Assert.Null(g.one);
            g.Press(Keys.Enter);
            Assert.True(g.start.getLevelSelect());
        });
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        TheGame.Run(g =>
        {
            g.ToMenu();
            bool exited = false;
            g.Exiting += (s, e) => exited = true;
            // Quit is the last button, the only one whose below is null.
            while (g.focused.below != null)
                g.Press(Keys.Down);
            g.Press(Keys.Enter);
            Assert.True(g.quitting);
            g.Frame();
            Assert.True(exited);
            // Cleared so that later Update calls on this game do not call Exit again.
            g.quitting = false;
        });
    }
}
