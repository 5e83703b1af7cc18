/*
 * Runs one player's board as an XNA drawable component. The constructor sets a 1280 by 720 back
 * buffer and calls Initialize, which loads content, builds the Score panel and then the BlockGrid.
 * Each Update times rumble, takes the drop speed from Score and reads pad and keyboard. During
 * active play it passes newly pressed inputs to the grid and its drop engine, then steps the grid.
 * Draw layers the board, the piece, the overlays and the frame, placed according to single- or
 * two-player mode. onDestroyBlocks gives rumble and sound.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNABlocker
{
    public class GameEngine : DrawableGameComponent
    {
        int cheatTimer;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public PlayerIndex controllingPlayer;
        SignedInGamer gamer;
        string playerName;
        Block[,] blockArray = new Block[14, 10];
        public AnimatedSprite animatedSprite;
        SpriteFont font;
        SpriteFont scoreFont;
        public SoundEffect popEffect;
        SoundEffect chain1Effect;
        int blockPos1;
        int blockPos2;
        int blockPosY;
        int currentVelocity;
        int dropVelocity;
        Rectangle displayRectangle;
        Texture2D gameOver;
        Texture2D pink;
        Texture2D blue;
        Texture2D lello;
        Texture2D red;
        Texture2D alpha;
        Texture2D super;
        Texture2D bg1;
        Texture2D bg2;
        Texture2D bg3;
        Texture2D bg4;
        Texture2D bg5;
        Texture2D bg6;
        Texture2D bg7;
        Texture2D bg8;
        Texture2D background;
        Texture2D playArea;
        Texture2D powerUpBlock;
        Texture2D scoreBlock;
        Texture2D gui;
        Texture2D head;
        Texture2D rocks;
        Texture2D midGrass;
        Texture2D frontGrass;
        private List<ParticleEngine> particleEngines;
        Texture2D multiMiddle;
        Texture2D grey;
        Texture2D logo;
        Texture2D splashScreen;
        public bool gameStarted;
        public bool pause;
        public bool controlScreen;
        public bool musicPlaying;
        public bool sfxOn;
        bool splashing;
        bool vibration;
        /// <summary>
        /// Counts Update calls while rumble is on and is reset when it reaches 30.
        /// </summary>
        int vibTimer;
        System.Random rand;
        bool levelSelect;
        Controller controller1;
        int level;
        /// <summary>
        /// Previous-frame input. The current state is compared against it so that keys and D-pad
        /// directions act only on the frame they go down.
        /// </summary>
        KeyboardState oldKeys = new KeyboardState();
        GamePadState oldPadState = new GamePadState();
        bool multiPlayer;
        bool playerOne;
        List<Song> songlist = new List<Song>(4);
        public BlockGrid blockGrid;
        public Score score;
        Game game;
        bool GameRunning;
        int score1;
        int prevChain;
        bool bool_startGame;
        public bool quitting {  get; set; }
        bool atTop;
        string message;
        string output;
        int gridSize;
        /// <summary>
        /// Only Y is used: the per-frame drop step handed to the grid.
        /// </summary>
        Vector2 velocity;

        /// <summary>
        /// multi and isPlayerOne choose where Score and the board are drawn, and lvl goes to Score.
        /// Initialize is called directly here, so content is loaded by the time the constructor
        /// returns.
        /// </summary>
        public GameEngine( Game g, GraphicsDeviceManager gra, PlayerIndex player, bool multi, bool isPlayerOne, SpriteBatch sb, int lvl)
            : base(g)
        {
            level = lvl;
            prevChain = 0;
            spriteBatch = sb;
            multiPlayer = multi;
            playerOne = isPlayerOne;
            controllingPlayer = player;
            game = g;
            graphics = gra;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            displayRectangle = new Rectangle(0, 0, 1280, 720);
            Initialize();
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>

        public override void Initialize()
        {
            // Replaces the batch passed to the constructor. It must exist before LoadContent,
            // because Score is built there with a reference to it.
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            LoadContent();
            // A fixed seed produces the same random sequence on every run.
            rand = new System.Random(5);
            vibTimer = 0;
            currentVelocity = 0;
            dropVelocity = 0;
            gameStarted = false;
            pause = false;
            musicPlaying = true;
            sfxOn = true;
            splashing = true;
            vibration = false;
            quitting = false;
            levelSelect = false;
            GameRunning = true;
            controller1 = new Controller(new GamePadState());
            particleEngines = new List<ParticleEngine>();
            message = "";
            atTop = false;
            gridSize = 140;
            velocity.Y = 1;
            // Must come after LoadContent, because score and scoreFont are only assigned there and
            // the grid receives both.
            blockGrid = new BlockGrid(this, ref score, scoreFont, game, multiPlayer, playerOne, spriteBatch);
            score1 = 0;
        }

        protected override void LoadContent()
        {
            font = Game.Content.Load<SpriteFont>("sfont");
            scoreFont = Game.Content.Load<SpriteFont>("scorefont");
            gameOver = Game.Content.Load<Texture2D>("GUI/gameOver");
            background = Game.Content.Load<Texture2D>("Background/Layer-3");
            gui = Game.Content.Load<Texture2D>("Background/New GUI");
            scoreBlock = Game.Content.Load<Texture2D>("Background/scoreBlock");
            powerUpBlock = Game.Content.Load<Texture2D>("Background/pOnePower");
            playArea = Game.Content.Load<Texture2D>("Background/new-bg");
            head = Game.Content.Load<Texture2D>("Background/giantHead");
            rocks = Game.Content.Load<Texture2D>("Background/rocks");
            midGrass = Game.Content.Load<Texture2D>("Background/middleGrass");
            frontGrass = Game.Content.Load<Texture2D>("Background/frontGrass");
            bg1 = Game.Content.Load<Texture2D>("Background/1");
            bg2 = Game.Content.Load<Texture2D>("Background/2");
            bg3 = Game.Content.Load<Texture2D>("Background/3");
            bg4 = Game.Content.Load<Texture2D>("Background/4");
            bg5 = Game.Content.Load<Texture2D>("Background/5");
            bg6 = Game.Content.Load<Texture2D>("Background/6");
            bg7 = Game.Content.Load<Texture2D>("Background/7");
            bg8 = Game.Content.Load<Texture2D>("Background/8");
            blue = Game.Content.Load<Texture2D>("Block/blue");
            lello = Game.Content.Load<Texture2D>("Block/lello");
            red = Game.Content.Load<Texture2D>("Block/red");
            pink = Game.Content.Load<Texture2D>("Block/pink");
            alpha = Game.Content.Load<Texture2D>("Block/alpha");
            super = Game.Content.Load<Texture2D>("Block/superBlock");
            multiMiddle = Game.Content.Load<Texture2D>("Background/multiBackground");
            grey = Game.Content.Load<Texture2D>("Block/grey");
            // The Score panel position depends on mode: (360,75) for a single player, (690,100)
            // for player one and (690,150) for player two.
            if (multiPlayer == false)
            {
                score = new Score(ref spriteBatch, level, new Vector2(360, 75), multiPlayer, playerOne);
            }
            else
            {
                if(playerOne == true)
                {
                    score = new Score(ref spriteBatch, level, new Vector2(690, 100), multiPlayer, playerOne);
                }
                else
                {
                    score = new Score(ref spriteBatch, level, new Vector2(690, 150), multiPlayer, playerOne);
                }
            }
            // Score receives the fonts and background textures, and Draw later asks it to draw the
            // background through drawBackground.
            score.upload(font, scoreFont, playArea, bg8, bg7, bg5, bg4, bg3, bg2, bg1);
            popEffect = Game.Content.Load<SoundEffect>("Sound/PopEffect");
            chain1Effect = Game.Content.Load<SoundEffect>("Sound/Chain1cheer");
        }

        protected override void UnloadContent()
        {
            // Disposes the batch that Initialize created.
            spriteBatch.Dispose();
            base.UnloadContent();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Game over is polled from the grid on every call. Once it is set, gameStarted is
            // false and the active-play branch below stops driving the grid.
            if(blockGrid.getGameOver() == true )
            {
                gameStarted = false;
                GameRunning = false;
            }
            if( vibration == true)
            {
                // onDestroyBlocks switches rumble on. After 30 calls of Update both motors stop
                // and the timer resets.
                vibTimer++;
                if(vibTimer == 30)
                {
                    GamePad.SetVibration(controllingPlayer, 0, 0);
                    vibTimer = 0;
                    vibration = false;
                }
            }
            score.update();
            // Whatever Score reports this frame becomes the base drop speed.
            dropVelocity = score.getVelocity();
            GamePadState state = GamePad.GetState(controllingPlayer);
            KeyboardState keyboard = Keyboard.GetState();
            // controller1 is updated with this frame's pad state before any of its flags are read
            // below.
            controller1.update(state);
            gamer = Gamer.SignedInGamers[controllingPlayer];

            // Counts from 0 to 2000 and then wraps: on reaching 2001 it resets to 0.
            cheatTimer++;
            if (cheatTimer > 2000)
            {
                cheatTimer = 0;
            }
            //Main(start) game
            if (gameStarted == true && pause == false)
            {
                // A key acts only when it was up last frame and is down now, so holding P toggles
                // pause once, not every frame.
                if ( (controller1.startWasPressed == true || (oldKeys.IsKeyDown(Keys.P) == false && keyboard.IsKeyDown(Keys.P) == true)))
                {
                    pause =! pause;
                }
                if ( (controller1.leftBumpWasPressed == true || (oldKeys.IsKeyDown(Keys.Q) == false && keyboard.IsKeyDown(Keys.Q) == true)))
                {
                    blockGrid.blockDropEngine.lb();
                }
                if ( (controller1.rightBumpWasPressed == true || (oldKeys.IsKeyDown(Keys.W) == false && keyboard.IsKeyDown(Keys.W) == true)))
                {
                    blockGrid.blockDropEngine.rb();
                }
                if ( (controller1.leftFlickedLeft == true || (oldKeys.IsKeyDown(Keys.Left) == false && keyboard.IsKeyDown(Keys.Left) == true)))
                {
                    blockGrid.blockDropEngine.left();
                }
                if ((controller1.leftFlickedRight == true || (oldKeys.IsKeyDown(Keys.Right) == false && keyboard.IsKeyDown(Keys.Right) == true)))
                {
                    blockGrid.blockDropEngine.right();
                }
                // The trigger flags are used as controller1 reports them, with no comparison
                // against the previous state here.
                if (controller1.leftTriggerPressed == true)
                {
                    blockGrid.blockDropEngine.snapLeft();
                }
                if (controller1.leftTriggerPressedHalf == true)
                {
                    blockGrid.blockDropEngine.snapLeftHalf();
                }
                if (controller1.rightTriggerPressed == true)
                {
                    blockGrid.blockDropEngine.snapRight();       
                }
                if (controller1.rightTriggerPressedHalf == true)
                {
                    blockGrid.blockDropEngine.snapRightHalf();
                }
                
                // Holding A, pushing the left stick down past -0.2 or holding key A adds 3 to the
                // drop speed. A Score velocity of 2 becomes 5 while held and returns to 2 on
                // release.
                if (state.Buttons.A == ButtonState.Pressed || state.ThumbSticks.Left.Y < -.2 || keyboard.IsKeyDown(Keys.A) == true)
                {
                    velocity.Y = dropVelocity + 3;
                }
                else
                {
                    velocity.Y = dropVelocity;
                }

                // spawn new row
                if ((state.DPad.Up == ButtonState.Pressed && oldPadState.DPad.Up == ButtonState.Released) || (oldKeys.IsKeyDown(Keys.D5) == false && keyboard.IsKeyDown(Keys.D5) == true))
                {
                    blockGrid.updateBlocksForCombo();
                    blockGrid.spawnUp();
                }

                if ((state.DPad.Right == ButtonState.Pressed && oldPadState.DPad.Right == ButtonState.Released) || (oldKeys.IsKeyDown(Keys.D6) == false && keyboard.IsKeyDown(Keys.D6) == true))
                {
                    blockGrid.updateBlocksForCombo();
                    blockGrid.spawnRight();
                }
                if ((state.DPad.Left == ButtonState.Pressed && oldPadState.DPad.Left == ButtonState.Released) || (oldKeys.IsKeyDown(Keys.D7) == false && keyboard.IsKeyDown(Keys.D7) == true))
                {
                    blockGrid.updateBlocksForCombo();
                    blockGrid.spawnLeft();
                }
                // velocity.Y is truncated to an int before the grid steps by it.
                blockGrid.update((int)velocity.Y);
            } 
            else
            {
                // This branch runs while paused or before the game starts, so P can unpause here.
                if (controller1.startWasPressed == true || (oldKeys.IsKeyDown(Keys.P) == false && keyboard.IsKeyDown(Keys.P) == true))
                {
                    pause = !pause;
                }
                
                if (controller1.aWasPressed == true || (oldKeys.IsKeyDown(Keys.Enter) == false && keyboard.IsKeyDown(Keys.Enter) == true))
                {
                }
                
                if (controller1.leftFlickedDown == true || ((oldKeys.IsKeyDown(Keys.Down) == false && keyboard.IsKeyDown(Keys.Down) == true) && quitting == false && !blockGrid.getGameOver()))
                {
                    
                }
                if (controller1.leftFlickedRight == true || ((oldKeys.IsKeyDown(Keys.Right) == false && keyboard.IsKeyDown(Keys.Right) == true) && quitting == false) && !blockGrid.getGameOver())
                {
                    
                }
                if (controller1.leftFlickedLeft == true || ((oldKeys.IsKeyDown(Keys.Left) == false && keyboard.IsKeyDown(Keys.Left) == true) && quitting == false) && !blockGrid.getGameOver())
                {
                    
                }
            }
            // Saved last so the next Update compares against this frame. Saving earlier would make
            // every edge check see no change.
            oldKeys = keyboard;
            oldPadState = state;
            base.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            // Everything is drawn in one batch, back to front: background and grid first, then
            // overlays and frame on top.
            spriteBatch.Begin();
            //Called when only one player
            if (multiPlayer == false)
            {
                score.drawBackground(new Rectangle(420, 0, 455, 723));
                blockGrid.Draw();
                if (gameStarted == true && pause == false)
                {
                    // The drop engine's piece is drawn only during active play, so it is hidden
                    // while paused or before the start.
                    blockGrid.blockDropEngine.draw();
                }
                spriteBatch.Draw(frontGrass, new Rectangle(406, 655, 470, 80), Color.White);
                if (blockGrid.getGameOver() == true)
                {
                    // On game over the board is dimmed with the grey texture at 70% alpha, and the
                    // banner is centred on x = 640: a 400-pixel-wide banner starts at 440.
                    spriteBatch.Draw(grey, new Vector2(406, 30), new Rectangle(300, 0, 470, 690), new Color(new Vector4(1, 1, 1, 0.7f)));
                    spriteBatch.Draw(gameOver, new Vector2((640) - (gameOver.Width / 2), 200), Color.White);
                }
                if (pause == true)
                {
                    // Pause uses a lighter 50% dim with text over it. If game over and pause both
                    // hold, the two layers stack.
                    spriteBatch.Draw(grey, new Vector2(406, 30), new Rectangle(300, 0, 470, 690), new Color(new Vector4(1, 1, 1, 0.5f)));
                    spriteBatch.DrawString(font, "PAUSED", new Vector2(580, 200), Color.GreenYellow);
                }

                // The frame, score box and power-up box are drawn after the board so they cover
                // its edges.
                spriteBatch.Draw(gui, new Rectangle(215, 0, 858, 720), Color.White);
                spriteBatch.Draw(scoreBlock, new Rectangle((220), 30, 183, 130), Color.White);
                spriteBatch.Draw(powerUpBlock, new Rectangle((900), 350, 177, 146), Color.White);

                //When 2 player mode: 
            }
            else
            {
                //Draw and models for player one
                if (playerOne == true)
                {
                    // Player one's board is on the left with its banner centred on x = 300. Player
                    // two's board is on the right, centred on x = 1000.
                    score.drawBackground(new Rectangle(45, 30, 475, 723));
                    blockGrid.Draw();
                    if (gameStarted == true && pause == false)
                    {
                        blockGrid.blockDropEngine.draw();
                    }
                    if (blockGrid.getGameOver() == true)
                    {
                        spriteBatch.Draw(grey, new Vector2(45, 30), new Rectangle(300, 0, 480, 690), new Color(new Vector4(1, 1, 1, 0.5f)));
                        spriteBatch.Draw(gameOver, new Vector2((300) - (gameOver.Width / 2), 200), Color.White);
                    }
                }
                else
                {
                    //player two
                    score.drawBackground(new Rectangle(755, 30, 475, 723));
                    blockGrid.Draw();
                    if (gameStarted == true && pause == false)
                    {
                        blockGrid.blockDropEngine.draw();
                    }

                    if (blockGrid.getGameOver() == true)
                    {
                        spriteBatch.Draw(grey, new Vector2(750, 30), new Rectangle(300, 0, 470, 690), new Color(new Vector4(1, 1, 1, 0.5f)));
                        spriteBatch.Draw(gameOver, new Vector2((1000) - (gameOver.Width / 2), 200), Color.White);
                    }
                }
                //generic drawing for multiplayer/player 
                spriteBatch.Draw(frontGrass, new Rectangle(45, 655, 470, 80), Color.White);

                // Each engine draws both grass strips and the middle overlay, whichever player it
                // belongs to. multiMiddle fills the whole display rectangle and is drawn last, so
                // it sits above both boards.
                spriteBatch.Draw(frontGrass, new Rectangle(780, 655, 470, 80), Color.White);

                spriteBatch.Draw(multiMiddle, displayRectangle, Color.White);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        ///  Checked if any blocks are currently falling
        /// </summary>
        private bool checkIsFalling()
        {
            int i = 0;
            int j = 0;
            int isFalling = 0;
            for (i = 0; i < 15; i++)
            {
                for (j = 0; j < 10; j++)
                {
                    if (blockArray[i, j].falling == true)
                    {
                        isFalling++;
                    }
                }
            }
            if (isFalling == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Starts game after splashscreen
        /// </summary>
        public void startGame()
        {
            // Only sets the flag, and Update starts passing input to the grid from its next call.
            gameStarted = true;
        }

        /// <summary>
        /// Call when blocks pop for vibration and SFX cues
        /// </summary>
        public void onDestroyBlocks()
        {
            // Rumble starts only if it is not already running, so pops inside the 30-call window
            // do not extend it. The second motor value is 0.5 and the first is 0. The pop sound
            // plays on every call while sfxOn is set.
            if (vibration == false)
            {
                vibration = true;
                GamePad.SetVibration(controllingPlayer, 0, 0.5f);
            }
            if (sfxOn == true)
            {
                popEffect.Play();
            }
        }

        public int getScore()
        {
            // Passes through Score's running total.
            return score.getTotalScore();
        }
    }
}
