/*
 * Holds the state of one cell in a block grid: its texture, its drawn position, its grid coords,
 * and a set of flags and counters that grid code reads and writes directly. The flags track
 * falling, use, checking, destruction, countdown, explosion and super status. The neighbour
 * helpers return positions one unit away from position, and leave coords alone. update does
 * nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace XNABlocker
{
    public class Block
    {
        public Texture2D blockTexture;
        public Vector2 position;
        public bool alive;
        public bool falling;
        public bool inUse;
        public bool check;
        public bool toBeDestroyed;
        public Vector2 coords;
        public int fallingDistance;
        public int group;
        public bool isSuper;
        public int ttd;
        public bool countDown;
        public bool isExploding;

        /// <summary>
        /// Every flag starts false and every counter starts at zero, so a new block is not alive,
        /// not falling and in group 0 until grid code sets those fields. Nothing here keeps
        /// position and coords in step.
        /// </summary>
        public Block(Texture2D tex, Vector2 pos, Vector2 coord)
        {
            blockTexture = tex;
            position = pos;
            coords = coord;
            alive = false;
            falling = false;
            inUse = false;
            check = false;
            toBeDestroyed = false;
            fallingDistance = 0;
            group = 0;
            isSuper = false;
            ttd = 0;
            countDown = false;
            isExploding = false;
        }

        /// <summary>
        /// Sets super block/chain.
        /// </summary>
        public void setIsSuper(bool super)
        {
            isSuper = super;
        }

        public bool getIsSuper()
        {
            return isSuper;
        }

        public void setTexture(Texture2D tex)
        {
            blockTexture = tex;
        }

        public Texture2D getTexture()
        {
            return blockTexture;
        }

        /// <summary>
        /// The result is one unit to the right of position, on the same Y: position (3,5) gives
        /// (4,5), and block_left gives (2,5).
        /// </summary>
        public Vector2 block_right()
        {
            return new Vector2(position.X + 1, position.Y);
        }

        public Vector2 block_left()
        {
            return new Vector2(position.X - 1, position.Y);
        }

        /// <summary>
        /// Used for checking.
        /// </summary>
        public Vector2 block_above()
        {
            // Above means a smaller Y, so position (3,5) gives (3,4) here and (3,6) from
            // block_below.
            return new Vector2(position.X, position.Y - 1);
        }

        /// <summary>
        /// Used for checking.
        /// </summary>
        public Vector2 block_below()
        {
            return new Vector2(position.X, position.Y + 1);
        }

        public void update()
        {

        }
    }
}
