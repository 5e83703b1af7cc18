using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker
    {
    /// <summary>
    /// One grid per player; in multiplayer two instances exist, differing only in the pixel origin
    /// their cells and drop engine use.
    /// </summary>
    public class BlockGrid
        {
        /// <summary>
        /// Set by update when row 0 holds a block after the piece has landed and no explode block
        /// is on the board.
        /// </summary>
        private bool gameOver;
        /// <summary>
        /// Copied from groupArrayCounter by insertGroup, so it equals the number of distinct groups
        /// recorded in the current chain; incrementScore multiplies by it.
        /// </summary>
        private int multiplyer;
        /// <summary>
        /// This grid's own tally; each destroyed block adds 10 times multiplyer to it.
        /// </summary>
        private int score;
        /// <summary>
        /// Shared by every ParticleEngine that createParticle builds.
        /// </summary>
        private Random random;
        private List<AnimatedSprite> bombSprites = new List<AnimatedSprite>();
        private List<Block> bombBlocks = new List<Block>();
        /// <summary>
        /// True while cleared gaps are being closed; during that time update only animates the fall
        /// and does not look for matches.
        /// </summary>
        private bool dropping;
        /// <summary>
        /// Size of the flood fill in progress: reset to 0 before each checkBlocks call and raised
        /// by one for each cell the fill visits.
        /// </summary>
        private int counter;
        private int cheatTimer;
        /// <summary>
        /// Frame counter raised once per update; every 10th frame advances the idle sprite frames
        /// and every 120th frame picks new blocks to animate.
        /// </summary>
        private int timeCount;
        private bool atTop;
        /// <summary>
        /// Cell kinds are told apart by texture reference, compared with == throughout: alpha marks
        /// an empty cell, red, blue, lello and pink are the matchable colours, and heavy, super and
        /// explode are the specials.
        /// </summary>
        private Texture2D blue,
            lello,
            red,
            alpha,
            pink,
            heavy,
            super,
            explode, explodeIcon, madIcon, stonerIcon;
        /// <summary>
        /// Particle textures chosen by createParticle according to the texture of the destroyed
        /// block.
        /// </summary>
        private Texture2D bluePart,
            lelloPart,
            redPart,
            pinkPart,
             firePart1,
             firePart2;
        /// <summary>
        /// Sprite sheets behind the idle animations and the super block animation drawn in Draw.
        /// </summary>
        public Texture2D superAnim, redAnim, blueAnim, pinkAnim, lelloAnim;
        /// <summary>
        /// The upcoming piece, filled by spawn; index 1 is the middle block, whose texture the
        /// power-up and super spawns replace.
        /// </summary>
        public Block[] nextBlocks = new Block[3];
        /// <summary>
        /// Indexed [column, row], with row 0 at the top and row 14 at the bottom.
        /// </summary>
        public Block[,] blockArray;
        /// <summary>
        /// Last group number handed out; it is raised before each use, so real groups start at 1
        /// and 0 means "no group".
        /// </summary>
        public int groupsCounter;
        /// <summary>
        /// Number of filled slots in groups, and therefore the index where insertGroup writes the
        /// next one.
        /// </summary>
        public int groupArrayCounter;
        /// <summary>
        /// Distinct group numbers cleared in the current chain; zeroed by resetGroupArray when the
        /// chain ends.
        /// </summary>
        public int[] groups;
        public BlockDropEngine blockDropEngine;
        public PowerUpClass powerUpClass;
        public Score scoreClass;
        /// <summary>
        /// Passed through to each ParticleEngine's Draw.
        /// </summary>
        private SpriteFont blockFont;
        private AnimatedSprite blueSprite, redSprite, lelloSprite, pinkSprite, superSprite;
        private ExplodeSprite explodeSprite;
        /// <summary>
        /// Grid indices (column, row) of the blocks that get an idle animation drawn over them.
        /// </summary>
        private List<Vector2> animatingBlocks;
        /// <summary>
        /// Live particle bursts; update drops each one once its ttd reaches 0.
        /// </summary>
        private List<ParticleEngine> particleEngines;
        private GameEngine gameEngine;
        private Game game;
        /// <summary>
        /// Together these pick the grid origin: single player at (420,30), player one at (65,30),
        /// player two at (760,30).
        /// </summary>
        private bool multiPlayer, playerOne;
        private SpriteBatch spriteBatch;
        private int p1XCoord;
        private int p1YCoord;
        private int p2XCoord;
        private int p2YCoord;
        private SoundEffect chain1Effect, doubleChain, tripleChain, quadChain, hahEffect, explosionEffect;
        /// <summary>
        /// Raised by 0.1 for each heavy crush and wrapped back to -1 once it reaches 0.8, so the
        /// "hah" sound climbs in pitch and stays inside the -1 to 1 range that SoundEffect.Play
        /// accepts.
        /// </summary>
        private float pitch;
        private bool sfxOn;

        public bool isSfxOn
            {
            get { return this.sfxOn; }
            set { this.sfxOn = value; }
            }
        /// <summary>
        /// Loads all assets, lays out 150 empty cells at 45-pixel spacing from this player's
        /// origin, builds the drop engine with the same origin so its pieces line up with the
        /// cells, and fills nextBlocks before the first update.
        /// </summary>
        public BlockGrid(GameEngine g, ref Score sc, SpriteFont fon, Game gameg, bool multi, bool isPlayerOne, SpriteBatch spriteBat)
            {
            cheatTimer = 0;
            spriteBatch = spriteBat;
            multiPlayer = multi;
            playerOne = isPlayerOne;
            game = gameg;
            this.random = new Random();
            pitch = -1f;
            // A separate ContentManager for this grid; the cell textures and the drop engine's
            // textures all come from these loads, which keeps the reference comparisons
            // consistent.
            ContentManager Content = new ContentManager(game.Services, "Content");
            chain1Effect = Content.Load<SoundEffect>("Sound/Chain1cheer");
            doubleChain = Content.Load<SoundEffect>("Sound/DoubleChain");
            tripleChain = Content.Load<SoundEffect>("Sound/TripleChain");
            quadChain = Content.Load<SoundEffect>("Sound/QuadChain");
            hahEffect = Content.Load<SoundEffect>("Sound/Hah");
            explosionEffect = Content.Load<SoundEffect>("Sound/Just one explosion");
            superAnim = Content.Load<Texture2D>("Block/MadBlockSheet");
            redAnim = Content.Load<Texture2D>("Block/RedBlockSheet");
            blueAnim = Content.Load<Texture2D>("Block/BlueBlockSheet");
            pinkAnim = Content.Load<Texture2D>("Block/PinkBlockSheet");
            lelloAnim = Content.Load<Texture2D>("Block/LelloBlockSheet");
            blue = Content.Load<Texture2D>("Block/blue");
            lello = Content.Load<Texture2D>("Block/lello");
            red = Content.Load<Texture2D>("Block/red");
            pink = Content.Load<Texture2D>("Block/pink");
            alpha = Content.Load<Texture2D>("Block/alpha");
            heavy = Content.Load<Texture2D>("Block/stonerBlock");
            explode = Content.Load<Texture2D>("Block/NewFinalBomb");
            super = Content.Load<Texture2D>("Block/superBlock");
            explodeIcon = Content.Load<Texture2D>("Block/Explode");
            madIcon = Content.Load<Texture2D>("Block/madblockIcon");
            stonerIcon = Content.Load<Texture2D>("Block/stonerIcon");
            bluePart = Content.Load<Texture2D>("Block/bluePart");
            redPart = Content.Load<Texture2D>("Block/redPart");
            lelloPart = Content.Load<Texture2D>("Block/lelloPart");
            pinkPart = Content.Load<Texture2D>("Block/pinkPart");
            firePart1 = Content.Load<Texture2D>("Block/firePart1");
            firePart2 = Content.Load<Texture2D>("Block/firePart2");
            timeCount = 0;
            animatingBlocks = new List<Vector2>();
            particleEngines = new List<ParticleEngine>();
            // 10 columns by 15 rows; every loop in this class hard-codes these bounds.
            blockArray = new Block[10, 15];
            // Room for 37 distinct group numbers in one chain.
            groups = new int[37];
            groupsCounter = 0;
            groupArrayCounter = 0;
            gameEngine = g;
            blockFont = fon;
            scoreClass = sc;
            blueSprite = new AnimatedSprite(blueAnim, 1, 3, spriteBatch);
            redSprite = new AnimatedSprite(redAnim, 1, 3, spriteBatch);
            lelloSprite = new AnimatedSprite(lelloAnim, 1, 3, spriteBatch);
            pinkSprite = new AnimatedSprite(pinkAnim, 1, 3, spriteBatch);
            superSprite = new AnimatedSprite(super, 1, 7, spriteBatch);
            explodeSprite = new ExplodeSprite(explode, 1, 19, spriteBatch);
            dropping = false;
            counter = 0;
            atTop = false;
            score = 0;
            // Pixel origins of the two multiplayer grids; single player uses 420,30 written
            // inline.
            p1XCoord = 65;
            p1YCoord = 30;
            p2XCoord = 760;
            p2YCoord = 30;
            // The three branches differ only in origin: each cell (i,j) gets screen position
            // origin + (45i, 45j), for example single-player cell (2,3) at (420+90, 30+135) =
            // (510,165).
            if (!multiPlayer)
                {
                powerUpClass = new PowerUpClass(420, 30, spriteBatch, madIcon, stonerIcon, alpha, explodeIcon, super, heavy, explode);
                int x = 420, y = 30;//This grid coordinate has a part in the movement of the blocks. 
                // Rows are the outer loop, so x is reset to the origin after each row of ten while
                // y moves down 45.
                for (int j = 0; j < 15; j++)
                    {
                    for (int i = 0; i < 10; i++)
                        {
                        /*This is some sort of a structure to position the blocks 
                         * in the grid manually*/
                        this.blockArray[i, j] = new Block(alpha, new Vector2(i, j), new Vector2(x, y));
                        // Every cell starts empty: alpha texture and not in use.
                        this.blockArray[i, j].inUse = false;
                        x += 45;
                        }
                    y += 45;
                    x = 420;
                    }
                }
            else
                {
                if (playerOne)
                    {
                    powerUpClass = new PowerUpClass(65, 30, spriteBatch, madIcon, stonerIcon, alpha, explodeIcon, super, heavy, explode);
                    int x = p1XCoord, y = p1YCoord;//This grid coordinate has a part in the movement of the blocks. 
                    for (int j = 0; j < 15; j++)
                        {
                        for (int i = 0; i < 10; i++)
                            {
                            /*This is some sort of a structure to position the blocks 
                             * in the grid manually*/
                            this.blockArray[i, j] = new Block(alpha, new Vector2(i, j), new Vector2(x, y));
                            this.blockArray[i, j].inUse = false;
                            x += 45;
                            }
                        y += 45;
                        x = p1XCoord;
                        }
                    }
                else
                    {
                    powerUpClass = new PowerUpClass(780, 30, spriteBatch, madIcon, stonerIcon, alpha, explodeIcon, super, heavy, explode);
                    int x = p2XCoord, y = p2YCoord;//This grid coordinate has a part in the movement of the blocks. 
                    for (int j = 0; j < 15; j++)
                        {
                        for (int i = 0; i < 10; i++)
                            {
                            /*This is some sort of a structure to position the blocks 
                             * in the grid manually*/
                            this.blockArray[i, j] = new Block(alpha, new Vector2(i, j), new Vector2(x, y));
                            this.blockArray[i, j].inUse = false;
                            x += 45;
                            }
                        y += 45;
                        x = p2XCoord;
                        }
                    }
                }
            // The drop engine gets the same blockArray and origin as the cells, so the piece it
            // moves lands in this grid.
            if (multiPlayer)
                {
                if (playerOne)
                    blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super,
                        superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, p1XCoord, p1YCoord);
                else
                    blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super
                        , superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, p2XCoord, p2YCoord);
                }
            else
                blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super,
                    superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, 420, 30);

            // Fills nextBlocks so Draw and the drop engine have a piece from the first frame.
            spawn(new Random());
            }

        //Gets the block in a grid array position I.E. x and y coords
        public Block getBlockArray(int col, int row)
            {
            // col must lie in 0..9 and row in 0..14, or the array access throws
            // IndexOutOfRangeException.
            return this.blockArray[col, row];
            }

        //Sets the block at grid position_
        public void setBlockArray(int col, int row, Block block)
            {
            // Replaces the Block object itself; checkBlocks expects each Block's position to match
            // the index it is stored at.
            this.blockArray[col, row] = block;
            }

        /// <summary>
        /// Per-frame driver; v is handed unchanged to the drop engine's update.
        /// </summary>
        public void update(int v)
            {
            // Bomb fuses tick and detonations are marked every frame, even while blocks are
            // falling, so a fuse never pauses.
            startExplodeCountDown();
            explosion();
            blockDropEngine.alwaysUpdate();
            timeCount++;
            // Idle colour sprites and the super animation advance one frame every 10 updates.
            if (timeCount % 10 == 0)
                {
                updateAnimatedSprites();
                superSprite.Update();
                }
            if (timeCount % 120 == 0)
                choseBlocksToAnimate();

            // While settling, only the piece and the slide advance; once blockFallAnimation moves
            // no cell, dropping is cleared and the next frame checks again, which is how chain
            // reactions are found.
            if (dropping)//If blocks are told to fall by the update() methods they can do so only if dropping is false
                {
                if (!blockDropEngine.finishedFalling())
                    {
                    blockDropEngine.update(v);
                    }
                if (blockFallAnimation() == 0)
                    dropping = false;
                }
            else
                {
                // Supers and heavies are flagged or marked first, so the checks and
                // setSupersToDestroy below see them in this same frame.
                checkSupersStatus();
                checkHeavyStatus();
                // A clear runs when an ordinary match exists and the piece has landed, or whenever
                // a special condition holds; checkForCombos is true every frame in which any heavy
                // block is on the board.
                if ((checkForMatches() && blockDropEngine.finishedFalling()) || checkForCombos())
                    {
                    // A super sweep takes a fresh group number, so insertGroup counts it as one
                    // more group in the chain.
                    if (checkForSupers())
                        {
                        this.groupsCounter++;
                        setSupersToDestroy();
                        this.insertGroup();
                        }
                    if (!blockDropEngine.finishedFalling())
                        {
                        blockDropEngine.update(v);
                        }
                    // Marks ordinary matches, records and scores all marked cells (including those
                    // marked above by super, heavy or explosion passes), then destroyBlocks
                    // empties them and the game engine is told.
                    checkMatchesAndCheckDestroys();
                    destroyBlocks();
                    gameEngine.onDestroyBlocks();
                    // Closes gaps in the array at once; a nonzero result means cells now carry a
                    // fallingDistance to animate, so the next frames run the slide.
                    if (calculateFallingDis() != 0)
                        {
                        dropping = true;
                        }
                    }
                else
                    {
                    //Here the game stage is changed under specified conditions
                    if (topRowPopulated() && blockDropEngine.finishedFalling() && !checkForExplode())
                        {
                        setGameOver(true);
                        }
                    else if (blockDropEngine.finishedFalling())
                        {
                        // While a bomb is still pending and row 0 is blocked, no new piece is
                        // started; the frame only updates the drop engine and waits for the fuse.
                        if (topRowPopulated() && checkForExplode())
                            {
                            //do nothing aka have the top line not get populated!
                            }
                        else
                            {
                            // End of a chain: the totals go to Score, the power-up panel gets the
                            // chain value, and a new drop engine replaces the old one so the next
                            // piece starts with fresh engine state.
                            scoreClass.incrementTotals();
                            powerUpClass.setChain(scoreClass.getMultiplyer());
                            if (multiPlayer)
                                {
                                if (playerOne)
                                    {
                                    scoreClass.multiplyOut = true;
                                    powerUpClass.update();
                                    powerUpClass.reset();
                                    blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super
                            , superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, p1XCoord, p1YCoord);
                                    }
                                else
                                    {
                                    scoreClass.multiplyOut = true;
                                    powerUpClass.update();
                                    powerUpClass.reset();
                                    blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super
                                , superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, p2XCoord, p2YCoord);
                                    }

                                }
                            else
                                {
                                scoreClass.multiplyOut = true;
                                powerUpClass.update();
                                powerUpClass.reset();
                                blockDropEngine = new BlockDropEngine(ref blockArray, alpha, blue, red, lello, pink, super
                        , superAnim, explode, nextBlocks, ref gameEngine, spriteBatch, 420, 30);
                                }
                            // The sound is chosen from scoreClass.getMultiplyer(); afterwards the
                            // next piece is spawned and the group bookkeeping is zeroed so the
                            // next chain numbers its groups from 1 again.
                            playChainEffects();
                            scoreClass.resetRecents();
                            spawn(new Random());
                            resetGroupArray();
                            groupsCounter = 0;
                            groupArrayCounter = 0;
                            }
                        }
                    // The drop engine runs on every frame that did not clear, including right
                    // after it was replaced.
                    blockDropEngine.update(v);
                    }
                }

            // Particle bursts age every frame whatever the grid is doing.
            for (int i = 0; i < particleEngines.Count; i++)
                {
                particleEngines[i].Update();
                if (particleEngines[i].ttd <= 0)
                    {
                    particleEngines.RemoveAt(i);
                    // Steps back after RemoveAt so the burst that shifted into slot i is not
                    // skipped.
                    i--;
                    }
                }
            }

        public void setGameOver(bool over)
            {
            this.gameOver = over;
            }

        public bool getGameOver()
            {
            return this.gameOver;
            }

        //Checks if there is a block in the top of the grid
        public bool topRowPopulated()
            {
            // Returns true at the first in-use cell of row 0; false only when all ten row-0 cells
            // are free.
            int count = 0;
            for (int i = 0; i < 10; i++)
                {
                if (blockArray[i, 0].inUse == true)
                    {
                    return true;
                    }
                else
                    count++;
                }
            if (count == 10)
                return false;
            else
                return true;
            }

        //Does the animation when the blocks fall, the amount it updates parameter depends
        //on how far they have to fall in order to stop.
        public int blockFallAnimation()
            {
            int counter = 0;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].fallingDistance != 0)
                        {
                        counter++;
                        // Only coords (the drawn position) moves; the block already sits at its
                        // final array index.
                        blockArray[col, row].coords.Y += 5;
                        blockArray[col, row].fallingDistance -= 5;
                        }
                    }
                }
            return counter;
            }

        /// <summary>
        /// Closes gaps by moving textures, not Block objects, so each cell's position keeps
        /// matching its array index. For each occupied cell, any cell below it that lies over an
        /// alpha cell is shifted down one row, working from row 13 upward. Each shifted cell takes
        /// the upper cell's screen coords plus 45 pixels of fallingDistance, so it is first drawn
        /// where it was and then slid into place by blockFallAnimation. The returned total counts
        /// empty cells found below occupied ones and is only compared with zero.
        /// </summary>
        public int calculateFallingDis()
            {
            int counter = 0;
            Texture2D temptex;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].inUse == true)
                        {
                        // Counts empty cells from the bottom row up to this one; this feeds only
                        // the return value.
                        for (int i = 14; i >= row; i--)
                            {
                            if (blockArray[col, i].inUse == false)
                                {
                                counter++;
                                }
                            }
                        // Starts at 13 because each step compares cell i with cell i+1, and row 14
                        // has nothing below it.
                        for (int i = 13; i >= row; i--)
                            {
                            if (blockArray[col, i + 1].getTexture() == alpha)
                                {
                                // A bomb's fuse state moves with its texture, so a bomb that drops
                                // keeps its countdown instead of restarting at 360.
                                if (blockArray[col, i].getTexture() == explode)//Important to have the block counting to explode still be counting even if the block under it is falling
                                    {
                                    blockArray[col, i + 1].ttd = blockArray[col, i].ttd;
                                    blockArray[col, i + 1].countDown = true;
                                    blockArray[col, i].ttd = 0;
                                    blockArray[col, i].countDown = false;
                                    }
                                temptex = blockArray[col, i].getTexture();
                                blockArray[col, i].setTexture(alpha);
                                blockArray[col, i + 1].setTexture(temptex);
                                blockArray[col, i].inUse = false;
                                blockArray[col, i + 1].inUse = true;
                                blockArray[col, i + 1].fallingDistance += 45;
                                // The lower cell is drawn at the upper cell's position until
                                // blockFallAnimation has used up its 45 pixels.
                                blockArray[col, i + 1].coords = blockArray[col, i].coords;
                                }
                            }
                        }
                    }
                }
            return counter;
            }

        public void displayDistance()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].fallingDistance > 0)
                        {
                        }
                    }
                }
            }

        public void setMultiplyer(int m)
            {
            this.multiplyer = m;
            }

        public int getMultiplyer()
            {
            return this.multiplyer;
            }

        /// <summary>
        /// Each unit is worth 10 times the current multiplyer: with s = 1 and a multiplyer of 3 the
        /// score rises by 30, and with a multiplyer of 0 by nothing.
        /// </summary>
        public void incrementScore(int s)
            {
            s *= 10;
            s *= this.getMultiplyer();
            this.score += s;
            }

        public int getScore()
            {
            return this.score;
            }

        /// <summary>
        /// Flood-fills from each in-use, non-super cell and tags every fill of four or more with a
        /// new group number and the destroy flag. A match is found again from each of its cells, so
        /// groupsCounter rises once per cell and the cells end up with the number from the last
        /// visit; insertGroup therefore still sees one distinct number per connected match. Returns
        /// true if any fill reached four.
        /// </summary>
        public bool checkMatchesAndCheckDestroys()
            {
            var counterTest = 0;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].inUse == true && !blockArray[col, row].getIsSuper())
                        {
                        // Shared counter must start at 0 for each fill, because checkBlocks only
                        // adds to it.
                        counter = 0;
                        checkBlocks(blockArray[col, row], blockArray[col, row]);
                        if (counter >= 4)
                            {
                            this.groupsCounter++;
                            counterTest++;
                            // Must run before resetChecks, since setDestroys finds the fill's
                            // cells through their check flags.
                            setDestroys(groupsCounter);
                            resetChecks();
                            }
                        else
                            {
                            resetChecks();
                            }
                        }
                    }
                }
            // insertGroup reads the group tags before resetGroups wipes them, and setScore runs
            // after insertGroup so this round's groups already count in the multiplier.
            resetChecks();
            this.insertGroup();

            this.displayGroups();
            this.resetGroups();
            this.setScore();

            if (counterTest > 0)
                {
                return true;
                }
            else
                return false;
            }

        public void resetGroupArray()
            {
            // Zero means an empty slot; insertGroup never stores group 0, so no real group is
            // confused with it.
            for (int i = 0; i < groups.Length; i++)
                {
                groups[i] = 0;
                }
            }

        /// <summary>
        /// Appends to groups each nonzero group number found on the board that is not already
        /// stored, and for each new one raises Score's chain and multiplier by 1. Group numbers
        /// keep rising within a chain, so every clearing round adds its own groups: two matches
        /// tagged 4 and 9 give groups [4, 9, 0, …], groupArrayCounter 2 and a multiplyer of 2.
        /// </summary>
        public void insertGroup()
            {
            int count = 0;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].group != 0)
                        {
                        for (int i = 0; i < groups.Length; i++)
                            {
                            if (blockArray[col, row].group == groups[i])
                                {
                                count++;
                                }
                            }

                        if (count == 0)
                            {
                            groups[groupArrayCounter] = blockArray[col, row].group;
                            groupArrayCounter++;
                            scoreClass.incrementChain(1);
                            scoreClass.incrementMultiplyer(1);
                            }

                        // Reset for the next cell's lookup.
                        count = 0;
                        }
                    }
                }
            this.setMultiplyer(groupArrayCounter);
            }

        public int getGroup()
            {
            return this.groupArrayCounter;
            }

        /// <summary>
        /// Same flood fill as checkMatchesAndCheckDestroys but only tests it: true if any ordinary
        /// block is connected to three or more of its colour; nothing is tagged.
        /// </summary>
        public bool checkForMatches()
            {
            int matches = 0;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].inUse == true && !blockArray[col, row].getIsSuper())
                        {
                        counter = 0;
                        checkBlocks(blockArray[col, row], blockArray[col, row]);
                        if (counter >= 4)
                            {
                            matches++;
                            resetChecks();
                            }
                        else
                            {
                            resetChecks();
                            }
                        }
                    }
                }
            if (matches != 0)
                {
                return true;
                }
            else
                return false;
            }

        /// <summary>
        /// Empties every marked cell. The particle burst is made first because it needs the texture
        /// that setTexture(alpha) then removes, and countDown is cleared so a destroyed bomb stops
        /// counting.
        /// </summary>
        public void destroyBlocks()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].toBeDestroyed == true)
                        {
                        createParticle(blockArray[col, row].coords,
                            blockArray[col, row].getTexture(), blockArray[col, row].isExploding, blockArray[col, row].position);
                        blockArray[col, row].setTexture(alpha);
                        blockArray[col, row].inUse = false;
                        blockArray[col, row].toBeDestroyed = false;
                        blockArray[col, row].countDown = false;
                        }
                    }
                }
            }

        /// <summary>
        /// Each flagged super is unflagged. On row 14 it is destroyed alone; if the cell below it
        /// is in use, both are destroyed and that cell's texture is remembered. A super with an
        /// empty cell below stays on the board and is flagged again next frame by
        /// checkSupersStatus. The second pass then marks every cell with the remembered texture,
        /// tagging them with groupsCounter; if several supers land together, the texture under the
        /// last one scanned (column by column) is the one swept.
        /// </summary>
        public void setSupersToDestroy()
            {
            Texture2D whichBlockSuper = null;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getIsSuper())
                        {
                        blockArray[col, row].setIsSuper(false);
                        if (row == 14)
                            {
                            blockArray[col, row].toBeDestroyed = true;
                            }
                        else if (row <= 13)
                            {
                            if (blockArray[col, row + 1].inUse)
                                {
                                blockArray[col, row + 1].toBeDestroyed = true;
                                whichBlockSuper = blockArray[col, row + 1].getTexture();
                                blockArray[col, row].toBeDestroyed = true;
                                }
                            }
                        }
                    }
                }
            //Here the matching to the super block is taken care of
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getTexture() == whichBlockSuper)
                        {
                        blockArray[col, row].toBeDestroyed = true;
                        blockArray[col, row].group = groupsCounter;
                        }
                    }
                }
            }

        /// <summary>
        /// Flags every cell that currently shows the super texture, so a super that has just landed
        /// is picked up.
        /// </summary>
        public void checkSupersStatus()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getTexture() == super)
                        {
                        Console.WriteLine("FUCK");
                        blockArray[col, row].setIsSuper(true);
                        }
                    }
                }
            }

        /// <summary>
        /// True if any cell carries the super flag set by checkSupersStatus.
        /// </summary>
        public bool checkForSupers()
            {
            int count = 0;
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].isSuper)
                        {
                        count++;
                        }
                    }
                }
            if (count > 0)
                return true;
            else
                return false;
            }

        /// <summary>
        /// Every cell directly under a heavy block is marked for destruction, and a heavy block on
        /// row 14 marks itself. A heavy block therefore keeps crushing and sinking through
        /// successive clears until it reaches the bottom row, where it is removed. Row 0 is skipped
        /// because it has no cell above it.
        /// </summary>
        public void checkHeavyStatus()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (row < 15 && row > 0)
                        {
                        if (row == 14)
                            {
                            if (blockArray[col, row].getTexture() == heavy)
                                {
                                blockArray[col, row].toBeDestroyed = true;
                                }
                            }
                        if (blockArray[col, row - 1].getTexture() == heavy)
                            {
                            blockArray[col, row].toBeDestroyed = true;

                            // Wraps before adding, so the pitch after a wrap is -0.9.
                            if (pitch >= 0.8)
                                pitch = -1.0f;
                            pitch += 0.1f;
                            if (isSfxOn)
                                this.hahEffect.Play(1f, pitch, 0);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// For every bomb whose fuse has reached zero, marks each non-empty cell in its row and its
        /// column as destroyed and exploding; the bomb's own cell is included. A bomb at (4,7) hits
        /// (0..9, 7) and (4, 0..14). isExploding makes createParticle use fire particles.
        /// </summary>
        public void explosion()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getTexture() == explode && blockArray[col, row].countDown && blockArray[col, row].ttd <= 0)
                        {

                        for (int cx = col; cx > -1; cx--)
                            {
                            if (blockArray[cx, row].getTexture() != alpha)
                                {
                                blockArray[cx, row].toBeDestroyed = true;
                                blockArray[cx, row].isExploding = true;

                                }
                            }
                        for (int cx = col; cx < 10; cx++)
                            {
                            if (blockArray[cx, row].getTexture() != alpha)
                                {
                                blockArray[cx, row].toBeDestroyed = true;
                                blockArray[cx, row].isExploding = true;
                                }
                            }

                        for (int cx = row; cx > -1; cx--)
                            {
                            if (blockArray[col, cx].getTexture() != alpha)
                                {
                                blockArray[col, cx].toBeDestroyed = true;
                                blockArray[col, cx].isExploding = true;
                                }
                            }

                        for (int cx = row; cx < 15; cx++)
                            {
                            if (blockArray[col, cx].getTexture() != alpha)
                                {
                                blockArray[col, cx].toBeDestroyed = true;
                                blockArray[col, cx].isExploding = true;
                                }
                            }

                        }

                    }
                }

            }

        /// <summary>
        /// True if any heavy block exists, any super is flagged, or a bomb's fuse has reached zero;
        /// any of these sends update into its clearing path.
        /// </summary>
        public bool checkForCombos()
            {
            if (checkForHeavys() || checkForSupers() || checkForCountDownZero())
                {
                return true;
                }
            else
                return false;
            }

        /// <summary>
        /// True if any cell shows the explode texture, whether or not its fuse has started.
        /// </summary>
        public bool checkForExplode()
            {
            int count = 0;
            for (int row = 0; row < 15; row++)
                {
                for (int col = 0; col < 10; col++)
                    {
                    if (blockArray[col, row].getTexture() == explode)
                        {
                        count++;
                        }
                    }
                }
            if (count > 0)
                {
                return true;
                }
            else
                {
                return false;
                }
            }

        /// <summary>
        /// True if any cell shows the heavy texture.
        /// </summary>
        public bool checkForHeavys()
            {
            int count = 0;
            for (int row = 0; row < 15; row++)
                {
                for (int col = 0; col < 10; col++)
                    {
                    if (blockArray[col, row].getTexture() == heavy)
                        {
                        count++;
                        }
                    }
                }
            if (count > 0)
                {
                return true;
                }
            else
                {
                return false;
                }
            }

        /// <summary>
        /// Runs three checks in turn on each cell, so a newly seen bomb is set to 360 and already
        /// ticks to 359 in the same frame. The fuse loses one per frame, and at 0 the bomb marks
        /// itself, plays the explosion sound and gets a new ExplodeSprite. All bombs share one
        /// explodeSprite, so with several bombs the frame shown comes from the one scanned last.
        /// </summary>
        public void startExplodeCountDown()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getTexture() == explode && !blockArray[col, row].countDown)
                        {
                        blockArray[col, row].countDown = true;
                        blockArray[col, row].ttd = 360;
                        }

                    if (blockArray[col, row].getTexture() == explode && blockArray[col, row].countDown && blockArray[col, row].ttd > 0)
                        {
                        blockArray[col, row].ttd--;
                        Console.WriteLine(blockArray[col, row].ttd / 19);
                        // ttd / 19 maps the 360-frame fuse onto the sheet's 19 frames by integer
                        // division: 359 gives 18, 200 gives 10 and 18 or less gives 0.
                        explodeSprite.Update(blockArray[col, row].ttd / 19);
                        }
                    if (blockArray[col, row].getTexture() == explode && blockArray[col, row].countDown && blockArray[col, row].ttd == 0)
                        {
                        blockArray[col, row].toBeDestroyed = true;
                        if (isSfxOn)
                            this.explosionEffect.Play();
                        explodeSprite = new ExplodeSprite(explode, 1, 19, spriteBatch);

                        }
                    }
                }
            }

        /// <summary>
        /// Returns at the first bomb whose fuse sits at exactly zero and has not yet been cleared
        /// by destroyBlocks.
        /// </summary>
        public bool checkForCountDownZero()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].getTexture() == explode && blockArray[col, row].countDown && blockArray[col, row].ttd == 0)
                        {
                        return true;
                        }

                    }
                }
            return false;
            }

        /// <summary>
        /// Tags the cells visited by the last flood fill; the check flags must still be set when
        /// this runs.
        /// </summary>
        public void setDestroys(int groupNo)
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].check == true)
                        {
                        blockArray[col, row].group = groupNo;
                        blockArray[col, row].toBeDestroyed = true;
                        }
                    }
                }
            }

        /// <summary>
        /// Clears the per-cell tags once insertGroup has copied the numbers into groups.
        /// </summary>
        public void resetGroups()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].group != 0)
                        {
                        blockArray[col, row].group = 0;
                        }
                    }
                }
            }

        public void displayGroups()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].group != 0)
                        {
                        }
                    }
                }
            for (int g = 0; g < groups.Length; g++)
                {
                }

            }

        /*This function increments the recentblockscore and block number*/
        public void setScore()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].toBeDestroyed == true)
                        {
                        incrementScore(1);
                        scoreClass.incrementRecentScore(1);
                        scoreClass.incrementRecentBlockNumber(1);
                        }
                    }
                }
            }

        /*Seems to be a recursive function which checks adjacent blocks starting with the one at the top left*/
        public void checkBlocks(Block block1, Block block2)
            {
            int col1 = (int)block1.position.X;
            int row1 = (int)block1.position.Y;
            int col2 = (int)block2.position.X;
            int row2 = (int)block2.position.Y;

            // Marking before recursing stops the fill from coming back to this cell through a
            // neighbour.
            blockArray[col1, row1].check = true;
            counter++;
            /*Goes left*/
            if (col1 > 0)
                {
                if (blockArray[col1 - 1, row1].check == false)
                    {
                    if (block1.getTexture() == blockArray[col1 - 1, row1].getTexture())
                        {
                        this.checkBlocks(blockArray[col1 - 1, row1], block1);
                        }
                    }
                }

            /*Goes up*/
            if (row1 > 0)
                {
                if (blockArray[col1, row1 - 1].check == false)
                    {
                    if (block1.getTexture() == blockArray[col1, row1 - 1].getTexture())
                        {
                        this.checkBlocks(blockArray[col1, row1 - 1], block1);
                        }
                    }
                }

            /*Goes right:Have boundary if its the last column*/
            if (col1 < 9)
                {
                if (blockArray[col1 + 1, row1].check == false)
                    {
                    if (block1.getTexture() == blockArray[col1 + 1, row1].getTexture())
                        {
                        this.checkBlocks(blockArray[col1 + 1, row1], block1);
                        }
                    }
                }

            /*Goes down: Have boundary at bottom of grid*/
            if (row1 < 14)
                {
                if (blockArray[col1, row1 + 1].check == false)
                    {
                    if (block1.getTexture() == blockArray[col1, row1 + 1].getTexture())
                        {
                        this.checkBlocks(blockArray[col1, row1 + 1], block1);
                        }
                    }
                }
            }

        /// <summary>
        /// Must run between flood fills; otherwise a later fill would stop at cells that an earlier
        /// fill had visited.
        /// </summary>
        public void resetChecks()
            {
            for (int col = 0; col < 10; col++)
                {
                for (int row = 0; row < 15; row++)
                    {
                    if (blockArray[col, row].check == true)
                        blockArray[col, row].check = false;
                    }
                }
            }

        /// <summary>
        /// Collects the grid indices of settled, in-use cells and picks one eighth of them at
        /// random, with repeats possible: 40 blocks give 5 picks. With fewer than 8 blocks the list
        /// stays empty, because it was cleared first.
        /// </summary>
        private void choseBlocksToAnimate()
            {
            System.Random rand = new System.Random();
            List<Vector2> vectors = new List<Vector2>();
            animatingBlocks.Clear();
            int k;
            for (int i = 0; i < 10; i++)
                {
                for (int j = 0; j < 15; j++)
                    {
                    if (!blockArray[i, j].falling && blockArray[i, j].inUse)
                        vectors.Add(blockArray[i, j].position);
                    }
                }
            if (vectors.Count() >= 8)
                for (int i = 0; i < vectors.Count() / 8; i++)
                    {
                    k = rand.Next(vectors.Count());
                    animatingBlocks.Add(vectors.ElementAt(k));
                    }
            }

        /// <summary>
        /// Advances the four colour sprites together, so all animated blocks of a colour show the
        /// same frame.
        /// </summary>
        private void updateAnimatedSprites()
            {
            blueSprite.Update();
            redSprite.Update();
            lelloSprite.Update();
            pinkSprite.Update();
            }

        /// <summary>
        /// Builds a burst centred on the cell: 22.5 is half of the 45-pixel cell. Exploding cells
        /// get the two fire textures and have their isExploding reset through position. The four
        /// colours each get their own particle texture and tint, and any other texture (super,
        /// heavy, a bomb not exploding) gets a white mix of the four block textures.
        /// </summary>
        public void createParticle(Vector2 c, Texture2D text, bool explode, Vector2 position)
            {

            Vector2 center = new Vector2(c.X + 22.5f, c.Y + 22.5f);
            System.Console.Write(text.ToString());
            List<Texture2D> tex = new List<Texture2D>(); ParticleEngine particleEngine;
            if (explode == true)
                {
                tex.Add(firePart1);
                tex.Add(firePart2);
                particleEngine = new ParticleEngine(tex, center, random, Color.White);
                blockArray[(int)position.X, (int)position.Y].isExploding = false;
                }
            else if (text == red)
                {
                tex.Add(redPart);
                particleEngine = new ParticleEngine(tex, center, random, Color.Red);
                }
            else if (text == blue)
                {
                tex.Add(bluePart);
                particleEngine = new ParticleEngine(tex, center, random, Color.Blue);
                }
            else if (text == lello)
                {
                tex.Add(lelloPart);
                particleEngine = new ParticleEngine(tex, center, random, Color.Gold);
                }
            else if (text == pink)
                {
                tex.Add(pinkPart);
                particleEngine = new ParticleEngine(tex, center, random, Color.Magenta);
                }
            else
                {
                tex.Add(red);
                tex.Add(blue);
                tex.Add(lello);
                tex.Add(pink);
                particleEngine = new ParticleEngine(tex, center, random, Color.White);
                }
            particleEngines.Add(particleEngine);
            }

        //Spawns a super block
        public void spawnSuper()
            {
            // Does nothing until spawn has filled nextBlocks; only the middle block is turned into
            // a super.
            if (nextBlocks[0] != null)
                nextBlocks[1].setTexture(super);
            }

        /// <summary>
        /// Replaces the middle block with the "up" power-up only when that slot is not empty
        /// (alpha).
        /// </summary>
        public void spawnUp()
            {
            if (nextBlocks[0] != null)
                {
                if (powerUpClass.getUp() != alpha)
                    nextBlocks[1].setTexture(powerUpClass.spawnUp());
                }

            }

        /// <summary>
        /// Same as spawnUp for the "right" power-up slot.
        /// </summary>
        public void spawnRight()
            {
            if (nextBlocks[0] != null)
                {
                if (powerUpClass.getRight() != alpha)
                    nextBlocks[1].setTexture(powerUpClass.spawnRight());
                }
            }

        /// <summary>
        /// Same as spawnUp for the "left" power-up slot.
        /// </summary>
        public void spawnLeft()
            {
            if (nextBlocks[0] != null)
                {
                if (powerUpClass.getLeft() != alpha)
                    nextBlocks[1].setTexture(powerUpClass.spawnLeft());
                }

            }

        /*Yes this is where everything gets drawn*/
        public void Draw()
            {
            for (int j = 0; j < 15; j++)
                {
                for (int i = 0; i < 10; i++)
                    {
                    if (blockArray[i, j].blockTexture == super)
                        {
                        superSprite.Texture = superAnim;
                        superSprite.Draw(blockArray[i, j].coords);
                        }
                    else if (blockArray[i, j].blockTexture == explode)
                        {
                        explodeSprite.Draw(blockArray[i, j].coords);
                        }
                    else
                        spriteBatch.Draw(blockArray[i, j].blockTexture, new Rectangle((int)blockArray[i, j].coords.X, (int)blockArray[i, j].coords.Y, 45, 45), Color.White);
                    }
                }

            // Idle frames are drawn over cells picked up to 120 updates earlier, so each cell's
            // texture is checked again; a cell that no longer shows a colour gets nothing extra.
            foreach (Vector2 c in animatingBlocks)
                {
                if (blockArray[(int)c.X, (int)c.Y].blockTexture == red)
                    {
                    redSprite.Draw(blockArray[(int)c.X, (int)c.Y].coords);
                    }
                else if (blockArray[(int)c.X, (int)c.Y].blockTexture == blue)
                    {
                    blueSprite.Draw(blockArray[(int)c.X, (int)c.Y].coords);
                    }
                else if (blockArray[(int)c.X, (int)c.Y].blockTexture == lello)
                    {
                    lelloSprite.Draw(blockArray[(int)c.X, (int)c.Y].coords);
                    }
                else if (blockArray[(int)c.X, (int)c.Y].blockTexture == pink)
                    {
                    pinkSprite.Draw(blockArray[(int)c.X, (int)c.Y].coords);
                    }
                }//foreach
            //Draws a falling Block
            if (!blockArray[3, 0].inUse && !blockArray[4, 0].inUse && !blockArray[5, 0].inUse && nextBlocks[0] != null && gameEngine.gameStarted)
                {
                {
                spriteBatch.Draw(nextBlocks[0].getTexture(), new Rectangle((int)blockArray[3, 0].coords.X, (int)blockArray[3, 0].coords.Y, 45, 45), new Color(0.7f, 0.7f, 0.7f, 0.6f));
                if (nextBlocks[1].getTexture() == explode)
                    {
                    // The bomb texture is a sprite sheet, so only its top-left 45×45 frame is used
                    // for the preview.
                    spriteBatch.Draw(nextBlocks[1].getTexture(), new Rectangle((int)blockArray[4, 0].coords.X, (int)blockArray[4, 0].coords.Y, 45, 45), new Rectangle(0, 0, 45, 45), new Color(0.7f, 0.7f, 0.7f, 0.6f));
                    }
                else
                    {
                    spriteBatch.Draw(nextBlocks[1].getTexture(), new Rectangle((int)blockArray[4, 0].coords.X, (int)blockArray[4, 0].coords.Y, 45, 45), new Color(0.7f, 0.7f, 0.7f, 0.6f));
                    }
                spriteBatch.Draw(nextBlocks[2].getTexture(), new Rectangle((int)blockArray[5, 0].coords.X, (int)blockArray[5, 0].coords.Y, 45, 45), new Color(0.7f, 0.7f, 0.7f, 0.6f));
                }
                }
            // Particle engines draw outside the caller's batch; Begin afterwards hands back an
            // open batch, as the caller expects.
            spriteBatch.End();
            if (particleEngines.Count() != 0)
                {
                foreach (ParticleEngine pe in particleEngines)
                    pe.Draw(spriteBatch, blockFont);
                }
            spriteBatch.Begin();
            }

        /// <summary>
        /// Random.Next(1, 15) returns 1 to 14, so this is true 1 time in 14.
        /// </summary>
        public bool superBlock()
            {
            Random random = new Random();
            int indicator = random.Next(1, 15);
            if (indicator == 1)
                return true;
            else
                return false;
            }

        /*Spawns a falling column of blocks I think, each column has 3 blocks.*/
        public void spawn(Random r)
            {
            int counter = 0, count = 3, count2 = 320;
            while (counter < 3)
                {
                int temp = 0;
                if (superBlock())
                    {
                    temp = r.Next(5);
                    }
                else
                    temp = r.Next(4);
                switch (temp)
                    {
                    case 0:
                        nextBlocks[counter] = new Block(red, new Vector2(0, count), new Vector2(count2, 20));
                        break;
                    case 1:
                        nextBlocks[counter] = new Block(blue, new Vector2(0, count), new Vector2(count2, 20));
                        break;
                    case 2:
                        nextBlocks[counter] = new Block(lello, new Vector2(0, count), new Vector2(count2, 20));
                        break;
                    case 3:
                        nextBlocks[counter] = new Block(pink, new Vector2(0, count), new Vector2(count2, 20));
                        break;
                    case 4:
                        nextBlocks[counter] = new Block(super, new Vector2(0, count), new Vector2(count2, 20));
                        break;
                    default:
                        break;
                    }
                counter++;
                count++;
                count2 += 40;
                }
            }

        /// <summary>
        /// Picks the chain sound from Score's multiplier: 2, 3 and 4 each have one sound, above 4
        /// all three play together, and 1 or less plays nothing.
        /// </summary>
        public void playChainEffects()
            {
            if (scoreClass.getMultiplyer() == 2)
                {
                if (isSfxOn)
                    this.doubleChain.Play();
                }
            else if (scoreClass.getMultiplyer() == 3)
                {
                if (isSfxOn)
                    this.tripleChain.Play();
                }
            else if (scoreClass.getMultiplyer() == 4)
                {
                if (isSfxOn)
                    this.quadChain.Play();
                }
            else if (scoreClass.getMultiplyer() > 4)
                if (isSfxOn)
                    {
                    this.doubleChain.Play();
                    this.tripleChain.Play();
                    this.quadChain.Play();
                    }
            }

        /*This function has something to do with the top part of the game grid */
        public void updateBlocksForCombo()
            {
            // Reports the next piece's left, middle and right textures to the power-up panel;
            // nextBlocks must already be filled by spawn, or getTexture is called on null and
            // throws.
            powerUpClass.currentLeftDropBlock(nextBlocks[0].getTexture());
            powerUpClass.currentMiddleDropBlock(nextBlocks[1].getTexture());
            powerUpClass.currentRightDropBlock(nextBlocks[2].getTexture());
            }
        }
    }//namespace end
