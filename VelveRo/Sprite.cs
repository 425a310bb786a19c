/*
 * Holds one drawable sprite: its texture or animation frames, its target rectangle, tint, draw
 * depth, rotation and a set of movement entries. It also writes all of these to one
 * comma-separated record and reads them back. A caller updating the sprite calls move, which sums
 * a velocity from every movement entry, advances rotation, wraps position around the given bounds
 * and copies position into location. Draw then steps the animation frame once move has counted the
 * delay down, and draws the texture either stretched over location or tiled across it. The six
 * movement lists share one index per entry, and every method that adds or clears entries touches
 * all six together. generateDRMString and parseDRMString use the same field order, and parsing
 * loads textures through a ContentManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;
using Geometry;

namespace VelveRo
{
    /// <summary>
    /// A sprite is positioned twice over: position holds the exact float coordinates and location
    /// holds the integer rectangle that Draw uses, and move copies the first into the second.
    /// </summary>
    public class Sprite
    {        
        /// <summary>
        /// Target rectangle in pixels: X and Y are rewritten from position on every move call,
        /// while Width and Height set the drawn size and are what the scale methods change.
        /// </summary>
        public Rectangle location = Rectangle.Empty;
        /// <summary>
        /// Passed straight to SpriteBatch.Draw as the layer depth of every tile or image drawn.
        /// </summary>
        public float drawDepth = 0.5f;
        /// <summary>
        /// When true, Draw tiles the texture at its own size across location instead of stretching
        /// one copy over it.
        /// </summary>
        public bool loops = false;
        /// <summary>
        /// Set by setRotation for any nonzero angle and never cleared by shown code; while it is
        /// true, move leaves a centred rotationCenter in place even when rotationInc is zero.
        /// </summary>
        public bool offCenter = false;
        public bool scaleLinked = true;
        public Color col = Color.White;
        public int age = 0;

        public bool animated = false;
        /// <summary>
        /// One-based frame number: Draw reads anim[animFrame - 1] and wraps back to 1 after the
        /// last frame.
        /// </summary>
        private int animFrame = 1;
        /// <summary>
        /// Counted down by one in each move call while animated; Draw advances the frame once it is
        /// zero or below and reloads it from frameRate. With one move and one Draw per update, the
        /// first change comes after six updates and each later one after seven.
        /// </summary>
        private int animDelay = 6;
        public int frameRate = 7;

        /// <summary>
        /// Radians, passed to SpriteBatch.Draw; rotationInc is added to it on each move call, and
        /// rotationCenter is the draw origin in source-texture pixels.
        /// </summary>
        public float rotation = 0f;
        public float rotationInc = 0f;
        public Vector2 rotationCenter = Vector2.Zero;

        public Texture2D image;
        public string imageLocation;
        public Vector2 velocity = Vector2.Zero;
        public Vector2 position = Vector2.Zero;
        /// <summary>
        /// These six lists are parallel: index n in each describes the same movement entry, so they
        /// must always have equal lengths for move and generateDRMString to index them safely.
        /// </summary>
        public List<float> speed = new List<float>();
        public List<float> angle = new List<float>();
        public List<float> sinAngle = new List<float>();
        public List<string> movementPattern = new List<string>();
        public List<float> xInput = new List<float>();
        public List<float> amplitude = new List<float>();

        /// <summary>
        /// Frames and their content paths in the same order; the animated constructor also makes
        /// the first frame the value of image.
        /// </summary>
        public Texture2D[] anim;
        public string[] animLocation;

        /// <summary>
        /// Every field is written followed by a comma, which is what lets parseDRMString read each
        /// one up to the next comma, so paths must not contain commas. For a still sprite at
        /// (10,20) sized 32x32, not looping, depth 0.5, white, image "img", no movement and no
        /// rotation, the result is "Sprite,10,20,32,32,False,0.5,255,255,255,255,img,0,0,0,|" when
        /// the current culture writes "." as the decimal mark.
        /// </summary>
        public string generateDRMString()
        {
            string outputString = "";

            outputString += "Sprite";
            // The "Anim" suffix is how the parser knows that a frame count and frame paths follow
            // the image path.
            if (animated) { outputString += "Anim"; }
            outputString += ",";
            outputString += location.X.ToString() + "," + location.Y.ToString() + "," + location.Width.ToString() + "," + location.Height.ToString() + ",";
            outputString += loops.ToString() + ",";
            outputString += drawDepth.ToString() + ",";
            outputString += col.R.ToString() + "," + col.G.ToString() + "," + col.B.ToString() + "," + col.A.ToString() + ",";

            outputString += imageLocation + ",";
            if (animated)
            {
                // The count comes from anim but the paths from animLocation, so both arrays need
                // the same length.
                outputString += anim.Count().ToString() + ",";
                for (int n=0; n<anim.Count(); n++)
                {
                    outputString += animLocation[n] + ",";
                }
            }

            // Movement count first, then six values per entry in the order speed, angle, sinAngle,
            // pattern, xInput, amplitude, which parseDRMString reads back in the same order.
            outputString += movementPattern.Count.ToString() + ",";
            if (movementPattern.Count >= 1)
            {
                for (int n = 0; n < movementPattern.Count; n++)
                {
                    outputString += speed.ElementAt(n) + ",";
                    outputString += angle.ElementAt(n) + ",";
                    outputString += sinAngle.ElementAt(n) + ",";
                    outputString += movementPattern.ElementAt(n) + ",";
                    outputString += xInput.ElementAt(n) + ",";
                    outputString += amplitude.ElementAt(n) + ",";
                }
            }

            outputString += rotation.ToString() + ",";
            outputString += rotationInc.ToString() + ",";
            outputString += "|";

            return outputString;
        }

        /// <summary>
        /// Returns this unchanged when the first field lacks "Sprite", and otherwise returns a
        /// newly built sprite. Each field is read character by character up to the next comma, then
        /// Substring(1) drops that comma before the next field is read. A record cut short before
        /// its last expected comma makes ElementAt(0) throw on an empty string, and the closing "|"
        /// is never read.
        /// </summary>
        public Sprite parseDRMString(string InputString, ContentManager content)
        {
            string Input = InputString;
            string output = "";
            // The first field is read without skipping a separator because it starts at index 0;
            // empty input throws here.
            char ch = Input.ToCharArray().ElementAt(0);

            bool animatedTrue = false;

            while (ch != ',')
            {
                output += ch;
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
            }
            // "SpriteAnim" also contains "Sprite", so both record kinds pass this check.
            if (!output.Contains("Sprite"))
            {
                return this;
            }
            else
            {
                if (output.Contains("Anim")) { animatedTrue = true; }

                output = "";
                // Drops the comma that ended the previous field; each of the repeated blocks below
                // starts this way.
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                int _location_X = Convert.ToInt32(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                int _location_Y = Convert.ToInt32(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                int _location_Width = Convert.ToInt32(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                int _location_Height = Convert.ToInt32(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                bool _loops = false;
                // Only the exact text "True", which is what bool.ToString writes, turns looping
                // on; anything else reads as false.
                if (output == "True") { _loops = true; }
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                float _drawDepth = (float)Convert.ToDouble(output);
                
                Color _color = Color.White;
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                // Convert.ToByte throws for a value outside 0 to 255 or one that is not a whole
                // number.
                _color.R = Convert.ToByte(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                _color.G = Convert.ToByte(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                _color.B = Convert.ToByte(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                _color.A = Convert.ToByte(output);
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                string _image = output;
                
                // One-element placeholder that is replaced by a correctly sized array only for
                // animated records.
                string[] _animation = new string[1];
                _animation[0] = "";
                int animationNumber = 0;
                if (animatedTrue)
                {
                    output = "";
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                    while (ch != ',')
                    {
                        output += ch;
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                    }
                    animationNumber = Convert.ToInt32(output);
                    // The count read just before sets how many path fields follow; a count of zero
                    // leaves an empty array, and the animated constructor then throws when it
                    // reads the first frame.
                    _animation = new string[animationNumber];
                    for (int n = 0; n < animationNumber; n++)
                    {
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        _animation[n] = output;
                    }

                }

                // The single image is loaded in every case; for an animated record this sprite is
                // replaced just below by one built from the frames.
                Sprite result = new Sprite(content.Load<Texture2D>(_image), _image, new Rectangle(_location_X, _location_Y, _location_Width, _location_Height), _loops);

                if (animatedTrue)
                {
                    Texture2D[] _textures = new Texture2D[_animation.Count()];
               
                    for (int n = 0; n < _animation.Count(); n++)
                    {
                        _textures[n] = content.Load<Texture2D>(_animation[n]);
                    }
                    result = new Sprite(_textures, _animation, new Rectangle(_location_X, _location_Y, _location_Width, _location_Height), _drawDepth, _loops);
                }
                // Set after construction because the four-argument constructor takes no draw
                // depth.
                result.drawDepth = _drawDepth;
                result.col = _color;
                result.position.X = result.location.X;
                result.position.Y = result.location.Y;
                if (result.rotation == 0)
                {
                    result.rotationCenter = Vector2.Zero;
                }

                // The movement count is read only after the sprite is built, because each entry is
                // appended directly to the result's lists.
                int movementNumber = 0;
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                movementNumber = Convert.ToInt32(output);
                if (movementNumber >= 1)
                {
                    for (int n = 0; n < movementNumber; n++)
                    {
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.speed.Add((float)Convert.ToDouble(output));
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.angle.Add((float)Convert.ToDouble(output));
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.sinAngle.Add((float)Convert.ToDouble(output));
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.movementPattern.Add(output);
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.xInput.Add((float)Convert.ToDouble(output));
                        output = "";
                        Input = Input.Substring(1);
                        ch = Input.ToCharArray().ElementAt(0);
                        while (ch != ',')
                        {
                            output += ch;
                            Input = Input.Substring(1);
                            ch = Input.ToCharArray().ElementAt(0);
                        }
                        result.amplitude.Add((float)Convert.ToDouble(output));
                    }
                }

                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                // setRotation also turns on offCenter and centres the pivot when the angle is
                // nonzero.
                result.setRotation((float)Convert.ToDouble(output));
                output = "";
                Input = Input.Substring(1);
                ch = Input.ToCharArray().ElementAt(0);
                while (ch != ',')
                {
                    output += ch;
                    Input = Input.Substring(1);
                    ch = Input.ToCharArray().ElementAt(0);
                }
                // setRotationInc is called even for zero; it centres the pivot and shifts location
                // by half the image size.
                result.setRotationInc((float)Convert.ToDouble(output));

                // Restores the parsed coordinates that setRotationInc just shifted, so the sprite
                // sits where the record says.
                result.location.X = _location_X;
                result.position.X = _location_X;
                result.location.Y = _location_Y;
                result.position.Y = _location_Y;

                return result;
            }
        }

        /// <summary>
        /// Draws a faint box over the area the sprite covers. Multiplying the colour by 0.05 scales
        /// all four channels, so the box is a very transparent yellow.
        /// </summary>
        public void debugDraw(SpriteBatch spriteBatch, ContentManager content)
        {
            Texture2D textbox = content.Load<Texture2D>("Art\\GUI\\Square");
            Rectangle rect = Rectangle.Empty;
            // With a rotating sprite the centred pivot draws the texture up and to the left of
            // location, so the box is moved by half the image size to match.
            if (rotationInc != 0)
            {
                rect = new Rectangle(location.X - image.Width/2, location.Y - image.Height/2, location.Width, location.Height);
            }
            else
            {
                rect = new Rectangle(location.X, location.Y, location.Width, location.Height);
            }
            spriteBatch.Draw(textbox, rect, null, new Color(1f, 1f, 0) * 0.05f, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Position is copied from the rectangle so that the first move call starts from the same
        /// place and does not snap the sprite to (0,0).
        /// </summary>
        public Sprite(Texture2D img, String imgLoc, Rectangle loc, Boolean loop)
        {
            image = img;
            imageLocation = imgLoc;
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            loops = loop;
        }

        public Sprite(Texture2D img, String imgLoc, Rectangle loc, float dd, Boolean loop)
        {
            image = img;
            imageLocation = imgLoc;
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            loops = loop;
            drawDepth = dd;
        }

        /// <summary>
        /// an must hold at least one texture, because its first element becomes image and animLoc's
        /// first element becomes imageLocation.
        /// </summary>
        public Sprite(Texture2D[] an, String[] animLoc, Rectangle loc, float dd, Boolean loop)
        {
            anim = an;
            image = anim[0];
            animLocation = animLoc;
            imageLocation = animLoc[0];
            location = loc;
            position.X = loc.X;
            position.Y = loc.Y;
            drawDepth = dd;
            loops = loop;
            animated = true;
        }

        //Draws a sprite based on a 1-Dimensional Line
        public static void linearDraw(SpriteBatch spriteBatch, Line line, Texture2D img, float addedRotation, Color col, float drawDepth, Boolean repeat)
        {
            // The origin sits at the left edge and vertical middle of the texture, so each tile is
            // centred across the line and rotated by line.angle() about its own start point.
            Vector2 rotCenter = new Vector2(0, img.Height / 2);
            if (repeat)
            {
                // Tiles are placed every img.Width along the line, starting at distance 0. With
                // length 100 and width 32, n runs 0, 32 and 64 for full tiles, then n = 96 leaves
                // 4 pixels, so the last tile is cropped to 4 pixels wide.
                if (line.length() >= 0) // On the line
                {
                    for (int n = 0; n <= line.length(); n += img.Width)
                    {
                        // The leftover stretch is shorter than a tile, so both the destination and
                        // a source rectangle from the texture's left edge are cut to the remaining
                        // length, keeping the image unscaled.
                        if (line.length() - n < img.Width)
                        {
                            Vector2 rectStart = line.PtAtLength(n);
                            Rectangle destRec = new Rectangle((int)rectStart.X, (int)rectStart.Y,
                                                            (int)line.length() - n, img.Height);
                            spriteBatch.Draw(img, destRec, new Rectangle(0,0, (int)line.length() - n, img.Height),
                                col, line.angle(), rotCenter, SpriteEffects.None, drawDepth);
                        }
                        else
                        {
                            Vector2 rectStart = line.PtAtLength(n);
                            Rectangle destRec = new Rectangle((int)rectStart.X, (int)rectStart.Y,
                                                            img.Width, img.Height);
                            spriteBatch.Draw(img, destRec, null,
                                col, line.angle(), rotCenter, SpriteEffects.None, drawDepth);
                        }
                    }
                }
                // Here the tiles are laid along a line built from the end point back to the start
                // point, stepping down from its far end, and each tile is rotated an extra 180
                // degrees relative to line.angle().
                if (line.length() < 0) // Off the line (Reversed)
                {
                    Line lineFlip = new Line(line.endPt, line.startPt);
                    float length = lineFlip.length();
                    for (int i = 0; i <= length; i += img.Width)
                    {
                        if (length - i >= img.Width)
                        {
                            Vector2 rectStart = lineFlip.PtAtLength(length-i);
                            Rectangle destRec = new Rectangle((int)rectStart.X, (int)rectStart.Y,
                                                            img.Width, img.Height);
                            spriteBatch.Draw(img, destRec, null,
                                col, line.angle() + MathHelper.ToRadians(180), rotCenter, SpriteEffects.None, drawDepth);
                        }
                        // The two conditions exclude each other, so each step draws either a full
                        // tile or a cropped one.
                        if (length - i < img.Width)
                        {
                            Vector2 rectStart = lineFlip.PtAtLength(length - i);
                            Rectangle destRec = new Rectangle((int)rectStart.X, (int)rectStart.Y,
                                                            (int)length - i, img.Height);
                            Rectangle sourceRec = new Rectangle(0, 0, (int)length - i, img.Height);
                            spriteBatch.Draw(img, destRec, sourceRec,
                                col, line.angle() + MathHelper.ToRadians(180), rotCenter, SpriteEffects.None, drawDepth);
                        }
                        
                    }
                }
            }
            else
            {
                // Without repeat, drawing is left entirely to the line's own draw method.
                line.draw(spriteBatch, img, col);
            }
        }

        //The primary draw code
        public void Draw(SpriteBatch spriteBatch, Rectangle visibleArea)
        {
            // Frames only advance after move has counted animDelay down, so a sprite that is drawn
            // but never moved keeps showing the same frame.
            if (animated)
            {
                if (animDelay <= 0)
                { 
                    animFrame++;
                    // With four frames the sequence is 1, 2, 3, 4, then back to 1.
                    if (animFrame > anim.Count()) { animFrame = 1; }
                    animDelay = frameRate;
                }
            }
            // Tiling steps by the size of image, which for an animated sprite is its first frame,
            // so all frames are expected to share that size. Each tile is either the bottom-right
            // corner, which is cropped both ways, a right-edge tile cropped in width, a
            // bottom-edge tile cropped in height, or a full tile. For a 100x50 location and a
            // 32x32 image, i runs 0, 32, 64, 96 and j runs 0, 32, so the corner tile at (96,32) is
            // 4x18.
            if (loops)
            {
                for (int i = 0; i <= location.Width; i += image.Width)
                {
                    for (int j = 0; j <= location.Height; j += image.Height)
                    {
                        if ((location.Width - i < image.Width) && (location.Height - j < image.Height))
                        {
                            if (animated)
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, location.Width - i, location.Height - j);
                                // Tiles that lie wholly outside visibleArea are skipped; each tile
                                // that is drawn rotates about its own origin, not about the centre
                                // of the whole sprite.
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(anim[animFrame - 1],
                                    rect,
                                    new Rectangle(0, 0, location.Width - i, location.Height - j),
                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, location.Width - i, location.Height - j);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(image,
                                    rect,
                                    new Rectangle(0, 0, location.Width - i, location.Height - j),
                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                        else if (location.Width - i < image.Width)
                        {
                            if (animated)
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, location.Width - i, image.Height);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(anim[animFrame - 1],
                                                    rect,
                                                    new Rectangle(0, 0, location.Width - i, image.Height),
                                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, location.Width - i, image.Height);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(image,
                                                    rect,
                                                    new Rectangle(0, 0, location.Width - i, image.Height),
                                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                        else if (location.Height - j < image.Height)
                        {
                            if (animated)
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, image.Width, location.Height - j);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(anim[animFrame - 1],
                                    rect,
                                    new Rectangle(0, 0, image.Width, location.Height - j),
                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, image.Width, location.Height - j);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(image,
                                                    rect,
                                                    new Rectangle(0, 0, image.Width, location.Height - j),
                                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                        else
                        {
                            if (animated)
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, image.Width, image.Height);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(anim[animFrame - 1],
                                                    rect,
                                                    null,
                                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                            else
                            {
                                Rectangle rect = new Rectangle(location.X + i, location.Y + j, image.Width, image.Height);
                                if (visibleArea.Contains(rect) || (visibleArea.Intersects(rect)))
                                {
                                    spriteBatch.Draw(image,
                                                    rect,
                                                    null,
                                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without looping, the whole texture is stretched into location and drawn only
                // when location overlaps visibleArea.
                if (animated)
                {
                    if (visibleArea.Contains(location) || visibleArea.Intersects(location))
                    {
                        spriteBatch.Draw(anim[animFrame - 1],
                                    location,
                                    null,
                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                    }
                }
                else
                {
                    if (visibleArea.Contains(location) || visibleArea.Intersects(location))
                    {
                        spriteBatch.Draw(image,
                                    location,
                                    null,
                                    col, rotation, rotationCenter, SpriteEffects.None, drawDepth);
                    }
                }
            }

        }

        //Sets the Sprite Movement Pattern
        public void setMovement(float speed, String pattern)
        {
            // move compares the pattern in lower case, so "Left" and "left" behave the same; for
            // "left", "right", "up" and "down" only speed is used, and the other fields are stored
            // as zero.
            movementPattern.Add (pattern);
            this.speed.Add (speed);
            angle.Add (0);
            sinAngle.Add (0);
            xInput.Add (0);
            amplitude.Add (0);
        }
        /// <summary>
        /// The angle is in degrees, converted by move; with screen Y pointing down, 0 moves right
        /// and 90 moves down.
        /// </summary>
        public void setMovement(float speed, float angle)
        {
            movementPattern.Add("angle");
            this.speed.Add (speed);
            this.angle.Add (angle);
            sinAngle.Add (0);
            xInput.Add (0);
            amplitude.Add (0);
        }
        /// <summary>
        /// Drifts along angle at speed while wobbling along the sinAngle direction with the given
        /// amplitude; startX is the starting phase in radians.
        /// </summary>
        public void setSinMovement(float speed, float angle, float amplitude, float sinAngle, float startX)
        {
            movementPattern.Add("xsin");
            this.speed.Add(speed);
            this.angle.Add(angle);
            this.sinAngle.Add(sinAngle);
            xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }
        /// <summary>
        /// Swings back and forth along the sinAngle direction, with a step of amplitude times speed
        /// times the sine of the phase; startX is the starting phase.
        /// </summary>
        public void setSinMovement(float speed, float amplitude, float sinAngle, float startX)
        {
            movementPattern.Add("sin");
            this.speed.Add(speed);
            this.angle.Add(0);
            this.sinAngle.Add(sinAngle);
            xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }
        /// <summary>
        /// Appends a "saw" entry with the same field layout as the sin overload above.
        /// </summary>
        public void setSawMovement(float speed, float amplitude, float sinAngle, float startX)
        {
            movementPattern.Add("saw");
            this.speed.Add(speed);
            this.angle.Add(0);
            this.sinAngle.Add(sinAngle);
            xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }
        /// <summary>
        /// The parameter order here is sinAngle then amplitude, the reverse of the setSinMovement
        /// overloads, so calls must not be copied between them unchanged.
        /// </summary>
        public void setCircleMovement(float speed, float sinAngle, float amplitude, float startX)
        {
            movementPattern.Add("circle");
            this.speed.Add(speed);
            this.angle.Add(0);
            this.sinAngle.Add(sinAngle);
            xInput.Add(startX);
            this.amplitude.Add(amplitude);
        }

        //Image Scaling Commands
        public void setScale(float scaleValue)
        {
            // Scales about the centre of the rectangle: a 40x40 at (100,100) scaled by 1.5 becomes
            // 60x60 at (90,90), and scaled by 0.5 it becomes 20x20 at (110,110). Both branches
            // apply the same shift, and the int casts truncate, so 0.5 times 33 gives 16.
            scaleLinked = true;
            int prevWidth = location.Width;
            int prevHeight = location.Height;
            location.Width = (int)(scaleValue * location.Width);
            location.Height = (int)(scaleValue * location.Height);
            if (scaleValue < 1)
            {
                location.X -= (location.Width-prevWidth)/2;
                location.Y -= (location.Height-prevHeight)/2;
            }
            else
            {
                location.X -= (location.Width - prevWidth) / 2;
                location.Y -= (location.Height - prevHeight) / 2;
            }
            // Reapplying rotationInc re-centres the pivot and shifts location as well, as
            // setRotationInc's summary describes.
            setRotationInc(rotationInc);
        }
        /// <summary>
        /// Scales while keeping the top-left corner fixed, and leaves the pivot alone.
        /// </summary>
        public void setScaleNoMove(float scaleValue)
        {
            scaleLinked = true;
            int prevWidth = location.Width;
            int prevHeight = location.Height;
            location.Width = (int)(scaleValue * location.Width);
            location.Height = (int)(scaleValue * location.Height);
            
        }
        public void setXScaleNoMove(float scaleValue)
        {
            int prevWidth = location.Width;
            location.Width = (int)(scaleValue * location.Width);
        }
        public void setYScaleNoMove(float scaleValue)
        {
            int prevHeight = location.Height;
            location.Height = (int)(scaleValue * location.Height);
        }
        /// <summary>
        /// Grows the rectangle by i pixels on every side, and a negative i shrinks it: with i = 5,
        /// a 40x40 at (100,100) becomes 50x50 at (95,95).
        /// </summary>
        public void inflate(int i)
        {
            location.X -= i;
            location.Y -= i;
            location.Width += 2 * i;
            location.Height += 2 * i;
            setRotationInc(rotationInc);
        }
        /// <summary>
        /// Only the width ratio is reported, so a sprite scaled differently on each axis shows only
        /// its horizontal scale; a 64-wide location over a 32-wide image gives 2.
        /// </summary>
        public float scale()
        {
            float amt = 1;
            amt = (float)location.Width / (float)image.Width;
            return amt;
        }           
        /// <summary>
        /// Returns to the texture's own size, but shifts X and Y by the whole change in size rather
        /// than by half as setScale does: going from 64 wide to 32 wide moves X by -32.
        /// </summary>
        public void resetScale()
        {
            int prevWidth = location.Width;
            int prevHeight = location.Height;
            location.Width = image.Width;
            location.Height = image.Height;
            location.X += (location.Width - prevWidth);
            location.Y += (location.Height - prevHeight);
            setRotationInc(rotationInc);
        }
        public void resetScaleNoMove()
        {
            scaleLinked = true;
            int prevWidth = location.Width;
            int prevHeight = location.Height;
            location.Width = image.Width;
            location.Height = image.Height;
        }
        public void resetXScaleNoMove()
        {
            location.Width = image.Width;
            
        }
        public void resetYScaleNoMove()
        {
            location.Height = image.Height;
        }

        //Movement Commands
        public void stopAllMovement()
        {
            // All six lists are cleared together so their indexes stay aligned.
            movementPattern.Clear();
            speed.Clear();
            angle.Clear();
            sinAngle.Clear();
            xInput.Clear();
            amplitude.Clear();
        }
        /// <summary>
        /// Velocity is rebuilt from zero on each call as the sum over every movement entry, so
        /// entries stack, and xInput holds each entry's running phase between calls. Only bg's
        /// Width and Height are used for wrapping, so the bounds always start at (0,0).
        /// </summary>
        public void move(Rectangle bg)
        {
            velocity.X = 0;
            velocity.Y = 0;

            for (int n = 0; n < movementPattern.Count; n++)
            {
                string pattern = movementPattern[n].ToLower();
                switch (pattern)
                {
                    case "circle":
                        // The phase advances by π times speed divided by 100 per call and restarts
                        // at 0 once it passes 31415.928.
                        xInput[n] = xInput[n] + MathHelper.Pi * speed[n] / 100;
                        if (xInput[n] > 31415.928f) { xInput[n] = 0; }
                        // Taken together, these four lines give velocity = (cos s + sin s) *
                        // amplitude * speed * (cos x, sin x), with s being sinAngle in radians.
                        // With sinAngle 0 that is a step of amplitude times speed in a direction
                        // that turns with the phase, so the sprite travels in a circle.
                        velocity.Y += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n] * speed[n];
                        velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[n])) * Math.Cos(xInput[n])) * amplitude[n] * speed[n];
                        velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n] * speed[n];
                        velocity.X += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[n])) * Math.Cos(xInput[n])) * amplitude[n] * speed[n];
                        break;
                    case "xsin":
                        // The phase advances by a fixed 2π/200 regardless of speed, so one wobble
                        // takes 200 calls.
                        xInput[n] = xInput[n] + MathHelper.TwoPi / 200;
                        if (xInput[n] > MathHelper.TwoPi) { xInput[n] = 0; }
                        // Velocity adds amplitude * sin(x) along the direction sinAngle plus a
                        // steady speed along the direction angle, both angles in degrees.
                        velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n];
                        velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n];
                        velocity.X += (float)(Math.Cos(MathHelper.ToRadians(angle[n])) * speed[n]);
                        velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(angle[n])) * speed[n]);
                        break;
                    case "sin":
                        // Wraps back by one full turn, so the phase stays within 0 to 2π.
                        xInput[n] = xInput[n] + MathHelper.Pi * speed[n] / 100;
                        if (xInput[n] > MathHelper.TwoPi) { xInput[n] -= MathHelper.TwoPi; }
                        // The step is amplitude * speed * sin(x) along the direction sinAngle, so
                        // over one full cycle the sprite ends where it began; with sinAngle 90 it
                        // moves only vertically.
                        velocity.Y += (float)(Math.Sin(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n] * speed[n];
                        velocity.X += (float)(Math.Cos(MathHelper.ToRadians(sinAngle[n])) * Math.Sin(xInput[n])) * amplitude[n] * speed[n];
                        break;
                    case "angle":
                        velocity.X += (float)Math.Cos(MathHelper.ToRadians(angle[n])) * speed[n];
                        velocity.Y += (float)Math.Sin(MathHelper.ToRadians(angle[n])) * speed[n];
                        break;
                    case "left":
                        velocity.X += -speed[n];
                        velocity.Y += 0;
                        break;
                    case "right":
                        velocity.X += speed[n];
                        velocity.Y += 0;
                        break;
                    case "up":
                        velocity.X += 0;
                        velocity.Y += -speed[n];
                        break;
                    case "down":
                        velocity.X += 0;
                        velocity.Y += speed[n];
                        break;
                    // Any pattern not listed here, including "saw", adds nothing to velocity.
                    default:
                        velocity.X += 0;
                        velocity.Y += 0;
                        break;
                }
            }

            // setScale, inflate, resetScale and parseDRMString centre the pivot through
            // setRotationInc even when nothing spins, so the pivot is put back at the top-left
            // here unless setRotation asked for it.
            if ((rotationInc == 0) && (rotationCenter != Vector2.Zero) && (!offCenter))
            {
                rotationCenter = Vector2.Zero;
            }
            
            rotation += rotationInc;
            position.X += velocity.X;
            position.Y += velocity.Y;

            // This countdown is what allows Draw to advance the animation.
            if (animated)
            {
                animDelay--;
            }

            // A sprite wraps vertically only once it is a full height past an edge: with a height
            // of 600 and a sprite 50 high, Y 651 becomes -50 and Y -51 becomes 650.
            if (position.Y > bg.Height + location.Height)
            {
                position.Y = -(location.Height);
            }
            if (position.Y < -(location.Height))
            {
                position.Y = (bg.Height + location.Height);
            }
            // The horizontal thresholds differ from the vertical ones: with a width of 800 and a
            // sprite 50 wide, X 801 becomes -50 and X -51 becomes 800.
            if (position.X > bg.Width)
            {
                position.X = -(location.Width);
            }
            if (position.X < -(location.Width))
            {
                position.X = bg.Width;
            }

            // The float-to-int casts truncate toward zero, so -0.5 becomes 0 while position keeps
            // the fraction for the next call.
            location.X = (int)position.X;
            location.Y = (int)position.Y;

        }
        /// <summary>
        /// Each call moves location down and right by half the image size to make up for the
        /// centred pivot, so repeated calls move the sprite further, and move() later overwrites
        /// location from position. The pivot uses the image size, not location, and is in
        /// source-texture pixels.
        /// </summary>
        public void setRotationInc(float angle)
        {
            rotationInc = angle;

            location.X += image.Width / 2;
            location.Y += image.Height / 2;
            
            // Integer division halves odd sizes downward, so a 33-pixel texture gets a pivot at
            // 16.
            rotationCenter = new Vector2(image.Width / 2, image.Height / 2);
        }
        /// <summary>
        /// The angle is in radians. A nonzero angle centres the pivot and sets offCenter, which
        /// keeps move from resetting the pivot; zero changes only rotation and leaves both as they
        /// were.
        /// </summary>
        public void setRotation(float angle)
        {
            rotation = angle;
            if (angle != 0)
            {
                offCenter = true;
                rotationCenter = new Vector2(image.Width / 2, image.Height / 2);
            }
        }

        //Image Color Modification
        public void setColor(Color col)
        {
            this.col = col;
        }

        //Collision Commands
        public Rectangle collisionRect()
        {
            // While the sprite spins continuously, the centred pivot draws the texture around
            // location's top-left point, so the rectangle is moved back by half its own size to
            // cover the drawn area; otherwise location is returned unchanged.
            if (rotationInc != 0)
            {
                Rectangle newRect = location;
                newRect.X -= location.Width / 2;
                newRect.Y -= location.Height / 2;
                return newRect;
            }

            return location;
        }
    }
}
