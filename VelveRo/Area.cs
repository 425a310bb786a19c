using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace VelveRo
{
    /// <summary>
    /// Rectangular zone whose effect is applied to every player inside it on each call to act.
    /// </summary>
    public class Area
    {
        String effect = "none";
        float value1 = 1.0f, value2 = 1.0f;
        public Rectangle location;

        /// <summary>
        /// An area for special effects- like bushes, deep water, or in avatar a sanctuary
        /// </summary>
        /// <param name="effect">Effect strings are as follows: move: adjust the physics of a character.
        /// For move the values are x velocity scaling and y velocity scaling.</param>
        /// <param name="rect"></param>
        /// <param name="value1">The first value used by effect</param>
        /// <param name="value2">The second value used by effect</param>
        public Area(string effect, Rectangle rect, float value1, float value2)
        {
            this.effect = effect;
            this.value1 = value1;
            this.value2 = value2;
            this.location = rect;
        }

        /// <summary>
        /// Only the "move" effect does anything; any other effect string leaves players unchanged.
        /// Only players whose collision box touches location are scaled. With value1 = 0.5, a
        /// velocity.X of 8 becomes 4, and it keeps shrinking on later calls while they stay inside.
        /// </summary>
        public void act(Character[] player)
        {
            if (effect == "move")
            {
                foreach (Character p in player)
                {
                    if (p != null && location.Intersects(p.collisionRect()))
                    {
                        p.velocity.X *= value1;
                        p.velocity.Y *= value2;
                    }
                }
            }
        }
    }
}
