/*
 * Tracks three power-up slots (up, right, down) and fills them from a chain count that the caller
 * sets. Each slot holds a texture reference, and the alpha texture marks a slot as empty. Each
 * update awards explode for a chain of 2, heavy for 3 and super for 4 or more. The getters map a
 * slot's icon to its matching alternate texture, the pressed methods empty a slot again, and draw
 * renders the three icons at positions worked out from the constructor's x and y.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker
{
    public class PowerUpClass1
    {
        int Xpos;
        int Ypos;
        int chain;
        Vector2 upPos;
        Vector2 downPos;
        Vector2 rightPos;
        SpriteBatch spriteBatch;
        Texture2D super;
        Texture2D heavy;
        Texture2D alpha;
        Texture2D explode;
        Texture2D superBl;
        Texture2D heavyBl;
        Texture2D explodeBl;
        Texture2D up;
        Texture2D right;
        Texture2D down;

        /// <summary>
        /// Positions are computed before the textures are stored; calculatePositions uses only Xpos
        /// and Ypos, so this order has no effect on the result.
        /// </summary>
        public PowerUpClass1(int x, int y,
            SpriteBatch spriteBat, Texture2D superI, Texture2D heavyI,
            Texture2D alphaB, Texture2D explodeI, Texture2D superB,
            Texture2D heavyB, Texture2D explodeB)
        {
            Xpos = x;
            Ypos = y;
            spriteBatch = spriteBat;
            calculatePositions();
            super = superI;
            heavy = heavyI;
            alpha = alphaB;
            explode = explodeI;

            heavyBl = heavyB;
            explodeBl = explodeB;
            superBl = superB;
            // All three slots start empty by pointing at the alpha texture.
            up = alpha;
            right = alpha;
            down = alpha;
        }

        public void calculatePositions()
        {
            // Slot positions depend on Xpos: exactly 420 gives fixed positions, below 100 and
            // above 700 give a cluster offset by Ypos. Any other x leaves all three positions at
            // (0, 0).
            if (Xpos == 420)
            {

                upPos.X = 960;
                upPos.Y = 380;

                rightPos.X = 990;
                rightPos.Y = 410;

                downPos.X = 930;
                downPos.Y = 410;

            }
            else
            {
                if (Xpos < 100)
                {
                    upPos.X = 560;
                    // For x below 100 and y = 10, up is drawn at (560, 400), right at (530, 430)
                    // and down at (590, 430).
                    upPos.Y = Ypos + 390;

                    rightPos.X = 530;
                    rightPos.Y = Ypos + 420;


                    downPos.X = 590;
                    downPos.Y = Ypos + 420;
                }
                else
                {
                    if (Xpos > 700)
                    {
                        upPos.X = 680;
                        upPos.Y = Ypos + 390;

                        rightPos.X = 650;
                        rightPos.Y = Ypos + 420;


                        downPos.X = 710;
                        downPos.Y = Ypos + 420;
                    }
                }
            }
        }

        public void setChain(int ch)
        {
            chain = ch;
            Console.WriteLine("!!!!!!!!!!!!!!!!!! PowerUpClass.SetChain: " + chain);
        }

        public int getChain()
        {
            return chain;
        }

        public void setTexture()
        {
        }
        public void calculations()
        {
            // A power-up is only placed when no slot already holds that kind, so calling update
            // every frame with the same chain awards it once while it stays in a slot.
            if (chain == 2)
            {
                //need to update powerups
                if ((up != explode) && (right != explode) &&
                    (down != explode))
                {
                    // The first empty slot is filled in the order up, right, down; when all three
                    // are full, up is overwritten.
                    if (up == alpha)
                    {
                        up = explode;
                    }
                    else
                    {
                        if (right == alpha)
                        {
                            right = explode;
                        }
                        else
                        {
                            if (down == alpha)
                            {
                                down = explode;
                            }
                            else
                            {
                                up = explode;
                            }
                        }
                    }
                }
            }
            // The three chain checks are independent: below 2 nothing is awarded, and 4 or more
            // always selects super. For example, with up = heavy, right empty and chain 2, right
            // becomes explode.
            if (chain >= 4)
            {
                //need to update powerups
                if ((up != super) && (right != super) &&
                    (down != super))
                {
                    if (up == alpha)
                    {
                        up = super;
                    }
                    else
                    {
                        if (right == alpha)
                        {
                            right = super;
                        }
                        else
                        {
                            if (down == alpha)
                            {
                                down = super;
                            }
                            else
                            {
                                up = super;
                            }
                        }
                    }
                }
            }
            if (chain == 3)
            {
                //need to update powerups
                if ((up != heavy) && (right != heavy) &&
                    (down != heavy))
                {
                    if (up == alpha)
                    {
                        up = heavy;
                    }
                    else
                    {
                        if (right == alpha)
                        {
                            right = heavy;
                        }
                        else
                        {
                            if (down == alpha)
                            {
                                down = heavy;
                            }
                            else
                            {
                                up = heavy;
                            }
                        }
                    }
                }
            }
        }
        public void update()
        {
            calculations();
        }
        /// <summary>
        /// Setting chain to 0 stops further awards but leaves any power-ups already in the slots.
        /// </summary>
        public void reset()
        {
            chain = 0;
        }

        public Texture2D getUp()
        {
            // Matching is by reference against the three icon textures. An empty slot, or any
            // texture that is none of them, returns alpha.
            if (up == super)
            {
                return superBl;
            }
            else
            {
                if (up == heavy)
                {
                    return heavyBl;
                }
                else
                {
                    if (up == explode)
                    {
                        return explodeBl;
                    }
                }
            }
            return alpha;
        }

        public Texture2D getRight()
        {
            if (right == super)
            {
                return superBl;
            }
            else
            {
                if (right == heavy)
                {
                    return heavyBl;
                }
                else
                {
                    if (right == explode)
                    {
                        return explodeBl;
                    }
                }
            }
            return alpha;
        }

        public Texture2D getDown()
        {
            if (down == super)
            {
                return superBl;
            }
            else
            {
                if (down == heavy)
                {
                    return heavyBl;
                }
                else
                {
                    if (down == explode)
                    {
                        return explodeBl;
                    }
                }
            }
            return alpha;
        }

        /// <summary>
        /// Emptying a slot lets the next update place a new power-up there, including the same kind
        /// if the chain still calls for it.
        /// </summary>
        public void upPressed()
        {
            up = alpha;
        }

        public void rightPressed()
        {
            right = alpha;
        }

        public void downPressed()
        {
            down = alpha;
        }


        /// <summary>
        /// Opens and closes its own batch, so it must not be called while another Begin on the same
        /// SpriteBatch is still open. It draws the slot icons themselves at 30 by 30, not the
        /// alternates returned by the getters.
        /// </summary>
        public void draw()
        {
            spriteBatch.Begin();

            spriteBatch.Draw(up, new Rectangle((int)upPos.X, (int)upPos.Y,
                30, 30), Color.White);

            spriteBatch.Draw(right, new Rectangle((int)rightPos.X, (int)rightPos.Y,
                30, 30), Color.White);

            spriteBatch.Draw(down, new Rectangle((int)downPos.X, (int)downPos.Y,
                30, 30), Color.White);

            spriteBatch.End();
        }

    }
}
