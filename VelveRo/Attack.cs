using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    /*********
     * This is the base class for attacks, holding the
     * damage, stun, invulnerability and knockback values.
     */
    public class Attack
    {
        //when this variable is set, the character gets a maximum x-movement
        public float xMovement = 0f;

        //the damage (if any) the attack does
        public float damage = 5;

        //the duration (if any) the attack causes the target to be stunned
        public int stunDur = 0;

        //the duration (if any) the target is invulnerable afterwards
        public int invulDur = 0;

        //the degree of knockback caused by the attack.
        public float knockback = 0f;

        /// <summary>
        /// Base values that melee and ranged attacks pass up from their own constructors.
        /// </summary>
        public Attack(float dam, int stun, int invul, float kb)
        {
            damage = dam;
            stunDur = stun;
            invulDur = invul;
            knockback = kb;
        }

        //sets the x-movement maximum
        public void setXMovement(float x)
        {
            // Sets the most the character can move along x while attacking; Saffron sets 0.
            xMovement = x;
        }
    }
}
