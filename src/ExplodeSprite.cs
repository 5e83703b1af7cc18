/*
 * Draws one cell of a sprite sheet cut into a Rows by Columns grid, chosen from a countdown passed
 * to Update. Draw does not call Begin or End, so it must run inside an open batch on the shared
 * SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNABlocker
{
    public class ExplodeSprite
    {
        private int currentFrame;
        private int totalFrames;
        private SpriteBatch spriteBatch;

        Texture2D texture;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        int rows;

        public int Rows
        {
            get { return rows; }
            set { rows = value; }
        }
        int columns;

        public int Columns
        {
            get { return columns; }
            set { columns = value; }
        }


        public ExplodeSprite(Texture2D texture, int rows, int columns, SpriteBatch sp)
        {
            spriteBatch = sp;
            this.Texture = texture;
            this.Rows = rows;
            this.Columns = columns;
            currentFrame = 0;
            // For example, a 4 by 5 sheet gives 20 frames, indexed 0 to 19.
            totalFrames = Rows*Columns; 
        }
        public void Update(int i)
        {
            // Frame is 18 minus the countdown: i = 18 gives frame 0, i = 10 gives frame 8. Once
            // currentFrame equals totalFrames it no longer changes.
            if (!(currentFrame == totalFrames))
                currentFrame = 18-i;
        }
        public void Draw(Vector2 location)
        {
            int width = Texture.Width / Columns;
            int height = Texture.Height / Rows;
            // Frame 7 with 5 columns lies in row 1, column 2.
            int row = currentFrame / Columns;
            int column = currentFrame % Columns;
            Rectangle source =
                new Rectangle(width * column, height * row, width, height);
            // The destination is always 45 by 45 pixels, whatever the cell size.
            Rectangle dest = new Rectangle((int)location.X, (int)location.Y, 45, 45); 
            spriteBatch.Draw(Texture, dest, source, Color.White); 
        }
    }
}
