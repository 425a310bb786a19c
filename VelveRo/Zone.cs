/*
 * A rectangular area that carries a next-map index, a current-map index and an x/y pair, and draws
 * itself as a tinted square texture. generateDRMString writes the zone as one comma-separated
 * record, and parseDRMString reads the same field order back into a new Zone. The two must stay in
 * step: any field added to one must be added at the same position in the other.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    public class Zone
    {
        #region Object Fields

        public Rectangle location;
        /// <summary>
        /// Both map indices default to -1 until the constructor or parser sets them.
        /// </summary>
        public int nextMap = -1;
        public int currMap = -1;

        /// <summary>
        /// Carried with the zone; the maps pass pairs such as (50, 430) as the last two numbers.
        /// </summary>
        public int x = 0, y = 0;

        Texture2D image;
        /// <summary>
        /// Multiplying by 0.5f scales alpha as well as green, giving a half-strength green.
        /// </summary>
        public Color col = new Color(0f, 1f, 0f) * 0.5f;

        #endregion

        #region DRM Methods

        /// <summary>
        /// Writes the fields in the order Zone, X, Y, Width, Height, nextMap, x, y, currMap, R, G,
        /// B, A, each followed by a comma, then "|"; for example Map2's right zone starts
        /// "Zone,&lt;X&gt;,&lt;Y&gt;,20,200,3,50,430,2,".
        /// </summary>
        public string generateDRMString()
        {
            string output = "";

            output += "Zone" + ",";

            output += location.X.ToString() + ",";
            output += location.Y.ToString() + ",";
            output += location.Width.ToString() + ",";
            output += location.Height.ToString() + ",";

            output += this.nextMap.ToString() + ",";
            output += this.x.ToString() + ",";
            output += this.y.ToString() + ",";
            output += this.currMap.ToString() + ",";

            output += col.R.ToString() + ",";
            output += col.G.ToString() + ",";
            output += col.B.ToString() + ",";
            output += col.A.ToString() + ",";

            output += "|";

            return output;
        }

        /// <summary>
        /// Each field is read one character at a time up to the next comma, so every field, the
        /// last (A) included, must end with a comma, or ElementAt throws once the string runs out.
        /// Empty input throws at the first read.
        /// </summary>
        public Zone parseDRMString(string InputString, ContentManager content)
        {
            string s = InputString;
            string storage = "";

            char k = s.ToCharArray().ElementAt(0);
            // Starts from this zone's rectangle; every field is overwritten below. The constructor
            // loads the square texture from content.
            Zone zone = new Zone(location,-1,-1,0,0,content);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            // Contains accepts any first field that includes "Zone", not only an exact match.
            if (!storage.Contains("Zone"))
            {
                // A non-Zone record returns this same instance, not a copy.
                return this;
            }

            #region Restore Character

            storage = "";

            // Substring(1) drops the comma left in front of each next field.
            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            // Convert.ToInt32 throws FormatException on an empty or non-numeric field.
            zone.location.X = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.location.Y = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.location.Width = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.location.Height = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.nextMap = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.x = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.y = Convert.ToInt32(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            zone.currMap = Convert.ToInt32(storage);
            storage = "";

            // White is only a starting value; all four channels are replaced.
            Color color = Color.White;

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            // Convert.ToByte throws OverflowException above 255, so each channel must be 0 to 255.
            color.R = Convert.ToByte(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            color.G = Convert.ToByte(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            color.B = Convert.ToByte(storage);
            storage = "";

            s = s.Substring(1);
            k = s.ToCharArray().ElementAt(0);
            while (k != ',')
            {
                storage += k;
                s = s.Substring(1);
                k = s.ToCharArray().ElementAt(0);
            }
            color.A = Convert.ToByte(storage);
            storage = "";
            // Reading stops after alpha; the trailing "|" is never checked.
            zone.col = color;
            

            #endregion

            return zone;
        }

        #endregion

        #region The Constructors

        /// <summary>
        /// Each zone loads its own reference to the square texture through the ContentManager.
        /// </summary>
        public Zone(Rectangle loc,int newMap, int cMap,int x, int y,ContentManager content)
        {
            this.image = content.Load<Texture2D>(@"Art\GUI\Square");
            this.location = loc;
            this.nextMap = newMap;
            this.currMap = cMap;
            this.x = x;
            this.y = y;
        }

        #endregion

        public void draw(SpriteBatch spriteBatch)
        {
            // Stretches the texture over the rectangle with the zone colour, no rotation, at layer
            // depth 0.29.
            spriteBatch.Draw(image, location, null, col, 0, Vector2.Zero, SpriteEffects.None, 0.29f);
        }
    }
}
