/*
 * Models a loose map item, drawn as a rotating sprite, that falls under gravity, bounces off
 * blocks and off destructibles with health left, and is flagged for removal once it leaves the map
 * rectangle. position is the working coordinate: act adds velocity to it and rebuilds location
 * centred on it, while collisionRect places the image with position as its bottom-right corner.
 * Bounces give the sprite a small random spin through rotationInc, and land and the flat-ground
 * stop reset that spin to zero. generateDRMString and parseDRMString write and read an object as
 * one comma-separated record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace VelveRo
{
    public class PhysicsObject : Sprite
    {
        /// <summary>
        /// Source of the random spin, between -7.5 and 7.5 degrees, given on each block bounce.
        /// </summary>
        private Random random = new Random();
        /// <summary>
        /// Set by act when location is no longer wholly inside the map rectangle; nothing in this
        /// class clears it.
        /// </summary>
        public bool remove = false;

        /// <summary>
        /// The base gets empty values, and the image, position and location are set here with x and
        /// y as the centre: a 40x20 image at (100,50) gets location (80,40,40,20).
        /// </summary>
        public PhysicsObject(Texture2D image, ContentManager content, int x, int y)
            : base(null, "", Rectangle.Empty, false)
        {
            this.drawDepth = 0.35f;
            this.image = image;
            this.position = new Vector2(x, y);
            this.location = new Rectangle(x - image.Width / 2, y - image.Height / 2, image.Width, image.Height);
            this.offCenter = true;
            // Rotation pivots on the image centre.
            this.rotationCenter = new Vector2(image.Width / 2, image.Height / 2);
        }

        /// <summary>
        /// Land on the ground and adjust any values changed.
        /// </summary>
        public void land()
        {
            // Landing stops the spin; the current rotation angle is left as it is.
            this.setRotationInc(0);
        }

        //DRM encompasses all map objects that dont fall within a Sprite or a PhysicsObject
        public string generateDRMString()
        {
            string buffer = "";
            buffer += "Item,";
            buffer += position.X.ToString() + ",";
            buffer += position.Y.ToString() + ",";
            buffer += drawDepth.ToString() + ",";
            buffer += rotation.ToString() + ",";
            buffer += imageLocation;
            buffer += ",|";
            return buffer;
        }

        /// <summary>
        /// Reads the text written by generateDRMString: "Item,x,y,depth,rotation,image,|". Each
        /// field is read up to the next comma, so the trailing comma before "|" is required for the
        /// image field. A first field other than "Item" returns an object built with this one's image.
        /// A fractional x or y, as left by falling under gravity, is cut to a whole pixel.
        /// </summary>
        public virtual PhysicsObject parseDRMString(string InputString, ContentManager content)
        {
            // Fallback result, a new object using this object's image at (0,0), returned for any
            // record not tagged Item.
            PhysicsObject o = new PhysicsObject(this.image, content, 0, 0);
            int xPos, yPos;
            float depth, rot;

            string buffer = InputString, fragment = "";
            // Each field is read one character at a time up to the next comma; a record that runs
            // out before a comma empties the buffer, and ElementAt then throws.
            char delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }

            if (fragment != "Item")
            {
                return o;
            }

            // Drops the comma that ended the previous field before reading the next; each later
            // field repeats this pattern.
            fragment = ""; buffer = buffer.Substring(1); delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }
            // For example "12.7" becomes 12 and "-3.5" becomes -3, since the cast truncates toward
            // zero.
            xPos = (int)Convert.ToDouble(fragment);

            fragment = ""; buffer = buffer.Substring(1); delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }
            yPos = (int)Convert.ToDouble(fragment);

            fragment = ""; buffer = buffer.Substring(1); delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }
            depth = (float)Convert.ToDouble(fragment);

            fragment = ""; buffer = buffer.Substring(1); delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }
            rot = (float)Convert.ToDouble(fragment);

            fragment = ""; buffer = buffer.Substring(1); delim = buffer.ToCharArray().ElementAt(0);
            while (delim != ',')
            {
                fragment += delim;
                buffer = buffer.Substring(1);
                delim = buffer.ToCharArray().ElementAt(0);
            }

            // The last field is a content path, loaded through the content manager passed in.
            Texture2D temp = content.Load<Texture2D>(fragment);
            // xPos and yPos become the new object's centre, as in the constructor, and
            // imageLocation is kept so the object can be written out again.
            o = new PhysicsObject(temp, content, xPos, yPos);
            o.imageLocation = fragment;
            o.setRotation(rot);
            o.drawDepth = depth;
            return o;
        }

        /// <summary>
        /// Performs one physics step per call: gravity, a map bounds check, collision with every
        /// block and every destructible that has health left, then movement and ground friction.
        /// </summary>
        public virtual void act(System.Collections.ArrayList item, Character[] player, Rectangle map, List<Block> block,
            System.Collections.ArrayList destructible)
        {
            //Apply gravity and terminal velocity
            velocity.Y += 0.2f;
            // Gravity adds 0.2 per call, capped at 15; starting from rest the cap is reached after
            // 75 calls.
            if (velocity.Y > 15)
                velocity.Y = 15;

            //Deal with horizontal air resistance
            if (velocity.X != 0)
                velocity.X *= 1.0f;

            //Check if off the map
            if (!map.Contains(this.location))
                remove = true;
            else
            {
                //Check for collision.
                if (block.Count > 0)
                {
                    // Reached only while location lies wholly inside the map; an object even
                    // partly outside is flagged and skips collision and movement for this call.
                    foreach (Block b in block)
                    {
                        //Bottom check
                        if (this.collisionRect().Bottom >= b.location().Top && this.collisionRect().Y <= b.location().Top + 15 &&
                            this.collisionRect().Left < b.location().Right && this.collisionRect().Right > b.location().Left)
                        {
                            // Nudges an object that hangs past a block edge back over it. Both
                            // sides are ints, so the division truncates: a 25 px overhang gives 2,
                            // and anything under 10 px gives 0.
                            if (this.collisionRect().Left < b.location().Left) { this.velocity.X = (b.location().Left - collisionRect().Left) / 10; }
                            if (this.collisionRect().Right > b.location().Right) { this.velocity.X = -(this.collisionRect().Right - b.location().Right) / 10; }
                            if (this.collisionRect().Y + image.Height > b.location().Top && this.collisionRect().Y < b.location().Top + 11)
                            {
                                this.land();
                                this.location.Y = b.location().Top - this.image.Height;
                                if (velocity.Y > 0)
                                {
                                    // The bounce keeps half the fall speed, cut to a whole number:
                                    // 7.6 becomes -3 and 1.8 becomes 0, so small falls stop
                                    // bouncing. A resting object gains 0.2 from gravity each call
                                    // and this turns it back to 0, which lets the flat-ground
                                    // branch below run.
                                    velocity.Y = -(int)(velocity.Y / 2);
                                    setRotationInc((float)MathHelper.ToRadians((float)(random.NextDouble() * 15.0 - 7.5)));
                                    // After a bounce, continue skips the ceiling and side checks
                                    // for this block.
                                    continue;
                                }
                            }
                        }

                        // Ceiling hit: only while moving up, with the object's top within 10 px of
                        // the block's bottom, the upward speed drops to 0.
                        if (collisionRect().Top <= b.location().Bottom && collisionRect().Top > b.location().Bottom - 10 &&
                            collisionRect().Left < b.location().Right &&
                            collisionRect().Right > b.location().Left && velocity.Y < 0)
                        {
                            velocity.Y = 0;
                            this.location.Y = b.location().Bottom + this.image.Height;
                        }
                        else
                        {
                            // Side checks run only when there was no ceiling hit. Hitting a
                            // block's right side while moving left reverses X at half speed and
                            // flips the spin, so -6 becomes 3.
                            if (collisionRect().Left <= b.location().Right && collisionRect().Left >= b.location().Right - 10 &&
                                collisionRect().Top <= b.location().Bottom && this.location.Bottom >= b.location().Top)
                            {
                                if (velocity.X < 0)
                                {
                                    this.location.X = b.location().Right + this.image.Width / 2;
                                    velocity.X = -(this.velocity.X * 0.5f);
                                    this.setRotationInc(-rotationInc);
                                    continue;
                                }
                            }

                            // The same applies to a block's left side while moving right, where 6
                            // becomes -3; this is the last check for the block, so no continue
                            // follows.
                            if (collisionRect().Right >= b.location().Left && collisionRect().Right <= b.location().Left + 10 &&
                                collisionRect().Top <= b.location().Bottom && this.collisionRect().Bottom >= b.location().Top)
                            {
                                if (velocity.X > 0)
                                {
                                    this.location.X = b.location().Left - this.image.Width / 2;
                                    velocity.X = -(this.velocity.X * 0.5f);
                                    this.setRotationInc(-rotationInc);
                                }
                            }
                        }
                    }
                }

                if (destructible.Count > 0)
                {
                    // Destructibles with health 0 or less are passed through. Unlike a block, the
                    // floor check here does not require falling, adds no spin and skips none of
                    // the later checks, so an object moving up at -5 turns to 2.
                    foreach (Destructible d in destructible)
                    {
                        if (d.health > 0)
                        {
                            //Bottom check
                            if (this.collisionRect().Y + this.image.Height >= d.location.Top && this.collisionRect().Y < d.location.Top + 10 &&
                                this.collisionRect().Left < d.location.Right &&
                                this.collisionRect().Right > d.location.Left)
                            {
                                velocity.Y = -(int)(velocity.Y / 2);
                                this.location.Y = d.location.Top - this.image.Height;
                                this.land();
                            }
                            if (collisionRect().Top <= d.location.Bottom && collisionRect().Top > d.location.Bottom - 10 &&
                                collisionRect().Left < d.location.Right &&
                                collisionRect().Right > d.location.Left && velocity.Y < 0)
                            {
                                velocity.Y = 0;
                                this.location.Y = d.location.Bottom + this.image.Height;
                            }
                            if (collisionRect().Left <= d.location.Right && collisionRect().Left > d.location.Right - 10 &&
                                collisionRect().Top < d.location.Bottom && collisionRect().Bottom > d.location.Top)
                            {
                                this.location.X = d.location.Right + this.image.Width / 2;
                            }
                            if (collisionRect().Right >= d.location.Left && collisionRect().Right < d.location.Left + 10 &&
                                collisionRect().Top < d.location.Bottom && this.collisionRect().Bottom > d.location.Top)
                            {
                                this.location.X = d.location.Left - this.image.Width / 2;
                            }
                        }
                    }
                }

                // Velocity is applied only after all collision checks, so any bounce set above
                // takes effect in this same call.
                this.position.X += this.velocity.X;
                this.position.Y += this.velocity.Y;

                //Reset the incline when the object is on the flat ground
                if (velocity.Y == 0)
                {
                    // This holds after a bounce or ceiling hit has set velocity.Y to 0; each such
                    // call halves X (8, 4, 2, ...) and clears the rotation and the spin.
                    velocity.X *= 0.5f;
                    rotation = 0.0f;
                    setRotationInc(0);
                }

                //Update the location
                this.location = new Rectangle((int)position.X - this.image.Width / 2, (int)position.Y - this.image.Height / 2,
                    this.image.Width, this.image.Height);
            }
        }

        /// <summary>
        /// Unlike location, which is centred on position, this box ends at position: position
        /// (100,200) with a 20x30 image gives (80,170,20,30); act's collision tests use it.
        /// </summary>
        public Rectangle collisionRect()
        {
            Rectangle temp = new Rectangle((int)this.position.X, (int)this.position.Y, image.Width, image.Height);
            temp.X -= this.image.Width;
            temp.Y -= this.image.Height;

            return temp;
        }

        /// <summary>
        /// This renders the sprite
        /// </summary>
        /// <param name="spriteBatch">Sprite Batch</param>
        public void Draw(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            // After drawing, location is rebuilt centred on position so it follows any move made
            // since act.
            base.Draw(spriteBatch, viewportRect);

            this.location = new Rectangle((int)position.X - image.Width / 2, (int)position.Y - image.Height / 2, image.Width, image.Height);
        }

        /// <summary>
        /// Also re-centres the pivot on the image, so a new image turns about its own middle.
        /// </summary>
        public void setRotationInc(float angle)
        {
            this.rotationInc = angle;
            this.rotationCenter = new Vector2(image.Width / 2, image.Height / 2);
        }

        public void debugDraw(SpriteBatch spriteBatch, Texture2D tex)
        {
            // Tints the collision box, not location, to show what act tests against.
            spriteBatch.Draw(tex, collisionRect(), null, new Color(0.0f, 0.5f, 0.9f, 0.3f), 0, Vector2.Zero,
            SpriteEffects.None, 0);
        }
    }
}
