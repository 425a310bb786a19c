/*
 * Black is a playable character with a delayed ground jump, landing dust and a combo-triggered
 * swap to a second form. The constructor loads the attack, stun and transform art and builds the
 * BlackAlt partner, and the two forms keep references to each other. A "bdb" combo starts the
 * transform animation in animate, which raises doTransformation on its last frame. act then calls
 * transform, which copies health, mana, position and facing to the partner and puts it into this
 * character's slot in the player array. jump and act share jumpDelay and justlanded, so a jump
 * from standing waits through a crouch but one right after a hard landing does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace VelveRo
{
    class Black : Character
    {
        /// <summary>
        /// Loaded once in the constructor and reused for every landing puff spawned in act.
        /// </summary>
        Texture2D DustPuff;

        /// <summary>
        /// Countdown of act ticks for the crouch before a standing jump; while it is non-zero, jump
        /// starts no new wind-up.
        /// </summary>
        private byte jumpDelay = 0;
        /// <summary>
        /// Set to 3 on a hard landing and decremented after each base.act, so for a few ticks jump
        /// skips the crouch delay.
        /// </summary>
        private int justlanded = 0;

        /// <summary>
        /// Indexed [orientation][frame], with row 0 for east-facing and row 1 for west-facing,
        /// matching the orientation chosen in animate.
        /// </summary>
        Texture2D[][] Transform;
        /// <summary>
        /// True while the transform animation plays; animate draws from Transform instead of the
        /// base animation, and act holds horizontal velocity at zero.
        /// </summary>
        public bool isTransform = false;
        /// <summary>
        /// Raised by animate once the last transform frame is reached; act then performs the swap.
        /// </summary>
        public bool doTransformation = false;
        /// <summary>
        /// Ticks each transform frame stays on screen.
        /// </summary>
        byte transformFrameRate = 5;

        /// <summary>
        /// The form swapped in by transform; its own altForm points back here, so the two forms can
        /// swap back and forth.
        /// </summary>
        public Character altForm;

        public Black(ContentManager content)
            : base(content, "Black")
        {
            string rootDir = "Art\\Characters\\" + name + "\\";
            playerColor = new Color(0.6f, 0.0f, 0.3f);

            int[] hitFrame = new int[2]{2,3}; //ATK hit frame can hit an enemy
            // Each array has one entry per hit texture, so index 0 and index 1 describe the first
            // and second hit.
            int[] hAdjust = new int[2]{-12,-2}, vAdjust = new int[2]{42,52};
            Texture2D[] AtkHitE = new Texture2D[2], AtkHitW = new Texture2D[2];
            AtkHitE[0] = content.Load<Texture2D>(rootDir + "Atk1HitF1E"); AtkHitW[0] = content.Load<Texture2D>(rootDir + "Atk1HitF1W");
            AtkHitE[1] = content.Load<Texture2D>(rootDir + "Atk1HitF2E"); AtkHitW[1] = content.Load<Texture2D>(rootDir + "Atk1HitF2W");

            // One standard attack, five frames per facing.
            AtkE = new Texture2D[1][];  AtkW = new Texture2D[1][];
            AtkE[0] = new Texture2D[5]; AtkW[0] = new Texture2D[5];
            AtkE[0][0] = content.Load<Texture2D>(rootDir + "Atk1E1"); AtkW[0][0] = content.Load<Texture2D>(rootDir + "Atk1W1");
            AtkE[0][1] = content.Load<Texture2D>(rootDir + "Atk1E2"); AtkW[0][1] = content.Load<Texture2D>(rootDir + "Atk1W2");
            AtkE[0][2] = content.Load<Texture2D>(rootDir + "Atk1E3"); AtkW[0][2] = content.Load<Texture2D>(rootDir + "Atk1W3");
            AtkE[0][3] = content.Load<Texture2D>(rootDir + "Atk1E4"); AtkW[0][3] = content.Load<Texture2D>(rootDir + "Atk1W4");
            AtkE[0][4] = content.Load<Texture2D>(rootDir + "Atk1E5"); AtkW[0][4] = content.Load<Texture2D>(rootDir + "Atk1W5");

            atk = new Attack[1];
            atk[0] = new MeleeAttack(hitFrame, hAdjust, vAdjust, AtkHitE, AtkHitW, 10, 0, 0, 30, this);
            atk[0].setXMovement(0.0f);

            // crouch attack
            AtkHitE = new Texture2D[1]; AtkHitW = new Texture2D[1];
            // New arrays are built instead of overwriting the old ones, so the arrays already
            // given to the standard attack stay as they were.
            AtkHitE[0] = content.Load<Texture2D>(rootDir + "Atk1HitF2E"); AtkHitW[0] = content.Load<Texture2D>(rootDir + "Atk1HitF2W");
            hitFrame = new int[1]{3};
            hAdjust = new int[1]{8};
            vAdjust = new int[1]{22};
            crouchAtk = new Attack[1];
            crouchAtk[0] = new MeleeAttack(hitFrame, hAdjust, vAdjust, AtkHitE, AtkHitW, 10, 20, 0, 60, this);

            // walking attack
            WalkAtkE = new Texture2D[1][]; WalkAtkW = new Texture2D[1][];
            WalkAtkE[0] = new Texture2D[4]; WalkAtkW[0] = new Texture2D[4];
            WalkAtkE[0][0] = content.Load<Texture2D>(rootDir + "WalkAtk1E1"); WalkAtkW[0][0] = content.Load<Texture2D>(rootDir + "WalkAtk1W1");
            WalkAtkE[0][1] = content.Load<Texture2D>(rootDir + "WalkAtk1E2"); WalkAtkW[0][1] = content.Load<Texture2D>(rootDir + "WalkAtk1W2");
            WalkAtkE[0][2] = content.Load<Texture2D>(rootDir + "WalkAtk1E3"); WalkAtkW[0][2] = content.Load<Texture2D>(rootDir + "WalkAtk1W3");
            WalkAtkE[0][3] = content.Load<Texture2D>(rootDir + "WalkAtk1E4"); WalkAtkW[0][3] = content.Load<Texture2D>(rootDir + "WalkAtk1W4");

            //adjusting the "stun" graphics
            StunE = new Texture2D[1]; StunW = new Texture2D[1];
            StunE[0] = content.Load<Texture2D>(rootDir + "StunE1"); StunW[0] = content.Load<Texture2D>(rootDir + "StunW1");

            //falling attacks
            AtkHitE = new Texture2D[1]; AtkHitW = new Texture2D[1];
            AtkHitE[0] = content.Load<Texture2D>(rootDir + "Atk1HitF2E"); AtkHitW[0] = content.Load<Texture2D>(rootDir + "Atk1HitF2W");
            hitFrame = new int[1]{1};
            hAdjust = new int[1]{-5};
            vAdjust = new int[1]{8};
            fallAtk = new Attack[1];
            fallAtk[0] = new MeleeAttack(hitFrame, hAdjust, vAdjust, AtkHitE, AtkHitW, 10, 0, 0, 20, this);

            canDoubleJump = true;
            AtkHitE = new Texture2D[1]; AtkHitW = new Texture2D[1];
            AtkHitE[0] = content.Load<Texture2D>(rootDir + "JumpAtkHitE"); AtkHitW[0] = content.Load<Texture2D>(rootDir + "JumpAtkHitW");
            hitFrame = new int[1]{1};
            hAdjust = new int[1]{0};
            vAdjust = new int[1]{98};
            jumpAtk = new Attack[1];
            jumpAtk[0] = new MeleeAttack(hitFrame, hAdjust, vAdjust, AtkHitE, AtkHitW, 10, 0, 0, 20, this);

            // One frame rate entry, matching the single entry in atk.
            atkFrameRate = new int[1];
            atkFrameRate[0] = 7;

            this.DustPuff = content.Load<Texture2D>("Art\\Props\\Puff");
            // The partner's back-reference is set right away, so either form can call transform
            // and return to the other.
            this.altForm = new BlackAlt(content);
            ((BlackAlt)altForm).altForm = this;
            //special forms
            Transform = new Texture2D[2][];
            Transform[0] = new Texture2D[5]; Transform[1] = new Texture2D[5];
            for (int i = 1; i <= 5; i++)
            {
                Transform[0][i - 1] = content.Load<Texture2D>(rootDir + "TransformE" + i);
                Transform[1][i - 1] = content.Load<Texture2D>(rootDir + "TransformW" + i);
            }
        }

        public override void jump()
        {
            if (this.isJump || !this.isLanded || justlanded > 0)
            {
                base.jump();
            }
            else if (jumpDelay == 0)
            {
                // Standing on the ground with no recent landing: crouch and start a 20-tick
                // wind-up, and act performs the real jump when it runs out.
                crouch();
                jumpDelay = 20;
            }
        }

        public override void land(float yVal)
        {
            base.land(yVal);
        }

        //defines a special command input Black has for switching forms
        public override void ActionKeyOnePress()
        {
            base.ActionKeyOnePress();

            // Only the last three combo characters are checked, so "xbdb" matches but "bdbx" does
            // not; clearing the string stops the same input from firing again.
            if (this.comboHandler.comboString.Length >= 3 && this.comboHandler.comboString.Substring(this.comboHandler.comboString.Length - 3).Contains("bdb"))
            {
                this.comboHandler.comboString = "";
                this.isTransform = true;
                // Starts at 1 because animate draws Transform[...][animFrame - 1]; starting at 0
                // would index -1.
                this.animFrame = 1;
                this.animTimer = transformFrameRate;
            }
        }

        public void transform(Character[] player)
        {
            dummyString = "TRANSFORM!";
            if (player == null)
            {
                dummyString = "OOPS!";
            }
            else
            {
                int index = -1;
                // The partner's health and mana are set to this form's current-to-maximum ratio
                // times the partner's own maximum.
                altForm.health = (this.health / this.maxHealth) * altForm.maxHealth;
                altForm.mana = (this.mana / this.maxMana) * altForm.maxMana;
                altForm.position = this.position;
                altForm.facing = this.facing;

                // Both flags are cleared before the slot search, so if this character is not found
                // the animation still stops and dummyString shows "OOPS!".
                this.isTransform = false;
                this.doTransformation = false;
                altForm.animFrame = 0;
                altForm.animTimer = 0;

                // Only slots 0 to 3 are searched, so player must hold at least four entries; null
                // slots are skipped.
                for (int i = 0; i < 4; i++)
                {
                    if (player[i] != null)
                    {
                        if (player[i] == this)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                if (index == -1)
                {
                    dummyString = "OOPS!";
                    return;
                }

                // The partner replaces this form in the slot, and the rest of the current act call
                // still runs on this object.
                player[index] = altForm;
                // The partner gets its first walking frame for its facing, so it has a valid image
                // before its own animate runs.
                player[index].image = (Texture2D)player[index].WalkE[0];
                if (facing == 'W')
                    player[index].image = (Texture2D)player[index].WalkW[0];
            }
        }

        public override void animate()
        {
            if (isTransform)
            {
                int orientation = 0;
                if (this.facing == 'W')
                    orientation = 1;
                this.animTimer--;
                if (this.animTimer <= 0)
                {
                    this.animFrame++;
                    this.animTimer = transformFrameRate;
                    // With five frames this fires when animFrame becomes 5, about 20 ticks after
                    // the combo at a rate of 5, and that last frame stays up while act waits for
                    // the swap.
                    if (this.animFrame > Transform[orientation].Count() - 1)
                    {
                        doTransformation = true;
                    }
                }
                this.image = Transform[orientation][this.animFrame - 1];
            }
            else
            {
                base.animate();
            }
        }

        public override void act(int gameMode, bool allyDamage, List<Block> block, System.Collections.ArrayList bullet,
            List<attackArea> atk, System.Collections.ArrayList destructible, System.Collections.ArrayList mirage, System.Collections.ArrayList effect, 
            Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // Waits until the timer has counted down to 1 after the last frame, so the final frame
            // is drawn for a few ticks before the swap.
            if (doTransformation && animTimer <= 1)
            {
                transform(player);
            }

            if (isTransform)
            {
                this.velocity.X = 0;
            }

            // Holds the crouch every tick of the wind-up and calls base.jump directly on the tick
            // it reaches zero, which bypasses the delay check in the override.
            if (jumpDelay > 0)
            {
                crouch();
                dummyString = jumpDelay.ToString();
                jumpDelay--;
                if (jumpDelay == 0)
                {
                    base.jump();
                }
            }

            // The feet box is the fall sprite's width minus 10, centred on position.X and reaching
            // from 5 above to 10 below position.Y; for a width of 60 it spans X-25 to X+25.
            if (this.velocity.Y >= 8)
            {
                Rectangle feet = new Rectangle((int)this.position.X - ((Texture2D)this.fallE[0]).Width / 2 + 5, (int)this.position.Y - 5, ((Texture2D)this.fallE[0]).Width - 10, 15);
                foreach (Block blok in block)
                {
                    if (blok.sprite.collisionRect().Intersects(feet))
                    {
                        // Every block the feet box touches adds its own five puffs, so landing
                        // across two blocks spawns ten.
                        justlanded = 3;
                        int ages = 5;
                        string rootDir = "Art\\Props\\Puff";
                        Rectangle spritePos = new Rectangle((int)this.position.X, (int)this.position.Y,
                            DustPuff.Width, DustPuff.Height);

                        // Puffs are drawn at twice the size when landing during an attack.
                        if (isAttack)
                        {
                            spritePos = new Rectangle((int)this.position.X, (int)this.position.Y,
                            DustPuff.Width * 2, DustPuff.Height * 2);
                        }

                        // Each puff gets a random direction and start rotation, so the five spread
                        // out around the landing point.
                        for (int i = 1; i <= 5; i++)
                        {
                            Sprite puff;
                            puff = new Sprite(DustPuff, rootDir, spritePos, 0.2f, false);
                            puff.age = ages;
                            puff.setRotationInc(90);
                            puff.setMovement(7 , random.Next(360));
                            puff.rotation = random.Next(360);
                            puff.setColor(Color.Khaki * 0.5f);
                            effect.Add(puff);
                        }
                    }
                }
            }

            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player,soundVol);
            // Decremented after base.act, so the tick that sets 3 leaves 2, and the value reaches
            // 0 two ticks later.
            if (justlanded > 0)
            {
                justlanded--;
            }
        }
    }
}
