using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace VelveRo
{
    /*********
     * This class handles the combos performed by the Ravens
     * and Saffrons. It keeps track of all the combos and
     * if they combo has been met then the ability is cast
     */
    public class ComboHandler
    {
        Character p;

        //the moves entered so far
        public string comboString = "";

        //the length of time you've been idle
        public int idleTime = 0;

        /*********
         * This method adds a move performed to the
         * combo string and deletes extra chars that are older.
         */
        public void add(char c)
        {
            // Any new move restarts the idle count that doCombo uses to clear the string.
            idleTime = 0;
            comboString += c;
            // Once the string passes 10 moves, only the newest 11 are kept, so older moves drop
            // off the front.
            if (comboString.Length > 10)
            {
                comboString = comboString.Substring(comboString.Length - 11);
            }
        }

        //Clears the combo
        public void clear()
        {
            comboString = "";
        }

        /**********
         * Starts every ability belonging to the given combo
         * number if there is enough mana and none of them
         * is cooling down. A value of -1 means no combo.
         */
        public void doCombo(int c)
        {
            //if there's one second since a keystroke, clear the combo
            idleTime ++;
            // After 30 calls to doCombo with no new move, the stored moves are thrown away.
            if (idleTime >= 30)
            {
                clear();
            }

            // A value of -1 only advances the idle timer and leaves the combo string alone.
            if (c != -1)
            {
                //these initializers ensure that we have enough mana
                //to use
                float mCost = 0, cd = 0;
                // The mana costs and cooldowns of every ability sharing this combo number are
                // summed, so the combo fires only if all of them can fire together.
                foreach (Ability j in p.combo)
                {

                    if (j.comboNumber == c)
                    {
                        mCost += j.mpCost;
                        cd += j.cooldown;

                    }
                }

                // A positive cooldown total on any matching ability blocks the whole combo. Mana
                // is compared here, not deducted.
                if (p.mana >= mCost && cd <= 0)
                {
                    //This iterates through the list of abilities
                    foreach (Ability j in p.combo)
                    {

                        //this checks to see if the ability is to be used or not
                        if (j.comboNumber == c)
                        {
                            // Every matching ability starts in the same call.
                            j.start();

                        }
                    }
                }


                //call the clear method and have the combo be cleared


                clear();
            }
        }

        //This method checks the amount of times the given character
        //appears in the string that matches the combo. This
        //way multiple combos can be done within a given
        //combo string

        public int checkCombo(String st)
        {
            //this checks to see if the character selected is repeated
            //anytime in the combo

            for (int x = 0; x < p.comboString.Count(); x++)
            {
                if (st == p.comboString[x])
                {
                    return x;
                }
            }

            //so long as the recursion does not end
            if (st.Length >= 1)
            {
                // Retries with the first character removed, so a shorter tail can still match; an
                // empty string ends with -1.
                return checkCombo(st.Substring(1));
            }
            return -1;
        }

        public ComboHandler(Character p)
        {
            comboString = "";
            this.p = p;
        }
    }

}
