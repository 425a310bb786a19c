using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Geometry;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    //Ranged attacks that can be destroyed by other attacks
    //should inherit from this class.
    public class RAttack:Attack
    {
        /// <summary>
        /// The centre of the shot: collisionRect and Draw are centred on this point.
        /// </summary>
        public Vector2 position;
        public float speed;
        /// <summary>
        /// The speed at construction. speed can be changed afterwards while this value stays the
        /// same.
        /// </summary>
        public float baseSpeed; //for cloning
        public Texture2D image;
        char facing;

        public float rotation = 0;

        //the firer class is used to retrieve the X & Y coordinates
        //of the source in the case of homing shots that do not move
        //themselves
        Character firer;

        //by default slowed is set to zero; a slowed ranged attack
        //gets a non-zero value
        public byte slowed = 0;
        
        

        //This bullet takes its rotation to be a known
        //value. The movement vector is calculated using
        //cos and sin based on the rotation to determine
        //x and y velocity.

        //This class also inherits from attack, and allows the player to pass damage, knockback, stun,
        //and invulnerability values so that Ranged attacks that continue moving after hitting an enemy can retain properties
        //such as stun time, knockback, etc.
        public RAttack(float x, float y, float rot, float sp, Texture2D img, float damage, int stun, int invul, float kb, Character h):base(damage, stun, invul, kb)
        {
            image = img;
            position = new Vector2(x, y);
            firer = h;
            speed = sp;
            baseSpeed = sp;
            rotation = rot;
            
            // A one-step movement vector from the rotation in radians: rotation 0 moves along +x
            // at the given speed.
            CollisionVector = new Vector2((float)Math.Cos(rotation)*speed, (float)(Math.Sin(rotation)*speed));
        }

        Vector2 CollisionVector;

        //Creates a ranged attack that flies east, or west when
        //the facing is 'W'.
        public RAttack(float x, float y, char fac, float sp, Texture2D img, float damage, int stun, int invul, float kb, Character h):base(damage, stun, invul, kb)
        {
            image = img;
            position = new Vector2(x, y);
            facing = fac;
            speed = sp;
            baseSpeed = sp;
            firer = h;
            rotation = 0;
            // Only 'W' flips the shot. Any other character fires east.
            if (facing == 'W')
            {
                rotation = MathHelper.ToRadians(180);
            }
            CollisionVector = new Vector2((float)Math.Cos(rotation) * speed, (float)(Math.Sin(rotation) * speed));
        }

        public Character Firer()
        {
            return firer;
        }

        public void move ()
        {
            // Velocity comes from the current rotation and speed, so changing either takes effect
            // on the next move.
            position.X += velocity().X;
            position.Y += velocity().Y;
        }

        public Vector2 velocity()
        {
            Vector2 v = new Vector2();
            v.X = (float)(Math.Cos(rotation) * speed);
            v.Y = (float)(Math.Sin(rotation) * speed);
            return v;
        }

        public void debugDraw(SpriteBatch spriteBatch, Texture2D rect)
        {
            spriteBatch.Draw(rect, collisionRect(), null, new Color(1f, 0, 0.25f, 0.2f), 0.00f, Vector2.Zero, SpriteEffects.None, 0.00f);
            collisionLine().draw(spriteBatch, rect, Color.Red);
        }

        public Rectangle collisionRect()
        {
            // The image size sets the hit box, centred on position. Integer division rounds the
            // half sizes down.
            return new Rectangle((int)position.X - image.Width / 2, (int)position.Y - image.Height / 2, image.Width, image.Height);
        }

        public Line collisionLine()
        {
            // Rebuilt on every call so the line follows changes to speed and rotation. The line
            // covers the next frame's travel.
            CollisionVector = new Vector2((float)Math.Cos(rotation)*speed, (float)(Math.Sin(rotation)*speed));
            return new Line(position, position+CollisionVector);
        }


        public void Draw(SpriteBatch spriteBatch)
        {
             Vector2 rotationOrigin = Vector2.Zero;
             // An unrotated shot is drawn from its top-left corner. Other angles pivot on the
             // centre, and 180 degrees on the far corner.
             if (Math.Abs(rotation) != MathHelper.ToRadians(0))
             {
                 rotationOrigin.X = image.Width / 2f;
                 rotationOrigin.Y = image.Height / 2f;
             }
             if (Math.Abs(rotation) == MathHelper.ToRadians(180))
             {
                 rotationOrigin.X = image.Width;
                 rotationOrigin.Y = image.Height;
             }

             spriteBatch.Draw(image, collisionRect(), null, Color.White, rotation, rotationOrigin, SpriteEffects.None, 0.31f);
        }

        //defines a method to clone
        public RAttack clone(float x, float y, char fac, Character h)
        {
            // Copies the current speed, not baseSpeed, so a slowed shot makes slowed clones.
            RAttack r = new RAttack(x, y, fac, speed, image, damage, stunDur, invulDur, knockback, h);
            return r;
        }

        public RAttack clone(float x, float y, float rot, Character h)
        {
            RAttack r = new RAttack(x, y, rot, speed, image, damage, stunDur, invulDur, knockback, h);
            return r;
        }
    }
}
