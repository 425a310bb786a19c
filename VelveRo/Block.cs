/*
 * Represents a level tile as a Sprite plus three collision flags: passable, drop-through and
 * phase-through. The tile can be written to a comma-separated text form ending in "|" and read
 * back into a new Block. Presets set the three flags together, and movement calls are forwarded to
 * the sprite. The flag defaults match setAsBlock.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace VelveRo
{
   public class Block
   {
       public bool isPassable = false;
       public bool canDropThrough = false;
       public bool canPhaseThrough = true;
       public Sprite sprite;

       /// <summary>
       /// Writes "Block," then the sprite's own string, then each flag as True or False followed by
       /// a comma, then "|". A block set up with setAsBlock therefore ends in "False,False,True,|".
       /// </summary>
       public string generateDRMString()
       {
           //sprite
           //isPassable
           //canDropThrough
           //canPhaseThrough
           //"|"

           string s = "Block,";
           s += sprite.generateDRMString();
           s += isPassable.ToString() + ",";
           s += canDropThrough.ToString() + ",";
           s += canPhaseThrough.ToString() + ",";
           s += "|";
           return s;
       }
       /// <summary>
       /// Works on an existing instance: the sprite part is parsed through this block's own sprite,
       /// so sprite must be set. The result is a new Block wrapping the parsed sprite.
       /// </summary>
       public Block parseDRMString(string InputString, ContentManager content)
       {
           string s = InputString;
           string parsed = "";
           // Collects characters up to the first comma as the tag.
           char theChar = s.ToCharArray().ElementAt(0);
           while (theChar != ',')
           {
               parsed += theChar;
               s = s.Substring(1);
               theChar = s.ToCharArray().ElementAt(0);
           }
           // Any other tag returns this block unchanged.
           if (parsed != "Block")
           {
               return this;
           }

           parsed = "";
           s = s.Substring(1);
           Sprite sprite = this.sprite.parseDRMString(s, content);
           Block retVal = new Block(sprite.image, sprite.imageLocation, sprite.location,sprite.loops);
           retVal.sprite = sprite;

           // theChar still holds the tag's comma, so this loop runs and skips ahead to the first
           // '|' after the tag; the three flags are read from the comma-ended fields that follow
           // it.
           while (theChar != '|')
           {
               parsed += theChar;
               s = s.Substring(1);
               theChar = s.ToCharArray().ElementAt(0);
           }
           parsed = "";
           s = s.Substring(1);
           theChar = s.ToCharArray().ElementAt(0);

           while (theChar != ',')
           {
               parsed += theChar;
               s = s.Substring(1);
               theChar = s.ToCharArray().ElementAt(0);
           }
           retVal.isPassable = false;
           // Only the exact text "True" sets a flag; any other text leaves it false.
           if (parsed == "True") { retVal.isPassable = true; }

           parsed = "";
           s = s.Substring(1);
           theChar = s.ToCharArray().ElementAt(0);
           while (theChar != ',')
           {
               parsed += theChar;
               s = s.Substring(1);
               theChar = s.ToCharArray().ElementAt(0);
           }
           retVal.canDropThrough = false;
           if (parsed == "True") { retVal.canDropThrough = true; }


           parsed = "";
           s = s.Substring(1);
           theChar = s.ToCharArray().ElementAt(0);
           while (theChar != ',')
           {
               parsed += theChar;
               s = s.Substring(1);
               theChar = s.ToCharArray().ElementAt(0);
           }
           retVal.canPhaseThrough = false;
           if (parsed == "True") { retVal.canPhaseThrough = true; }

           // Every parsed block gets a zero rotation centre.
           retVal.sprite.rotationCenter = Vector2.Zero;

           return retVal;
       }

       /// <summary>
       /// Plain getters and setters over the flags and the sprite's location, position and
       /// velocity.
       /// </summary>
       public bool phaseThrough()
       {
           return canPhaseThrough;
       }
       public bool dropThrough()
       {
           return canDropThrough;
       }
       public bool passable()
       {
           return isPassable;
       }
       public Rectangle location()
       {
           return sprite.location;
       }
       public Vector2 position()
       {
           return sprite.position;
       }
       public Vector2 velocity()
       {
           return sprite.velocity;
       }
       public void setPhaseThrough(bool b)
       {
           canPhaseThrough = b;
       }
       public void setDropThrough(bool b)
       {
           canDropThrough = b;
       }
       public void setPassable(bool b)
       {
           isPassable = b;
       }

       /// <summary>
       /// Movement setters only forward to the sprite.
       /// </summary>
       public void setMovement(float speed, string pattern)
       {
           sprite.setMovement(speed, pattern);
       }
       public void setMovement(float speed, float angle)
       {
           sprite.setMovement(speed, angle);
       }
       public void setSinMovement(float speed, float amplitude, float sinAngle, float startX)
       {
           sprite.setSinMovement(speed, amplitude, sinAngle, startX);
       }
       public void setSinMovement(float speed, float angle, float amplitude, float sinAngle, float startX)
       {
           sprite.setSinMovement(speed, angle, amplitude, sinAngle, startX);
       }
       public void setCircleMovement(float speed, float sinAngle, float amplitude, float startX)
       {
           sprite.setCircleMovement(speed, sinAngle, amplitude, startX);
       }
       public void stopAllMovement()
       {
           sprite.stopAllMovement();
       }

       /// <summary>
       /// Platform: passable, droppable and phase-through all true.
       /// </summary>
       public void setAsPlatform()
       {
           isPassable = true;
           canDropThrough = true;
           canPhaseThrough = true;
       }
       /// <summary>
       /// Impassable: all three flags false.
       /// </summary>
       public void setAsImpassable()
       {
           isPassable = false;
           canDropThrough = false;
           canPhaseThrough = false;
       }
       /// <summary>
       /// Solid block: not passable or droppable, but phase-through allowed.
       /// </summary>
       public void setAsBlock()
       {
           isPassable = false;
           canDropThrough = false;
           canPhaseThrough = true;
       }


       /// <summary>
       /// Each constructor only builds the sprite; dd and the animation arrays go straight to the
       /// matching Sprite constructor.
       /// </summary>
       public Block(Texture2D img, string imgLoc, Rectangle loc, bool loop)
       {
           sprite = new Sprite(img, imgLoc, loc, loop);
       }
       public Block(Texture2D img, string imgLoc, Rectangle loc, float dd, bool loop)
       {
           sprite = new Sprite(img, imgLoc, loc, dd, loop);
       }
       public Block(Texture2D[] an, string[] animLoc, Rectangle loc, float dd, bool loop)
       {
           sprite = new Sprite(an, animLoc, loc, dd, loop);
       }
   }
}
