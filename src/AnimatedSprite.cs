/*
 * Plays a sprite-sheet animation whose frames form a grid of Rows by Columns cells. The
 * constructor counts the frames, Update steps to the next frame and wraps back to the first, and
 * Draw cuts the current cell from the texture and scales it into a 45 by 45 box at the given spot,
 * inside a SpriteBatch batch the caller has already begun.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker
{
    public class AnimatedSprite
    {
        
        
        int currentFrame;
        int totalFrames;
        SpriteBatch spriteBatch;

        public Texture2D Texture { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }

        public AnimatedSprite(Texture2D texture, int rows, int columns, SpriteBatch sp)
        {
            this.spriteBatch = sp;
            this.Texture = texture;
            this.Rows = rows;
            this.Columns = columns;
            this.currentFrame = 0;
            this.totalFrames = this.Rows * this.Columns;
        }

        public void Update()
        {
            currentFrame++;
            if (currentFrame == totalFrames)
                currentFrame = 0;
        }

        public void Draw(Vector2 location)
        {
            int width = Texture.Width / this.Columns;
            int height = Texture.Height / this.Rows;
            // Frames run row by row: with 4 columns, frame 6 sits in row 1, column 2.
            int row = currentFrame / Columns;
            int column = currentFrame % Columns;

            Rectangle sourceRectangle = new Rectangle(width * column, height * row, width, height);
            Rectangle destinationRectangle = new Rectangle((int)location.X, (int)location.Y, 45, 45);

            spriteBatch.Draw(this.Texture, destinationRectangle, sourceRectangle, Color.White);

        }
    }
}
