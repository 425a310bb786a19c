/*
 * Defines a damaging sprite that adds damage, invulnerability, knockback and an on/off timer to
 * Sprite, and that can be written to and rebuilt from a comma-separated text record.
 * generateDRMString writes the rectangle, draw settings, texture paths, movement lists and hazard
 * values in a fixed order. parseDRMString reads them back in exactly that order, loading textures
 * through the ContentManager and returning a new Hazard. Each call to cooldown advances the timer
 * one step, alternating a delay phase and a duration phase while delayMax is above zero. move and
 * setRotationInc only forward to the Sprite versions.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    public class Hazard : Sprite
    {
        public int damage = 1;
        /// <summary>
        /// delay and duration are the live counters that cooldown decrements; delayMax and
        /// durationMax are the values they are reloaded from, and only the Max values are written
        /// to the record.
        /// </summary>
        public int delay = 0;
        public int duration = 1;
        public int durationMax = 1;
        public int delayMax = 0;
        public int invul = 0;
        public float knockback = 0;

        /// <summary>
        /// Single-texture constructor: passes an empty path to the base and then sets imageLocation
        /// itself. It leaves duration, durationMax and delayMax at their initial 1, 1 and 0, so
        /// cooldown does nothing for a hazard built this way until delayMax is raised above 0.
        /// </summary>
        public Hazard(Texture2D img, String imgLoc, Rectangle loc, float dd, bool loop, int dam, int del, int dur, int inv, float kb)
            : base(img, "", loc, dd, loop)
        {
            damage = dam;
            delay = del;
            invul = inv;
            knockback = kb;
            this.imageLocation = imgLoc;
        }

        /// <summary>
        /// Animated constructor: sets both live counters and their Max copies from del and dur.
        /// imageLocation becomes the first frame's path and animLocation keeps every path so
        /// generateDRMString can write them. imgLoc needs at least one element, or imgLoc[0]
        /// throws.
        /// </summary>
        public Hazard(Texture2D[] an, String[] imgLoc, Rectangle loc, float dd, bool loop, int dam, int del, int dur, int inv, float kb)
            : base(an, imgLoc, loc, dd, loop)
        {
            damage = dam;
            delay = del;
            delayMax = del;
            invul = inv;
            duration = dur;
            durationMax = dur;
            knockback = kb;
            this.imageLocation = imgLoc[0];
            animLocation = imgLoc;
        }

        /// <summary>
        /// Fields in order: the tag (Hazard or HazardAnim), X, Y, Width, Height, loops, drawDepth,
        /// color R, G, B, A, and imageLocation. Animated hazards then add a frame count and each
        /// frame path. Next come the movement entry count with six values per entry, then rotation,
        /// rotationInc, damage, invul, knockback, durationMax, delayMax and the color again. Every
        /// field, the last included, ends in a comma because parseDRMString reads each field up to
        /// the next comma.
        /// </summary>
        public String generateDRMString()
        {
            string tmpstr = "";
            tmpstr += "Hazard";
            // parseDRMString looks for "Anim" in this tag to decide whether a frame count and
            // frame paths follow the image path.
            if (animated) { tmpstr += "Anim"; }
            tmpstr += ",";

            tmpstr += this.location.X.ToString() + ",";
            tmpstr += this.location.Y.ToString() + ",";
            tmpstr += this.location.Width.ToString() + ",";
            tmpstr += this.location.Height.ToString() + ",";
            tmpstr += this.loops.ToString() + ",";
            tmpstr += this.drawDepth.ToString() + ",";
            tmpstr += this.col.R.ToString() + ",";
            tmpstr += this.col.G.ToString() + ",";
            tmpstr += this.col.B.ToString() + ",";
            tmpstr += this.col.A.ToString() + ",";
            tmpstr += this.imageLocation + ",";

            if (animated)
            {
                // The count comes from anim but the paths come from animLocation by the same
                // index, so animLocation must hold at least as many entries as anim.
                tmpstr += this.anim.Count().ToString() + ",";
                for (int i = 0; i < this.anim.Count(); i++)
                {
                    tmpstr += this.animLocation[i] + ",";
                }
            }

            // A hazard with two movement entries writes "2," followed by twelve values. The five
            // value lists are read by index, so each must hold at least movementPattern.Count
            // items or ElementAt throws.
            tmpstr += movementPattern.Count().ToString() + ",";
            if (movementPattern.Count > 0)
            {
                for (int i = 0; i < movementPattern.Count; i++)
                {
                    tmpstr += speed.ElementAt(i).ToString() + ",";
                    tmpstr += angle.ElementAt(i).ToString() + ",";
                    tmpstr += sinAngle.ElementAt(i).ToString() + ",";
                    tmpstr += movementPattern.ElementAt(i) + ",";
                    tmpstr += xInput.ElementAt(i).ToString() + ",";
                    tmpstr += amplitude.ElementAt(i).ToString() + ",";
                }
            }

            tmpstr += rotation.ToString() + ",";
            tmpstr += rotationInc.ToString() + ",";
            tmpstr += damage.ToString() + ",";
            tmpstr += invul.ToString() + ",";
            tmpstr += knockback.ToString() + ",";
            tmpstr += durationMax.ToString() + ",";
            tmpstr += delayMax.ToString() + ",";
            // The color is written a second time here; parseDRMString takes h.col from this second
            // group.
            tmpstr += col.R.ToString() + "," + col.G.ToString() + "," + col.B.ToString() + "," + col.A.ToString() + ",";

            return tmpstr;
        }

        /// <summary>
        /// Returns a new Hazard built from a record made by generateDRMString; this instance itself
        /// is returned only when the tag does not contain "Hazard". Every field is read the same
        /// way: drop the comma left by the previous field, then collect characters until the next
        /// comma. A record that ends without a comma makes ElementAt(0) run past the end and throw,
        /// and Convert throws on non-numeric text, so a truncated or malformed record throws
        /// instead of yielding a partial hazard.
        /// </summary>
        public Hazard parseDRMString(String InputString, ContentManager content)
        {
            string manip = InputString;
            string toType = "";
            char next = manip.ToCharArray().ElementAt(0);
            bool isAnimated = false;
            // The tag starts at index 0, so unlike the later fields no leading comma is dropped
            // before this loop.
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            // Contains is used, so both "Hazard" and "HazardAnim" pass; for "HazardAnim" the Anim
            // check below also sets isAnimated.
            if (!toType.Contains("Hazard")) { return this; }
            if (toType.Contains("Anim")) { isAnimated = true; }
            toType = "";
            int locX;
            int locY;
            int locW;
            int locH;
            bool locLoops;
            float locDD;
            Rectangle loc;
            Color locc;
            String locLoc;

            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locX = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locY = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locW = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locH = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            // Only the exact text "True", as bool.ToString writes it, gives true; anything else,
            // "true" included, gives false.
            if (toType == "True") { locLoops = true; }
            else { locLoops = false; }
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locDD = (float)Convert.ToDouble(toType);
            locc = Color.White;
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            // Convert.ToByte throws OverflowException for values outside 0 to 255.
            locc.R = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.G = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.B = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.A = Convert.ToByte(toType);
            locLoc = "";
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locLoc = toType;
            loc = new Rectangle(locX, locY, locW, locH);
            // locAnimLoc and animLength keep these values for a non-animated record, where they
            // are never used.
            String[] locAnimLoc = { "" };
            int animLength = 0;

            if (isAnimated)
            {
                toType = "";
                manip = manip.Substring(1);
                next = manip.ToCharArray().ElementAt(0);
                while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                animLength = Convert.ToInt32(toType);
                locAnimLoc = new String[animLength];
                for (int j = 0; j < animLength; j++)
                {
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    locAnimLoc[j] = toType;
                }
            }
            // The texture named by imageLocation is loaded and a single-texture hazard is built
            // even for animated records; for those it is then replaced below. damage, invul,
            // knockback, durationMax and delayMax are taken from later fields.
            Texture2D tmp = content.Load<Texture2D>(locLoc);
            Hazard h = new Hazard(tmp, locLoc, loc, locDD, locLoops, 0, 0, 0, 0, 0);
            if (isAnimated)
            {
                // The frame count equals the count read from the record, and each path is loaded
                // through the ContentManager in the saved order.
                Texture2D[] tmp1 = new Texture2D[locAnimLoc.Count()];
                for (int i = 0; i < locAnimLoc.Count(); i++) { tmp1[i] = content.Load<Texture2D>(locAnimLoc[i]); }
                // The animated constructor sets delay and duration to the 0 passed here and
                // nothing below changes them. The first cooldown call with delayMax above zero
                // therefore finds both at 0 and reloads duration from durationMax.
                h = new Hazard(tmp1, locAnimLoc, loc, locDD, locLoops, 0, 0, 0, 0, 0);
            }

            int msize = 0;
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            // Each movement entry appends six values to h's lists in the same order
            // generateDRMString wrote them: speed, angle, sinAngle, pattern text, xInput,
            // amplitude.
            msize = Convert.ToInt32(toType);
            if (msize > 0)
            {
                for (int i = 0; i < msize; i++)
                {
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.speed.Add((float)Convert.ToDouble(toType));
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.angle.Add((float)Convert.ToDouble(toType));
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.sinAngle.Add((float)Convert.ToDouble(toType));
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.movementPattern.Add(toType);
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.xInput.Add((float)Convert.ToDouble(toType));
                    toType = "";
                    manip = manip.Substring(1);
                    next = manip.ToCharArray().ElementAt(0);
                    while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
                    h.amplitude.Add((float)Convert.ToDouble(toType));
                }
            }

            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.rotation = (float)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.rotationInc = (float)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.damage = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.invul = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.knockback = (float)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.durationMax = Convert.ToInt32(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            h.delayMax = Convert.ToInt32(toType);
            // The first color group was read earlier but not stored on h; only this second group
            // is assigned to h.col.
            locc = Color.White;
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.R = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.G = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.B = Convert.ToByte(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locc.A = Convert.ToByte(toType);
            h.col = locc;
            return h;
        }

        /// <summary>
        /// Does nothing while delayMax is 0. Otherwise delay counts down while it is positive. At
        /// 0, duration counts down each call, and when duration reaches 0 delay is reloaded from
        /// delayMax; a call that finds both at 0 reloads duration from durationMax. Example with
        /// delayMax 2, durationMax 2, starting delay 2 and duration 2: successive calls give delay
        /// 1; delay 0 with duration 1; duration 0 with delay reloaded to 2; delay 1; delay 0 with
        /// duration reloaded to 2; and so on.
        /// </summary>
        public void cooldown()
        {
            if (this.delayMax > 0)
            {
                if (this.delay > 0) { this.delay--; }
                if (this.delay <= 0)
                {
                    if (this.duration <= 0) { this.duration = this.durationMax; }
                    else
                    {
                        this.duration--;
                        if (this.duration <= 0) { this.delay = this.delayMax; }
                    }
                }
            }
        }

        /// <summary>
        /// new hides Sprite's member instead of overriding it, so a call through a Sprite reference
        /// goes straight to Sprite's version; both paths end in the same base call.
        /// </summary>
        public new void setRotationInc(float angle) { base.setRotationInc(angle); }

        public new void move(Rectangle bg)
        {
            base.move(bg);
        }

        /// <summary>
        /// Overlays the collision rectangle with a red tint at 30 percent, since multiplying the
        /// color by 0.3f scales alpha too, at layer depth 0. The square texture is requested on
        /// every call, and ContentManager returns its cached copy after the first load.
        /// </summary>
        public void debugDraw(SpriteBatch spriteBatch, ContentManager content)
        {
            Texture2D temp = content.Load<Texture2D>("Art\\GUI\\Square");
            spriteBatch.Draw(temp, this.collisionRect(), null, new Color(1.0f, 0.0f, 0.0f) * 0.3f, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);
        }
    }
}
