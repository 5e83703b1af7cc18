using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNABlocker
{
    /// <summary>
    /// A single particle that moves, spins and shrinks each frame until its TTL runs out.
    /// </summary>
    public class Particle
    {
        Boolean isSuper; 
        public Texture2D Texture { get; set; }  // the Texture2D that represents the Particle
        public Vector2 Position { get; set; }   // the current Position
        public Vector2 Velocity { get; set; }   // the Velocity (both speed and direction)
        public float Angle { get; set; }        // the angle that the Particle will be rotated by
        public float AngularVelocity { get; set; }  // the speed that the Particle is rotating
        public Color Color { get; set; }            // the color of the Particle
        public float Size { get; set; }             // the size of the particle
        public int TTL { get; set; }                // the TTL (time to live) of the particle, AKA how long it is "alive" for

        public Particle(Texture2D texture, Vector2 position,                // the constructor for the Particle
                      Vector2 velocity, float angle, float angularVelocity,
                      Color color, float size, int ttl, bool super)
        {
            Texture = texture;
            Position = position;
            Velocity = velocity;
            Angle = angle;
            AngularVelocity = angularVelocity;
            Color = color;
            // Super particles start at half the size they are given, so a size of 0.8 becomes 0.4.
            if (super)
            {   //super bomb particles are half size
                Size = size/2; 
            }
            else
            {
                Size = size;
            }
            TTL = ttl;
            isSuper = super; 
        }

        public void Update()            // this updates the Particle
        {
            TTL--;
            // Size shrinks by 0.01 every update and stops at zero, so a particle that lives longer
            // than 100 times its size stays hidden instead of being drawn mirrored.
            Size = Math.Max(0f, Size - .01f); 
            Position += Velocity;       // adds the velocity to the current position
            Angle += AngularVelocity;   // ads the angular velocity to the current angle
        }

        public void Draw(SpriteBatch spriteBatch,SpriteFont font, Vector2 v)   // draws the Particle
        {
            // Each particle opens and closes its own batch, so any batch that is already open must
            // be ended before Draw is called.
            if (isSuper)
            {   //superbombs will have dark backing behind explosions.....
                // Super particles use alpha blending so their dark pixels stay dark, while others
                // use additive blending, which can only brighten the background.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
            }
            Rectangle sourceRectangle = new Rectangle(0, 0, Texture.Width, Texture.Height); // creates a rectangle the source texture
            Vector2 origin = new Vector2(Texture.Width / 2, Texture.Height / 2);            // creates a vector that represents the center of the texture
            spriteBatch.Draw(Texture, Position, sourceRectangle,    // draws the Particle; the last parameter, 0f, is the layer depth
                Color, Angle, origin, Size, SpriteEffects.None, 0f);
            spriteBatch.End();
            // The "+10" text goes in a separate default batch, so it is drawn once for every live
            // particle at the same point v.
            spriteBatch.Begin(); 
            spriteBatch.DrawString(font, "+10", v, Color);
            spriteBatch.End(); 
        }

    }

    /// <summary>
    /// Emits a short burst of particles from one point and counts down ttd, which starts at 60 and
    /// drops by one per update.
    /// </summary>
    public class ParticleEngine
    {
        private System.Random random;       // the random number generator used to give the particles some unpredictable movement, texture, rotation, and TTL
        public List<Particle> particles;   // a list of all the current particles
        private List<Texture2D> textures;   // a list of all the potential textures for our particles
        private Color colour; 
        public int ttd; 

        public Vector2 EmitterLocation { get; set; }  // the location the Particles will be generated at

        private int total = 1; 

        public ParticleEngine(List<Texture2D> texts, Vector2 location,
            Random r, Color c)
        {

            EmitterLocation = location; // sets the EmitterLocation
            textures = texts;           // loads the textures
            particles = new List<Particle>();   // creates a new list of particles
            random = r;         // stores the random number generator
            colour = c; 
            ttd = 60; 
        }

        private Particle GenerateNewParticle()
        {
            bool super;
            // A set of exactly four textures marks the burst as a super bomb; any other count
            // gives normal particles.
            if (textures.Count == 4) //super bombs have 4 textures
            {
                super = true; 
            }
            else
            {
                super = false; 
            }

            
            Texture2D texture = textures[random.Next(textures.Count)];  // it randomly picks one of the textures

            Vector2 position = EmitterLocation;             // we're setting it the same as our current emitter position

            Vector2 velocity = new Vector2(                 // here we are setting it's velocity to a value somewhere between -1 and 1 on each axis
                1 * (float)(random.NextDouble() * 2 - 1), 1 *
                 (float)(random.NextDouble() * 2 - 1));

            float angle = (float)random.NextDouble();      // the angle will be anywhere between 0 and 1

            // NextDouble()*2 - 0.1 lies in [-0.1, 1.9), so the spin lies in [-0.01, 0.19) and
            // mostly turns one way.
            float angularVelocity = 0.1f * (float)(random.NextDouble() * 2 - .1); // the angular velocity will be somewhere between -.01 and .19

            float size = (float)random.NextDouble(); // size will be somewhere between 0 to 1

            int ttl = 20 + random.Next(20);     // ttl will be somewhere between 20 and 39

            return new Particle(texture, position, velocity, angle,     // finally, we create a new particle using the generated values, and return it
                angularVelocity, colour, size, ttl, super);
        }

        public void Update()
        {
            ttd--;

            // add particles
            total++; 
            if (total < 20)
                particles.Add(GenerateNewParticle());   //added a new particle

            // When an item is removed, the index steps back one so the item that slid into its
            // place is not skipped.
            for (int particle = 0; particle < particles.Count; particle++)
            {
                particles[particle].Update();
                if (particles[particle].TTL <= 0)
                {
                    particles.RemoveAt(particle);
                    particle--;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont f)     // here's our Draw method
        {
            for (int index = 0; index < particles.Count; index++)   // it just draws all the particles in the list
            {
                particles[index].Draw(spriteBatch, f, EmitterLocation);
            }
        }

    }
}
