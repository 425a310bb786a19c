/*
 * Defines the Mitz character. The constructor loads walk-attack and stun frames, two default
 * abilities, a shot sound and the Electroburst secondary ability with its overlay sprites.
 * Pressing the second action key starts the burst; each hold call advances burstTime, drains mana
 * and spins the overlays, and releasing ends the burst and resets the timer. Past secondBurstMark,
 * a hit taken changes Mitz's health and mana and returns amplified damage to the attacker, adding
 * a bolt line and a shock sprite. act ages these effects and drops them after 15 ticks, and draw
 * renders them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;
using Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    internal class Mitz : Character
    {
        bool burstActive = false;
        Sprite burstOverlay1;
        Sprite[] burstOverlay2;
        /// <summary>
        /// Counts hold calls since the last release. Passing 30 shows the first overlay, passing 60
        /// adds the second overlay and hit reflection, and past 420 the burst switches off.
        /// </summary>
        int burstTime = 0;
        int firstBurstMark = 30;
        int secondBurstMark = 60;
        int burstTimeMax = 420;
        /// <summary>
        /// Mana removed per hold call while active; a full 420-call burst drains about 420 × 0.17 ≈
        /// 71.4.
        /// </summary>
        float burstManaDrain = .17f;
        SoundEffect bulletSound;
        Texture2D electrobolt;
        Texture2D shockBurst;
        Texture2D shockBullet;
        Vector2 burstCenter;
        /// <summary>
        /// Bolts use Line.data1 and shock sprites use Sprite.age as their age, counted in act
        /// updates.
        /// </summary>
        List<Line> bolts;
        List<Sprite> shockBursts;
        /// <summary>
        /// Reflected damage factor: a 10-damage hit returns 25 to the attacker.
        /// </summary>
        float burstDamageReturnMultiplier = 2.5f;
        public Mitz(ContentManager content)
            : base(content, "Mitz")
        {
            string fileLoc = "Art\\Characters\\" + name + "\\";
            canDoubleJump = true;
            playerColor = new Color(0, .8f, 1);
            // Walk-attack frames are indexed [variant][frame]; Mitz has one variant of four frames
            // for each facing.
            WalkAtkE = new Texture2D[1][];
            WalkAtkW = new Texture2D[1][];
            WalkAtkE[0] = new Texture2D[4];
            WalkAtkW[0] = new Texture2D[4];
            Texture2D TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1E1");
            WalkAtkE[0][0] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1E2");
            WalkAtkE[0][1] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1E3");
            WalkAtkE[0][2] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1E4");
            WalkAtkE[0][3] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1W1");
            WalkAtkW[0][0] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1W2");
            WalkAtkW[0][1] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1W3");
            WalkAtkW[0][2] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "WalkAtk1W4");
            WalkAtkW[0][3] = TempE;

            StunE = new Texture2D[1];
            StunW = new Texture2D[1];
            TempE = content.Load<Texture2D>(fileLoc + "StunE1");
            StunE[0] = TempE;
            TempE = content.Load<Texture2D>(fileLoc + "StunW1");
            StunW[0] = TempE;

            defaultActionManaDrain = .2f;
            defaultAction = new Ability[2];
            defaultAction[0] = loadAbilFromFile('A',content);
            defaultAction[1] = loadAbilFromFile('B', content);
            
            bulletSound = content.Load<SoundEffect>("Audio\\Sounds\\Characters\\Mitz\\44MagSingleShot");

            #region Secondary Abilities
            secondaryAction = new Ability[1];
            secondaryActionManaDrain = manaRegen;
            //Electroburst
            Texture2D[] electrobust1 = { content.Load<Texture2D>(fileLoc + "ElectroburstAnimE1") };
            
            Ability Electroburst = new Ability(0, 60, 5, true, false, electrobust1, electrobust1, null, null, this, 15);
            secondaryAction[0] = Electroburst;
            Texture2D overlay1Text = content.Load<Texture2D>(fileLoc + "ElectroburstOverlay1");
            Texture2D overlay2Text = content.Load<Texture2D>(fileLoc + "ElectroburstOverlay2");

            burstOverlay1 = new Sprite(overlay1Text, fileLoc + "ElectroburstOverlay1", new Rectangle(0, 0, overlay1Text.Width, overlay1Text.Height), false);
            burstOverlay1.drawDepth = .12f;
            burstOverlay1.rotationCenter = new Vector2(overlay1Text.Width / 2, overlay1Text.Width / 2);
            burstOverlay2 = new Sprite[2];
            burstOverlay2[0] = new Sprite(overlay2Text, fileLoc + "ElectroburstOverlay2", new Rectangle(0, 0, overlay2Text.Width, overlay2Text.Height), false);
            burstOverlay2[0].drawDepth = .119f;
            burstOverlay2[0].rotationCenter = new Vector2(overlay2Text.Width / 2, overlay2Text.Width / 2);
            burstOverlay2[1] = new Sprite(overlay2Text, fileLoc + "ElectroburstOverlay2", new Rectangle(0, 0, overlay2Text.Width, overlay2Text.Height), false);
            burstOverlay2[1].drawDepth = .119f;
            // The second copy of the outer overlay starts 30 degrees ahead, so the two copies of
            // one texture begin offset.
            burstOverlay2[1].rotation = MathHelper.ToRadians(30);
            burstOverlay2[1].rotationCenter = new Vector2(overlay2Text.Width / 2, overlay2Text.Width / 2);

            // Half the overlay width is used as the height above Mitz's position where reflection
            // bolts start.
            burstCenter = new Vector2(overlay2Text.Width / 2, overlay2Text.Width/2);
            bolts = new List<Line>();
            shockBursts = new List<Sprite>();
            electrobolt = content.Load<Texture2D>(fileLoc + "ElectroBolt");
            shockBurst = content.Load<Texture2D>(fileLoc + "ShockBurst");
            shockBullet = content.Load<Texture2D>(fileLoc + "Bullet2");
            #endregion
        }

        #region Game Methods
        public override void act(int gameMode, bool allyDamage, List<Block> block, ArrayList bullet, List<attackArea> atk, ArrayList destructible, ArrayList mirage, ArrayList effect,
            Texture2D[] stunGraphics, bool noClip, Map map, Character[] player, float soundVol)
        {
            // Effects are aged before base.act and pruned right away, so each lasts until its
            // counter passes 15.
            if (bolts.Count > 0)
            {
                foreach (Line l in bolts)
                {
                    ++l.data1;
                }
                checkBoltAges();
            }
            if (shockBursts.Count > 0)
            {
                foreach (Sprite s in shockBursts)
                {
                    ++s.age;
                }
                checkBurstAges();
            }
            // While the burst is active, velocity is replaced before base.act runs, which
            // overrides any other movement for that update.
            if(burstActive)
                velocity = new Vector2(0, -.2f);
            base.act(gameMode, allyDamage, block, bullet, atk, destructible, mirage, effect, stunGraphics, noClip, map, player, soundVol);
            // The shot sound plays after base.act, so it sees this update's animation frame; its
            // volume is 0.3 of soundVol, for example 0.27 at 0.9.
            if (isAttack && animFrame == 2 && !hasFired)
            {
                SoundEffectInstance dodge = bulletSound.CreateInstance();
                dodge.Volume = .3f * soundVol;
                dodge.IsLooped = false;
                dodge.Pitch = 0f;
                dodge.Play();
            }
            // Combo 1 plays a shot on both frames 2 and 3; the frame-3 shot gets its pitch raised
            // by 0.3 × soundVol.
            if (activeCombo.Contains(1))
            {
                if ((animFrame == 2 || animFrame == 3) && !hasFired)
                {
                    SoundEffectInstance dodge = bulletSound.CreateInstance();
                    dodge.Volume = .3f * soundVol;
                    dodge.IsLooped = false;
                    if (animFrame == 3)
                        dodge.Pitch = .3f * soundVol;
                    dodge.Play();
                }
            }
        }

        public override void draw(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            // Overlays are drawn before base.draw: the inner one once burstTime passes 30, and
            // both outer copies once it passes 60.
            if (burstActive && burstTime > firstBurstMark)
            {
                burstOverlay1.Draw(spriteBatch, viewportRect);
            }
            if (burstActive && burstTime > secondBurstMark)
            {
                foreach (Sprite s in burstOverlay2)
                {
                    s.Draw(spriteBatch, viewportRect);
                }
            }
            // The Electroburst frame is set on every draw while active, just before base.draw
            // renders the character.
            if (burstActive)
            {
                image = secondaryAction[0].animE[0];
            }
            if (bolts.Count > 0)
            {
                foreach (Line l in bolts)
                {
                    Sprite.linearDraw(spriteBatch, l, electrobolt, 0, Color.White, .1f, true);
                }
            }
            if (shockBursts.Count > 0)
            {
                foreach (Sprite s in shockBursts)
                {
                    s.Draw(spriteBatch, viewportRect);
                }
            }
            base.draw(spriteBatch, viewportRect);
            
        }

        public override void ActionKeyOnePress()
        {
            base.ActionKeyOnePress();
        }

        public override void ActionKeyHold(ArrayList bullet, List<attackArea> atk, ArrayList effect)
        {
            base.ActionKeyHold(bullet, atk, effect);
        }

        /// <summary>
        /// Only the second burst stage reacts to hits here; otherwise this override does nothing
        /// and does not call the base OnHit. The damage goes negated to damHealth and unchanged to
        /// damMana.
        /// </summary>
        public override void OnHit(Attack atk, Character attacker)
        {
            if (burstActive && burstTime > secondBurstMark)
            {
                damHealth(-atk.damage);
                damMana(atk.damage);
                // The bolt runs from Mitz, raised by burstCenter.Y, to the attacker's vertical
                // middle, and the shock sprite is centred on that same point.
                bolts.Add(new Line(new Vector2(position.X, position.Y - burstCenter.Y), new Vector2(attacker.position.X, attacker.position.Y - attacker.image.Height / 2)));
                attacker.damHealth(atk.damage*burstDamageReturnMultiplier);
                shockBursts.Add(new Sprite(shockBurst, "", new Rectangle((int)(attacker.position.X - shockBurst.Width / 2), (int)(attacker.position.Y - attacker.image.Height/2 - shockBurst.Height/2), shockBurst.Width, shockBurst.Height), .11f, false));
            }
        }
        public override void SecondActionKeyHold(ArrayList bullet, List<attackArea> atk, ArrayList effect)
        {
            // The check comes before the increment and drain, so the call that ends the burst and
            // every later call while the key stays held drain nothing.
            if (mana <= 1 || burstTime > burstTimeMax)
                burstActive = false;
            ++burstTime;
            
            if (burstActive)
                mana -= burstManaDrain;
            if (burstTime > firstBurstMark)
            {
                // Overlay positions and spins update on every hold call, even after the burst has
                // switched off, but draw shows them only while burstActive. All three are raised
                // by half of burstOverlay1's height.
                burstOverlay1.location.X = (int)position.X;
                burstOverlay1.location.Y = (int)position.Y - (burstOverlay1.image.Height/2);
                // On each call the inner overlay turns 5 degrees, and the outer copies turn -15
                // and +30 degrees.
                burstOverlay1.rotation += MathHelper.ToRadians(5);
            }
            if (burstTime > secondBurstMark)
            {
                burstOverlay2[0].location.X = (int)position.X;
                burstOverlay2[0].location.Y = (int)position.Y - (burstOverlay1.image.Height / 2);
                burstOverlay2[0].rotation += MathHelper.ToRadians(-15);
                burstOverlay2[1].location.X = (int)position.X;
                burstOverlay2[1].location.Y = (int)position.Y - (burstOverlay1.image.Height / 2);
                burstOverlay2[1].rotation += MathHelper.ToRadians(30);
            }
        }
        /// <summary>
        /// Removing from the list inside foreach would invalidate the enumerator. So it removes one
        /// expired bolt, restarts the scan by recursion and breaks out of the stale loop; the
        /// recursion goes one level deeper for each bolt removed.
        /// </summary>
        public void checkBoltAges()
        {
            foreach (Line l in bolts)
            {
                if (l.data1 > 15)
                {
                    bolts.Remove(l);
                    checkBoltAges();
                    break;
                }
            }
        }
        /// <summary>
        /// Runs the same remove-and-restart scan as checkBoltAges, for shock sprites past age 15.
        /// </summary>
        public void checkBurstAges()
        {
            foreach (Sprite s in shockBursts)
            {
                if (s.age > 15)
                {
                    shockBursts.Remove(s);
                    checkBurstAges();
                    break;
                }
            }
        }
        /// <summary>
        /// This does not reset burstTime. After a timeout without a release, burstTime is still
        /// above 420, so the next hold call switches the burst off again.
        /// </summary>
        public override void SecondActionKeyOnePress()
        {
            burstActive = true;
        }
        public override void SecondActionKeyRelease()
        {
            // Resetting burstTime here lets the next press climb through the 30 and 60 marks
            // again.
            burstActive = false;
            burstTime = 0;
        }
        #endregion
    }
}
