/*
 * Defines a character that keeps the base Character behaviour and swaps in its own one-frame east
 * and west stun images from its art folder.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections;

namespace VelveRo
{
    class SlimeG : Character
    {
        /// <summary>
        /// Passes every argument straight to the base.
        /// </summary>
        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            base.act(gameMode,allyDamage,block,bullet,atk,destructible,mirage,effect,stunGraphics,noClip,map,player,soundVol);
        }

        public SlimeG(ContentManager content) : base(content, "SlimeG")
        {
            string loc = "Art\\Characters\\" + name + "\\";

            //Get Special Stun Graphics 
            StunE = new Texture2D[1];
            StunW = new Texture2D[1];

            // Each stun array holds a single frame loaded from this character's folder.
            Texture2D temp;
            temp = content.Load<Texture2D>(loc + "StunE1");
            StunE[0] = temp;
            temp = content.Load<Texture2D>(loc + "StunW1");
            StunW[0] = temp;
            
        }
    }
}
