namespace XNABlocker
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// This class adds elements to the score.
    /// </summary>
    public class Score
    {
        /// <summary>
        /// Stores the shared sprite batch, so draw and drawBackground both draw through the
        /// caller's batch. All counters start at zero, and the level starts at lvl.
        /// </summary>
        public Score(ref SpriteBatch spriteBat, int lvl, Vector2 loc, bool multi, bool player1)
        {
            // The variable that holds whether it is a multiplayer game or not.
            this.multiPlayer = multi;

            // The variable that determines if the score is player one.
            this.playerOne = player1;

            // I re-assign the sprite batch to a local variable.
            this.spriteBatch = spriteBat;
            
            // The current velocity of the block.
            this.velocity = 0;

            // Used to calculate blinking animations.
            this.timeCount = 0;

            // Are we showing the last play's score?
            this.showingRecentScore = false;

            // Do we allow the score to count?
            this.startCount = true;

            // The number of iterations to show the recent score.
            this.endTimeCount = 0;

            // This number keeps track of how many points to add / second in the live score.
            this.showingScoreNumber = 0;

            // This number keeps track of how much to display the multiplyer.
            this.showingMultiNumber = 0;

            // This is the score multiplyer.
            this.startMulti = 0;

            // This is the memory for how much gets added to the totals.
            this.scoreNumber = 0;

            // Initiate scores and block numbers.
            this.recentScore = 0;
            this.totalScore = 0;
            this.chain = 0;
            this.recentBlockNo = 0;
            this.totalBlockNo = 0;

            // Set the levels.
            this.level = lvl;
            // The fall speed is always worked out from this starting level, so later setLevel
            // calls do not change it.
            this.originalLevel = lvl;

            // Get the location
            this.location = loc;

            // Initialize the locations of the scores.
            this.scoreLoc.X = this.location.X + 20;
            this.scoreLoc.Y = this.location.Y + 50;

            // I have to here parse out the location for the recent score.
            if (!this.multiPlayer)
            {
                this.recentScoreLoc.X = this.location.X + 20;
                this.recentScoreLoc.Y = this.location.Y + 50;
            }
            else
            {
                // In a two-player game the recent score sits 10 above the location for player one
                // and 10 below it for player two. In a one-player game it sits 50 below.
                if (this.playerOne)
                {
                    this.recentScoreLoc.X = this.location.X + 20;
                    this.recentScoreLoc.Y = this.location.Y - 10;
                }
                else
                {
                    this.recentScoreLoc.X = this.location.X + 20;
                    this.recentScoreLoc.Y = this.location.Y + 10;
                }
            }
        }

        public int getVelocity()
        {
            return this.velocity;
        }

        public void setVelocity(int v)
        {
            this.velocity = v;
        }

        // Recent Scores.
        public void incrementRecentScore(int s)
        {
            // Recent points are stored ten times larger, so incrementRecentScore(3) adds 30.
            this.recentScore += s * 10;
        }

        public void setRecentScore(int s)
        {
            this.recentScore = s;
        }

        public int getRecentScore()
        {
            return this.recentScore;
        }

        // Total Scores.
        public void incrementTotalScore(int s)
        {
            this.totalScore += s;
        }

        public void setTotalScore(int s)
        {
            this.totalScore = s;
        }

        public int getTotalScore()
        {
            return this.totalScore;
        }

        // Multiplyer.
        public void incrementMultiplyer(int m)
        {
            this.multiplyer += m;
        }

        public void setMultiplyer(int m)
        {
            this.multiplyer = m;
        }

        public int getMultiplyer()
        {
            return this.multiplyer;
        }

        // Chain.
        public void incrementChain(int c)
        {
            this.chain += c;
            Console.WriteLine("Chain: " + chain);
        }

        public void setChain(int c)
        {
            this.chain = c;
            Console.WriteLine("Chain: " + chain);
        }
        
        public int getChain()
        {
            return this.chain;
        }

        // Total blocks displayed currently.
        public void incrementRecentBlockNumber(int b)
        {
            this.recentBlockNo += b;
        }

        public void setRecentBlockNo(int b)
        {
            this.recentBlockNo = b;
        }

        public int getRecentBlockNo()
        {
            return this.recentBlockNo;
        }

        // Total blocks acquired throughout the game.
        public void incrementTotalBlockNo(int b)
        {
            this.totalBlockNo += b;
        }

        public void setTotalBlockNo(int b)
        {
            this.totalBlockNo = b;
        }

        public int getTotalBlockNo()
        {
            return this.totalBlockNo;
        }

        // Level.
        public void setLevel(int l)
        {
            this.level = l;
        }

        public int getLevel()
        {
            return this.level;
        }

        // Calculate score with the given parameters.
        public void incrementTotals()
        {
            // A multiplier of zero counts as one here, so points are never lost when no multiplier
            // was added. For example, a recent score of 30 with multiplier 0 adds 30 to the total,
            // and with multiplier 3 it adds 90.
            if (this.getRecentScore() > 0 && this.getMultiplyer() == 0)
            {
                this.setMultiplyer(1);
            }
            
            this.incrementTotalScore(this.getRecentScore() * this.getMultiplyer());

            // Blocks from this play go into the total, which sets the fall speed in update and
            // picks the background in drawBackground.
            this.incrementTotalBlockNo(this.getRecentBlockNo());
        }

        /// <summary>
        /// Call this after incrementTotals. Otherwise the recent values are cleared before they are
        /// added to the totals.
        /// </summary>
        public void resetRecents()
        {
            // Reset the recent score, because the greater premium was the instigator of the score.
            if (this.getRecentScore() > showingScoreNumber)
            {
                // The shown numbers keep the larger value, so the count-up in draw goes on after
                // the recent score itself is set back to zero.
                this.showingScoreNumber = this.getRecentScore();
                this.scoreNumber = this.getRecentScore();
                this.setRecentScore(0);
            }
            else
            {
                this.setRecentScore(0);
            }

            // Reset the recent multiplyer, because the greater premium was the instigator of the multiplyer.
            if (this.getMultiplyer() > showingMultiNumber)
            {
                this.showingMultiNumber = this.getMultiplyer();
                this.setMultiplyer(0);
            }
            else
            {
                this.setMultiplyer(0);
            }

            // Reset the current block number because the next round should begin at zero.
            this.setRecentBlockNo(0);
            this.setChain(0);
        }

        /// <summary>
        /// The span from startTime to endTime is split into one step per multiplier. Each time
        /// timeCount reaches the end of a step, one more copy of the stored score is added to the
        /// shown score, and the shown multiplier drops by one. For example, startTime 0, endTime
        /// 180 and multiply 3 give steps of 60. Copies are added when timeCount is 60, 120, 180,
        /// 240 and 300, until the caller stops the calls once the shown multiplier reaches zero.
        /// </summary>
        public void multiplyRecentScore(int startTime, int endTime, int multiply)
        {
            int interval = endTime - startTime;

            int num = interval / multiply;
            // The score is copied before the loop, so each step adds the same amount even as the
            // shown score grows.
            int sc = this.scoreNumber;

            for (int z = startTime; z <= endTime + num; z += num)
            {
                if (this.timeCount == (z + num))
                {
                    showingScoreNumber += sc;
                    showingMultiNumber--;
                }
            }
        }

        /// <summary>
        /// Call once per tick. The timeCount increase at the end is the clock that all display
        /// timing in draw is measured against.
        /// </summary>
        public void update()
        {
            // The speed goes up with the total blocks cleared: starting level up to 10 blocks, +1
            // from 11 to 20, +2 from 41 to 80, +3 from 101 to 120, and +4 above 140. For counts
            // between these bands, the speed keeps its last value.
            if (this.getTotalBlockNo() <= 10)
            {
                this.setVelocity(this.originalLevel);
            }

            if (this.getTotalBlockNo() > 10 && this.getTotalBlockNo() <= 20)
            {
                this.setVelocity(this.originalLevel + 1);
            }

            if (this.getTotalBlockNo() > 40 && this.getTotalBlockNo() <= 80)
            {
                this.setVelocity(this.originalLevel + 2);
            }

            if (this.getTotalBlockNo() > 100 && this.getTotalBlockNo() <= 120)
            {
                this.setVelocity(this.originalLevel + 3);
            }

            if (this.getTotalBlockNo() > 140)
            {
                this.setVelocity(this.originalLevel + 4);
            }

            this.timeCount++;
        }

        /// <summary>
        /// All of the paramters expected to allow this script to draw.
        /// </summary>
        public void upload(SpriteFont sfont, SpriteFont scoreFont, Texture2D bg8, Texture2D bg7, Texture2D bg6, Texture2D bg5, Texture2D bg4, Texture2D bg3, Texture2D bg2, Texture2D bg1)
        {
            // The recent score and the chain use scoreFont, and all other text uses sfont. This
            // must be called before draw, which measures strings with these fonts.
            this.recentScoreFont = scoreFont;
            this.totalScoreFont = sfont;
            this.chainFont = scoreFont;
            this.recentBlockNoFont = sfont;
            this.totalBlockNoFont = sfont;
            this.levelFont = sfont;

            this.bg1 = bg1;
            this.bg2 = bg2;
            this.bg3 = bg3;
            this.bg4 = bg4;
            this.bg5 = bg5;
            this.bg6 = bg6;
            this.bg7 = bg7;
            this.bg8 = bg8;
        }

        /// <summary>
        /// The screen now requests a drawing from the champions, and the score answers!
        /// </summary>
        public void draw()
        {
            // Tell the sprite batch to begin writing with it's ability.
            spriteBatch.Begin();

            // Measure the size of the score.
            this.multiSize = this.recentScoreFont.MeasureString(this.showingScoreNumber.ToString());
            // The total score is measured so it can be drawn right-aligned, ending at location.X.
            this.textSize = this.totalScoreFont.MeasureString(this.getTotalScore().ToString());

            // Draw the total score.
            spriteBatch.DrawString(this.totalScoreFont, this.getTotalScore().ToString(), new Vector2(this.location.X - this.textSize.X, this.location.Y), Color.White, 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0f);

            // I now check to see if I need to display the recent points the user has earned from the last block dropped.
            if (this.getRecentScore() > 0 || this.showingRecentScore)
            {
                // Display the recent score because we have something to score!
                spriteBatch.DrawString(this.recentScoreFont, this.showingScoreNumber.ToString(), new Vector2(this.location.X, this.recentScoreLoc.Y), Color.White, 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0f);

                // I need to set some variables when I Score.startCount.
                if (!this.showingRecentScore && this.startCount)
                {
                    // The recent score shows for 180 ticks from its first frame. endTimeCount -
                    // 180 is passed later as the start of the multiplier count-up.
                    this.endTimeCount = this.timeCount + 180;
                    this.startMulti = this.timeCount + 90;
                    this.startCount = false;
                }

                // I need to add a bit to the total so I get the illusion of counting up.
                if (this.getRecentScore() > showingScoreNumber)
                {
                    // A larger recent score replaces the shown one and becomes the amount that
                    // each multiplier step adds.
                    this.showingScoreNumber = this.getRecentScore();
                    this.scoreNumber = this.getRecentScore();
                }

                // Do I show the score?
                if (timeCount < endTimeCount)
                {
                    showingRecentScore = true;
                }
                else
                {
                    // Once the display time is over, all shown values go back to zero and the next
                    // score can start a new 180-tick window.
                    showingRecentScore = false;
                    startCount = true;
                    this.showingMultiNumber = 0;
                    this.showingScoreNumber = 0;
                    this.scoreNumber = 0;
                }

                // At this point, we are showing how much we are multiplying the recent score.. but in this case we have to wait a few ticks.
                if (this.getMultiplyer() > this.showingMultiNumber)
                {
                    this.showingMultiNumber = this.getMultiplyer();
                }

                // Do we show the recent multiplyer?
                if (this.showingMultiNumber > 0)
                {
                    // A multiplier of one is not drawn. The multiplier text is placed just after
                    // the measured width of the shown score.
                    if (this.showingMultiNumber > 1)
                    {
                        spriteBatch.DrawString(this.chainFont, "x" + this.showingMultiNumber.ToString(), new Vector2(this.location.X + multiSize.X, this.recentScoreLoc.Y), Color.White);
                    }
                    
                    // The count-up only runs while multiplyOut is set from outside. It clears
                    // itself once every multiplier step has been added.
                    if (this.multiplyOut)
                    {
                        this.multiplyRecentScore(endTimeCount - 180, endTimeCount, this.showingMultiNumber);

                        if (this.showingMultiNumber == 0)
                        {
                            this.multiplyOut = false;
                        }
                    }
                }
            }

            // End the sprite batch writing process.
            spriteBatch.End();
        }

        /// <summary>
        /// Picks one of eight backgrounds from the total block count: 1 up to 10, 2 up to 20, 3 up
        /// to 40, 4 up to 80, 5 up to 100, 6 up to 120, 7 up to 140, and 8 above that. No Begin or
        /// End is called here, so the caller must have the sprite batch open. It must also not be
        /// called from inside draw, which opens and closes its own batch.
        /// </summary>
        public void drawBackground(Rectangle destination)
        {
            if (this.getTotalBlockNo() <= 10)
            {
                spriteBatch.Draw(bg1, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 10 && this.getTotalBlockNo() <= 20)
            {
                spriteBatch.Draw(bg2, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 20 && this.getTotalBlockNo() <= 40)
            {
                spriteBatch.Draw(bg3, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 40 && this.getTotalBlockNo() <= 80)
            {
                spriteBatch.Draw(bg4, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 80 && this.getTotalBlockNo() <= 100)
            {
                spriteBatch.Draw(bg5, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 100 && this.getTotalBlockNo() <= 120)
            {
                spriteBatch.Draw(bg6, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 120 && this.getTotalBlockNo() <= 140)
            {
                spriteBatch.Draw(bg7, destination, Color.White);
            }

            if (this.getTotalBlockNo() > 140)
            {
                spriteBatch.Draw(bg8, destination, Color.White);
            }
        }

        // Members.
        public bool multiplyOut;

            // These variables hold the score.
        private int recentScore;
        private int totalScore;
        private int chain;

        // These variables hold the block counts.
        private int recentBlockNo;
        private int totalBlockNo;

        // The level of this particular scoreboard.
        private int level;

        // The original level is used to calculate the velocity.
        private int originalLevel;

        // The multiplyer is how we apply lasers / bombs to the current stack of blocks!
        private int multiplyer;

        // These are used to determin the start and duration of the recent scores.
        private int timeCount;
        /// <summary>
        /// This is the tick at which the recent score display ends. It is compared with timeCount.
        /// </summary>
        private int endTimeCount;
        private bool showingRecentScore;

        // This allows the score to determine when to start counting up score.
        private bool startCount;

        // This variable smoothly calculates the score.
        private int showingScoreNumber;
        /// <summary>
        /// This is the multiplier as currently shown. It counts down to zero as multiplyRecentScore
        /// adds each step.
        /// </summary>
        private int showingMultiNumber;

        // The velocity of the block that is falling.
        private int velocity;

        // These are the callbacks that are necessary to use fonts!
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

            // The order of the next fonts are:
            // Recent Score
            // Total Score
            // Chain
            // Recent Block Number
            // Total Block Number
            // Current Level.
        private SpriteFont recentScoreFont;
        private SpriteFont totalScoreFont;
        private SpriteFont chainFont;
        private SpriteFont recentBlockNoFont;
        private SpriteFont totalBlockNoFont;
        private SpriteFont levelFont;

        // The order of the next textures are 1 for 1, 2 for 2, etc.
        private Texture2D bg1;
        private Texture2D bg2;
        private Texture2D bg3;
        private Texture2D bg4;
        private Texture2D bg5;
        private Texture2D bg6;
        private Texture2D bg7;
        private Texture2D bg8;

        // This is the location of the current scoreboard.
        private Vector2 location;

        // This is the start time for the recentscore multiplyer.
        private int startMulti;

        // This holds the actual number to add in the Score.multiplyRecentScore function.
        private int scoreNumber;

        // Determines if it is a multiplayer or not.
        private bool multiPlayer;

        // Determines if the score is the first player.
        private bool playerOne;

        // Locations that are needed.
        private Vector2 scoreLoc;
        private Vector2 recentScoreLoc;

        // Texts sizes.
        private Vector2 textSize;
        private Vector2 multiSize;
    }
}
