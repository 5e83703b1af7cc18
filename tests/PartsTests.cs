/*
 * Tests for the score, controller and two-player slide pieces. The score and board tests run on
 * the game's own thread through TheGame.Run, and StartGame opens a one-player game whose score
 * object they then drive directly. The controller tests need no game: they feed Controller a
 * series of GamePadState values built by pad. The slide test draws into an offscreen target and
 * checks single pixels.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNABlocker;
using Xunit;

public class PartsTests
{
    [Fact]
    public void ScoreCountsARecentScoreWithMultiplierZeroOnceAndOtherwiseTimesTheMultiplier()
    {
        TheGame.Run(g =>
        {
            Score score = g.StartGame().score;
            score.setRecentScore(30);
            score.incrementTotals();
            Assert.Equal(30, score.getTotalScore());
            // With multiplier 0 the first 30 counts once; with multiplier 3 another 30 times 3
            // adds 90, so the total is 120.
            score.setRecentScore(30);
            score.setMultiplyer(3);
            score.incrementTotals();
            Assert.Equal(120, score.getTotalScore());
        });
    }

    [Fact]
    public void TheFallSpeedRisesWithTheBlocksClearedAndKeepsItBetweenBands()
    {
        TheGame.Run(g =>
        {
            Score score = g.StartGame().score;
            // Each pair is a total block count and the velocity expected for it; 15 and 30 both
            // expect 2, so the speed holds between those counts.
            int[,] blocksAndSpeed = { { 5, 1 }, { 15, 2 }, { 30, 2 }, { 50, 3 }, { 110, 4 }, { 150, 5 } };
            for (int i = 0; i < blocksAndSpeed.GetLength(0); i++)
            {
                score.setTotalBlockNo(blocksAndSpeed[i, 0]);
                // Each new block count is followed by update before the velocity is read.
                score.update();
                Assert.Equal(blocksAndSpeed[i, 1], score.getVelocity());
            }
        });
    }

    [Fact]
    public void TheBoardBackgroundFollowsTheBlockCount()
    {
        TheGame.Run(g =>
        {
            Score score = g.StartGame().score;
            score.setTotalBlockNo(5);
            // Shot runs a frame and returns its pixels, so the colour at (430, 10) shows the
            // background that frame drew for the current block count.
            Assert.Equal(new Color(18, 27, 55), g.Shot().At(430, 10));
            score.setTotalBlockNo(15);
            Assert.Equal(new Color(26, 24, 50), g.Shot().At(430, 10));
        });
    }

    /// <summary>
    /// Only the left stick's X and the left trigger vary; the right stick, right trigger and D-pad
    /// stay at rest.
    /// </summary>
    static GamePadState pad(float stickX, float leftTrigger, params Buttons[] buttons)
    {
        // Buttons is a flag set, so 0 is no buttons and each listed button is OR-ed in.
        Buttons pressed = 0;
        foreach (Buttons b in buttons)
            pressed |= b;
        return new GamePadState(new GamePadThumbSticks(new Vector2(stickX, 0), Vector2.Zero), new GamePadTriggers(leftTrigger, 0),
            new GamePadButtons(pressed), new GamePadDPad());
    }

    [Fact]
    public void TheControllerReportsAPressOnlyOnItsFrame()
    {
        Controller c = new Controller(new GamePadState());
        c.update(pad(0, 0, Buttons.A, Buttons.Start));
        Assert.True(c.aWasPressed && c.startWasPressed);
        // Holding the same buttons for a second frame must not report them again.
        c.update(pad(0, 0, Buttons.A, Buttons.Start));
        Assert.False(c.aWasPressed || c.startWasPressed);
        // A frame with nothing held comes first, so the next A counts as a new press.
        c.update(pad(0, 0));
        c.update(pad(0, 0, Buttons.A));
        Assert.True(c.aWasPressed);
    }

    [Fact]
    public void TheControllerReportsAStickOrTriggerOnlyWhenItCrossesItsThreshold()
    {
        Controller c = new Controller(new GamePadState());
        c.update(pad(0.1f, 0.05f));
        Assert.False(c.leftFlickedRight || c.leftTriggerPressedHalf);
        // Stick 0.5 and trigger 0.3 cross the lower thresholds, but the trigger is still short of
        // a full press.
        c.update(pad(0.5f, 0.3f));
        Assert.True(c.leftFlickedRight && c.leftTriggerPressedHalf);
        Assert.False(c.leftTriggerPressed);
        // Both values were already past the lower thresholds, so neither lower flag is reported
        // again, while 0.7 counts as a full trigger press.
        c.update(pad(0.9f, 0.7f));
        Assert.False(c.leftFlickedRight || c.leftTriggerPressedHalf);
        Assert.True(c.leftTriggerPressed);
        c.update(pad(-0.5f, 0.05f));
        Assert.True(c.leftFlickedLeft);
        // Going from 0.05 to 0.7 in one frame must report only the full press, not the half press.
        c.update(pad(0, 0.7f));
        Assert.True(c.leftTriggerPressed);
        Assert.False(c.leftTriggerPressedHalf);
    }

    [Fact]
    public void TheMultiplayerSlideShowsMoreBlocksOnTheLeadersSide()
    {
        TheGame.Run(g =>
        {
            SpriteBatch batch = new SpriteBatch(g.GraphicsDevice);
            Texture2D slide = g.Content.Load<Texture2D>("Background/slide");
            MultiplayerScore board = new MultiplayerScore(510, 313, slide.Width, slide.Height, slide, g.Content.Load<Texture2D>("Block/blue"),
                g.Content.Load<Texture2D>("Block/lello"), g.Content.Load<Texture2D>("Block/pink"), g.Content.Load<Texture2D>("Block/red"),
                g.Content.Load<Texture2D>("Block/grey"), batch);
            // The target is 1280 by 720, the row width that At assumes when it indexes pixels.
            RenderTarget2D target = new RenderTarget2D(g.GraphicsDevice, 1280, 720);
            Color[] pixels = new Color[1280 * 720];
            Color empty = new Color(70, 70, 90), blue = new Color(40, 80, 220), lello = new Color(235, 210, 40), grey = new Color(128, 128, 128);
            // Slots run out from the centre at 640: left ones start at 620, right ones at 645, 21 apart.
            (int one, int two, int x, Color expected)[] cases =
            {
                (300, 0, 625, blue), (300, 0, 541, grey), (300, 0, 650, empty),
                (200, 100, 604, lello), (200, 100, 583, empty),
                (0, 300, 650, blue), (0, 300, 625, empty),
                (100, 200, 671, lello), (100, 200, 692, empty),
            };
            foreach (var c in cases)
            {
                // Each case sets both players' counts, redraws the whole board, and samples the
                // slot at x on row 333.
                board.update(c.one, c.two);
                g.GraphicsDevice.SetRenderTarget(target);
                board.draw();
                g.GraphicsDevice.SetRenderTarget(null);
                target.GetData(pixels);
                Assert.Equal(c.expected, pixels.At(c.x, 333));
            }
        });
    }
}
