/*
 * Defines a playable character that loads its own animation frames, attack hit data, a swing sound
 * and wind-up images, then changes how jumping and each update behave. A ground jump is not
 * immediate: jump starts a 20-update countdown in jumpDelay, and act holds the character still,
 * shows the prejump frame and cancels attacks until the countdown reaches zero and base.jump runs.
 * act also plays the swing sound once per hit frame of a ground attack, using lastFrame and
 * soundPlayed to tell a new animation frame from a repeat of the same one. The constructor must
 * run before act, since act reads the attacks, sound and prejump textures it loads.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace VelveRo
{
    class Nodachi : Character
    {
        /// <summary>
        /// Animation frame seen on the previous act call; it starts at -1 so that no real frame
        /// matches it.
        /// </summary>
        private int lastFrame = -1;
        /// <summary>
        /// Set once the swing sound plays and cleared when animFrame moves on, so a hit frame that
        /// lasts several updates plays the sound only once.
        /// </summary>
        private bool soundPlayed = false;
        /// <summary>
        /// Updates left before a ground jump fires; 0 means no wind-up is running, and the 20 set
        /// by jump fits easily in a byte.
        /// </summary>
        private byte jumpDelay = 0;
        private SoundEffect whooshSound;

        /// <summary>
        /// Wind-up frames shown while jumpDelay counts down, picked by facing.
        /// </summary>
        private Texture2D prejumpE, prejumpW;

        public Nodachi(ContentManager content)
            : base(content, "Nodachi")
        {
            // Prefix for every art path below, built from name after the base constructor has run.
            string path = "Art\\Characters\\" + name + "\\";
            playerColor = new Color(0.95f, 0, 0.1f);

            // Two ground attacks; indexes 0 and 1 line up with AtkE, AtkW, atkFrameRate and
            // attackHitboxAdjustments.
            atk = new Attack[2];

            //ATTACK 1
            int[] hitFrames = { 2 }, xOffsets = { -50 }, yOffsets = { 60 };
            Texture2D[] blastE1 = { content.Load<Texture2D>(path + "BlastE1") }, blastW1 = 
                { content.Load<Texture2D>(path + "BlastW1") };

            //east attack texture, should be under 9 frames
            AtkE = new Texture2D[2][];
            // The first ground attack has five east frames, matching the five rows of
            // attackHitboxAdjustments[0].
            AtkE[0] = new Texture2D[5];
            Texture2D tex = content.Load<Texture2D>(path + "Atk1E1");
            AtkE[0][0] = tex;
            tex = content.Load<Texture2D>(path + "Atk1E2");
            AtkE[0][1] = tex;
            tex = content.Load<Texture2D>(path + "Atk1E3");
            AtkE[0][2] = tex;
            tex = content.Load<Texture2D>(path + "Atk1E4");
            AtkE[0][3] = tex;
            tex = content.Load<Texture2D>(path + "Atk1E5");
            AtkE[0][4] = tex;

            //west attack texture
            AtkW = new Texture2D[2][];
            AtkW[0] = new Texture2D[5];
            tex = content.Load<Texture2D>(path + "Atk1W1");
            AtkW[0][0] = tex;
            tex = content.Load<Texture2D>(path + "Atk1W2");
            AtkW[0][1] = tex;
            tex = content.Load<Texture2D>(path + "Atk1W3");
            AtkW[0][2] = tex;
            tex = content.Load<Texture2D>(path + "Atk1W4");
            AtkW[0][3] = tex;
            tex = content.Load<Texture2D>(path + "Atk1W5");
            AtkW[0][4] = tex;

            //attack parts
            atk[0] = new MeleeAttack(hitFrames, xOffsets, yOffsets, blastE1, blastW1, 10, 0, 0, 30, this);
            atk[0].setXMovement(0.0f);

            //ATTACK 2
            hitFrames = new int[] { 1 }; xOffsets = new int[] { -40 }; yOffsets = new int[] { 60 };
            blastE1 = new Texture2D[1];
            blastW1 = new Texture2D[1];
            blastE1[0] = content.Load<Texture2D>(path + "BlastE2");
            blastW1[0] = content.Load<Texture2D>(path + "BlastW2");

            //east attack texture
            AtkE[1] = new Texture2D[6];
            tex = content.Load<Texture2D>(path + "Atk2E1");
            AtkE[1][0] = tex;
            tex = content.Load<Texture2D>(path + "Atk2E2");
            AtkE[1][1] = tex;
            tex = content.Load<Texture2D>(path + "Atk2E3");
            AtkE[1][2] = tex;
            tex = content.Load<Texture2D>(path + "Atk2E4");
            AtkE[1][3] = tex;
            tex = content.Load<Texture2D>(path + "Atk2E5");
            AtkE[1][4] = tex;
            tex = content.Load<Texture2D>(path + "Atk2E6");
            AtkE[1][5] = tex;

            //west attack texture
            AtkW[1] = new Texture2D[6];
            tex = content.Load<Texture2D>(path + "Atk2W1");
            AtkW[1][0] = tex;
            tex = content.Load<Texture2D>(path + "Atk2W2");
            AtkW[1][1] = tex;
            tex = content.Load<Texture2D>(path + "Atk2W3");
            AtkW[1][2] = tex;
            tex = content.Load<Texture2D>(path + "Atk2W4");
            AtkW[1][3] = tex;
            tex = content.Load<Texture2D>(path + "Atk2W5");
            AtkW[1][4] = tex;
            tex = content.Load<Texture2D>(path + "Atk2W6");
            AtkW[1][5] = tex;

            //attack parts
            atk[1] = new MeleeAttack(hitFrames, xOffsets, yOffsets, blastE1, blastW1, 10, 0, 0, 30, this);
            atk[1].setXMovement(0.0f);

            // The crouch attack is given the BlastE1 texture for both facings, so east and west
            // share one image.
            blastE1 = new Texture2D[1]; 
            blastW1 = new Texture2D[1];
            blastE1[0] = content.Load<Texture2D>(path + "BlastE1"); blastW1[0] = blastE1[0];

            atkFrameRate = new int[1];
            atkFrameRate[0] = 9;

            //crouch attack (horribly shoddy code, hard coded code bits)
            int[] crouchHitFrames = { 3 }, crouchXOffsets = { 8 }, crouchYOffsets = { 22 };
            // Crouch attack: one hit box on frame 3, 8 px ahead and 22 px up.
            crouchAtk = new Attack[1];
            crouchAtk[0] = new MeleeAttack(crouchHitFrames, crouchXOffsets, crouchYOffsets, 
                blastE1, blastW1, 10, 20, 0, 60, this);

            //Walk attack
            WalkAtkE = new Texture2D[1][];
            // One walking attack of four frames in each direction.
            WalkAtkW = new Texture2D[1][];
            WalkAtkE[0] = new Texture2D[4];
            WalkAtkW[0] = new Texture2D[4];
            WalkAtkE[0][0] = content.Load<Texture2D>(path + "WalkAtk1E1");
            WalkAtkE[0][1] = content.Load<Texture2D>(path + "WalkAtk1E2");
            WalkAtkE[0][2] = content.Load<Texture2D>(path + "WalkAtk1E3");
            WalkAtkE[0][3] = content.Load<Texture2D>(path + "WalkAtk1E4");

            WalkAtkW[0][0] = content.Load<Texture2D>(path + "WalkAtk1W1");
            WalkAtkW[0][1] = content.Load<Texture2D>(path + "WalkAtk1W2");
            WalkAtkW[0][2] = content.Load<Texture2D>(path + "WalkAtk1W3");
            WalkAtkW[0][3] = content.Load<Texture2D>(path + "WalkAtk1W4");

            // One stun frame per facing.
            StunE = new Texture2D[1];
            StunW = new Texture2D[1];
            StunE[0] = content.Load<Texture2D>(path + "StunE1");
            StunW[0] = content.Load<Texture2D>(path + "StunW1");

            //Fall attack
            blastE1 = new Texture2D[3]; 
            blastW1 = new Texture2D[3];
            blastE1[0] = content.Load<Texture2D>(path + "FallAtkBlastE1");
            blastW1[0] = content.Load<Texture2D>(path + "FallAtkBlastW1");
            blastE1[1] = content.Load<Texture2D>(path + "FallAtkBlastE2");
            blastW1[1] = content.Load<Texture2D>(path + "FallAtkBlastW2");
            blastE1[2] = content.Load<Texture2D>(path + "FallAtkBlastE3");
            blastW1[2] = content.Load<Texture2D>(path + "FallAtkBlastW3");
            // The fall attack hits on frames 1, 2 and 3, each with the matching blast texture,
            // 15 px behind and 65 px up.
            int[] fallHitFrames = { 1, 2, 3 }, fallXOffsets = { -15, -15, -15 }, fallYOffsets = { 65, 65, 65 };
            fallAtk = new Attack[1];
            fallAtk[0] = new MeleeAttack(fallHitFrames, fallXOffsets,fallYOffsets,
                blastE1, blastW1, 10, 0, 0, 20, this);

            // canDoubleJump is set here; while isJump is set, jump below hands straight off to
            // base.jump.
            this.canDoubleJump = true;

            //Jump attack
            blastE1 = new Texture2D[1]; blastW1 = new Texture2D[1];
            blastE1[0] = content.Load<Texture2D>(path + "JumpAtkBlastE1");
            blastW1[0] = content.Load<Texture2D>(path + "JumpAtkBlastW1");
            int[] jumpHitFrames = { 1 }, jumpXOffsets = { -35 }, jumpYOffsets = { 145 };
            jumpAtk = new Attack[1];
            jumpAtk[0] = new MeleeAttack(jumpHitFrames, jumpXOffsets, jumpYOffsets, 
                blastE1, blastW1, 10, 0, 0, 20, this);

            // Four values per animation frame for each ground attack; only the first frame of each
            // attack differs from all zeros.
            attackHitboxAdjustments = new int[2][][];
            attackHitboxAdjustments[0] = new int[5][];
            attackHitboxAdjustments[0][0] = new int[]{0, 10, 0, -50};
            attackHitboxAdjustments[0][1] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[0][2] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[0][3] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[0][4] = new int[]{0, 0, 0, 0};

            attackHitboxAdjustments[1] = new int[6][];
            attackHitboxAdjustments[1][0] = new int[]{0, 10, 0, -50};
            attackHitboxAdjustments[1][1] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[1][2] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[1][3] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[1][4] = new int[]{0, 0, 0, 0};
            attackHitboxAdjustments[1][5] = new int[]{0, 0, 0, 0};

            // Both ground attacks animate at a rate of 6.
            atkFrameRate = new int[2];
            atkFrameRate[0] = 6;
            atkFrameRate[1] = 6;

            // Shared by both ground attacks; act plays a fresh instance of it on each hit frame.
            whooshSound = content.Load<SoundEffect>("Audio\\Sounds\\Characters\\Nodachi\\meleeAtk2");

            //prejump
            prejumpE = content.Load<Texture2D>(path + "PrejumpE1");
            prejumpW = content.Load<Texture2D>(path + "PrejumpW1");

        }

        /// <summary>
        /// While isJump is set the call goes straight to base.jump. Otherwise it only starts the
        /// wind-up: the prejump image for the current facing is shown and jumpDelay is set to 20,
        /// and act calls base.jump when the count reaches zero. The velocity.Y &lt;= 0.1 test keeps
        /// a character that is falling from starting one, and jumpDelay == 0 stops a second press
        /// from restarting a countdown already running.
        /// </summary>
        public override void jump()
        {
            if (isJump)
                base.jump();
            else if (jumpDelay == 0 && velocity.Y <= 0.1f)
            {
                image = prejumpE;
                if (facing == 'W')
                    image = prejumpW;

                jumpDelay = 20;
            }
        }

        public override void act(int gameMode, bool allyDamage, List<Block> block, System.Collections.ArrayList bullet, List<attackArea> atk,
            System.Collections.ArrayList destructible, System.Collections.ArrayList mirage, System.Collections.ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // Runs before base.act so that the update base.act performs sees no horizontal speed
            // during the wind-up.
            if (jumpDelay > 0)
                this.velocity.X = 0;

            // The parameter named atk shadows the field, so the attack lookup below must use
            // this.atk.
            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);

            //Crappy attack sound code
            if (isAttack && velocity.Y == 0 && animFrame == ((MeleeAttack)this.atk[atkNumber]).actFrames[0] && !soundPlayed)
            {
                // Reached only during a ground attack (velocity.Y == 0), on the first hit frame of
                // the current attack, and once per frame; the MeleeAttack cast matches the attacks
                // built in the constructor.
                SoundEffectInstance inst = whooshSound.CreateInstance();
                inst.Volume = 0.5f * soundVol;
                // Pitch falls between -0.2 and 0.1; with both draws at 0.5 it is 0.05 - 0.1 =
                // -0.05.
                inst.Pitch = (float)random.NextDouble() * 0.1f - ((float)random.NextDouble() * 0.2f);
                inst.IsLooped = false; inst.Play();
                soundPlayed = true;
                // Recording the frame here keeps the check below from clearing soundPlayed in this
                // same update.
                lastFrame = animFrame;
            }

            // Any change of frame re-arms the sound, so an attack that reaches its first hit frame
            // again will play it again.
            if (animFrame != lastFrame)
            {
                soundPlayed = false;
                lastFrame = animFrame;
            }

            if (jumpDelay > 0)
            {
                // Set after base.act so the prejump image replaces whatever frame base.act chose,
                // and isAttack is cleared so no attack runs during the wind-up.
                image = prejumpE;
                if (facing == 'W')
                    image = prejumpW;
                this.isAttack = false;
                jumpDelay--;

                // The real jump fires on the update where the count hits zero, which is the 20th
                // act call after jump started it.
                if (jumpDelay == 0)
                    base.jump();

            }
        }
    }
}
