/*
 * A two-state menu toggle that controls music when type is 0 and sound effects for any other type.
 * Both flags start on. Each click flips the selected flag and swaps the button texture: the hover
 * image means on and the click image means off. mediaPlayerControl is only stored and returned
 * here, for a caller to read or set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace XNABlocker.Buttons
{
    class OnOff:Button
    {
        int type;
        bool musicPlaying;
        bool sfxOn;
        int mediaPlayerControl;
        public bool getMusicPlaying()
        {
            return musicPlaying;
        }
        public bool getSfxOn()
        {
            return sfxOn;
        }
        public int getMediaPlayerControl()
        {
            return mediaPlayerControl;
        }
        public void setMediaPlayerControl(int i)
        {
            mediaPlayerControl = i;
        }
        public OnOff(Texture2D tex, Color col, Texture2D hover, Texture2D clic, int n)
        {
            texture = tex;
            onHover = hover;
            sfxOn = true;
            musicPlaying = true;
            mediaPlayerControl = 0;
            color = col;
            onClick = clic;
            // type is fixed at construction and decides which flag every later click flips.
            type = n;
        }
        public override void clicked()
        {
            // The tint is set before the toggle, and base.clicked runs only after the new texture
            // is in place.
            color = Color.DarkKhaki;
            //Toggle MUSIC
            if (type == 0)
            {
                // Only the music flag changes in this branch, and sfxOn keeps its value. The else
                // branch does the reverse.
                musicPlaying = !musicPlaying;
                if (musicPlaying)
                {
                    texture = onHover;
                }
                else
                {
                    texture = onClick;
                }
            }
            //Toggle SFX
            else
            {
                sfxOn = !sfxOn;
                if (sfxOn)
                {
                    texture = onHover;
                }
                else
                {
                    texture = onClick;
                }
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
    }
}
