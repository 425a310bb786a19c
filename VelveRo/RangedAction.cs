/*
 * An ability that fires projectiles during chosen animation frames. The constructor builds one
 * RAttack template from the hero's position and the given stats. start clears the hero's hasFired
 * flag. act(ArrayList) fires once, the first time the hero's animation frame matches an entry of
 * actFrames, then sets hasFired so later matching frames in the same use add nothing. spawnBullet
 * makes each projectile as a clone of the template, mirrored when the hero faces west.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelveRo
{
    public class RangedAction : Ability
    {
        //ResourceField
        int[] blastFrames;
        int[] actFrames;
        float fireAngle;
        float spread;
        int yBlastOffset;
        int yBulletOffset;
        int xBlastOffset;
        int xBulletOffset;
        /// <summary>
        /// Only this initializer sets it, so each firing makes one bullet.
        /// </summary>
        int bulletCount = 1;

        //Spawnable Attack
        RAttack rAttack;

        public override void start()
        {
            base.start();
            // Clearing the flag here is what lets this use fire again.
            hero.hasFired = false;
            
        }

        public RAttack spawnBullet()
        {
            // The bullet's x offset is flipped to the other side of the hero when facing west.
            int dx = xBulletOffset;
            if (hero.facing == 'W')
                dx = -xBulletOffset;

            // The random offset covers spread times a value in [0,1) minus spread/2, so it falls
            // between -spread/2 and spread/2 degrees. With spread 10 the range is -5 to 5.
            float angle = MathHelper.ToRadians(fireAngle + 
                (float)((hero.random.NextDouble() * spread) - (spread / 2)));

            if (hero.facing == 'W')
                angle = MathHelper.Pi-angle;
            // The clone starts offset from the hero's current position, not from where the
            // template was built.
            RAttack rA = rAttack.clone(hero.position.X + dx,hero.position.Y - yBulletOffset,angle,hero);
            return rA;
        }

        public override void act()
        {
            base.act();
        }
        public void act(System.Collections.ArrayList bullet)
        {
            base.act();
            //Make each frame The Charater Describes as act have a chance to make/make the bullet(s)
            foreach (int j in actFrames)
                if (hero.animFrame == j && !hero.hasFired)
                {
                    // Bullets in one firing all appear on the same frame, but each gets its own
                    // random spread.
                    for (int i = 0; i < bulletCount; i++)
                        hero.fireBullet(spawnBullet(),bullet);
                    hero.hasFired = true;
                    
                }
        }

        public override void end()
        {
            base.end();
        }



        //Constructor

        public RangedAction(int[] blastFrames, int[] actFrames, Texture2D bulletImg, int xBlastOffset, int yBlastOffset, int xBulletOffset, int yBulletOffset, float fireAngle, float spread, float fireSpeed,
            int damage, int stunDur, int invulDur, int knockback, int cost, int dur, int cooldown, 
            bool isAnim, Texture2D[] animE, Texture2D[] animW, bool isOverlay, Texture2D[] overlayE, Texture2D[] overlayW, Character ch, int comboNum)
            : base(cost, dur, cooldown, isAnim, isOverlay, animE, animW, overlayE, overlayW, ch, comboNum)
        {
            type = @"range";
            //Set BlastOverlay Frames
            this.blastFrames = blastFrames;
            this.actFrames = actFrames;
            this.spread = spread;
            this.fireAngle = fireAngle;

            this.xBlastOffset = xBlastOffset;
            this.yBlastOffset = yBlastOffset;

            this.xBulletOffset = xBulletOffset;
            this.yBulletOffset = yBulletOffset;

            // The template takes the hero's position at build time; spawnBullet passes fresh
            // coordinates to clone on each shot.
            rAttack = new RAttack(hero.position.X, hero.position.Y, fireAngle, fireSpeed,
                bulletImg,damage,stunDur,invulDur,knockback,hero);

        }

    }
}
