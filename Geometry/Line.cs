/*
 * Models a segment between two public, mutable endpoints and gets most of its values from one
 * slope angle, the arctangent of yOffset over xOffset. From that angle it builds a signed length,
 * the intercept form y = tan(angle)·x + b, the point at a given distance and a velocity vector.
 * Intersects(Rectangle) first rejects with a bounding box, then handles axis-aligned segments
 * directly, and otherwise samples integer points along the overlap through yAt or xAt.
 * Intersects(Line) solves the parametric two-segment equations on truncated endpoints. Each
 * Intersects(Rectangle) call overwrites directionality, verticality and the public outerRect.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry
{
    public class Line
    {

        public Line(Vector2 start, Vector2 end)
        {
            this.startPt = start;
            this.endPt = end;
        }

        /// <summary>
        /// Both endpoints sit at the origin, so every draw overload returns at once for this line.
        /// </summary>
        public static Line Empty()
        {
            Line result = new Line(Vector2.Zero, Vector2.Zero);
            return result;
        }
        public Vector2 startPt = new Vector2(0, 0);
        public Vector2 endPt = new Vector2(0, 0);
        /// <summary>
        /// The result is signed. A horizontal line returns xOffset as it is, so it is negative when
        /// the line runs left. A vertical line returns the absolute rise. In every other case the
        /// result is yOffset / sin(angle): (0,0)-(3,4) gives 4 / 0.8 = 5, and (0,0)-(-3,-4) gives
        /// -5.
        /// </summary>
        public float length()
        {
            float length = 0;
            if (this.yOffset() == 0)
                return this.xOffset();
            if (this.xOffset() == 0)
            {
                if (this.endPt.Y < this.startPt.Y)
                    return -this.yOffset();
                if (this.endPt.Y >= this.startPt.Y)
                    return this.yOffset();
            }
            length = (float)(this.yOffset() / Math.Sin(this.angle()));
            return length;
        }

        /// <summary>
        /// Atan returns values only in -π/2..π/2, so opposite directions share an angle: (3,4) and
        /// (-3,-4) both give about 0.927. When xOffset is zero, the float division yields infinity
        /// or NaN, and the branch below replaces it with ±90° in radians; a zero-length line gets
        /// -90°.
        /// </summary>
        public float angle()
        {
            float angle = (float)Math.Atan(this.yOffset() / this.xOffset());
            if (this.xOffset() == 0)
            {
                if (this.yOffset() > 0)
                    angle = MathHelper.ToRadians(90);
                if (this.yOffset() <= 0)
                    angle = MathHelper.ToRadians(-90);
            }

            return angle;
        }

        public float xOffset()
        {
            return endPt.X - startPt.X;
        }
        public float yOffset()
        {
            return endPt.Y - startPt.Y;
        }
        /// <summary>
        /// sin(θ) / sin(90° − θ) equals tan θ, so this is b = startY − startX·tan θ. For start
        /// (2,5) at 45° this gives 5 − 2 = 3.
        /// </summary>
        public float yAtZero()
        {
            float result = (float)(this.startPt.Y - this.startPt.X * Math.Sin(this.angle()) / Math.Sin(MathHelper.ToRadians(90) - this.angle()));
            return result;
        }

        /// <summary>
        /// Continuing the yAtZero example (intercept 3, 45°), x = 4 gives 4 + 3 = 7.
        /// </summary>
        public float yAt(float x)
        {
            // y = Tan(theta) * x + b
            float intercept = this.yAtZero();
            float result = (float)(Math.Tan(this.angle()) * x + intercept);
            return result;
        }

        /// <summary>
        /// For a horizontal line, tan(0) is zero and the division gives an infinite or NaN x.
        /// </summary>
        public float xAt(float y)
        {
            // y = Tan(theta) * x + b
            // x = (y - b) / Tan(theta)
            float intercept = this.yAtZero();
            float result = (float)((y - intercept) / Math.Tan(this.angle()));
            return result;
        }

        /// <summary>
        /// Steps speed units along the angle from a copy of the line and subtracts the start,
        /// giving a displacement of that length. Because angle() folds leftward directions into the
        /// right half-plane, a negative xOffset steps -speed instead. For (0,0)-(-3,-4) at speed 5,
        /// the angle is about 0.927 and PtAtLength(-5) is (-3,-4), so the vector points toward the
        /// end.
        /// </summary>
        public Vector2 getVelocityVectorFromSpeed(float speed)
        {
            Vector2 result = Vector2.Zero;
            Line virtualLine = new Line(this.startPt, this.endPt);
            result = virtualLine.PtAtLength(speed) - this.startPt;
            if (virtualLine.xOffset() < 0)
            {
                result = virtualLine.PtAtLength(-speed) - this.startPt;
            }
            return result;
        }

        /// <summary>
        /// Moves dist units from startPt along cos and sin of angle(); a negative dist moves the
        /// opposite way.
        /// </summary>
        public Vector2 PtAtLength(float dist)
        {
            Vector2 result = new Vector2(0f,0f);
            if (Math.Abs(this.angle()) > 90f)
            {
                result.X = this.startPt.X - (dist * (float)Math.Cos(this.angle()));
                result.Y = this.startPt.Y - (dist * (float)Math.Sin(this.angle()));
                return result;
            }
            else
            {
                result.X = this.startPt.X + (dist * (float)Math.Cos(this.angle()));
                result.Y = this.startPt.Y + (dist * (float)Math.Sin(this.angle()));
                return result;
            }
            
        }
        public bool Intersects(Rectangle rect)
        {
            // The box starts from startPt with signed size, and the swaps below make width and
            // height non-negative. directionality records whether the line runs leftward.
            Rectangle outerRect = new Rectangle((int)this.startPt.X, (int)this.startPt.Y, (int)(this.endPt.X - this.startPt.X), (int)(this.endPt.Y - this.startPt.Y));
            directionality = '+';
            verticality = 'H';
            if (this.startPt.X > this.endPt.X)
            {
                outerRect.X = (int)this.endPt.X;
                outerRect.Width = (int)(this.startPt.X - this.endPt.X);
                directionality = '-';
            }
            if (this.startPt.Y > this.endPt.Y)
            {
                outerRect.Y = (int)this.endPt.Y;
                outerRect.Height = (int)(this.startPt.Y - this.endPt.Y);
            }

            this.outerRect = outerRect;
            // Culls rectangles far from the segment before any per-pixel sampling.
            if (outerRect.Intersects(rect) == false && outerRect.Contains(rect) == false)
                return false;

            // vertical line
            if (this.startPt.X == this.endPt.X)
            {
                // line going down
                if (this.startPt.Y <= this.endPt.Y)
                {
                    if (rect.Top <= this.endPt.Y && rect.Bottom >= this.startPt.Y)
                        return true;
                }
                // line going up
                if (this.startPt.Y > this.endPt.Y)
                {
                    if (rect.Bottom >= this.endPt.Y && rect.Top <= this.startPt.Y)
                        return true;
                }
            }

            // horizontal line intersection
            if (this.startPt.Y == this.endPt.Y)
            {
                // line going right
                if (this.startPt.X <= this.endPt.X)
                {
                    if (rect.Left <= this.endPt.X && rect.Right >= this.startPt.X)
                        return true;
                }
                // line going left
                if (this.startPt.X > this.endPt.X)
                {
                    if (rect.Right >= this.endPt.X && rect.Left <= this.startPt.X)
                        return true;
                }
            }

            // The search area is the overlap of the box and the rectangle, or the whole rectangle
            // when the box contains it.
            Rectangle intersection = rect;

            if (outerRect.Contains(rect))
            {
                intersection = rect;
            }
            if (outerRect.Intersects(rect))
            {
                intersection = Rectangle.Intersect(outerRect, rect);
            }

            // Sampling steps one integer along the longer side of the overlap and derives the
            // other coordinate from the line equation, truncated to int. An overlap 10 wide and 3
            // tall tests the 11 x values from Left to Right.
            if (intersection.Height > intersection.Width)
            {
                verticality = 'V';
            }

            // The scan direction changes only which hit is found first; each direction tests the
            // same points, so the result is the same.
            if (directionality == '+')
            {
                if (verticality == 'H')
                {
                    // horizontal according to direction we search from the left (x axis) to right)
                    for (int xTestPoint = intersection.Left; xTestPoint <= intersection.Right; xTestPoint++)
                    {
                        int yTestPoint = (int)this.yAt(xTestPoint);
                        if (rect.Contains(new Point(xTestPoint, yTestPoint)))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // vertical  - we search from the top (y axis) to bottom
                    for (int yTestPoint = intersection.Top; yTestPoint <= intersection.Bottom; yTestPoint++)
                    {
                        int xTestPoint = (int)this.xAt(yTestPoint);
                        if (rect.Contains(new Point(xTestPoint, yTestPoint)))
                        {
                            return true;
                        }
                    }
                }
            }

            if (directionality == '-')
            {
                if (verticality == 'H')
                {
                    // horizontal according to direction we search from the right (x axis) to left
                    for (int xTestPoint = intersection.Right; xTestPoint >= intersection.Left; xTestPoint--)
                    {
                        int yTestPoint = (int)this.yAt(xTestPoint);
                        if (rect.Contains(new Point(xTestPoint, yTestPoint)))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // vertical  - we search from the top (y axis) to bottom
                    for (int yTestPoint = intersection.Top; yTestPoint <= intersection.Bottom; yTestPoint++)
                    {
                        int xTestPoint = (int)this.xAt(yTestPoint);
                        if (rect.Contains(new Point(xTestPoint, yTestPoint)))
                        {
                            return true;
                        }
                    }
                
                }
            }

            // No sampled integer point along the overlap fell inside the rectangle.
            return false;
        }

        /// <summary>
        /// Draws a one-pixel-high strip length() long, rotated by angle() around startPt, plus 3×3
        /// markers centred on both endpoints, all at layer depth 0.05. Zero-length lines are
        /// skipped.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Texture2D img)
        {
            if (this.startPt == this.endPt)
                return;
            spriteBatch.Draw(img,new Rectangle((int)this.startPt.X, (int)this.startPt.Y, (int)this.length(),1), null, Color.White, this.angle(), Vector2.Zero, SpriteEffects.None, 0.05f);
            spriteBatch.Draw(img, new Rectangle((int)this.startPt.X - 1, (int)this.startPt.Y - 1, 3, 3), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);
            spriteBatch.Draw(img, new Rectangle((int)this.endPt.X - 1, (int)this.endPt.Y - 1, 3, 3), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);
            
        }

        /// <summary>
        /// Endpoints are truncated to ints first. Ua and Ub are the fractions along this segment
        /// and along line2 at the crossing. For (0,0)-(10,0) against (5,-5)-(5,5), the numerators
        /// are 50, the denominator is 100, and Ua = Ub = 0.5.
        /// </summary>
        public bool Intersects(Line line2, ref Point intersection)
        {
            // http://stackoverflow.com/questions/563198/how-do-you-detect-where-two-line-segments-intersect

            Point p1 = new Point((int)this.startPt.X, (int)this.startPt.Y);
            Point p2 = new Point((int)this.endPt.X, (int)this.endPt.Y);
            Point p3 = new Point((int)line2.startPt.X, (int)line2.startPt.Y);
            Point p4 = new Point((int)line2.endPt.X, (int)line2.endPt.Y);

            float Ua, Ub, numer, denom;

            numer = (p1.Y - p3.Y) * (p4.X - p3.X) - (p1.X - p3.X) * (p4.Y - p3.Y);
            denom = (p2.X - p1.X) * (p4.Y - p3.Y) - (p2.Y - p1.Y) * (p4.X - p3.X);
            // A zero denominator means the segments are parallel or collinear, and both cases
            // report no intersection.
            if (denom == 0)
                return false;
            Ua = numer / denom;

            numer = (p1.Y - p3.Y) * (p2.X - p1.X) - (p1.X - p3.X) * (p2.Y - p1.Y);
            Ub = numer / denom;

            // Fractions outside 0..1 lie beyond a segment's ends; shared endpoints count as hits.
            // On rejection, intersection keeps its previous value.
            if (Ua < 0.0f || Ua > 1.0f || Ub < 0.0f || Ub > 1.0f)
                return false;


            // 0.5 is added before rounding down, so an offset of 2.6 becomes 3 and -2.6 becomes -3.
            intersection.X = p1.X + (int)Math.Floor(0.5f + (Ua * (p2.X - p1.X)));
            intersection.Y = p1.Y + (int)Math.Floor(0.5f + (Ua * (p2.Y - p1.Y)));

            return true;
        }

        /// <summary>
        /// Same strip as the first overload, tinted, with no endpoint markers.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Texture2D img, Color color)
        {
            if (this.startPt == this.endPt)
                return;
            spriteBatch.Draw(img, new Rectangle((int)this.startPt.X, (int)this.startPt.Y, (int)this.length(), 1), null, color, this.angle(), Vector2.Zero, SpriteEffects.None, 0.05f);

        }
        /// <summary>
        /// The strip is width pixels high, and its X is shifted by width/2 (integer division, so
        /// width 3 shifts by 1) before rotation, whatever the angle.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Texture2D img, int width)
        {
            if (this.startPt == this.endPt)
                return;
            spriteBatch.Draw(img, new Rectangle((int)this.startPt.X - width/2, (int)this.startPt.Y, (int)this.length(), width),null, Color.White, this.angle(), Vector2.Zero, SpriteEffects.None, 0.05f);
            spriteBatch.Draw(img, new Rectangle((int)this.startPt.X - 1, (int)this.startPt.Y - 1, 3, 3),null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);
            spriteBatch.Draw(img, new Rectangle((int)this.endPt.X - 1, (int)this.endPt.Y - 1, 3, 3), null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);

        }
        /// <summary>
        /// Combines the width and colour variants without endpoint markers.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Texture2D img, int width, Color color)
        {
            if (this.startPt == this.endPt)
                return;
            spriteBatch.Draw(img, new Rectangle((int)this.startPt.X - width / 2, (int)this.startPt.Y, (int)this.length(), width), null, color, this.angle(), Vector2.Zero, SpriteEffects.None, 0.05f);
        }

        /// <summary>
        /// Scratch state written at the start of each Intersects(Rectangle) call and read only
        /// later in that same call.
        /// </summary>
        private char directionality = '+';
        private char verticality = 'H';
        public int data1 = 0;
        /// <summary>
        /// Holds the normalised bounding box from the most recent Intersects(Rectangle) call.
        /// </summary>
        public Rectangle outerRect = Rectangle.Empty;
    }

    
}
