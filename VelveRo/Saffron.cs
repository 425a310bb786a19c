/*
 * Defines a playable character whose per-frame act only forwards to Character, so the class exists
 * to fill in attack data in its constructor. The constructor loads a four-frame standard attack
 * animation for each facing and builds MeleeAttack objects for the standard, crouching and jump
 * attacks. It also loads stun frames, enables double jumping and sets the attack frame rate. A few
 * local arrays are reused between these attacks, and they must be reassigned in the order shown.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using System.Collections;
using Geometry;

namespace VelveRo
{
    class Saffron : Character
    {

        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol) 
        {

            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
        }
        public Saffron(ContentManager content)
            : base(content, "Saffron")
        {
            // This folder prefix is shared by every texture loaded below, including the attack
            // frames, spacers and stun images.
            string key = @"Art\Characters\"+name+@"\";

            playerColor = new Color(0.89f, 0.6f, 0.02f);

            //right facing attack one values
            int[] attackOneHitFrame = { 2, 3 }; //the frame(s) of animation that contain an strikeable attack
            int[] attackOneXOffset = { -12, -2 }; //the X distance of each frame from the body
            int[] attackOneYOffset = { 42, 52 }; //the Y distance of each frame above the feet
            // This holds one hit-box texture for each entry in attackOneHitFrame, so its length
            // matches the hit-frame and offset arrays, which is two here.
            Texture2D[] attackOneSpacer = { content.Load<Texture2D>(key + "Spacer"), content.Load<Texture2D>(key + "Spacer") };

            //left facing attack one values
            Texture2D[] attackOneSpacerReverse = { content.Load<Texture2D>(key + "Spacer"), content.Load<Texture2D>(key + "Spacer") };

            // The first index is the attack number and the second is the animation frame. Only
            // attack 0 exists, with four frames for each facing.
            AtkE = new Texture2D[1][];
            AtkE[0] = new Texture2D[4];
            AtkE[0][0] = content.Load<Texture2D>(key + "Atk1E1");
            AtkE[0][1] = content.Load<Texture2D>(key + "Atk1E2");
            AtkE[0][2] = content.Load<Texture2D>(key + "Atk1E3");
            AtkE[0][3] = content.Load<Texture2D>(key + "Atk1E4");
            AtkW = new Texture2D[1][];
            AtkW[0] = new Texture2D[4];
            AtkW[0][0] = content.Load<Texture2D>(key + "Atk1W1");
            AtkW[0][1] = content.Load<Texture2D>(key + "Atk1W2");
            AtkW[0][2] = content.Load<Texture2D>(key + "Atk1W3");
            AtkW[0][3] = content.Load<Texture2D>(key + "Atk1W4");


            // The single slot matches the one attack animation in AtkE and AtkW.
            atk = new Attack[1];

            atk[0] = new MeleeAttack(attackOneHitFrame, attackOneXOffset, attackOneYOffset, attackOneSpacer, attackOneSpacerReverse, 10, 0, 0, 30, this);
            atk[0].setXMovement(0f);

            // New one-element arrays replace the locals instead of changing them, so the standard
            // attack built above keeps its two-element arrays.
            attackOneSpacer = new Texture2D[1] { content.Load<Texture2D>(key + "Spacer") };
            attackOneSpacerReverse = new Texture2D[1] { content.Load<Texture2D>(key + "Spacer") };
            attackOneHitFrame = new int[1] { 3 };
            attackOneXOffset = new int[1] { 8 };
            attackOneYOffset = new int[1] { 22 };
            
            // The crouching attack has one hit box on animation frame 3, placed 8 across and 22
            // above the feet.
            crouchAtk = new Attack[1] { new MeleeAttack(attackOneHitFrame, attackOneXOffset, attackOneYOffset, attackOneSpacer, attackOneSpacerReverse, 10, 20, 0, 60, this) };
            StunE = new Texture2D[1];
            StunW = new Texture2D[1];
            StunE[0] = content.Load<Texture2D>(key + "StunE1");
            StunW[0] = content.Load<Texture2D>(key + "StunW1");

            canDoubleJump = true;
            
            // Unlike the spacer used for the other attacks, the jump attack uses separate hit-box
            // textures for east and west.
            attackOneSpacer = new Texture2D[1] { content.Load<Texture2D>(key + "JumpAtkHitE") };
            attackOneSpacerReverse = new Texture2D[1] { content.Load<Texture2D>(key + "JumpAtkHitW") };
            attackOneHitFrame = new int[1] { 1 };
            
            jumpAtk = new Attack[1] { new MeleeAttack(attackOneHitFrame, new int[1] { 0 }, new int[1] { 98 }, attackOneSpacer, attackOneSpacerReverse, 10, 0, 0, 20, this) };
            // The one entry matches the single standard attack animation.
            atkFrameRate = new int[1] { 10 };
        }

    }


}
