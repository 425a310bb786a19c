/*
 * Makes an ability that pushes the hero. start runs the base start, copies the mirage colour and
 * duration onto the hero and sets velocity from the configured x and y, mirroring x when the hero
 * faces west. act applies the same settings again on each call. A positive x keeps pushing the
 * hero forward, while a negative x shifts the position backward and zeroes horizontal velocity.
 * end only runs the base cleanup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelveRo
{
    public class MoveAction:Ability
    {
        public int mirageDur;
        public Color mirageCol;
        /// <summary>
        /// When true, horizontal velocity is set even when x is 0, which holds the hero still
        /// horizontally. When false, an x of 0 leaves the hero's own horizontal velocity untouched.
        /// </summary>
        bool disableMovement;
        float velocityX, velocityY;
        /// <summary>
        /// Only matters when y is 0. With gravity off, act pins vertical velocity at 0; with
        /// gravity on, it leaves vertical velocity alone. Any non-zero y is applied either way.
        /// </summary>
        bool applyGravity=true;
        public MoveAction(int cost, bool isAnim,
                Texture2D[] animE, Texture2D[] animW, bool isOverlay,
                Texture2D[] overlayE, Texture2D[] overlayW, int duration, int cooldown,
                int mirageDur, Color mirageColor, bool disableMovement,
                bool applyGravity, float x, float y,
                Character ch, int comboNumber)
            : base(cost, duration, cooldown, isAnim, isOverlay, animE, animW, overlayE, overlayW, ch, comboNumber)
        {
            this.duration = duration;
            this.disableMovement = disableMovement;
            velocityX = x;
            velocityY = y;
            this.mirageDur = mirageDur;
            this.mirageCol = mirageColor;
            this.applyGravity = applyGravity;
        }
        public override void start()
        {
            base.start();
            hero.mirageCol = mirageCol;
            //velocity
            if (!disableMovement)
            {
                if (velocityX != 0)
                {
                    // For example, x = 5 gives velocity.X 5 facing east and -5 facing west.
                    if (hero.facing == 'E')
                        hero.velocity.X = velocityX;
                    else
                        hero.velocity.X = -velocityX;
                }
            }
            else
            {
                if (hero.facing == 'E')
                    hero.velocity.X = velocityX;
                else
                    hero.velocity.X = -velocityX;
            }
            // Set even when y is 0, so start always overrides the hero's vertical velocity.
            hero.velocity.Y = velocityY;
            // A negative y is treated as upward, so the hero is flagged as jumping.
            if (velocityY < 0)
                hero.isJump = true;
            hero.mirageDur = mirageDur;
        }
        public override void act()
        {
            base.act();
            if (velocityX == 0)
            {
                if (disableMovement)
                    hero.velocity.X = velocityX;
            }
            // The facing assignments keep the current facing. Because the east branch keeps 'E',
            // the west branch is never reached in the same call.
            if (velocityX > 0)
            {
                if (hero.facing == 'E')
                {
                    hero.velocity.X = velocityX;
                    hero.facing = 'E';
                }
                if (hero.facing == 'W')
                {
                    hero.velocity.X = -velocityX;
                    hero.facing = 'W';
                }
            }
            // With x = -3 facing east, position.X drops by 3 on each call while velocity.X is held
            // at 0, so the hero steps backward. Facing west, the step goes the other way.
            if (velocityX < 0)
            {
                if (hero.facing == 'E')
                {
                    hero.position.X += velocityX;
                    hero.velocity.X = 0;
                    hero.facing = 'E';
                }
                if (hero.facing == 'W')
                {
                    hero.position.X -= velocityX;
                    hero.velocity.X = 0;
                    hero.facing = 'W';
                }
            }
            if (velocityY < 0)
                hero.isJump = true;
            // With gravity off, the configured y overrides vertical velocity on every call,
            // including y = 0.
            if (!applyGravity)
                hero.velocity.Y = velocityY;
            if (applyGravity)
            {
                if (velocityY == 0)
                {
                }
                if (velocityY != 0)
                {
                    hero.velocity.Y = velocityY;
                }
            }
            //set attributes on player to act out this ability
        }
        public override void end()
        {
            base.end();
        }
    }
}
