/*
 * Wraps a Sprite with a health pool that swaps between full, half and dead textures as damage is
 * applied, plus a countdown that invul raises and Draw lowers. generateDRMString writes the object
 * as comma-terminated text, with the Sprite fields first and then a '|'-delimited health section.
 * parseDRMString reads that same layout back and loads the three textures through a
 * ContentManager. The two methods must change together, because the parser finds fields only by
 * their delimiters.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Geometry;

namespace VelveRo
{
    public class Destructible : Sprite
    {
        /// <summary>
        /// health is a float so fractional damage can accumulate; maxHealth is an int and is halved
        /// with integer division in damHealth.
        /// </summary>
        public float health = 50;
        public int maxHealth = 50;
        /// <summary>
        /// Counts down once per Draw call and is clamped so it never goes below zero.
        /// </summary>
        public int invulTimer = 0;
        Texture2D fullImage;
        Texture2D halfImage;
        Texture2D deadImage;
        string fullImageLoc;
        string halfImageLoc;
        string deadImageLoc;
        /// <summary>
        /// Every field ends with a comma, including the last one before each '|', because the
        /// parser reads each field up to the next comma. A non-animated sprite with no movement
        /// gives
        /// "Destructible,Sprite,x,y,w,h,loops,depth,R,G,B,A,path,0,rotation,rotationInc,|50,50,full,half,dead,|".
        /// </summary>
        public string generateDRMString()
        {
            string retStr = "";
            retStr += "Destructible,";
            retStr += "Sprite";
            if (animated)
                retStr += "Anim";
            retStr += ",";
            int i;
            retStr += location.X + "," + location.Y + "," + location.Width + "," + location.Height + ",";
            retStr += loops + ",";
            retStr += drawDepth + ",";
            retStr += col.R + "," + col.G + "," + col.B + "," + col.A + ",";
            retStr += imageLocation + ",";
            if (animated)
            {
                retStr += anim.Count() + ",";
                for (i = 0; i < anim.Count(); ++i)
                {
                    retStr += animLocation[i] + ",";
                }
            }
            // Each movement entry adds six values in a fixed order: speed, angle, sinAngle,
            // pattern, xInput, amplitude.
            retStr += movementPattern.Count + ",";
            if (movementPattern.Count >= 1)
            {
                for (i = 0; i < movementPattern.Count; ++i)
                {
                    retStr += speed.ElementAt(i) + ",";
                    retStr += angle.ElementAt(i) + ",";
                    retStr += sinAngle.ElementAt(i) + ",";
                    retStr += movementPattern.ElementAt(i) + ",";
                    retStr += xInput.ElementAt(i) + ",";
                    retStr += amplitude.ElementAt(i) + ",";
                }
            }
            retStr += rotation + ",";
            retStr += rotationInc + ",";
            retStr += "|";
            retStr += health + ",";
            retStr += maxHealth + ",";
            retStr += fullImageLoc + ",";
            retStr += halfImageLoc + ",";
            retStr += deadImageLoc + ",";
            retStr += "|";
            return retStr;
        }
        /// <summary>
        /// Returns a new Destructible built from the text, or this same instance unchanged when the
        /// first field does not contain "Destructible". If the text runs out before an expected
        /// delimiter, ElementAt throws.
        /// </summary>
        public Destructible parseDRMString(string InputString, ContentManager content)
        {
            string str = InputString;
            string data = "";
            char c = (str.ToCharArray()).ElementAt(0);
            // Seeded from this instance only so the constructor has arguments; the parsed text
            // overwrites almost every field below, health included.
            Destructible ret = new Destructible(
                maxHealth, fullImage, halfImage, deadImage,
                fullImageLoc, halfImageLoc, deadImageLoc,
                location, drawDepth, loops);
            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            if (!data.Contains("Destructible"))
                return this;
            data = "";
            str = str.Substring(1);
            // The rest of the text, starting at the Sprite header, goes to the Sprite parser, and
            // its results are copied field by field onto ret.
            Sprite temp = new Sprite(fullImage, fullImageLoc, location, false);
            temp = temp.parseDRMString(str, content);
            ret.col = temp.col;
            ret.anim = temp.anim;
            ret.animLocation = temp.animLocation;
            ret.animated = temp.animated;
            ret.drawDepth = temp.drawDepth;
            ret.frameRate = temp.frameRate;
            ret.imageLocation = temp.imageLocation;
            ret.location = temp.location;
            ret.loops = temp.loops;
            ret.movementPattern = temp.movementPattern;
            ret.offCenter = temp.offCenter;
            ret.age = temp.age;
            ret.amplitude = temp.amplitude;
            ret.angle = temp.angle;
            ret.position = temp.position;
            ret.rotation = temp.rotation;
            ret.rotationCenter = temp.rotationCenter;
            ret.rotationInc = temp.rotationInc;
            ret.scaleLinked = temp.scaleLinked;
            ret.sinAngle = temp.sinAngle;
            ret.speed = temp.speed;
            ret.velocity = temp.velocity;
            ret.xInput = temp.xInput;
            ret.image = temp.image;
            ret.imageLocation = temp.imageLocation;

            // The Sprite part is skipped by scanning to the first '|'. c still holds the header's
            // comma, so the loop is entered without rereading it.
            while (c != '|')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            data = "";
            str = str.Substring(1);
            c = (str.ToCharArray()).ElementAt(0);

            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            // Health is saved as a float and read back as one, so a value like "12.5" survives.
            ret.health = (float)Convert.ToDouble(data);
            data = "";
            str = str.Substring(1);
            c = (str.ToCharArray()).ElementAt(0);
            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            ret.maxHealth = Convert.ToInt32(data);
            data = "";
            str = str.Substring(1);
            c = (str.ToCharArray()).ElementAt(0);
            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            ret.fullImageLoc = data;
            // Each texture is loaded as soon as its path is read, so a path the ContentManager
            // cannot load makes the whole parse throw.
            ret.fullImage = content.Load<Texture2D>(ret.fullImageLoc);
            data = "";
            str = str.Substring(1);
            c = (str.ToCharArray()).ElementAt(0);
            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            ret.halfImageLoc = data;
            ret.halfImage = content.Load<Texture2D>(ret.halfImageLoc);
            data = "";
            str = str.Substring(1);
            c = (str.ToCharArray()).ElementAt(0);
            while (c != ',')
            {
                data += c;
                str = str.Substring(1);
                c = (str.ToCharArray()).ElementAt(0);
            }
            ret.deadImageLoc = data;
            ret.deadImage = content.Load<Texture2D>(ret.deadImageLoc);
            return ret;
        }
        /// <summary>
        /// Only extends the countdown: with invulTimer at 10, invul(5) leaves 10 and invul(30) sets
        /// 30.
        /// </summary>
        public void invul(int inv)
        {
            if (invulTimer < inv)
            {
                invulTimer = inv;
            }
        }
        public void Draw(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            base.Draw(spriteBatch, viewportRect);
            --invulTimer;
            if (invulTimer <= 0) invulTimer = 0;
        }
        public Destructible(int HP, Texture2D full, Texture2D half, Texture2D dead, string fullLoc,
            string halfLoc, string deadLoc, Rectangle loc, float dd, bool loop)
            : base(full, fullLoc, loc, dd, loop)
        {
            health = HP;
            maxHealth = HP;
            fullImage = full;
            halfImage = half;
            deadImage = dead;
            fullImageLoc = fullLoc;
            halfImageLoc = halfLoc;
            deadImageLoc = deadLoc;
        }
        /// <summary>
        /// This constructor leaves the three health textures and their paths unassigned.
        /// </summary>
        public Destructible(int HP, Texture2D[] an, string[] animLoc, Rectangle loc, float dd, bool loop)
            : base(an, animLoc, loc, dd, loop)
        {
            health = HP;
            maxHealth = HP;
        }
        /// <summary>
        /// A negative mod raises health, and nothing caps it at maxHealth. With maxHealth 50 the
        /// threshold is 25: health 30 shows the full image, 25 or less the half image, and 0 or
        /// below is clamped to 0 with the dead image.
        /// </summary>
        public void damHealth(float mod)
        {
            health-= mod;
            if (health > maxHealth / 2)
                image = fullImage;
            if (health <= maxHealth / 2)
                image = halfImage;
            if (health <= 0)
            {
                health = 0;
                image = deadImage;
            }
        }
        public void setRotationInc(float angle)
        {
            base.setRotationInc(angle);
        }
        public void debugDraw(SpriteBatch sb, ContentManager cont)
        {
            Texture2D square = cont.Load<Texture2D>("Art\\GUI\\Square");
            // The red channel is health as a fraction of maxHealth, so the square fades from red
            // at full health to black at zero, drawn at 0.2 alpha.
            sb.Draw(square, collisionRect(), null, new Color(health / maxHealth, 0, 0, .2f), 0, Vector2.Zero, SpriteEffects.None, 0);
        }
    }
}
