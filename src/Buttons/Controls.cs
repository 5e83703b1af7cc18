/*
 * A menu button that moves through three states on successive clicks: controls screen shown,
 * power-up screen shown, then neither. Callers read the two flags through the getters and can also
 * force them. setClick sets the counter, and the next click continues from that count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace XNABlocker.Buttons
{
    class Controls: Button
    {
        bool controlScreen;
        int clickCount;
        bool powerUp;
        public Controls(Texture2D tex, Color col, Texture2D hover)
        {
            texture = tex;
            onHover = hover;
            color = col;
            clickCount = 0;
        }
        public override void clicked()
        {
            color = Color.DarkKhaki;
            Console.Write("clicked the sodomy");
            // Every branch below overwrites this value, so the outcome depends only on clickCount
            // after the increment.
            controlScreen = true;
            clickCount++;
            // Clicks 1, 2 and 3 give remainders 1, 2 and 0: controls, then power-up, then both
            // off. The last branch resets clickCount to 0, so the fourth click starts the cycle
            // again at 1.
            if(clickCount % 3 == 1)
            {
                controlScreen = true;
                powerUp = false;
            }
            else if(clickCount % 3 == 2)
            {
                controlScreen = false;
                powerUp = true;
            }
            else
            {
                controlScreen = false;
                powerUp = false;
                clickCount = 0;
            }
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
        public bool getControlScreen()
        {
            return controlScreen;
        }
        public void setControlScreen(bool b)
        {
            controlScreen = b;
        }
        public bool getPowerUp()
        {
            return powerUp;
        }
        public void setPowerUp(bool b)
        {
            powerUp = b;
        }
        public void setClick(int i)
        {
            clickCount = i;
        }
    }
}
