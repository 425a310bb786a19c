/*
 * Defines a playable character that adds no behaviour of its own: each frame's act call goes
 * unchanged to the Character base, and the constructor hands its content manager and name to the
 * base.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    class SaffronP:Character
{
        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk,
        ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, 
            Map map, Character[] player, float soundVol)
        {
            // Every argument is forwarded in the same order, so this character acts exactly as the
            // base class does.
            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
        }
        /// <summary>
        /// The fixed name string is passed with the content manager to the base constructor.
        /// </summary>
        public SaffronP(ContentManager content)
            : base(content, "SaffronP")
        {
            
        }
}

}
