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
    /// Shows the main menu, runs the engine that Start creates, and brings the menu back when the
    /// Menu button is clicked.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D menuBackground;
        List<Song> songlist = new List<Song>(4);
        Controller controller1;
        KeyboardState oldKeys = new KeyboardState();
        public bool quitting;
        public Button focused;
        public Start start;
        internal Quit quit;
        internal Menu menu;
        public GameEngine one;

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
            for (int i = 0; i < 4; i++)
            {
                songlist.Add(Content.Load<Song>("Music/track" + i));
            }
            start = new Start(Content.Load<Texture2D>("Menu/start"), Color.White, Content.Load<Texture2D>("Menu/startHover"), this, spriteBatch, font);
            quit = new Quit(Content.Load<Texture2D>("Menu/quit"), Color.White, Content.Load<Texture2D>("Menu/quitHover"), this);
            menu = new Menu(Content.Load<Texture2D>("Menu/menu"), Color.White, Content.Load<Texture2D>("Menu/menuHover"));
            // The buttons form one column, linked top to bottom.
            start.below = quit;
            quit.above = start;
            focused = start;
            mediaPlayerControl(0);
        }

        /// <summary>
        /// Plays one of the four songs, repeating.
        /// </summary>
        public void mediaPlayerControl(int track)
        {
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(songlist[track]);
        }

        protected override void Update(GameTime gameTime)
        {
            if (quitting == true)
            {
                Exit();
            }
            KeyboardState keyboard = Keyboard.GetState();
            controller1.update(GamePad.GetState(PlayerIndex.One));
            bool enter = controller1.aWasPressed == true || (oldKeys.IsKeyDown(Keys.Enter) == false && keyboard.IsKeyDown(Keys.Enter) == true);
            if (one == null)
            {
                updateMenu(keyboard, enter);
            }
            else
            {
                one.Update(gameTime);
                // The Menu button is shown, focused, while the game is paused or over.
                if (menuShown() == true && enter == true)
                {
                    menu.clicked();
                }
                if (menu.getGoToMenu() == true)
                {
                    one = null;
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
            start.isTrial = Guide.IsTrialMode;
            if ((controller1.leftFlickedUp == true || (oldKeys.IsKeyDown(Keys.Up) == false && keyboard.IsKeyDown(Keys.Up) == true)) && focused.above != null)
            {
                moveFocus(focused.above);
            }
            if ((controller1.leftFlickedDown == true || (oldKeys.IsKeyDown(Keys.Down) == false && keyboard.IsKeyDown(Keys.Down) == true)) && focused.below != null)
            {
                moveFocus(focused.below);
            }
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
            if (enter == true)
            {
                focused.clicked();
            }
            if (start.getGameStart() == true)
            {
                one = newEngine(PlayerIndex.One, false, true, start.getLevel());
                start.setGameStart(false);
                start.resetClick();
            }
        }

        void moveFocus(Button b)
        {
            focused.onHoverOff();
            focused = b;
            focused.onHoverOver();
        }

        GameEngine newEngine(PlayerIndex player, bool multi, bool isPlayerOne, int level)
        {
            GameEngine engine = new GameEngine(this, graphics, player, multi, isPlayerOne, spriteBatch, level);
            engine.startGame();
            engine.sfxOn = true;
            engine.blockGrid.isSfxOn = true;
            return engine;
        }

        bool menuShown()
        {
            return one.pause == true || one.blockGrid.getGameOver() == true;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            if (one == null)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(menuBackground, new Rectangle(0, 0, 1280, 720), Color.White);
                int y = 150;
                for (Button b = start; b != null; b = b.below)
                {
                    drawButton(b, new Vector2(540, y));
                    y += 60;
                }
                start.draw();
                spriteBatch.End();
            }
            else
            {
                // GameEngine.Draw is not an override; it and the score and power-up panels each
                // open their own batch.
                one.Draw(gameTime);
                one.score.draw();
                one.blockGrid.powerUpClass.draw();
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
            Texture2D tex = (b == focused || b == menu) ? b.getTexture(2) : b.getTexture(0);
            spriteBatch.Draw(tex, position, b.color);
        }
    }
}
