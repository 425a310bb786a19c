/*
 * Defines attackArea, an Attack that carries east and west sprites for one hit box whose side
 * follows the owning character's facing. Also defines CloseAction, an Ability whose act(List)
 * overload creates one attackArea beside the hero, adds it to the list and sets hero.hasFired.
 * start clears hasFired again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace VelveRo
{
    public class attackArea : Attack
    {
        /// <summary>
        /// Top-left corner of the hit box, copied into both sprites.
        /// </summary>
        public int x;
        public int y;
        public int age = 0;
        public Texture2D[] graphicE;
        public Texture2D[] graphicW;
        public int animFrameRate = 2;
        public int duration = 30;
        public Sprite spriteE;
        public Sprite spriteW;
        /// <summary>
        /// Each area has its own Random, used once per facing to pick a frame.
        /// </summary>
        private Random random = new Random();
        public Character ch;
        
        /// <summary>
        /// Draws nothing when facing is neither 'E' nor 'W'.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle viewportRect)
        {           
            if (ch.facing == 'E')
            {
                spriteE.Draw(spriteBatch, viewportRect);
            }
            if (ch.facing == 'W')
            {
                spriteW.Draw(spriteBatch, viewportRect);
            }
        }
        /// <summary>
        /// Any facing other than 'E' uses the west rectangle.
        /// </summary>
        public Rectangle collisionRect()
        {
            if (ch.facing == 'E')
            {
                return spriteE.location;
            }
            else
            {
                return spriteW.location;
            }
        }
        /// <summary>
        /// Damage, invulnerability, knockback and stun are passed to the base and assigned again
        /// here.
        /// </summary>
        public attackArea(int x, int y, Texture2D[] graphicE, Texture2D[] graphicW, int gFrameRate, float dam, int invul, float kb, int stun, int dur, Character ch) : base(dam, stun, invul, kb)
        {
            this.x = x;
            this.y = y;
            this.graphicE = graphicE;
            this.graphicW = graphicW;
            damage = dam;
            invulDur = invul;
            knockback = kb;
            this.ch = ch;
            
            duration = dur;
            stunDur = stun;


            // The shown texture is picked at random from each array, but the rectangle always
            // takes the size of the first one.
            spriteE = new Sprite(graphicE[random.Next(graphicE.Length)], "", new Rectangle(x, y, graphicE[0].Width, graphicE[0].Height), .32f, false);
            spriteE.frameRate = 1;
            spriteW = new Sprite(graphicW[random.Next(graphicW.Length)], "", new Rectangle(x, y, graphicW[0].Width, graphicW[0].Height), .32f, false);
            spriteW.frameRate = 1;
            animFrameRate = 1;
            
        }
    }

    public class CloseAction : Ability
    {
        int damage;
        int xOffset;
        int yOffset;
        int knockback;
        int stunDur;
        int invul;
        Texture2D[] graphicE;
        Texture2D[] graphicW;
        int gFrameRate;
        int atkDur;
        /// <summary>
        /// Clearing hasFired at the start lets a new use fire again.
        /// </summary>
        public override void start()
        {
            base.start();
            hero.hasFired = false;
        }
        public override void act()
        {
            base.act();
        }
        /// <summary>
        /// Spawns the hit box beside the hero. Its bottom edge sits yOffset above hero Y.
        /// </summary>
        public void act(List<attackArea> attack)
        {
            base.act();
            // East puts its left edge at hero X + xOffset. West puts it at hero X − xOffset − the
            // width of the first west graphic, mirroring it: with xOffset 10, width 40 and hero X
            // 100, east spans 110–150 and west 50–90.
            int modifier = xOffset;
            if (hero.facing == 'W')
            {
                modifier = -xOffset - graphicW[0].Width;
            }
            attackArea a = new attackArea((int)hero.position.X + modifier, (int)hero.position.Y - yOffset - (graphicE[0].Height), graphicE, graphicW, gFrameRate, damage, invul, knockback, stunDur, atkDur,hero);
            attack.Add(a);
            // Set only after the area is in the list.
            hero.hasFired = true;
        }
        public override void end()
        {
            base.end();
        }
        /// <summary>
        /// Stores the hit-box settings and marks this ability's type as "close"; the animation,
        /// cost, duration and cooldown settings go to the base.
        /// </summary>
        public CloseAction(int dam, Texture2D[] graphicE, Texture2D[] graphicW, int gFrameRate, int atkDur, int xOffset, int yOffset, int kb, int stunDur, int invul, int cost, int dur, int cooldown, bool isAnim, bool isOverlay, Texture2D[] animE, Texture2D[] animW, Texture2D[] overlayE, Texture2D[] overlayW, Character ch,int comboNum)
            : base(cost, dur, cooldown, isAnim, isOverlay, animE, animW, overlayE, overlayW, ch, comboNum)
        {

            damage = dam;
            this.graphicE = graphicE;
            this.graphicW = graphicW;
            this.gFrameRate = gFrameRate;
            this.stunDur = stunDur;
            this.xOffset = xOffset;
            this.yOffset = yOffset;
            this.knockback = kb;
            this.invul = invul;
            this.atkDur = atkDur;
            this.type = "close";
        }
    }
}
