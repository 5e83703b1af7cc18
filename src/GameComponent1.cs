/*
 * A game component that adds no behaviour of its own: Initialize and Update just run the base
 * GameComponent versions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNABlocker
{
    public class GameComponent1 : GameComponent
    {
        public GameComponent1(Game game)
            : base(game) { }


        public override void Initialize()
        {

            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
        }




    }
}
