/*
 * Runs a block game's front end and its games. While one is null, Update reads the keyboard and
 * the first pad to move the focus along a linked column of menu buttons and click the focused one,
 * and Draw paints that column and any full-screen overlay. When Start or TwoPlayer reports a game
 * start, updateMenu builds one or two GameEngine instances through newEngine. From then on Update
 * and Draw drive those engines instead, until the Menu button disposes them and sets one back to
 * null. Every edge-triggered key check compares against oldKeys, which is replaced only at the end
 * of Update.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNABlocker.Buttons;

namespace XNABlocker
{
    /// <summary>
    /// Shows the main menu, runs the engines that Start and TwoPlayer create, and brings the menu
    /// back when the Menu button is clicked.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D menuBackground;
        Texture2D controlsScreen;
        Texture2D powerUpScreen;
        Texture2D creditsScreen;
        Texture2D slide;
        Texture2D[] slideBlocks;
        /// <summary>
        /// LoadContent fills this with track0 to track3 in order, so a track index passed to
        /// mediaPlayerControl must be 0 to 3 or the list indexer throws.
        /// </summary>
        List<Song> songlist = new List<Song>(4);
        Controller controller1;
        /// <summary>
        /// Starts with no keys down, so a key already held on the first frame counts as a fresh
        /// press.
        /// </summary>
        KeyboardState oldKeys = new KeyboardState();
        /// <summary>
        /// Update checks this first each frame and calls Exit, but the rest of that frame's Update
        /// still runs.
        /// </summary>
        public bool quitting;
        public Button focused;
        public Start start;
        internal TwoPlayer twoPlayer;
        internal Controls controls;
        internal Credits credits;
        internal OnOff music;
        internal OnOff sfx;
        internal Tracks tracks;
        internal Quit quit;
        internal Menu menu;
        /// <summary>
        /// A null one is the sole switch between menu mode and game mode in both Update and Draw.
        /// </summary>
        public GameEngine one;
        /// <summary>
        /// Non-null only in a two-player game, and only then is multiplayerScore built and used.
        /// </summary>
        public GameEngine two;
        internal MultiplayerScore multiplayerScore;

        /// <summary>
        /// GameEngine draws to fixed places on a 1280x720 screen, so the back buffer is set to that
        /// size before the device exists.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Components.Add(new GameComponent1(this));
        }

        protected override void Initialize()
        {
            controller1 = new Controller(new GamePadState());
            quitting = false;
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Content.Load<SpriteFont>("sfont");
            menuBackground = Content.Load<Texture2D>("Menu/background");
            controlsScreen = Content.Load<Texture2D>("Menu/controlsScreen");
            powerUpScreen = Content.Load<Texture2D>("Menu/powerUpScreen");
            creditsScreen = Content.Load<Texture2D>("Menu/creditsScreen");
            slide = Content.Load<Texture2D>("Background/slide");
            slideBlocks = new Texture2D[] { Content.Load<Texture2D>("Block/blue"), Content.Load<Texture2D>("Block/lello"),
                Content.Load<Texture2D>("Block/pink"), Content.Load<Texture2D>("Block/red"), Content.Load<Texture2D>("Block/grey") };
            for (int i = 0; i < 4; i++)
            {
                songlist.Add(Content.Load<Song>("Music/track" + i));
            }
            // Start is the only button given the game, sprite batch and font; Draw calls
            // start.draw() while the menu's batch is open.
            start = new Start(Content.Load<Texture2D>("Menu/start"), Color.White, Content.Load<Texture2D>("Menu/startHover"), this, spriteBatch, font);
            twoPlayer = new TwoPlayer(Content.Load<Texture2D>("Menu/twoPlayer"), Color.White, Content.Load<Texture2D>("Menu/twoPlayerHover"));
            controls = new Controls(Content.Load<Texture2D>("Menu/controls"), Color.White, Content.Load<Texture2D>("Menu/controlsHover"));
            credits = new Credits(Content.Load<Texture2D>("Menu/credits"), Color.White, Content.Load<Texture2D>("Menu/creditsHover"));
            music = new OnOff(Content.Load<Texture2D>("Menu/music"), Color.White, Content.Load<Texture2D>("Menu/musicHover"), Content.Load<Texture2D>("Menu/musicOff"), 0);
            sfx = new OnOff(Content.Load<Texture2D>("Menu/sfx"), Color.White, Content.Load<Texture2D>("Menu/sfxHover"), Content.Load<Texture2D>("Menu/sfxOff"), 1);
            tracks = new Tracks(Content.Load<Texture2D>("Menu/tracks"), Color.White, Content.Load<Texture2D>("Menu/tracksHover"), this);
            quit = new Quit(Content.Load<Texture2D>("Menu/quit"), Color.White, Content.Load<Texture2D>("Menu/quitHover"), this);
            // Menu is left out of the focus column, so arrows never reach it; it is only drawn,
            // and clicked by Enter, while menuShown is true.
            menu = new Menu(Content.Load<Texture2D>("Menu/menu"), Color.White, Content.Load<Texture2D>("Menu/menuHover"));
            // The buttons form one column, linked top to bottom.
            Button[] column = { start, twoPlayer, controls, credits, music, sfx, tracks, quit };
            // With i = 1 this sets start.below = twoPlayer and twoPlayer.above = start.
            // start.above and quit.below stay null, which stops focus at both ends and ends Draw's
            // button loop.
            for (int i = 1; i < column.Length; i++)
            {
                column[i - 1].below = column[i];
                column[i].above = column[i - 1];
            }
            focused = start;
            // Has to run after music is built, because mediaPlayerControl reads and writes music's
            // state.
            mediaPlayerControl(0);
        }

        /// <summary>
        /// Plays one of the four songs, repeating; while the music is off it only records the track.
        /// </summary>
        public void mediaPlayerControl(int track)
        {
            // Recording the track first lets updateMenu replay the same song when music is turned
            // back on.
            music.setMediaPlayerControl(track);
            if (music.getMusicPlaying() == true)
            {
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(songlist[track]);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            if (quitting == true)
            {
                Exit();
            }
            KeyboardState keyboard = Keyboard.GetState();
            controller1.update(GamePad.GetState(PlayerIndex.One));
            // Worked out once per frame so the menu and the in-game Menu button share one press:
            // the pad's A press, or Enter down now but not in oldKeys.
            bool enter = controller1.aWasPressed == true || (oldKeys.IsKeyDown(Keys.Enter) == false && keyboard.IsKeyDown(Keys.Enter) == true);
            if (one == null)
            {
                updateMenu(keyboard, enter);
            }
            else
            {
                one.Update(gameTime);
                if (two != null)
                {
                    two.Update(gameTime);
                    // Both scores feed the shared slide every frame, including after either
                    // player's game is over.
                    multiplayerScore.update(one.getScore(), two.getScore());
                }
                // The Menu button is shown, focused, while the game is paused or over.
                if (menuShown() == true && enter == true)
                {
                    menu.clicked();
                }
                // Once the engines are disposed, both references are cleared so the next frame
                // runs the menu again. The flag is cleared so the next game does not end at once,
                // and the button loses its hover state.
                if (menu.getGoToMenu() == true)
                {
                    // Disposing an engine unloads its content and releases its sprite batch.
                    one.Dispose();
                    if (two != null)
                    {
                        two.Dispose();
                    }
                    one = null;
                    two = null;
                    menu.setGoToMenu(false);
                    menu.onHoverOff();
                }
            }
            // Keys act only on the frame they go down, so this must stay after every check.
            oldKeys = keyboard;
            base.Update(gameTime);
        }

        /// <summary>
        /// Up and Down move the focus along the column, Enter or A clicks the focused button, and
        /// Left and Right change the level while Start's level select is open.
        /// </summary>
        void updateMenu(KeyboardState keyboard, bool enter)
        {
            // Copied every frame, so a change to the trial state takes effect on the next menu
            // frame.
            start.isTrial = Guide.IsTrialMode;
            twoPlayer.isTrial = Guide.IsTrialMode;
            // The null check keeps focus on start at the top; a second Up there does nothing.
            if ((controller1.leftFlickedUp == true || (oldKeys.IsKeyDown(Keys.Up) == false && keyboard.IsKeyDown(Keys.Up) == true)) && focused.above != null)
            {
                moveFocus(focused.above);
            }
            if ((controller1.leftFlickedDown == true || (oldKeys.IsKeyDown(Keys.Down) == false && keyboard.IsKeyDown(Keys.Down) == true)) && focused.below != null)
            {
                moveFocus(focused.below);
            }
            // Left and Right are read once because both level selects may use them in the same
            // frame.
            bool leftPressed = controller1.leftFlickedLeft == true || (oldKeys.IsKeyDown(Keys.Left) == false && keyboard.IsKeyDown(Keys.Left) == true);
            bool rightPressed = controller1.leftFlickedRight == true || (oldKeys.IsKeyDown(Keys.Right) == false && keyboard.IsKeyDown(Keys.Right) == true);
            if (start.getLevelSelect() == true)
            {
                if (leftPressed == true)
                {
                    start.decrementLevel();
                }
                if (rightPressed == true)
                {
                    start.incrementLevel();
                }
            }
            if (twoPlayer.getLevelSelect() == true)
            {
                if (leftPressed == true)
                {
                    twoPlayer.decrementLevel();
                }
                if (rightPressed == true)
                {
                    twoPlayer.incrementLevel();
                }
            }
            // While the credits are shown, the next press only clears them.
            if (enter == true && credits.getCreditsScreen() == true)
            {
                credits.setCreditsScreen(false);
            }
            else if (enter == true)
            {
                // For the music button, clicked has already flipped its state. If music is now on,
                // the recorded track plays again; if it is off, playback stops.
                focused.clicked();
                if (focused == music)
                {
                    if (music.getMusicPlaying() == true)
                    {
                        mediaPlayerControl(music.getMediaPlayerControl());
                    }
                    else
                    {
                        MediaPlayer.Stop();
                    }
                }
            }
            if (twoPlayer.salesPitch == true)
            {
                // The flag is cleared right after, so the marketplace is asked for once per
                // request and not every frame.
                Guide.ShowMarketplace(PlayerIndex.One);
                twoPlayer.salesPitch = false;
            }
            if (start.getGameStart() == true)
            {
                // The start flag and click state are reset at once so the next menu frame cannot
                // build a second engine. With one set, updateMenu stops running anyway.
                one = newEngine(PlayerIndex.One, false, true, start.getLevel());
                start.setGameStart(false);
                start.resetClick();
            }
            if (twoPlayer.gettwoGameStart() == true)
            {
                // Both engines are marked multiplayer and share the chosen level; only the first
                // is player one.
                one = newEngine(PlayerIndex.One, true, true, twoPlayer.getLevel());
                two = newEngine(PlayerIndex.Two, true, false, twoPlayer.getLevel());
                // At x 510 the centre that draw works out from the slide's width is the slide's own.
                multiplayerScore = new MultiplayerScore(510, 313, slide.Width, slide.Height, slide, slideBlocks[0], slideBlocks[1],
                    slideBlocks[2], slideBlocks[3], slideBlocks[4], spriteBatch);
                twoPlayer.settwoGameStart(false);
                twoPlayer.resetClick();
            }
        }

        void moveFocus(Button b)
        {
            // The old button gives up its hover state before the new one takes it.
            focused.onHoverOff();
            focused = b;
            focused.onHoverOver();
        }

        GameEngine newEngine(PlayerIndex player, bool multi, bool isPlayerOne, int level)
        {
            GameEngine engine = new GameEngine(this, graphics, player, multi, isPlayerOne, spriteBatch, level);
            // The sound-effects setting is copied after startGame into both the engine and its
            // grid. It is read only here, so toggling sfx later does not reach a running engine.
            engine.startGame();
            engine.sfxOn = sfx.getSfxOn();
            engine.blockGrid.isSfxOn = sfx.getSfxOn();
            return engine;
        }

        /// <summary>
        /// One player: while paused or over. Two players: while both are over or player one is
        /// paused.
        /// </summary>
        bool menuShown()
        {
            // Player two's pause is never consulted; in a two-player game only player one's pause
            // shows the Menu button.
            if (two == null)
            {
                return one.pause == true || one.blockGrid.getGameOver() == true;
            }
            return one.pause == true || (one.blockGrid.getGameOver() == true && two.blockGrid.getGameOver() == true);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            if (one == null)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(menuBackground, new Rectangle(0, 0, 1280, 720), Color.White);
                // Buttons follow the below links from start at 60-pixel steps: start at y 150,
                // twoPlayer at 210, and on down to quit at 570.
                int y = 150;
                for (Button b = start; b != null; b = b.below)
                {
                    drawButton(b, new Vector2(540, y));
                    y += 60;
                }
                // Drawn after the buttons, so Start's own output lies over them.
                start.draw();
                if (twoPlayer.getLevelSelect() == true)
                {
                    spriteBatch.DrawString(font, "Level:  " + twoPlayer.getLevel().ToString(), new Vector2(600, 330), Color.Black);
                }
                // The overlays are drawn after the buttons so each covers the whole menu; if
                // several are set, the last one drawn shows.
                if (controls.getControlScreen() == true)
                {
                    spriteBatch.Draw(controlsScreen, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                if (controls.getPowerUp() == true)
                {
                    spriteBatch.Draw(powerUpScreen, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                if (credits.getCreditsScreen() == true)
                {
                    spriteBatch.Draw(creditsScreen, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                spriteBatch.End();
            }
            else
            {
                // GameEngine.Draw is not an override; it and the score and power-up panels each
                // open their own batch.
                foreach (GameEngine engine in new GameEngine[] { one, two })
                {
                    if (engine != null)
                    {
                        engine.Draw(gameTime);
                        engine.score.draw();
                        engine.blockGrid.powerUpClass.draw();
                    }
                }
                if (two != null)
                {
                    multiplayerScore.draw();
                }
                // Drawn after every engine and panel, in a batch of its own, so the button sits on
                // top of the board.
                if (menuShown() == true)
                {
                    spriteBatch.Begin();
                    drawButton(menu, new Vector2(540, 400));
                    spriteBatch.End();
                }
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// The focused button, and the Menu button, which is only shown focused, use the hover
        /// texture.
        /// </summary>
        void drawButton(Button b, Vector2 position)
        {
            // The focused button uses its hover texture and the others texture 0; menu is always
            // drawn hovered.
            Texture2D tex = (b == focused || b == menu) ? b.getTexture(2) : b.getTexture(0);
            spriteBatch.Draw(tex, position, b.color);
        }
    }
}
