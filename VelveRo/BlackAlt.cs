/*
 * Defines a playable character that, when its combo string ends in "bdb", plays a five-frame
 * transform animation and then replaces itself in the player array with altForm. The swap takes
 * two steps: animate sets doTransformation when the last transform frame is reached, and the next
 * act call runs transform, which hands over health and mana relative to each form's maximum, plus
 * position and facing. Separately, the first jump from the ground is delayed by a 20-frame crouch.
 * A fast fall onto a block opens a three-frame window in which jumps go through at once, and
 * throws dust puffs into the effect list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections;

namespace VelveRo
{
    class BlackAlt : Character
    {
        /// <summary>
        /// Puff texture loaded in the constructor; its width and height size every landing puff.
        /// </summary>
        Texture2D DustPuff;
        /// <summary>
        /// Frames left before a delayed jump fires. While it is above zero, jump() starts nothing
        /// new and act counts it down.
        /// </summary>
        byte jumpDelay = 0;
        /// <summary>
        /// Set to 3 by a fast landing on a block and lowered by one at the end of each act; while
        /// above zero, jump() calls base.jump directly instead of starting the delay.
        /// </summary>
        int justlanded = 0;
        /// <summary>
        /// True while the transform animation plays; it is set by the combo and cleared by animate
        /// on the last frame or by transform.
        /// </summary>
        public bool isTransform = false;
        /// <summary>
        /// Raised by animate once the last transform frame is reached; act sees it on its next call
        /// and performs the swap.
        /// </summary>
        public bool doTransformation = false;
        /// <summary>
        /// Calls of animate per transform frame: starting at frame 1, the animation advances every
        /// 5 calls and reaches frame 5 after 4 × 5 = 20 calls.
        /// </summary>
        byte transformFrameRate = 5;

        /// <summary>
        /// Index 0 holds the east-facing frames and index 1 the west-facing ones, five each.
        /// </summary>
        Texture2D[][] Transform;
        /// <summary>
        /// Character that takes this one's slot; the constructor leaves it null, so it must be
        /// assigned before transform runs, since transform reads and writes its fields.
        /// </summary>
        public Character altForm;
        public override void jump()
        {
            //Jump if: Currently jumping, not landed, or landed in the past 3 frames
            if (isJump || !isLanded || justlanded > 0)
                base.jump();
            //Delay if this is your first jump
            else if (jumpDelay == 0)
            {
                // Crouching starts the wind-up; act keeps crouching every frame until the delay
                // reaches zero and then calls base.jump.
                crouch();
                jumpDelay = 20; //number of frames before jump occurs
            }
        }

        /// <summary>
        /// Only passes the landing height through to the base.
        /// </summary>
        public override void land(float yVal)
        {
            base.land(yVal);
        }

        public override void ActionKeyOnePress()
        {
            base.ActionKeyOnePress();
            // The substring is exactly three characters, so this matches only when the combo
            // string ends in "bdb". The length check keeps Substring from getting a negative
            // start.
            if (comboHandler.comboString.Length >= 3 && comboHandler.comboString.Substring(comboHandler.comboString.Length - 3).Contains("bdb")) // change here to change requirment to transform
            {
                // Clearing the combo keeps the same input from triggering the transform again on
                // the next press.
                comboHandler.comboString = "";
                isTransform = true;
                // animate draws Transform[dir][animFrame - 1], so starting at 1 shows array index
                // 0, with a full timer.
                animFrame = 1;
                animTimer = transformFrameRate;
            }
        }

        /// <summary>
        /// Swaps this character for altForm in the first four slots of player, found by reference.
        /// The flags are cleared before the search, so if this object isn't found the swap is
        /// dropped rather than retried, and dummyString is set instead.
        /// </summary>
        public void transform(Character[] player)
        {
            if (player == null)
            {
                dummyString = "OOPS!";
                return;
            }
            // section ends as this character's slot or stays -1. Before the search, altForm takes
            // health and mana from this form's current-to-maximum ratio applied to its own
            // maximums, and copies position and facing so the swap doesn't move or turn the
            // character.
            int section = -1;
            //altform inherits hp and position of old form
            altForm.health = (health / maxHealth) * altForm.maxHealth;
            altForm.mana = (mana / maxMana) * altForm.maxMana;
            altForm.position = position;
            altForm.facing = facing;

            isTransform = false;
            doTransformation = false;
            // Resetting altForm's counters makes its animation start from the beginning.
            altForm.animFrame = 0;
            altForm.animTimer = 0;
            for (int i = 0; i < 4; i++)
            {
                if (player[i] != null)
                {
                    if (player[i] == this)
                    {
                        section = i;
                        break;
                    }
                }
            }

            if (section == -1)
            {
                dummyString = "OOPS!";
                return;
            }
            player[section] = altForm;
            // Gives altForm its first walk frame at once, east by default and west when this form
            // faced 'W', so no old image shows before it animates.
            player[section].image = (Texture2D)player[section].WalkE[0];
            if (facing == 'W')
                player[section].image = (Texture2D)player[section].WalkW[0];
        }

        /// <summary>
        /// While transforming, plays Transform instead of the base animation. The timer drops by
        /// one per call and, at zero, advances animFrame and refills to transformFrameRate. With
        /// five frames, the flags flip when animFrame passes 4, and frame 5 is still drawn on that
        /// call.
        /// </summary>
        public override void animate()
        {
            if (isTransform)
            {
                // dir picks the Transform row: 0 for east, 1 for west.
                int dir = 0;
                if (facing == 'W') dir = 1;

                animTimer--;
                if (animTimer <= 0)
                {
                    animFrame++;
                    animTimer = transformFrameRate;
                    if (animFrame > Transform[dir].Count() - 1)
                    {
                        doTransformation = true;
                        isTransform = false;
                    }
                }
                image = Transform[dir][animFrame - 1];
            }
            else base.animate();
        }

        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect, Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // The swap comes first, but the rest of this call still runs on this object.
            if (doTransformation)
            {
                transform(player);
            }
            if (isTransform)
            {
                // Horizontal speed is zeroed every frame so the character stands still during the
                // animation.
                velocity.X = 0;
                
            }
            //Logic for Crouch Double Jump
            if (jumpDelay > 0)
            {
                crouch();
                // Shows the remaining delay count; with the 20 set by jump(), base.jump fires on
                // the 20th act call.
                dummyString = jumpDelay.ToString();
                jumpDelay--;
                if (jumpDelay == 0)
                {
                    base.jump();
                }

            }
            // Only a fall of at least 8 per frame counts. feetRect is centred on position.X, 10
            // pixels narrower than the first east fall frame, and runs from 5 above position.Y to
            // 10 below it. For a 60-pixel frame at X 200, it spans x 175 to 225.
            if (velocity.Y >= 8)
            {
                Rectangle feetRect = new Rectangle((int)position.X - ((Texture2D)fallE[0]).Width / 2 + 5, (int)(position.Y - 5), ((Texture2D)fallE[0]).Width - 10, 15);
                foreach (Block blockEntry in block)
                {
                    if (blockEntry.sprite.collisionRect().Intersects(feetRect))
                    {
                        // Each overlapping block resets the window and adds its own five puffs, so
                        // touching two blocks spawns ten.
                        justlanded = 3;

                        int puffAge = 5;
                        string puffImageLoc = "Art\\Props\\Puff";
                        Rectangle puffLoc = new Rectangle((int)position.X, (int)position.Y, DustPuff.Width, DustPuff.Height);
                        // Landing while attacking doubles the puff size.
                        if (isAttack) puffLoc = new Rectangle((int)position.X, (int)position.Y, DustPuff.Width*2, DustPuff.Height*2);
                        for (int i = 1; i <= 5; i++)
                        {
                            Sprite temp = new Sprite(DustPuff, puffImageLoc, puffLoc, .2f, false);
                            temp.age = puffAge;
                            temp.setRotationInc(90f);
                            // Each puff moves at speed 7 at a random angle from 0 to 359 and
                            // starts at a random rotation with an increment of 90. It is tinted
                            // khaki at half opacity.
                            temp.setMovement(7, random.Next(360));
                            temp.rotation = random.Next(360);
                            temp.setColor(Color.Khaki*.5f);
                            effect.Add(temp);
                        }
                    }
                }
            }
            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
            // Counting down after base.act keeps the full value through the frame in which the
            // landing was found.
            if (justlanded > 0)
            {
                justlanded--;
            }
        }

        public BlackAlt(ContentManager content) : base(content, "BlackAlt")
        {
            // Folder prefix for every texture of this character, built from its name.
            string s = "Art\\Characters\\" + name + "\\";
            playerColor = new Color(.6f, 0.0f, 0.3f);

            //Attacks
            Texture2D[] atk1EAoe = new Texture2D[2];
            Texture2D[] atk1WAoe = new Texture2D[2];

            Texture2D temp = content.Load<Texture2D>(s + "Atk1HitE1");
            atk1EAoe[0] = temp;

            temp = content.Load<Texture2D>(s + "Atk1HitW1");
            atk1WAoe[0] = temp;

            // Six numbered frames for each facing of the single standing attack.
            AtkE = new Texture2D[1][];
            AtkE[0] = new Texture2D[6];
            temp = content.Load<Texture2D>(s + "Atk1E1");
            AtkE[0][0] = temp;
            temp = content.Load<Texture2D>(s + "Atk1E2");
            AtkE[0][1] = temp;
            temp = content.Load<Texture2D>(s + "Atk1E3");
            AtkE[0][2] = temp;
            temp = content.Load<Texture2D>(s + "Atk1E4");
            AtkE[0][3] = temp;
            temp = content.Load<Texture2D>(s + "Atk1E5");
            AtkE[0][4] = temp;
            temp = content.Load<Texture2D>(s + "Atk1E6");
            AtkE[0][5] = temp;


            AtkW = new Texture2D[1][];
            AtkW[0] = new Texture2D[6];
            temp = content.Load<Texture2D>(s + "Atk1W1");
            AtkW[0][0] = temp;
            temp = content.Load<Texture2D>(s + "Atk1W2");
            AtkW[0][1] = temp;
            temp = content.Load<Texture2D>(s + "Atk1W3");
            AtkW[0][2] = temp;
            temp = content.Load<Texture2D>(s + "Atk1W4");
            AtkW[0][3] = temp;
            temp = content.Load<Texture2D>(s + "Atk1W5");
            AtkW[0][4] = temp;
            temp = content.Load<Texture2D>(s + "Atk1W6");
            AtkW[0][5] = temp;


            // The standing attack is built from the hit graphics with its x movement set to 0.
            atk = new Attack[1];
            atk[0] = new MeleeAttack(new int[] { 4 }, new int[] { 27 }, new int[] { 57 }, atk1EAoe, atk1WAoe, 10, 0, 0, 30, this);
            (atk[0]).setXMovement(0);

            // Fresh one-slot hit arrays are made before the crouch attack and again before each
            // later section.
            atk1EAoe = new Texture2D[1];
            atk1WAoe = new Texture2D[1];

            crouchAtk = new Attack[1];
            crouchAtk[0] = new MeleeAttack(new int[] { 3 }, new int[] { 8 }, new int[] { 22 }, atk1EAoe, atk1WAoe, 10, 20, 0, 60, this);
            //WalkAtk
            WalkAtkE = new Texture2D[1][];
            WalkAtkW = new Texture2D[1][];
            WalkAtkE[0] = new Texture2D[4];
            WalkAtkW[0] = new Texture2D[4];

            atk1EAoe = new Texture2D[1];
            atk1WAoe = new Texture2D[1];

            //Falling
            fallAtk = new Attack[0];
            // Empty fall and jump attack arrays give this character no attacks in those states,
            // while double jump is allowed.
            canDoubleJump = true;

            // Jump stuff
            atk1EAoe = new Texture2D[1];
            atk1WAoe = new Texture2D[1];
            jumpAtk = new Attack[0];

            //End Jump

            atkFrameRate = new int[] { 7 };

            DustPuff = content.Load<Texture2D>("Art\\Props\\Puff");

            altForm = null;
            #region animations Transform
            Transform = new Texture2D[2][];
            Transform[0] = new Texture2D[5];
            Transform[1] = new Texture2D[5];
            // n runs from 5 down to 1, so index 0 holds the files numbered 5 and the animation
            // plays from the highest number to the lowest.
            for (int i = 1; i <= 5; i++)
            {
                int n = 6 - i;
                Transform[0][i - 1] = content.Load<Texture2D>(s + "TransformE" + n);
                Transform[1][i - 1] = content.Load<Texture2D>(s + "TransformW" + n);
            }
            #endregion
        }
    }
}
