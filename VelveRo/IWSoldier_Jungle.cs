/*
 * Defines a playable character that adds no per-frame behaviour of its own. Its constructor loads
 * a single east-facing and west-facing stun frame, turns off double jumping and gives the
 * character a dark green player colour.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System.Collections;
using Geometry;

namespace VelveRo
{
    class IWSoldier_Jungle : Character
    {
        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // Every argument is passed to the base act unchanged, so all movement, combat and
            // collision come from Character.
            base.act(gameMode, allyDamage,  block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
        }

        public IWSoldier_Jungle(ContentManager content)
            : base(content, "IWSoldier_Jungle")
        {
            StunE = new Texture2D[1];
            StunW = new Texture2D[1];

            // The path is built from the inherited name and ends in a backslash, so frame names
            // such as E1 can be appended directly.
            string key = @"Art\Characters\" + name + @"\";

            StunE[0] = content.Load<Texture2D>(key+"E1");
            StunW[0] = content.Load<Texture2D>(key+"W1");

            canDoubleJump = false;

            playerColor = new Color(0f, 0.5f, 0.1f);
        }
    }
}
