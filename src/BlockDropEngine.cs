/*
 * Drives one falling piece of three blocks over a shared grid of 10 columns by 15 rows, moving
 * each block down by a per-call pixel velocity and writing it into the grid cell where it stops.
 * update runs one fall step: nextPositionAvailable maps pixel coords to grid indices through
 * getArrayPos, and it stops a block on an occupied cell or at y 660 or beyond. swapBlocks then
 * copies the stopped block's texture into the grid. Moves, rotations and snaps act only while all
 * three blocks still fall. dropBlocks settles the grid under gravity, and reachedTop and
 * finishedFalling report the piece's state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNABlocker
{
    public class BlockDropEngine
    {
        /// <summary>
        /// Counts alwaysUpdate calls; the super-block animation advances on every tenth.
        /// </summary>
        private int timeCount;
        /// <summary>
        /// The three piece blocks in spawn order; they are assigned only in the constructors,
        /// unlike leftB, middleB and rightB.
        /// </summary>
        private Block block1, block2, block3;
        /// <summary>
        /// Only Y is used. update sets it, and left and right read it to look one fall step ahead,
        /// so it is zero before the first update.
        /// </summary>
        private Vector2 velocity;
        /// <summary>
        /// Grid shared by reference with the caller, indexed [column 0–9, row 0–14]. A cell's inUse
        /// and texture mark a settled block, and the row-0 and column-0 cells supply the pixel
        /// coordinates used to map coords to indices.
        /// </summary>
        private Block[,] blockArray;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Set once a block has been written into the grid, so swapBlocks runs at most once per
        /// block.
        /// </summary>
        private bool block1Swaped, block2Swaped, block3Swaped;
        /// <summary>
        /// Screen order of the three blocks, permuted by rb and lb; bounds checks and snaps read
        /// the outer two.
        /// </summary>
        private Block leftB, rightB, middleB;

        /// <summary>
        /// alpha replaces the texture of vacated grid cells and of a block once it has been written
        /// into the grid.
        /// </summary>
        private Texture2D alpha, blue, red, lello, pink, super, superAnim, explode;
        private GameEngine game;
        private Vector2 spawnPos1, spawnPos2, spawnPos3;
        private AnimatedSprite superSprite2;
        private bool multiPlayer, playerOne;
        /// <summary>
        /// Pixel origin of the board: spawn x offsets and the left/right bounds are measured from
        /// xCoord, and blocks spawn at y = yCoord.
        /// </summary>
        private int xCoord, yCoord;

       
        /// <summary>
        /// Wraps three existing blocks and a grid. No textures, offsets or animated sprite are set
        /// here, so those fields keep their defaults; the ref parameters only hand in references
        /// that the fields then hold.
        /// </summary>
        public BlockDropEngine(ref Block b1, ref Block b2, ref Block b3, ref Block[,] bA, SpriteBatch spriteBat)
        {
            spriteBatch = spriteBat;
            block1 = b1;
            block2 = b2;
            block3 = b3;
            block1.falling = true;
            block2.falling = true;
            block3.falling = true;
            blockArray = bA;
            block1Swaped = false;
            block2Swaped = false;
            block3Swaped = false;
            leftB = block1;
            middleB = block2;
            rightB = block3;

        }

        /// <summary>
        /// Spawns a new piece at grid columns 4–6 of row 0, with pixel x at xCoord+135, +180 and
        /// +225 (one 45-pixel block apart) and y at yCoord.
        /// </summary>
        public BlockDropEngine(ref Block[,] bA, Texture2D al, Texture2D blu, Texture2D re, Texture2D lel, Texture2D pk, Texture2D sp, 
            Texture2D spA, Texture2D xpl, Block[] nextBlox, ref GameEngine g, SpriteBatch spriteBat, int xCoordArray, int yCoordArray)
        {
            xCoord = xCoordArray;
            yCoord = yCoordArray;
            spriteBatch = spriteBat;
            timeCount = 0;
            game = g;
            Random rand = new Random();
            alpha = al;
            blue = blu;
            red = re;
            lello = lel;
            pink = pk;
            super = sp;
            superAnim = spA;
            block1 = new Block(blue, new Vector2(4, 0), new Vector2(xCoord + 135, yCoord));
            block2 = new Block(blue, new Vector2(5, 0), new Vector2(xCoord + 180, yCoord));
            block3 = new Block(blue, new Vector2(6, 0), new Vector2(xCoord + 225, yCoord));
            // When the preview array's first slot holds a block, all three textures come from
            // nextBlox[0..2], so the array then needs three entries. Otherwise each texture is
            // rolled by randomizeBlockTex from one shared Random.
            if (nextBlox[0] != null)
            {
                block1.setTexture(nextBlox[0].blockTexture);
                block2.setTexture(nextBlox[1].blockTexture);
                block3.setTexture(nextBlox[2].blockTexture);
            }
            else
            {
                block1.setTexture(randomizeBlockTex(block1, rand));
                block2.setTexture(randomizeBlockTex(block2, rand));
                block3.setTexture(randomizeBlockTex(block3, rand));
            }
            block1.falling = true;
            block2.falling = true;
            block3.falling = true;
            blockArray = bA;
            block1Swaped = false;
            block2Swaped = false;
            block3Swaped = false;
            leftB = block1;
            middleB = block2;
            rightB = block3;
            //animated Super Block
            superSprite2 = new AnimatedSprite(super, 1, 7, spriteBatch);
        }

        /// <summary>
        /// Uses a fresh Random on each call; Next(1, 5) yields 1–4, so it returns true about one
        /// time in four.
        /// </summary>
        public bool superBlock()
        {
            Random ra = new Random();
            int r = ra.Next(1, 5);
            if (r == 1)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Picks from 1–4 when superBlock succeeds and from 1–3 otherwise, so pink (4) appears only
        /// on the 1-in-4 branch, with chance 1/4 there. That gives pink 1/16 overall, while blue,
        /// red and lello each get 1/4·1/3 + 1/4·1/4 = 5/16.
        /// </summary>
        public Texture2D randomizeBlockTex(Block block, Random rand)
        {
            int blockColor = 0;
            if (superBlock() == true)
                blockColor = rand.Next(1, 5);
            else
                blockColor = rand.Next(1, 4);

            if (blockColor == 1)
                return blue;
            else if (blockColor == 2)
                return red;
            else if (blockColor == 3)
                return lello;
            else if (blockColor == 4)
                return pink;
            else
            {
                System.Console.WriteLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                return super;
            }
        }



        //used to check by preview engine to see if game over

        public bool reachedTop()
        {
            // True only when all three blocks have stopped and the row-1 cell in any block's
            // column is occupied; each block's position.X must already be a valid column index.
            if (finishedFalling() == true && (block1.position.Y >= 0 || block2.position.Y >= 0 || block3.position.Y >= 0)
                && (blockArray[(int)block1.position.X, 1].inUse || blockArray[(int)block2.position.X, 1].inUse || blockArray[(int)block3.position.X, 1].inUse))
                return true;
            else return false;

        }

        //used by block drop engine to see if all blocks have finished falling

        public bool finishedFalling()
        {
            if (block1.falling == false && block2.falling == false && block3.falling == false)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Replaces four textures only: pink, super and superAnim stay as they were, and blocks
        /// that already have a texture keep their old references.
        /// </summary>
        public void upload(Texture2D al, Texture2D blu, Texture2D re, Texture2D lel)
        {
            alpha = al;
            blue = blu;
            red = re;
            lello = lel;
        }

        /// <summary>
        /// Runs independently of update and of whether blocks fall; every tenth call (timeCount 10,
        /// 20, …) advances the shared superSprite2 frame.
        /// </summary>
        public void alwaysUpdate()
        {
            timeCount++;
            if (timeCount % 10 == 0)
                superSprite2.Update();
        }

        /// <summary>
        /// One fall step. Each block moves down vel pixels if its next cell is free; otherwise it
        /// is written into the grid in the same call that stops it. Blocks are handled in the order
        /// 3, 1, 2 and independently, so the piece can split when one column is blocked earlier.
        /// </summary>
        public void update(int vel)
        {
            block1.position = getArrayPos(block1);
            // Must be set before the checks below, because nextPositionAvailable looks vel pixels
            // ahead.
            velocity.Y = vel;

            //block 3
            if (nextPositionAvailable(block3) == true)
                block3.coords.Y += velocity.Y;
            else
            {
                // nextPositionAvailable has just cleared falling when it returned false, so this
                // fires on the stopping call; the flag keeps later calls from writing the cell
                // again.
                if (block3Swaped == false && block3.falling == false)
                {
                    swapBlocks(block3);
                    block3Swaped = true;
                }
            }

            if (nextPositionAvailable(block1) == true)
                block1.coords.Y += velocity.Y;

            else
            {
                if (block1Swaped == false && block1.falling == false)

                {
                    swapBlocks(block1);
                    block1Swaped = true;
                }
            }

            if (nextPositionAvailable(block2) == true)
                block2.coords.Y += velocity.Y;
            else
            {
                if (block2Swaped == false && block2.falling == false)
                {
                    swapBlocks(block2);
                    block2Swaped = true;
                }
            }
            
        }

        /// <summary>
        /// Writes at block.position, which must be current; nextPositionAvailable refreshes it just
        /// before update calls this, and afterwards the moving block itself shows alpha.
        /// </summary>
        public void swapBlocks(Block block)
        {
            blockArray[(int)block.position.X, (int)block.position.Y].setTexture(block.getTexture());
            blockArray[(int)block.position.X, (int)block.position.Y].inUse = true;
            block.blockTexture = alpha;

        }

        /// <summary>
        /// Sets grid indices only; pixel coords are untouched, and getArrayPos recomputes position
        /// from coords on the next update.
        /// </summary>
        public void setBlockPosition(Vector2 b1, Vector2 b2, Vector2 b3)
        {
            block1.position = b1;
            block2.position = b2;
            block3.position = b3;
        }

        /// <summary>
        /// Refreshes block.position, then maps the coordinate one velocity step lower to a grid
        /// cell through a temporary Block. An occupied target cell, or a next Y of 660 or more,
        /// stops the block. The method only ever clears falling, never sets it. Example: at Y 600
        /// with velocity 60 the next Y is 660, which is not below 660, so the block stops.
        /// </summary>
        public bool nextPositionAvailable(Block block)
        {
            //this is code for testing to see if next position is free
            block.position = getArrayPos(block);

            if ((block.coords.Y + velocity.Y) < 660)
            {
                Vector2 comingCoord = new Vector2(block.coords.X, block.coords.Y + velocity.Y);
                Block test = new Block(alpha, block.position, comingCoord);
                test.position = getArrayPos(test);

                if (blockArray[(int)test.position.X, (int)test.position.Y].inUse == true)
                {
                    block.falling = false;
                    return false;
                }
                else
                    return true;
            }
            else
            {
                block.falling = false;
                return false;
            }
        }

        //used to set blocks array position based off of block coordinates
        public Vector2 getArrayPos(Block block)
        {
            // Column: the first of columns 0–9 whose row-0 cell has exactly the same X. With no
            // exact match position.X is left unchanged, so coords.X must sit on a column.
            bool found = false;


            for (int i = 0; i < 10 && found == false; i++)
            {
                if (block.coords.X == blockArray[i, 0].coords.X)
                {
                    block.position.X = blockArray[i, 0].position.X;
                    found = true;
                }
            }

            // Row: scanning up from row 14, the code takes an exact Y match or, for rows 1–14, the
            // first row whose top lies above the block's bottom edge (coords.Y + 45), which is the
            // lowest row the block overlaps. With rows at 45·r+30, a block at Y 100 (bottom 145)
            // gets row 2 (top 120), not row 1. Above row 1, or beyond Y 660, without an exact
            // match, position.Y keeps its old value.
            found = false;
            for (int i = 14; i > -1 && found == false; i--)
            {
                if (block.coords.Y == blockArray[0, i].coords.Y)
                {
                    block.position.Y = blockArray[0, i].position.Y;
                    found = true;
                }

                if (i > 0)
                {
                    if (block.coords.Y + 45 > blockArray[0, i].coords.Y && block.coords.Y <= 660)
                    {
                        block.position.Y = blockArray[0, i].position.Y;
                        found = true;
                    }
                }
            }


            // The block's position field is changed as well as returned.
            return block.position;
        }
        //this method will move the blocks down one after checking to see if they can move
        public bool dropBlocks()
        {
            // Repeats whole-grid passes until a pass moves nothing. Each move shifts an occupied
            // cell's texture and inUse one row down into an empty cell, and since j only decreases
            // a block moves at most one row per pass. A gap of 3 empty rows therefore takes 3
            // passes plus a final empty one.
            bool blocksJustFell = true;
            bool gotToEnd = true;
            bool hasFallen = false;
            while (blocksJustFell == true)
            {
                blocksJustFell = false;

                // Rows 0 and 14 are skipped by these loop bounds and the position check.
                for (int i = 9; i >= 0; i--)
                {
                    for (int j = 14; j > 0; j--)
                    {
                        if (blockArray[i, j].position.Y < 14 && blockArray[i, j].position.Y > 0)
                        {
                            if (blockArray[i, j].inUse == true && blockArray[i, j + 1].inUse == false)
                            {
                                blockArray[i, j + 1].inUse = true;
                                blockArray[i, j].inUse = false;
                                System.Console.WriteLine("in here 1111111111111111111111111111111111111111111111");
                                blockArray[i, j + 1].setTexture(blockArray[i, j].getTexture());
                                blockArray[i, j].setTexture(alpha);
                                hasFallen = true;
                                blocksJustFell = true;

                            }

                        }

                    }

                }

            }

            // Returns true when nothing fell; when anything fell, the cell coordinates are
            // animated first and false is returned.
            if (hasFallen == true)
            {
                animateDropBlock();
                gotToEnd = false;
            }
            //returns whether blocks have fallen or not
            return gotToEnd;
        }

        /// <summary>
        /// Moves each cell's pixel Y in 5-pixel steps toward position.Y·45 + 30 (row 3 targets
        /// 165), repeating full sweeps until no cell differs; all steps finish within this call.
        /// </summary>
        public void animateDropBlock()
        {
            bool notAtEnd = true;
            while (notAtEnd == true)
            {
                notAtEnd = false;
                for (int c = 0; c < 10; c++)
                {
                    for (int r = 0; r < 15; r++)
                    {
                        if (blockArray[c, r].coords.Y != (blockArray[c, r].position.Y * 45 + 30))
                        {
                            blockArray[c, r].coords.Y += 5;
                            notAtEnd = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cycles the colours one slot to the right without moving the piece: the right block jumps
        /// −90 to the left slot and the other two shift +45. Blocks A, B, C at x 135, 180, 225
        /// become C, A, B at the same x values. Acts only while all three fall.
        /// </summary>
        public void rb()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                Block blockDown = rightB;
                rightB = middleB;
                middleB = leftB;
                leftB = blockDown;
                rightB.coords.X += 45;
                middleB.coords.X += 45;
                leftB.coords.X -= 90;
            }
        }

        /// <summary>
        /// Mirror of rb: the left block jumps +90 to the right slot and the others shift −45, so A,
        /// B, C becomes B, C, A.
        /// </summary>
        public void lb()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {

                Block blockDown = leftB;
                leftB = middleB;
                middleB = rightB;
                rightB = blockDown;
                leftB.coords.X -= 45;
                middleB.coords.X -= 45;
                rightB.coords.X += 90;
            }
        }

        /// <summary>
        /// Shifts the piece one 45-pixel column left when it stays at or right of xCoord. The cell
        /// left of leftB must be free both on its current row and on the row it reaches after one
        /// more velocity step. Only leftB is tested, since the other two sit to its right.
        /// </summary>
        public void left()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (leftB.coords.X - 45 >= xCoord)
                {
                    if (blockArray[(int)leftB.position.X - 1, (int)leftB.position.Y].inUse == false)
                    {
                        // Only the Y of the looked-up position is used, giving the row after the
                        // next fall step.
                        if (blockArray[(int)leftB.position.X - 1, (int)getArrayPosFromCoord(new Vector2(leftB.coords.X - 1, leftB.coords.Y + velocity.Y)).Y].inUse == false)
                        {
                            block1.coords.X -= 45;
                            block2.coords.X -= 45;
                            block3.coords.X -= 45;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as left, bounded by xCoord + 405 (nine 45-pixel columns past xCoord) and testing
        /// the cell right of rightB.
        /// </summary>
        public void right()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (rightB.coords.X + 45 <= xCoord+405)
                {
                    if (blockArray[(int)rightB.position.X + 1, (int)rightB.position.Y].inUse == false)
                    {
                        if (blockArray[(int)rightB.position.X + 1, (int)getArrayPosFromCoord(new Vector2(rightB.coords.X + 1, rightB.coords.Y + velocity.Y)).Y].inUse == false)
                        {
                            block1.coords.X += 45;
                            block2.coords.X += 45;
                            block3.coords.X += 45;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the piece to columns 7–9 by copying those cells' X coords, provided all three
        /// cells on rightB's current row are free; only those three cells are tested.
        /// </summary>
        public void snapRight()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (blockArray[9, (int)rightB.position.Y].inUse == false && blockArray[8, (int)rightB.position.Y].inUse == false)
                {
                    if (blockArray[(7), (int)rightB.position.Y].inUse == false)
                    {
                        leftB.coords.X = blockArray[7, (int)rightB.position.Y].coords.X;
                        middleB.coords.X = blockArray[8, (int)rightB.position.Y].coords.X;
                        rightB.coords.X = blockArray[9, (int)rightB.position.Y].coords.X;
                    }
                }
            }
        }

        /// <summary>
        /// As snapRight, but to columns 5–7.
        /// </summary>
        public void snapRightHalf()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (blockArray[7, (int)rightB.position.Y].inUse == false && blockArray[6, (int)rightB.position.Y].inUse == false)
                {
                    if (blockArray[(5), (int)rightB.position.Y].inUse == false)
                    {
                        leftB.coords.X = blockArray[5, (int)rightB.position.Y].coords.X;
                        middleB.coords.X = blockArray[6, (int)rightB.position.Y].coords.X;
                        rightB.coords.X = blockArray[7, (int)rightB.position.Y].coords.X;
                    }

                }
            }
        }

        /// <summary>
        /// Moves the piece to columns 0–2, testing those three cells on leftB's row.
        /// </summary>
        public void snapLeft()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (blockArray[0, (int)leftB.position.Y].inUse == false && blockArray[1, (int)leftB.position.Y].inUse == false)
                {
                    if (blockArray[(2), (int)leftB.position.Y].inUse == false)
                    {
                        leftB.coords.X = blockArray[0, (int)leftB.position.Y].coords.X;
                        middleB.coords.X = blockArray[1, (int)leftB.position.Y].coords.X;
                        rightB.coords.X = blockArray[2, (int)leftB.position.Y].coords.X;
                    }
                }
            }
        }

        /// <summary>
        /// As snapLeft, but to columns 2–4.
        /// </summary>
        public void snapLeftHalf()
        {
            if (block1.falling == true && block2.falling == true && block3.falling == true)
            {
                if (blockArray[2, (int)leftB.position.Y].inUse == false && blockArray[3, (int)leftB.position.Y].inUse == false)
                {
                    if (blockArray[(4), (int)leftB.position.Y].inUse == false)
                    {
                        leftB.coords.X = blockArray[2, (int)leftB.position.Y].coords.X;
                        middleB.coords.X = blockArray[3, (int)leftB.position.Y].coords.X;
                        rightB.coords.X = blockArray[4, (int)leftB.position.Y].coords.X;
                    }
                }
            }
        }

        /// <summary>
        /// Super blocks go through the single shared superSprite2, set to superAnim before each
        /// draw, so every super block shows the same frame; other blocks draw as 45×45 quads. Only
        /// the middle block passes a source rectangle, which draws just the texture's top-left
        /// 45×45 region.
        /// </summary>
        public void draw()
        {
            if (leftB.getTexture() == super)
            {
                superSprite2.Texture = superAnim;
                superSprite2.Draw(leftB.coords);
            }
            else
                spriteBatch.Draw(leftB.blockTexture, new Rectangle((int)leftB.coords.X, (int)leftB.coords.Y, 45, 45), Color.White);
            if (middleB.getTexture() == super)
            {
                superSprite2.Texture = superAnim;
                superSprite2.Draw(middleB.coords);
            }
            else
                spriteBatch.Draw(middleB.blockTexture, new Rectangle((int)middleB.coords.X, (int)middleB.coords.Y, 45, 45),
                    new Rectangle(0, 0, 45, 45), Color.White);

            if (rightB.getTexture() == super)
            {
                superSprite2.Texture = superAnim;
                superSprite2.Draw(rightB.coords);
            }
            else
                spriteBatch.Draw(rightB.blockTexture, new Rectangle((int)rightB.coords.X, (int)rightB.coords.Y,
                    45, 45), Color.White);
        }

        /// <summary>
        /// Same mapping as getArrayPos for any coordinate, without touching a block; an axis with
        /// no match stays 0 in the result, so a Y above row 1 with no exact match maps to row 0.
        /// </summary>
        public Vector2 getArrayPosFromCoord(Vector2 nextLoc)
        {
            Vector2 blockLocTrans = new Vector2(0, 0);
            //gets the array location

            bool found = false;

            for (int i = 0; i < 10 && found == false; i++)
            {
                if (nextLoc.X == blockArray[i, 0].coords.X)
                {
                    blockLocTrans.X = blockArray[i, 0].position.X;
                    found = true;
                }
            }

            found = false;
            for (int i = 14; i > -1 && found == false; i--)
            {
                if (nextLoc.Y == blockArray[0, i].coords.Y)
                {
                    blockLocTrans.Y = blockArray[0, i].position.Y;
                    found = true;
                }

                if (i > 0)
                {
                    if (nextLoc.Y + 45 > blockArray[0, i].coords.Y && nextLoc.Y <= 660)
                    {
                        blockLocTrans.Y = blockArray[0, i].position.Y;
                        found = true;
                    }
                }
            }

            return blockLocTrans;


        }



    }

}
