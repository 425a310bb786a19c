/*
 * Stores a centre and radius, tests whether a point lies inside, and draws the circle by
 * stretching a texture over its bounding square. Both Contains overloads first make a cheap square
 * test and only then compute the Euclidean distance, accepting points on the edge. Nothing checks
 * the radius: a negative radius makes every point fail, because an absolute value is never below
 * zero. With radius zero only the exact centre passes. location() supplies the bounding square
 * that every Draw overload uses, so the round shape comes only from the texture.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry
{
    public class Circle
    {
        #region GettersAndSetters

        public Vector2 center()
        {
            return _center;
        }
        public void setCenter(Vector2 cen)
        {
            _center = cen;
        }
        public float radius()
        {
            return _radius;
        }
        public void setRadius(float r)
        {
            _radius = r;
        }
        #endregion


        #region Constructors
       
        public Circle(Vector2 cen, float r)
        {
            _center = cen;
            _radius = r;
        }

        #endregion

        #region Methods

        public bool Contains(Point p)
        {
            bool result = false;
            // The box includes its edges, so with centre (10,10) and radius 5 the point (15,10)
            // passes on to the distance test, which accepts it.
            if (Math.Abs(p.X - this.center().X) <= this.radius() && Math.Abs(p.Y - this.center().Y) <= this.radius())
            {
                float xDif = Math.Abs(p.X - this.center().X);
                float yDif = Math.Abs(p.Y - this.center().Y);
                // The offsets are squared, summed and square-rooted, so offsets 3 and 4 give a
                // distance of 5.
                float hyp = (float)(Math.Pow(xDif, 2) + Math.Pow(yDif, 2));
                hyp = (float)Math.Sqrt(hyp);
                if (hyp <= this.radius())
                {
                    result = true;
                }

            }
            return result;
        }

        /// <summary>
        /// Same test as the Point overload, but the coordinates are floats, so a point such as
        /// (14.9, 10.2) is measured as it stands.
        /// </summary>
        public bool Contains(Vector2 p)
        {
            bool result = false;
            // The box test and the distance both use the exact point.
            if (Math.Abs(p.X - this.center().X) <= this.radius() && Math.Abs(p.Y - this.center().Y) <= this.radius())
            {                
                float xDif = Math.Abs(p.X - this.center().X);
                float yDif = Math.Abs(p.Y - this.center().Y);
                float hyp = (float)(Math.Pow(xDif, 2) + Math.Pow(yDif, 2));
                hyp = (float)Math.Sqrt(hyp);
                if (hyp <= this.radius())
                {
                    result = true;
                }

            }
            return result;
        }

        /// <summary>
        /// Builds the bounding square from the float centre and radius, and each cast truncates
        /// toward zero: centre (10.7, 10.7) with radius 2.5 gives X = Y = 8 and width = height = 5.
        /// </summary>
        public Rectangle location()
        {
            Rectangle result = Rectangle.Empty;
            result.Width = (int)(this.radius() * 2);
            result.Height= (int)(this.radius() * 2);
            result.X = (int)(this.center().X - this._radius);
            result.Y = (int)(this.center().Y - this._radius);
            return result;
        }

        /// <summary>
        /// Draws with the colour as a tint and otherwise uses the SpriteBatch defaults for this
        /// call.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D circleGraphic, Color col)
        {
            spriteBatch.Draw(circleGraphic, this.location(), col);
        }
        public void Draw(SpriteBatch spriteBatch, Texture2D circleGraphic)
        {
            spriteBatch.Draw(circleGraphic, this.location(), Color.White);
        }

        /// <summary>
        /// Passes no source rectangle, no rotation, a zero origin and no effects, so only the tint
        /// and the layer depth vary.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Texture2D circleGraphic, Color col, float DrawDepth)
        {

            spriteBatch.Draw(circleGraphic, this.location(), null, col, 0f, Vector2.Zero, SpriteEffects.None, DrawDepth);
        }
        #endregion

        #region Variables

        /// <summary>
        /// Both fields are set only by the constructor and the setters and are never checked.
        /// </summary>
        private Vector2 _center;
        private float _radius;

        #endregion

    }
}
