/*
 * A menu button whose clicks alternate between two states. Odd clicks open level selection, where
 * draw shows the chosen level; even clicks close it and raise gameStart. The level stays within
 * 1–4, and in trial mode it cannot rise above its current value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNABlocker.Buttons
{
    public class Start : Button
    {
        private SpriteBatch spriteBat;
        /// <summary>
        /// levelSelect drives draw; gameStart is read through getGameStart by the owner.
        /// </summary>
        private bool levelSelect, gameStart;
        private int level, clickCount;
        private SpriteFont font;
        private Game1 game;
        public bool isTrial;

        public Start(Texture2D tex, Color col, Texture2D hover, Game1 g, SpriteBatch s, SpriteFont f)
        {
            gameStart = false;
            texture = tex;
            spriteBat = s;
            onHover = hover;
            color = col;
            levelSelect = false;
            font = f;
            level = 1;
            clickCount = 0;
        }

        /// <summary>
        /// Click parity decides the state: the first click sets levelSelect, and the second clears
        /// it and sets gameStart. resetClick makes the next click count as the first again.
        /// </summary>
        public override void clicked()
        {
            clickCount++;
            color = Microsoft.Xna.Framework.Color.DarkKhaki;

            if (clickCount % 2 == 0)
            {
                levelSelect = false;
                gameStart = true;
            }
            else
                levelSelect = true;

            base.clicked();
        }

        public override void setTexture(Texture2D t)
        {
            base.setTexture(t);
        }

        public override void setColor(Color c)
        {
            base.setColor(c);
        }

        public override Texture2D getTexture(int a)
        {
            return base.getTexture(a);
        }

        public void draw()
        {
            if (levelSelect)
                spriteBat.DrawString(font, "Level:  " + level.ToString(), new Vector2(600, 330), Microsoft.Xna.Framework.Color.Black);


        }

        public bool getLevelSelect()
        {
            return levelSelect;
        }

        public void setLevelSelect(bool b)
        {
            levelSelect = b;
        }

        public bool getGameStart()
        {
            return gameStart;
        }

        public void setGameStart(bool b)
        {
            gameStart = b;
        }

        public int getLevel()
        {
            return level;
        }

        public void resetClick()
        {
            clickCount = 0;
        }

        /// <summary>
        /// Capped at 4; when isTrial is true the level never increases.
        /// </summary>
        public void incrementLevel()
        {
            if (isTrial == false)
            {
                if (level < 4)
                    level++;
            }
        }

        public void decrementLevel()
        {
            if (level > 1)
                level--;
        }
    }
}
