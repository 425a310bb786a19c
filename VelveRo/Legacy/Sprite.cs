/*
 * Draws a sprite as either a still texture or a cycling animation, stretched into its rectangle or
 * tiled across it, and moves the sprite on each tick. Movement comes from a list of patterns added
 * by the set*Movement methods. Each pattern keeps its parameters at the same index in six parallel
 * lists. move adds up every pattern's contribution into velocity, advances rotation and the float
 * position, wraps the position around a background rectangle, and copies it into location. Draw
 * reads location and the current frame. Frames advance only after move has counted animDelay down,
 * so move must run between Draw calls for an animation to play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelveRo
{
    public class Sprite
    {

        public Texture2D image;
        public Texture2D[] anim;
        /// <summary>
        /// Destination rectangle used by Draw. move rewrites its X and Y from position, truncated
        /// to whole pixels, while Width and Height stay as constructed.
        /// </summary>
        public Rectangle location = Rectangle.Empty;
        public float drawDepth = 0.5f;
        public bool loops = false; //loop it and fill the rectangle
        public bool offCenter = false;
        public Color col = Color.White;
        public int age = 0;

        /// <summary>
        /// Set only by the array constructor; it switches Draw to anim[animFrame - 1] instead of
        /// image.
        /// </summary>
        bool animated = false;
        /// <summary>
        /// One-based frame counter, so the texture drawn is anim[animFrame - 1]. It runs from 1 to
        /// anim.Count() and then wraps back to 1.
        /// </summary>
        int animFrame = 1;
        /// <summary>
        /// Counted down once per move call and reset to frameRate by Draw when it reaches zero or
        /// below. Starting at 6, the first frame change happens after six move calls.
        /// </summary>
        int animDelay = 6;
        public int frameRate = 7;

        public float rotation = 0;
        public float rotationInc = 0;
        /// <summary>
        /// Origin passed to SpriteBatch.Draw, in source texture pixels. setRotationInc sets it to
        /// the texture centre, and move resets it to zero once rotation stops, unless offCenter is
        /// set.
        /// </summary>
        public Vector2 rotationCenter = Vector2.Zero;
        public Vector2 velocity = Vector2.Zero;
        /// <summary>
        /// Sub-pixel position that move integrates velocity into. Keeping it as floats lets small
        /// speeds such as 0.3 per tick build up instead of being lost to the integer rectangle.
        /// </summary>
        public Vector2 position = Vector2.Zero;

        /// <summary>
        /// These six lists stay index-aligned: each set*Movement call appends exactly one entry to
        /// every list, and stopAllMovement clears all of them together. move reads entry i of each
        /// list as one pattern.
        /// </summary>
        public List<float> speed = new List<float>();
        public List<float> angle = new List<float>();
        public List<float> sinAngle = new List<float>();
        public List<string> movementPattern = new List<string>();
        public List<float> xInput = new List<float>();
        public List<float> amplitude = new List<float>();

        /// <summary>
        /// Seeds position from the rectangle's corner so that the first move continues from where
        /// the sprite was placed.
        /// </summary>
        public Sprite(Texture2D img, Rectangle loc, bool loop)
        {
            image = img;
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            loops = loop;
        }

        public Sprite(Texture2D img, Rectangle loc, float dd, bool loop)
        {
            image = img;
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            loops = loop;
            drawDepth = dd;
        }

        /// <summary>
        /// Takes frame 0 as image, so the array must not be empty. That first frame's size then
        /// decides tile sizes in Draw and the pivot in setRotationInc for every frame.
        /// </summary>
        public Sprite(Texture2D[] an, Rectangle loc, float dd, bool loop)
        {
            anim = an;
            image = anim[0];
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            drawDepth = dd;
            loops = loop;
            animated = true;
        }

        /// <summary>
        /// Overlays a translucent yellow box on the sprite's rectangle at depth 0. When the sprite
        /// rotates, the box is shifted back by half the texture size to undo the offset that
        /// setRotationInc added to location.
        /// </summary>
        public void debugDraw(SpriteBatch spriteBatch, Microsoft.Xna.Framework.Content.ContentManager content)
        {
            Texture2D guiSQ = content.Load<Texture2D>("Art\\GUI\\Square");

            Rectangle myLoc = Rectangle.Empty;
            if (rotationInc != 0)
            {
                myLoc = new Rectangle(location.X - image.Width / 2, location.Y - image.Height / 2, location.Width, location.Height);
            }
            else
            {
                myLoc = new Rectangle(location.X, location.Y, location.Width, location.Height);
            }
            spriteBatch.Draw(guiSQ, myLoc, null, new Color(1f, 1f, 0, 0.3f), 0, Vector2.Zero, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Advances the animation frame first, then draws either one stretched copy into location
        /// or a grid of tiles when loops is set. All draws use the same tint, rotation, origin and
        /// depth.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (animated)
            {
                // Draw only consumes the countdown; move decrements it. With frameRate 7, each
                // frame stays for about seven move calls.
                if (animDelay <= 0)
                {
                    animFrame++;
                    if (animFrame > anim.Count())
                    {
                        animFrame = 1;
                    }
                    animDelay = frameRate;
                }
            }
            if (loops)
            {
                // Tiles are laid from the rectangle's top-left corner in steps of the texture
                // size. The bounds are inclusive, so when the rectangle is an exact multiple of
                // the texture, a final zero-width or zero-height edge tile is also issued.
                for (int x = 0; x <= location.Width; x = x + image.Width)
                {
                    for (int y = 0; y <= location.Height; y = y + image.Height)
                    {
                        // Edge tiles are cropped instead of scaled. If location is 100 wide and
                        // the texture is 64 wide, x=0 draws a full 64-pixel tile, and x=64 draws a
                        // 36-pixel strip using source rectangle 0 to 36 of the texture.
                        if (location.Width - x < image.Width)
                        {
                            if (location.Height - y < image.Height)
                            {
                                if (animated)
                                {
                                    spriteBatch.Draw(anim[animFrame - 1], new Rectangle(location.X + x, location.Y + y, location.Width - x, location.Height - y), new Rectangle(0, 0, location.Width - x, location.Height - y), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                                else
                                {
                                    spriteBatch.Draw(image, new Rectangle(location.X + x, location.Y + y, location.Width - x, location.Height - y), new Rectangle(0, 0, location.Width - x, location.Height - y), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                if (animated)
                                {
                                    spriteBatch.Draw(anim[animFrame - 1], new Rectangle(location.X + x, location.Y + y, location.Width - x, image.Height), new Rectangle(0, 0, location.Width - x, image.Height), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                                else
                                {
                                    spriteBatch.Draw(image, new Rectangle(location.X + x, location.Y + y, location.Width - x, image.Height), new Rectangle(0, 0, location.Width - x, image.Height), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                        else
                        {
                            if (location.Height - y < image.Height)
                            {
                                if (!animated)
                                {
                                    spriteBatch.Draw(image, new Rectangle(location.X + x, location.Y + y, image.Width, location.Height - y), new Rectangle(0, 0, image.Width, location.Height - y), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                                else
                                {
                                    spriteBatch.Draw(anim[animFrame - 1], new Rectangle(location.X + x, location.Y + y, image.Width, location.Height - y), new Rectangle(0, 0, image.Width, location.Height - y), col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                if (animated)
                                {
                                    // Interior tile: the texture fits completely, so a null source
                                    // rectangle draws all of it at natural size.
                                    spriteBatch.Draw(anim[animFrame - 1], new Rectangle(location.X + x, location.Y + y, image.Width, image.Height), null, col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                                else
                                {
                                    spriteBatch.Draw(image, new Rectangle(location.X + x, location.Y + y, image.Width, image.Height), null, col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (animated)
                {
                    // Without tiling, the whole texture is scaled to fit location.
                    spriteBatch.Draw(anim[animFrame - 1], location, null, col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                }
                else
                {
                    spriteBatch.Draw(image, location, null, col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                }
            }

        }


        /// <summary>
        /// Adds a pattern that move recognises by name, case-insensitively: left, right, up, down,
        /// circle, xsin, sin or angle. Any other string passes through move without effect. Unused
        /// parameters are stored as zero so the lists stay aligned.
        /// </summary>
        public void setMovement(float speed, string pattern)
        {
            movementPattern.Add(pattern);
            this.speed.Add(speed);
            angle.Add(0f);
            sinAngle.Add(0f);
            xInput.Add(0f);
            amplitude.Add(0f);
        }

        public void setMovement(float speed, float angle)
        {
            movementPattern.Add("angle");
            this.speed.Add(speed);
            this.angle.Add(angle);
            sinAngle.Add(0f);
            xInput.Add(0f);
            amplitude.Add(0f);
        }

        public void setSinMovement(float speed, float angle, float amplitude, float sinAngle, float startX)
        {
            movementPattern.Add("xsin");
            this.speed.Add(speed);
            this.angle.Add(angle);
            this.sinAngle.Add(sinAngle);
            this.xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }

        public void setSinMovement(float speed, float amplitude, float sinAngle, float startX)
        {
            movementPattern.Add("sin");
            this.speed.Add(speed);
            this.angle.Add(0f);
            this.sinAngle.Add(sinAngle);
            this.xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }

        public void setCircleMovement(float speed, float sinAngle, float amplitude, float startX)
        {
            movementPattern.Add("circle");
            this.speed.Add(speed);
            this.angle.Add(0f);
            this.sinAngle.Add(sinAngle);
            this.xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }

        public void stopAllMovement()
        {
            movementPattern.Clear();
            speed.Clear();
            angle.Clear();
            sinAngle.Clear();
            xInput.Clear();
            amplitude.Clear();
        }

        /// <summary>
        /// Rebuilds velocity from nothing on every call. Patterns therefore add together within a
        /// tick but do not carry over between ticks. Of bg, only Width and Height are read.
        /// </summary>
        public void move(Rectangle bg)
        {
            velocity.X = 0;
            velocity.Y = 0;
            for (int i = 0; i < movementPattern.Count; i++)
            {
                if (movementPattern[i].ToLower() == "circle")
                {
                    // The phase moves by pi times speed over 100 per call, so at speed 1 one full
                    // circle takes 200 calls. The velocity size is amplitude times speed times
                    // (cos sinAngle + sin sinAngle). With sinAngle 0, velocity is amplitude times
                    // speed times (cos phase, sin phase).
                    xInput[i] += MathHelper.Pi * speed[i] / 100;
                    // The phase is set back to 0 only after it passes this fixed bound, not at
                    // each full turn.
                    if (xInput[i] > 31415.928f)
                    {
                        xInput[i] = 0f;
                    }
                    velocity.Y += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i]))* amplitude[i] * speed[i];
                    velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[i])) * Math.Cos(xInput[i])) * amplitude[i] * speed[i];


                    velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i])) * amplitude[i] * speed[i];
                    velocity.X += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[i])) * Math.Cos(xInput[i])) * amplitude[i] * speed[i];

                }
                if (movementPattern[i].ToLower() == "xsin")
                {
                    // Unlike sin, the phase step here ignores speed, so one oscillation always
                    // takes 200 calls. speed only scales the straight drift along angle.
                    xInput[i] += MathHelper.Pi / 100;
                    if (xInput[i] > MathHelper.TwoPi)
                    {
                        xInput[i] = 0f;
                    }
                    // Oscillates along the sinAngle direction, in degrees, with a peak of
                    // amplitude. The next two lines add a constant drift of speed along angle.
                    velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i])) * amplitude[i];
                    velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i])) * amplitude[i];

                    velocity.X += (float)(Math.Cos(MathHelper.ToRadians(angle[i])) * speed[i]);
                    velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(angle[i])) * speed[i]);
                }
                if (movementPattern[i].ToLower() == "sin")
                {
                    // Subtracting 2 pi keeps the overshoot, so the wave stays smooth at any speed.
                    // At speed 2 the step is 2 pi over 100, giving a period of 100 calls. The peak
                    // velocity is amplitude times speed.
                    xInput[i] += MathHelper.Pi * speed[i] / 100;
                    if (xInput[i] > MathHelper.TwoPi)
                    {
                        xInput[i] -= MathHelper.TwoPi;
                    }
                    velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i])) * amplitude[i] * speed[i];
                    velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[i])) * Math.Sin(xInput[i])) * amplitude[i] * speed[i];

                }
                // Angle is in degrees with screen axes, so 0 moves right and 90 moves down because
                // Y increases downward.
                if (movementPattern[i].ToLower() == "angle")
                {
                    velocity.X += (float)Math.Cos(MathHelper.ToRadians(angle[i])) * speed[i];
                    velocity.Y += (float)Math.Sin(MathHelper.ToRadians(angle[i])) * speed[i];
                }
                // The four direction patterns move along one axis at speed pixels per call.
                if (movementPattern[i].ToLower() == "left")
                {
                    velocity.X += (-speed[i]);
                    velocity.Y += (0);
                }
                if (movementPattern[i].ToLower() == "right")
                {
                    velocity.X += (speed[i]);
                    velocity.Y += (0);
                }
                if (movementPattern[i].ToLower() == "up")
                {
                    velocity.X += 0;
                    velocity.Y += (-speed[i]);
                }
                if (movementPattern[i].ToLower() == "down")
                {
                    velocity.X += 0;
                    velocity.Y += (speed[i]);
                }
            }

            // Drops a pivot left over from setRotationInc once rotationInc is zero, unless
            // offCenter asks to keep it.
            if (rotationInc == 0 && rotationCenter != Vector2.Zero && offCenter==false)
            {
                rotationCenter = Vector2.Zero;
            }
            rotation += rotationInc;
            position.X += velocity.X;
            position.Y += velocity.Y;
            if (animated)
            {
                // Counts the animation delay down here, which is the only place it happens; Draw
                // waits for it to reach zero.
                animDelay--;
            }
            // Wraps the sprite once it is fully off an edge by its own size. With bg height 600
            // and sprite height 40, going past 640 moves it to -40, and going below -40 moves it
            // to 640. Both targets lie inside the limits, so the wrap does not trigger again
            // immediately.
            if (position.Y > (bg.Height + location.Height))
            {
                position.Y = -location.Height;
            }
            if (position.Y < (-location.Height))
            {
                position.Y = bg.Height + location.Height;
            }
            if (position.X > (bg.Width + location.Width))
            {
                position.X = -location.Width;
            }
            if ((position.X) < (-location.Width))
            {
                position.X = bg.Width + location.Width;
            }
            // Truncates toward zero into the integer rectangle, while position keeps the
            // fractional part.
            location.X = (int)position.X;
            location.Y = (int)position.Y;
        }
        /// <summary>
        /// Sets the spin added per move call and makes the texture centre the pivot. location is
        /// shifted by the same half-size, using integer division (a 33-pixel width gives 16), to
        /// offset the origin. debugDraw removes that shift again when rotationInc is non-zero.
        /// </summary>
        public void setRotationInc(float angle)
        {
            rotationInc = angle;
            location.X += image.Width / 2;
            location.Y += image.Height / 2;
            rotationCenter = new Vector2(image.Width / 2, image.Height / 2);
        }

        public void setColor(Color col)
        {
            this.col = col;
        }


    }
}
