/*
 * Tracks three power-up slots, up, left and right, that chains arm and spawn calls hand out as
 * block textures. setChain records the chain length and update arms slots from it; the get methods
 * report a slot's block texture without spending it, while each spawn method hands the block out
 * and empties the slot. Slots hold the icon textures that draw shows, and every check compares
 * texture references, so the icon and block textures passed in must be distinct objects.
 * calculatePositions picks the on-screen layout of the three icons from the constructor's x
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker
{
    public class PowerUpClass
    {
        /// <summary>
        /// Xpos selects one of the layouts in calculatePositions and Ypos shifts two of them
        /// vertically.
        /// </summary>
        private int Xpos;
        private int Ypos;

        int chain;
        Vector2 upPos;
        Vector2 leftPos;
        Vector2 rightPos;
            

        Texture2D blockDropLeft;
        Texture2D blockDropMiddle;
        Texture2D blockDropRight;

        /// <summary>
        /// The spawn methods read the middle one to decide which other slot to re-arm.
        /// </summary>
        Texture2D currentblockDropLeft;
        Texture2D currentblockDropMiddle;
        Texture2D currentblockDropRight;
        SpriteBatch spriteBatch;
        private Texture2D super;
        private Texture2D heavy;
        private Texture2D alpha;
        private Texture2D explode;
        private Texture2D superBl;
        private Texture2D heavyBl;
        private Texture2D explodeBl;
        private Texture2D up;
        private Texture2D right;
        private Texture2D left;
        private Texture2D down;


        public PowerUpClass(int x, int y, SpriteBatch spriteBat, Texture2D superI, Texture2D heavyI, Texture2D alphaB, Texture2D explodeI, Texture2D superB,Texture2D heavyB, Texture2D explodeB)
        {

            this.Xpos = x;
            this.Ypos = y;
            spriteBatch = spriteBat;

            // Positions depend only on Xpos and Ypos, so they can be computed before the textures
            // are stored.
            calculatePositions();

            this.super = superI;
            this.heavy = heavyI;
            this.alpha = alphaB;
            this.explode = explodeI;
            this.heavyBl = heavyB;
            this.explodeBl = explodeB;
            this.superBl = superB;

            // All three slots start empty, holding the alpha texture, so draw has a texture for
            // each slot from the start.
            this.up = alpha;
            this.right = alpha;
            this.left = alpha;

            
            
            
        }
        public void currentLeftDropBlock(Texture2D left)
        {
            this.currentblockDropLeft = left;
        }
        public void currentMiddleDropBlock(Texture2D middle)
        {
            this.currentblockDropMiddle = middle;

        }
        public void currentRightDropBlock(Texture2D right)
        {
            this.currentblockDropRight = right;
        }

        /// <summary>
        /// Each layout forms a triangle: up centred, left and right 30 px to either side and 30 px
        /// lower. Xpos exactly 420 uses fixed screen positions, below 100 and above 700 use fixed x
        /// with y offset from Ypos; any other Xpos leaves the positions unchanged, which after the
        /// constructor means (0, 0).
        /// </summary>
        public void calculatePositions() 
        {
            if (Xpos == 420)
            {
                upPos.X = 420 + 540;
                upPos.Y = 380;
                rightPos.X = 420 + 570;
                rightPos.Y = 410;
                leftPos.X = 420 + 510;
                leftPos.Y = 410;
            }
            else
            {
                if (Xpos < 100)
                {
                    upPos.X = 140 + 420;
                    upPos.Y = Ypos + 390;
                    leftPos.X = 110 + 420;
                    leftPos.Y = Ypos + 420;
                    rightPos.X = 170 + 420;
                    rightPos.Y = Ypos + 420;

                }
                else if (Xpos > 700)
                {
                    upPos.X = 680;
                    upPos.Y = Ypos + 390;
                    rightPos.X = 710;
                    rightPos.Y = Ypos + 420;
                    leftPos.X = 650;
                    leftPos.Y = Ypos + 420;
                }



            }
        }
        /// <summary>
        /// Only stores the length; slots change when update runs calculations afterwards.
        /// </summary>
        public void setChain(int ch)
        {
            chain = ch;
            
            Console.WriteLine("!!!!!!!!!!!!!!!!!! PowerUpClass.SetChain: " + chain);
        
        }


        public int getChain()
        {
            return this.chain;
        }


        public void setTexture()
        {




        }


        /// <summary>
        /// A chain of exactly 2 arms the left slot with explode, 3 or 4 arm the right with heavy,
        /// and 5 or more arm up with super. Only the slot for the current chain is armed, so a
        /// chain that jumps straight to 5 leaves left and right untouched.
        /// </summary>
        public void calculations()
        {
            if (chain == 2 && left != explode)
            {

                left = explode;
            }
            if (((chain == 3) || (chain == 4)) && up != heavy)
            {
                right = heavy;
            }

            if (chain >= 5 && right != super)
            {

                up = super;
            }





        }
        
        public void update() 
        {
            calculations();
        
        }

        /// <summary>
        /// Clears the chain only; slots already armed stay armed until spawned.
        /// </summary>
        public void reset() 
        {
            chain = 0;
        
        }

        /// <summary>
        /// Maps the slot's icon to its block texture without emptying the slot: super gives
        /// superBl, anything else alpha.
        /// </summary>
        public Texture2D getUp() 
        {

            if (up == super)
            {
                return superBl;
            }
            else
            {
                return alpha;
            }
        
        
        
        }
        public Texture2D getRight()
        {
            if (right == heavy)
            {
                return heavyBl;

            }
            else 
            {
                return alpha;
            }
        }
        public Texture2D getLeft()
        {
            if (left == explode)
            {
                return explodeBl;

            }
            else
            {
                return alpha;

            }
        }

        /// <summary>
        /// Empties the up slot and returns superBl if it held super, else alpha. If the middle drop
        /// block is another slot's power-up (explodeBl or heavyBl), that slot is re-armed with its
        /// icon; spawnLeft and spawnRight do the same, so a power-up block in the middle goes back
        /// to its own slot unless it is the kind being handed out.
        /// </summary>
        public Texture2D spawnUp() 
        {
            Texture2D temp = up;

            // A null or plain middle block matches none of the three, so this branch only empties
            // the slot.
            if (this.currentblockDropMiddle != explodeBl && this.currentblockDropMiddle != heavyBl && this.currentblockDropMiddle != superBl)
            {
                this.up = alpha;
                if (temp == super)
                {
                    return superBl;
                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == explodeBl)
            {
                this.left = explode;
                this.up = alpha;
                if (temp == super)
                {
                    return superBl;
                }
                else
                {
                    return alpha;
                }

            }
            else if (this.currentblockDropMiddle == heavyBl)
            {
                this.right = heavy;
                this.up = alpha;
                if (temp == super)
                {
                    return superBl;
                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == superBl)
            {
                this.up = alpha;
                if (temp == super)
                {
                    return superBl;
                }
                else
                {
                    return alpha;
                }
            }
            else
            {
                return alpha;
            }
        
        
        }

        /// <summary>
        /// Same as spawnUp for the left slot: a middle heavyBl re-arms right, a middle superBl
        /// re-arms up, and a middle explodeBl leaves left empty.
        /// </summary>
        public Texture2D spawnLeft()
        {
            Texture2D temp = left;
            if (this.currentblockDropMiddle != explodeBl && this.currentblockDropMiddle != heavyBl && this.currentblockDropMiddle != superBl)
            {
                this.left = alpha;
                if (temp == explode)
                {
                    return this.explodeBl;
                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == heavyBl)
            {
                this.right = heavy;
                this.left = alpha;
                if (temp == explode)
                {
                    return this.explodeBl;
                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == superBl)
            {
                this.up = super;
                this.left = alpha;
                if (temp == explode)
                {
                    return this.explodeBl;
                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == explodeBl)
            {
                this.left = alpha;
                if (temp == explode)
                {
                    return this.explodeBl;
                }
                else
                {
                    return alpha;
                }
            }
            else
            {
                return alpha;
            }
        
        
        }

        /// <summary>
        /// Mirror of spawnLeft for the right slot: a middle superBl re-arms up, explodeBl re-arms
        /// left, heavyBl leaves right empty.
        /// </summary>
        public Texture2D spawnRight()
        {
            Texture2D temp = right;
            if (this.currentblockDropMiddle != explodeBl && this.currentblockDropMiddle != heavyBl && this.currentblockDropMiddle != superBl)
            {
                this.right = alpha;
                if (temp == heavy)
                {
                    return heavyBl;

                }
                else
                {
                    return alpha;
                }



            }
            else if (this.currentblockDropMiddle == superBl)
            {
                this.up = super;
                this.right = alpha;
                if (temp == heavy)
                {
                    return heavyBl;

                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == explodeBl)
            {
                this.left = explode;
                this.right = alpha;
                if (temp == heavy)
                {
                    return heavyBl;

                }
                else
                {
                    return alpha;
                }
            }
            else if (this.currentblockDropMiddle == heavyBl)
            {
                this.right = alpha;
                if (temp == heavy)
                {
                    return heavyBl;

                }
                else
                {
                    return alpha;
                }
            }
            else
            {
                return alpha;
            }
        
        }
        /// <summary>
        /// Arms all three slots at once regardless of chain.
        /// </summary>
        public void cheat()
        {

            this.up = super;
            this.left = explode;
            this.right = heavy;
        }



        /// <summary>
        /// Draws the three slot icons at 30 by 30 px in a batch it begins and ends itself, so it
        /// must run outside any open batch on the same SpriteBatch.
        /// </summary>
        public void draw()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(up, new Rectangle((int)upPos.X, (int)upPos.Y, 30, 30), Color.White);
            spriteBatch.Draw(right, new Rectangle((int)rightPos.X, (int)rightPos.Y, 30, 30), Color.White);
            spriteBatch.Draw(left, new Rectangle((int)leftPos.X, (int)leftPos.Y, 30, 30), Color.White);
            spriteBatch.End();
        }




    }
}
