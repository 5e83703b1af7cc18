/*
 * Shows how two players' scores compare as a slide bar with up to five coloured blocks on one side
 * of a centre mark. update stores both scores, finds where player 1's share of the total falls
 * along a track 84% as wide as the slide, and turns its distance from the middle into a signed
 * block count: positive when player 1 holds under half, otherwise negative or zero. draw shows the
 * slide, then that many blocks right of the centre for a positive count or left of it for a
 * negative one. Before the first update the count is zero, so only the slide appears.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNABlocker
{
    class MultiplayerScore
    {

        private int player1Score;
        private int player2Score;
        private int accumulativeScore;
        private int numberOfBlocks;
        private Texture2D slideTex;
        private Texture2D blockoverlay;
        /// <summary>
        /// Pixel width of one block step: a fifth of half the track, so five steps cover either
        /// half.
        /// </summary>
        float division;
        float pxfr;
        float slideWidth;
        private float positionOfSlide;
        float distanceFromMiddle;
        float blockWidth;
        SpriteBatch spriteBatch;


        //blocks
        Texture2D blankBlock;
        Texture2D blueBlock;
        Texture2D lelloBlock;
        Texture2D purpleBlock;
        Texture2D redBlock;
        Texture2D whiteBlock;

        int center;
        int offset;

        

        private int slideX;
        private int slideY;
        private int slideW;
        private int slideH;




        public MultiplayerScore(int slideX, int slideY, int slideW, int slideH, Texture2D sl, Texture2D blueB, Texture2D lelloB, Texture2D purpleB, Texture2D redB, Texture2D whiteB, SpriteBatch spriteBat)
        {
            this.slideX = slideX;
            this.slideY = slideY;
            this.slideW = slideW;
            this.slideH = slideH;

            blueBlock = blueB;
            lelloBlock = lelloB;
            purpleBlock = purpleB;
            redBlock = redB;
            whiteBlock = whiteB;

            spriteBatch = spriteBat;

            this.slideTex = sl;
            slideWidth = (float)(slideW * 0.84);

            player1Score = 0;
            player2Score = 0;
        }

        public void update(int p1Score, int p2Score)
        {
            player1Score = p1Score;
            player2Score = p2Score;

            accumulativeScore = player1Score + player2Score;
            Console.WriteLine("AccumulativeScore: " + accumulativeScore);

            // Example: slideW 500 gives a 420 px track, half 210, step 42; scores 30 and 70 give
            // pxfr 100 / 420, about 0.238, and a position of 30 / 0.238 = 126 px.
            division = slideWidth / 2 / 5;
            pxfr = accumulativeScore / slideWidth;
            positionOfSlide = player1Score / pxfr;

            Console.WriteLine("PositionOfSlide: " + positionOfSlide);

            // Continuing the example, 126 is left of the 210 middle, so the distance is 84 and
            // Ceiling(84 / 42) gives 2 blocks; swapping the scores gives 294, the else branch and
            // -2.
            if (positionOfSlide < slideWidth / 2)
            {
                distanceFromMiddle = (slideWidth / 2) - positionOfSlide;
                Console.WriteLine("DistanceFromMiddle: " + distanceFromMiddle);
                // Ceiling shows one block for any distance past zero; with non-negative scores the
                // distance is at most half the track, so the count tops out at 5.
                numberOfBlocks = (int)Math.Ceiling(distanceFromMiddle / division);
                
                


            }
            else 
            {
                // A position exactly at the middle lands here with distance 0, giving a count of 0
                // and no blocks.
                distanceFromMiddle = positionOfSlide - (slideWidth / 2);
                Console.WriteLine("DistanceFromMiddle: " + distanceFromMiddle);
                numberOfBlocks = (int)Math.Ceiling(distanceFromMiddle / division) * -1;
                Console.WriteLine("numberOfBlocks = distanceFromMiddle(" + distanceFromMiddle + ") / divison("+ division + ")");
                Console.WriteLine("NumberOfBlocks: " + numberOfBlocks);
            }

        }

        public void draw() 
        {
            // The block row is anchored to half the slide texture's width plus 510 px, not to
            // slideX, so moving the slide does not move the blocks.
            center = this.slideTex.Width / 2 + 500 + 10;
            offset = 21;
            
                // draw begins and ends its own batch, so it must be called outside any batch open
                // on the same SpriteBatch.
                spriteBatch.Begin();
                spriteBatch.Draw(this.slideTex, new Rectangle(this.slideX, this.slideY, this.slideW, this.slideH), Color.White);

                if (numberOfBlocks > 0)
                {

                    // The cases fall through with goto, so a count of n draws the blocks for n
                    // down to 1, each a 21 px step further out; counts above 5 draw none.
                    switch (numberOfBlocks)
                    {


                        case 5:
                            spriteBatch.Draw(whiteBlock, new Rectangle(center + 5 + offset * 4, 326, 15, 15), Color.White);
                            goto case 4;

                        case 4:
                            spriteBatch.Draw(redBlock, new Rectangle(center + 5 + offset * 3, 326, 15, 15), Color.White);
                            goto case 3;

                        case 3:
                            spriteBatch.Draw(purpleBlock, new Rectangle(center + 5 + offset * 2, 326, 15, 15), Color.White);
                            goto case 2;

                        case 2:
                            spriteBatch.Draw(lelloBlock, new Rectangle(center + 5 + offset, 326, 15, 15), Color.White);
                            goto case 1;

                        case 1:
                            spriteBatch.Draw(blueBlock, new Rectangle(center + 5, 326, 15, 15), Color.White);
                            break;

                        default:
                            break;

                    }



                }
                else {

                    switch (numberOfBlocks)
                    {
                        // Left-side blocks start 20 px left of the centre and step further left,
                        // mirroring the right side's 5 px start; counts below -5 draw none.
                        case -5:
                            spriteBatch.Draw(whiteBlock, new Rectangle(center - 20 - offset * 4, 326, 15, 15), Color.White);
                            goto case -4;


                        case -4:
                            spriteBatch.Draw(redBlock, new Rectangle(center - 20 - offset * 3, 326, 15, 15), Color.White);
                            goto case -3;

                        case -3:
                            spriteBatch.Draw(purpleBlock, new Rectangle(center - 20 - offset * 2, 326, 15, 15), Color.White);
                            goto case -2;

                        case -2:
                            spriteBatch.Draw(lelloBlock, new Rectangle(center - 20 - offset , 326, 15, 15), Color.White);
                            goto case -1;

                        case -1:
                            spriteBatch.Draw(blueBlock, new Rectangle(center - 20, 326, 15, 15), Color.White);
                            break;

                        case 0:
                            break;


                        default:
                            break;

                    }

                }
               
               
                spriteBatch.End();

        }


    }
}
