/*
 * Holds the data for a melee attack: active frames, per-frame x and y offsets, east- and
 * west-facing textures and the owning character. Damage, stun, invulnerability and knockback go to
 * the Attack base.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace VelveRo
{
    public class MeleeAttack : Attack
    {
        #region Object Fields

        //Resource fields
        public int[] actFrames, xOffsets,yOffsets;

        //Give Attacks an Owner!
        public Character owner;

        //Direction Textures
        public Texture2D[] imgE;
        public Texture2D[] imgW;


        Random random = new Random();
        /// <summary>
        /// Starts empty for each attack; being a non-generic ArrayList, its items come back as
        /// object and need a cast.
        /// </summary>
        public System.Collections.ArrayList charsHit = new System.Collections.ArrayList();

        #endregion
        public MeleeAttack(int[] actFrames, int[] xOffsets, int[] yOffsets,Texture2D[] imgE, Texture2D[] imgW, int dam, int stun, int invul, int kb, Character owner)
            : base(dam, stun, invul, kb)
        {
            //Resource Fields--
            this.actFrames = actFrames;
            this.xOffsets = xOffsets;
            this.yOffsets = yOffsets;
            this.imgE = imgE;
            this.imgW = imgW;
            this.owner = owner;


        }
    }
}
