/*
 * Defines a clickable menu button with default, click and hover textures, a tint color and links
 * to neighbouring buttons, plus subclasses whose click handlers either set flags for the caller to
 * poll or call back into the game. TwoPlayer exposes level-select and game-start flags, Menu a
 * go-to-menu flag, Quit raises game.quitting, and TrackNum and Tracks pass a track number to the
 * game's mediaPlayerControl. The base hover and click hooks do nothing; only Menu overrides the
 * hover pair, swapping the texture it draws.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker.Buttons{
    /// <summary>
    /// Button declares no constructor, so each subclass fills these fields through the properties
    /// in its own constructor.
    /// </summary>
    public class Button
    {
        Texture2D tex;

        public Texture2D texture
        {
            get { return tex; }
            set { tex = value; }
        }

        Texture2D onClickTex;

        public Texture2D onClick
        {
            get { return onClickTex; }
            set { onClickTex = value; }
        }

        Texture2D onHoverTex;

        public Texture2D onHover
        {
            get { return onHoverTex; }
            set { onHoverTex = value; }
        }

        Color color_;
        public Color color
        {
            get { return color_; }
            set { color_ = value; }
        }

        /// <summary>
        /// The four neighbour links are only stored and returned here; nothing in this class reads
        /// them, so any movement between buttons is up to the caller.
        /// </summary>
        Button aboveButton;

        public Button above
        {
            get { return aboveButton; }
            set { aboveButton = value; }
        }
        Button belowButton;

        public Button below
        {
            get { return belowButton; }
            set { belowButton = value; }
        }
        Button leftButton;

        public Button left
        {
            get { return leftButton; }
            set { leftButton = value; }
        }
        Button rightButton;

        public Button right
        {
            get { return rightButton; }
            set { rightButton = value; }
        }


        /// <summary>
        /// The base hooks are empty, so a subclass behaves the same whether or not it calls the
        /// base method.
        /// </summary>
        public virtual void clicked()
        {
        }

        //hover should end on hover out
        public virtual void onHoverOver()
        {
        }
        public virtual void onHoverOff()
        {
        }

        /// <summary>
        /// Replaces only the default texture; onClick and onHover keep their values.
        /// </summary>
        public virtual void setTexture(Texture2D t)
        {
            texture = t;
        }
        public virtual void setColor(Color c)
        {
            color = c;
        }

        //0 is default, 1 is on click, 2 is on hover
        public virtual Texture2D getTexture(int a)
        {
            // Any index other than 0, 1 or 2 falls through to the default texture, so an unknown
            // state still yields the normal image.
            if (a == 0)
            {
                return texture;
            }
            else if (a == 1)
            {
                return onClick;
            }
            else if (a == 2)
            {
                return onHover;
            }

            return texture;
        }
    }

    /// <summary>
    /// Plays one fixed track: the number given to the constructor is passed unchanged to the game
    /// on every click.
    /// </summary>
    class TrackNum : Button
    {
        private int track;
        Game1 game;

        public TrackNum(Texture2D tex, Color col, Texture2D hover, Game1 g, int t)
        {
            texture = tex;
            track = t;
            onHover = hover;
            game = g;
            color = col;
        }

        public override void clicked()
        {
            // do call to mediaPlayer
            color = Color.DarkKhaki;
            game.mediaPlayerControl(track);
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
    }

    /// <summary>
    /// TwoPlayer uses a two-step click: the first click opens level selection and the next one
    /// starts the two-player game.
    /// </summary>
    class TwoPlayer : Button
    {
        bool twoGameStart;

        public bool isTrial;
        public bool salesPitch;
        bool levelSelect;
        int level;
        public bool getLevelSelect()
        {
            return levelSelect; 
        }
        public void setLevelSelect(bool b)
        {
            levelSelect = b; 
        }
        public int getLevel()
        {
            return level;
        }

        /// <summary>
        /// clickCount starts at 0 and is cleared only by resetClick; if it is not reset after
        /// backing out, the next click can start the game instead of reopening level selection.
        /// </summary>
        int clickCount;
        public TwoPlayer(Texture2D tex, Color col, Texture2D hover)
        {
            twoGameStart = false;
            texture = tex;
            onHover = hover;
            color = col;
            level = 1;
        }

        public override void clicked()
        {
            // In trial mode a click only raises salesPitch and leaves the count, color and other
            // flags untouched.
            if (!isTrial)
            {
                clickCount += 1;
                color = Color.DarkKhaki;
                // Odd clicks open level select and even clicks close it and start the game, e.g.
                // click 1 sets levelSelect true, click 2 sets levelSelect false and twoGameStart
                // true.
                if (clickCount %2 == 0)
                {
                levelSelect = false;
                twoGameStart = true;
            }

            else
            {
                levelSelect = true;
            }
            base.clicked();
            }
            else
                salesPitch = true;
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
        public Boolean gettwoGameStart()
        {
            return twoGameStart;
        }
        public void settwoGameStart(Boolean b)
        {
            twoGameStart = b;
        }

        //reset this on back buttons 
        public void resetClick()
        {
            clickCount = 0;
        }
        /// <summary>
        /// level stays within 1 to 4: incrementing at 4 or decrementing at 1 does nothing.
        /// </summary>
        public void incrementLevel()
        {
            if (level < 4)
            {
                level++; 
            }
        }

        public void decrementLevel()
        {
            if (level > 1)
            {
                level--;
            }
        }

    }



    /// <summary>
    /// Tracks steps through track numbers 0 to 3 on each click and tells the game to play the new
    /// one.
    /// </summary>
    class Tracks : Button
    {
        private int trackCount;

        public int getTrackCount()
        {
            return trackCount;
        }
        public void setTrackCount(int t)
        {
            trackCount = t;
        }
        
        Game1 game;

        public Tracks(Texture2D tex, Color col, Texture2D hover, Game1 g)
        {
            texture = tex;
           
            onHover = hover;
            game = g;
            color = col;
            

            trackCount = 0;
        }

        public override void clicked()
        {
            // The cycle is 0, 1, 2, 3, 0, so the first click after construction plays track 1; a
            // count above 3 set through setTrackCount matches neither branch and is sent as is.
            if (trackCount < 3)
                trackCount++;
            else
                if (trackCount == 3)
                    trackCount = 0;
            color = Color.DarkKhaki;
            game.mediaPlayerControl(trackCount);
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

        
    }

    /// <summary>
    /// Quit only raises the game's quitting flag; when the game actually exits is decided there.
    /// </summary>
    class Quit : Button
    {
        Game1 game;

        public Quit(Texture2D tex, Color col, Texture2D hover, Game1 g)
        {
            texture = tex;

            onHover = hover;
            game = g;
            color = col;
            game = g;
        }

        public override void clicked()
        {
            color = Color.Turquoise;
            game.quitting = true;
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
    }

    class Menu : Button
    {
        bool goToMenu;
        /// <summary>
        /// normal keeps the constructor's texture so onHoverOff can restore it after onHoverOver
        /// has overwritten texture.
        /// </summary>
        Texture2D normal;
       

        public Texture2D getNormal()
        {
            return normal;
        }

        public Menu(Texture2D tex, Color col, Texture2D hover)
        {
            texture = tex;
            normal = tex;

            onHover = hover;
            color = col;

            goToMenu = false;
        }

        public override void clicked()
        {
            color = Color.Gray;
            Console.Write("clicked the sodomy");
            // goToMenu stays true until the caller clears it with setGoToMenu(false).
            goToMenu = true;
            base.clicked();
            
        }

        public override void onHoverOver()
        {
            // Overwrites the default texture itself, so getTexture(0) returns the hover image
            // while the pointer is over the button.
            texture = onHover;
            

        }
        public override void onHoverOff()
        {
            
            texture = normal;
            // Hover-off also resets the tint to white, clearing the gray that clicked sets.
            color = Color.White; 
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

        public Boolean getGoToMenu()
        {
            return goToMenu;
        }
        public void setGoToMenu(Boolean b)
        {
            goToMenu = b;
        }
    }
}
