/*
 * Works each menu button through key presses. The focus helper moves down from start: 1 reaches
 * twoPlayer, 2 controls, 3 credits, 4 music, 5 sfx and 6 tracks. Overlay screens are recognised by
 * the pixel at (10,10) of a shot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNABlocker;
using Xunit;

public class MenuTests
{
    static void focus(Game1 g, int downs)
    {
        g.ToMenu();
        for (int i = 0; i < downs; i++)
            g.Press(Keys.Down);
    }

    [Fact]
    public void InTrialTwoPlayerStartsNoGameAndTheSalesPitchIsCleared()
    {
        TheGame.Run(g =>
        {
            focus(g, 1);
            // In trial the second Enter asks for the marketplace, which clears salesPitch; no game
            // starts and level select is closed.
            g.Press(Keys.Enter, Keys.Enter);
            Assert.Null(g.one);
            Assert.False(g.twoPlayer.salesPitch);
            Assert.False(g.twoPlayer.getLevelSelect());
        });
    }

    [Fact]
    public void PaidTwoPlayerStartsTwoEnginesAtTheLevelAndTheSlideFollowsTheirScores()
    {
        TheGame.Run(g =>
        {
            focus(g, 1);
            Guide.SimulateTrialMode = false;
            // Right, Right, Left leaves the level at 2 before Enter starts both engines.
            g.Press(Keys.Enter, Keys.Right, Keys.Right, Keys.Left, Keys.Enter);
            Assert.Equal(PlayerIndex.One, g.one.controllingPlayer);
            Assert.Equal(PlayerIndex.Two, g.two.controllingPlayer);
            g.Frame();
            Assert.Equal(2, g.one.score.getVelocity());
            Assert.Equal(2, g.two.score.getVelocity());
            // Player two far ahead: five blocks right of the slide's centre at 640, blue first.
            g.two.score.setTotalScore(500);
            Color[] shot = g.Shot();
            // 650 is ten pixels right of the centre at 640; the second check is 84 pixels further
            // right.
            Assert.Equal(new Color(40, 80, 220), shot.At(650, 333));
            Assert.Equal(new Color(128, 128, 128), shot.At(650 + 84, 333));
            // Player two's left slot (the bomb's icon) is drawn left of its right slot (the heavy block's).
            g.two.blockGrid.powerUpClass.cheat();
            shot = g.Shot();
            Assert.Equal(new Color(240, 140, 30), shot.At(655, 455));
            Assert.Equal(new Color(120, 80, 40), shot.At(715, 455));
            // Resets the two-player button so no click state carries over.
            g.twoPlayer.resetClick();
        });
    }

    [Fact]
    public void ControlsCyclesControlsScreenPowerUpScreenAndNone()
    {
        TheGame.Run(g =>
        {
            focus(g, 2);
            // Three presses go from the controls screen to the power-up screen and then to no
            // overlay; the third colour is the bare background, as in the credits test.
            g.Press(Keys.Enter);
            Assert.Equal(new Color(200, 220, 235), g.Shot().At(10, 10));
            g.Press(Keys.Enter);
            Assert.Equal(new Color(235, 220, 200), g.Shot().At(10, 10));
            g.Press(Keys.Enter);
            Assert.Equal(new Color(225, 225, 210), g.Shot().At(10, 10));
        });
    }

    [Fact]
    public void CreditsShowAndTheNextPressClearsThem()
    {
        TheGame.Run(g =>
        {
            focus(g, 3);
            g.Press(Keys.Enter);
            Assert.Equal(new Color(220, 235, 200), g.Shot().At(10, 10));
            // This press only clears the credits and does not click Credits again.
            g.Press(Keys.Enter);
            Assert.False(g.credits.getCreditsScreen());
            Assert.Equal(new Color(225, 225, 210), g.Shot().At(10, 10));
        });
    }

    [Fact]
    public void MusicOffStopsThePlayerAndOnPlaysTheRecordedTrack()
    {
        TheGame.Run(g =>
        {
            focus(g, 4);
            g.Press(Keys.Enter);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            // Clicking tracks while music is off only records the track and plays nothing. Going
            // back up to music and turning it on plays that recorded track.
            g.Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            int track = g.tracks.getTrackCount();
            g.Press(Keys.Up, Keys.Up, Keys.Enter);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal("track" + track, MediaPlayer.Queue.ActiveSong.Name);
        });
    }

    [Fact]
    public void TracksChangesTheSongThatPlays()
    {
        TheGame.Run(g =>
        {
            focus(g, 6);
            g.Press(Keys.Enter);
            string first = MediaPlayer.Queue.ActiveSong.Name;
            // Each click moves to another song, named after the track count that tracks reports.
            g.Press(Keys.Enter);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.NotEqual(first, MediaPlayer.Queue.ActiveSong.Name);
            Assert.Equal("track" + g.tracks.getTrackCount(), MediaPlayer.Queue.ActiveSong.Name);
        });
    }

    [Fact]
    public void AnEngineMadeWithSoundEffectsOffHasBothFlagsOff()
    {
        TheGame.Run(g =>
        {
            focus(g, 5);
            g.Press(Keys.Enter);
            GameEngine one = g.StartGame();
            // Clicking sfx after the engine exists leaves both engine flags off, since newEngine
            // copies the setting only once.
            g.sfx.clicked();
            Assert.False(one.sfxOn);
            Assert.False(one.blockGrid.isSfxOn);
        });
    }
}
