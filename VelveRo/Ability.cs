/*
 * Models a timed ability that a character can use. start charges the mana cost, resets the hero's
 * animation frame and timer, arms the cooldown and records the ability's combo number in the
 * hero's activeCombo list. The matching countdown goes in comboTimer at the same index. end
 * removes that pair and, once no combo is left, puts back the first walking frame for the hero's
 * facing. act does nothing here, so subclasses override the three virtual methods and call the
 * base versions first.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace VelveRo
{
    public class Ability
    {
            public float mpCost = 0;// Magic Point cost
            public bool isAnim = false; // Is there an animation
            public bool isOverlay = false; // Is there an overlay Animation
            public Texture2D[] animE; // Animated East
            public Texture2D[] animW; // Animated West
        public Texture2D[] overlayE; // Overlaid East
        public Texture2D[] overlayW; // Overlaid West
            public Character hero;
            public int duration;
            public int comboNumber = 0;
            public int cooldown = 0;//in ms
            /// <summary>
            /// Copied into cooldown each time start runs; the constructor leaves cooldown itself at
            /// 0.
            /// </summary>
            public int maxCooldown = 0;//in ms
            public int frameRate = 7;
            public String type = "";
            public bool isActive = false;

            public Ability(int cost, int dur, int cooldown, bool isAnim, bool isOverlay,
                Texture2D[] animE, Texture2D[] animW, Texture2D[] overlayE, Texture2D[] overlayW,
                Character ch, int comboNum)
            {
                mpCost = cost;
                this.isAnim = isAnim;
                this.isOverlay = isOverlay;
                this.animE = animE;
                this.animW = animW;
                this.overlayE = overlayE;
                this.overlayW = overlayW;
                type = "empty";
                hero = ch;
                this.comboNumber = comboNum;
                duration = dur;
                this.cooldown = 0;
                maxCooldown = cooldown;
            }
            /// <summary>
            /// Empty on purpose so subclasses can add per-update behaviour without having to call
            /// anything.
            /// </summary>
            public virtual void act() { }
            public virtual void start()
            {
                isActive = true;
                hero.damMana(mpCost);
                hero.animFrame = 1;
                hero.animTimer = 0;

                // Rearms the cooldown on every use, whatever value it held before.
                cooldown = maxCooldown;
                    // put into effect
                if(hero.activeCombo.Contains(comboNumber))
                    hero.comboTimer[hero.activeCombo.IndexOf(comboNumber)]=duration;
                else
                {
                    // activeCombo and comboTimer are parallel lists, so both get an entry to keep
                    // their indices aligned. A combo number already present only has its timer
                    // refreshed to duration, never a duplicate entry.
                    hero.activeCombo.Add(comboNumber);
                    hero.comboTimer.Add(duration);
                }
                // display animation
                if (isAnim)
                {
                    // animFrame was just set to 1, so index 0 is the first frame. A facing other
                    // than 'E' or 'W' leaves the image unchanged.
                    if (hero.facing == 'E')
                        hero.image = animE[hero.animFrame - 1];
                    if (hero.facing == 'W')
                        hero.image = animW[hero.animFrame - 1];
                }

            }
            public virtual void end()
            {
                isActive = false;
                // Removes only the first matching entry, taking the same index from both lists so
                // they stay paired; break stops after one removal.
                for (int i = 0; i < hero.activeCombo.Count; i++)
                {
                    if (hero.activeCombo[i] == comboNumber)
                    {
                        hero.comboTimer.RemoveAt(i);
                        hero.activeCombo.RemoveAt(i);
                        break;
                    }
                }
                if (hero.activeCombo.Count == 0)
                {
                    // The east frame is assigned first and replaced only for 'W', so any other
                    // facing ends up on the east frame.
                    hero.image = (Texture2D)hero.WalkE[0];
                    if(hero.facing =='W')
                        hero.image = (Texture2D)hero.WalkW[0];
                }
               
            }
        }
}
