/*
 * A menu button that, on top of the base click handling, turns dark khaki and raises a flag asking
 * for the credits screen. The owner polls the flag through getCreditsScreen and lowers it with
 * setCreditsScreen; the texture and colour overrides only pass through to Button.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNABlocker.Buttons

{
    class Credits : Button
    {

        bool creditsScreen;


        public Credits(Texture2D tex, Color col, Texture2D hover)
        {
            this.texture = tex;
            this.onHover = hover;
            this.color = col;
            // Starts lowered, so no credits screen is requested before the first click.
            this.creditsScreen = false;
           
        }

        public override void clicked()
        {
            this.color = Color.DarkKhaki;
            Console.Write("clicked the sodomy");
            // The flag stays set until the caller clears it with setCreditsScreen.
            this.creditsScreen = true;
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
            return base.getTexture(a); ;
        }

        public bool getCreditsScreen() 
        { return this.creditsScreen; }

        public void setCreditsScreen(bool b)
        {
            this.creditsScreen = b;
        }

    }
}
