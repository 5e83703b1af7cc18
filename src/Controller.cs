/*
 * Turns successive gamepad snapshots into one-shot flags: each flag is true only on the update
 * where its button or axis crosses from released to pressed. update must get one new state per
 * frame, since it compares against the stored previous state and then replaces it.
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
    public class Controller
    {
        /// <summary>
        /// The state from the previous update, or the one passed to the constructor.
        /// </summary>
        private GamePadState oldPadState;
        public bool aWasPressed, bWasPressed, leftBumpWasPressed, rightBumpWasPressed, xWasPressed, yWasPressed, backWasPressed, startWasPressed,
       leftFlickedLeft, leftFlickedRight, leftFlickedUp, leftFlickedDown, leftTriggerPressed, rightTriggerPressed, leftTriggerPressedHalf,
       rightTriggerPressedHalf;

        /// <summary>
        /// Seeding the previous state means a button already held at construction does not register
        /// as a press.
        /// </summary>
        public Controller(GamePadState g)
        {
            oldPadState = g;
            aWasPressed = false;
            bWasPressed = false;
            leftBumpWasPressed = false;
            rightBumpWasPressed = false;
            xWasPressed = false;
            yWasPressed = false;
            backWasPressed = false;
            startWasPressed = false;

            leftFlickedLeft = false;
            leftFlickedRight = false;
            leftFlickedUp = false;
            leftFlickedDown = false;
            leftTriggerPressed = false;
            rightTriggerPressed = false;
            leftTriggerPressedHalf = false;
            rightTriggerPressedHalf = false;
        }

        public void update(GamePadState curPadState)
        {
            if (oldPadState.Buttons.LeftShoulder == ButtonState.Released && curPadState.Buttons.LeftShoulder == ButtonState.Pressed)
                leftBumpWasPressed = true;
            else
                leftBumpWasPressed = false;

            if (oldPadState.Buttons.RightShoulder == ButtonState.Released && curPadState.Buttons.RightShoulder == ButtonState.Pressed)
                rightBumpWasPressed = true;
            else
                rightBumpWasPressed = false;

            if (oldPadState.Buttons.A == ButtonState.Released && curPadState.Buttons.A == ButtonState.Pressed)
                aWasPressed = true;
            else
                aWasPressed = false;

            if (oldPadState.Buttons.B == ButtonState.Released && curPadState.Buttons.B == ButtonState.Pressed)
                bWasPressed = true;
            else
                bWasPressed = false;

            if (oldPadState.Buttons.X == ButtonState.Released && curPadState.Buttons.X == ButtonState.Pressed)
                xWasPressed = true;
            else
                xWasPressed = false;

            if (oldPadState.Buttons.Y == ButtonState.Released && curPadState.Buttons.Y == ButtonState.Pressed)
                yWasPressed = true;
            else
                yWasPressed = false;

            if (oldPadState.Buttons.Back == ButtonState.Released && curPadState.Buttons.Back == ButtonState.Pressed)
                backWasPressed = true;
            else
                backWasPressed = false;

            if (oldPadState.Buttons.Start == ButtonState.Released && curPadState.Buttons.Start == ButtonState.Pressed)
                startWasPressed = true;
            else
                startWasPressed = false;
            //end check all buttons were pressed

            if (oldPadState.ThumbSticks.Left.X < 0.2 && curPadState.ThumbSticks.Left.X > 0.2)
                leftFlickedRight = true;
            else
                leftFlickedRight = false;

            // Stick flicks need the axis to move from inside ±0.2 to strictly beyond it; a value
            // of exactly 0.2 counts as neither.
            if (oldPadState.ThumbSticks.Left.X > -0.2 && curPadState.ThumbSticks.Left.X < -0.2)
                leftFlickedLeft = true;
            else
                leftFlickedLeft = false;

            if (oldPadState.ThumbSticks.Left.Y < 0.2 && curPadState.ThumbSticks.Left.Y > 0.2)
                leftFlickedUp = true;
            else
                leftFlickedUp = false;

            if (oldPadState.ThumbSticks.Left.Y > -0.2 && curPadState.ThumbSticks.Left.Y < -0.2)
                leftFlickedDown = true;
            else
                leftFlickedDown = false;

            // A full press needs the trigger to move from below 0.5 to above 0.5 within one
            // update.
            if (oldPadState.Triggers.Left < 0.5 && curPadState.Triggers.Left > 0.5)
                leftTriggerPressed = true;
            else
                leftTriggerPressed = false;

            if (oldPadState.Triggers.Right < 0.5 && curPadState.Triggers.Right > 0.5)
                rightTriggerPressed = true;
            else
                rightTriggerPressed = false;

            // A half press needs the trigger to go from below 0.1 to between 0.1 and 0.5 within
            // one update. Going from 0 to 0.7 sets only the full flag, while 0 → 0.3 and then 0.3
            // → 0.7 sets half and then full on successive updates.
            if (oldPadState.Triggers.Left < 0.1 && curPadState.Triggers.Left > 0.1 && curPadState.Triggers.Left < 0.5)
                leftTriggerPressedHalf = true;
            else
                leftTriggerPressedHalf = false;

            if (oldPadState.Triggers.Right < 0.1 && curPadState.Triggers.Right > 0.1 && curPadState.Triggers.Right < 0.5)
                rightTriggerPressedHalf = true;
            else
                rightTriggerPressedHalf = false;

            // Storing the current state makes the next update report only new transitions.
            oldPadState = curPadState;
        }
    }
}
