/*
 * Wraps a PhysicsObject as a pickup whose type string chooses its texture and what happens when a
 * Character touches it. The constructor loads the texture and centres the object's rectangle on
 * the given point. act runs the object's own physics, then calls perform for each non-null player
 * whose collision rectangle overlaps it. perform sets the object's remove flag, which remove
 * reports to the caller. generateDRMString and parseDRMString save and rebuild an item as a
 * comma-separated record of position, depth, rotation and type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    public class Item
    {
        private String type = "None";
        public PhysicsObject obj;

        public Item(String t, ContentManager content, int x, int y)
        {
            this.type = t;
            Texture2D tmp;
            String loc = "";
            // Only "MedKit" has its own art; any other type, null included, falls to the square
            // texture. The chosen path is kept in imageLocation.
            switch (this.type)
            {
                case "MedKit": { tmp = content.Load<Texture2D>("Art\\Items\\MedKit1"); loc = "Art\\Items\\MedKit1"; } break;
                default: { tmp = content.Load<Texture2D>("Art\\GUI\\Square"); loc = "Art\\GUI\\Square"; } break;
            }
            obj = new PhysicsObject(tmp, content, x, y);
            obj.imageLocation = loc;

            obj.drawDepth = .35f;
            obj.image = tmp;
            obj.position = new Vector2(x, y);
            // Centres the rectangle on (x, y): a 32 by 32 texture at (100, 100) gives
            // Rectangle(84, 84, 32, 32). Width/2 is integer division, so an odd width of 33 shifts
            // by 16.
            obj.location = new Rectangle(x - obj.image.Width/2, y - obj.image.Height/2, obj.image.Width, obj.image.Height);
            obj.offCenter = true;
            obj.rotationCenter = new Vector2(obj.image.Width / 2, obj.image.Height / 2);
        }

        public void perform(Character p)
        {
            switch(type)
            {
                // A MedKit passes -25 to damHealth only when the player is below maxHealth; a
                // player at full health leaves it in place to be picked up later. Any other type
                // is removed on the first touch.
                case "MedKit": { if (p.health < p.maxHealth) { p.damHealth(-25); obj.remove = true;} } break;
                default:
                    {
                        obj.remove = true;
                    } break;
            }
        }

        public bool remove()
        {
            return this.obj.remove;
        }

        public void act(ArrayList item, Character[] player, Rectangle map, List<Block> block, ArrayList destructible)
        {
            obj.act(item, player, map, block, destructible);
            if (player.Count() > 0)
            {
                foreach (Character p in player)
                {
                    if (p != null)
                    {
                        if (p.collisionRect().Intersects(this.obj.collisionRect()))
                        {
                            perform(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Output looks like "Item,X,Y,depth,rotation,type,|". Every field needs its trailing
        /// comma because the parser reads each field up to the next comma.
        /// </summary>
        public String generateDRMString()
        {
            string tmpstr = "";
            tmpstr += "Item,";
            tmpstr += this.obj.position.X.ToString() + ",";
            tmpstr += this.obj.position.Y.ToString() + ",";
            tmpstr += this.obj.drawDepth.ToString() + ",";
            tmpstr += this.obj.rotation.ToString() + ",";
            tmpstr += this.type;
            // The trailing "|" comes after the type's comma; parseDRMString stops at that comma
            // and never reads the "|".
            tmpstr += ",|";
            return tmpstr;
        }

        public Item parseDRMString(String InputString, ContentManager content)
        {
            // A null type loads the square texture, and this item is what gets returned when the
            // tag is not exactly "Item".
            Item newItem = new Item(null, content, 0, 0);
            string manip = InputString;
            string toType = "";
            char next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            if (toType != "Item") { return newItem; }
            toType = "";
            int locX;
            int locY;
            float locDD;
            float locRot;
            String locLoc;

            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            // X and Y are cut to whole pixels, so a fractional position such as "100.5" reads as 100.
            locX = (int)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locY = (int)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locDD = (float)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locRot = (float)Convert.ToDouble(toType);
            toType = "";
            manip = manip.Substring(1);
            next = manip.ToCharArray().ElementAt(0);
            while (next != ',') { toType += next; manip = manip.Substring(1); next = manip.ToCharArray().ElementAt(0); }
            locLoc = toType;
            // The fifth field is the saved type, which picks the texture and the effect again.
            newItem = new Item(locLoc, content, locX, locY);
            // Rotation and depth are applied after construction, so the saved depth replaces the
            // constructor's .35.
            newItem.obj.setRotation(locRot);
            newItem.obj.drawDepth = locDD;
            return newItem;
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle viewportRect) { obj.Draw(spriteBatch, viewportRect); }
        public void debugDraw(SpriteBatch spriteBatch, Texture2D square) { obj.debugDraw(spriteBatch, square); }
    }
}
