using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections;
namespace VelveRo
{
    /// <summary>
    /// Trigger like in a game, that fires an event when certain conditions are met
    /// </summary>
    class Trigger
    {
        public int minStartTime = 0;
        /// <summary>
        /// -1 means no countdown is set.
        /// </summary>
        public int countdownTimer = -1;
        public Rectangle triggerBox = Rectangle.Empty;
        public ArrayList targets = new ArrayList();
        public String condition = "";// possible conditions are: enterRect, countdown, neverAgain
        public String action = "";// possible actions are: changeMap, changeSpriteMap, monsterSpawn, changeMovement, quest/newdialog, changeQuestDialog
        public String objectType = "";// possible types are:  sprite, character, rectangle
        public int int1 = 0;
        public int int2 = 0;
        public Trigger()
        {

        }
        public void addTarget(Character c)
        {
            // objectType records the last kind of target added, so a mixed list is labelled only
            // by the last add.
            objectType = "character";
            targets.Add(c);
        }
        public void addTarget(Sprite s)
        {
            objectType = "sprite";
            targets.Add(s);
        }
        public void addTarget(Rectangle r)
        {
            objectType = "rectangle";
            targets.Add(r);
        }
        public void setTriggerBox(Rectangle tBox)
        {
            this.triggerBox = tBox;
        }
        public void setStartTime(int t)
        {
            minStartTime = t;
        }
        public void setCountdown(int t)
        {
            countdownTimer = t;
        }
        public void perform()
        {
            
        }
    }
}
