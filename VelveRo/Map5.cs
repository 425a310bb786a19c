using System;
using System.Collections.Generic;
using System.Linq;
using Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    /// <summary>
    /// The boss stage. Doors close the arena when the stage starts and open again once bossKilled
    /// is set. Eight lifts sink while stood on and rise back when left alone.
    /// </summary>
    public class Map5 : Map
    {
        //This is a list of platforms specific to this map,
        //allowing the lifts to move upon detecting whether
        //a player has stepped on them
        List<Block> hydPlat = new List<Block>();
        /// <summary>
        /// Every door here is also in the main block list, so moving its sprite moves its
        /// collision.
        /// </summary>
        List<Block> doorLock = new List<Block>();
        Character boss = null;

        //a check to see if the doors are currently closing
        bool doorsSealed = false;

        //check if the player has entered
        bool fightStarted = false;

        //If a boss is killed, this map raises its barriers
        bool bossKilled = false;

        //This checks to see if a player is standing on a pipe
        int noPlayerOnPipes = 0;
        /// <summary>
        /// The total distance moved, added over all doors. Each door moves 2.5 px per frame, so
        /// with 3 doors a frame adds 7.5, and the doors stop at 190 * 3 = 570, each door having
        /// moved 190 px.
        /// </summary>
        float doorLockDistance = 0f;

        public override void act(Character[] player)
        {
            base.act(player);

            //Create collision rectangles for sprites to see if players step on
            //them
            for (int i = 0; i < hydPlat.Count; i++)
            {
                // Rebuilt each frame because the lifts move. The 52 x 20 box is inset 10 px on
                // each side of a 72 px lift and starts 5 px above its top.
                sRect[i] = new Rectangle(hydPlat[i].sprite.location.X + 10, hydPlat[i].sprite.location.Y - 5, 52, 20);
            }

            //check if the fight is started
            if (!fightStarted)
            {
                for (int i = 0; i < doorLock.Count; i++)
                {
                    // The check is made before each door moves, so all doors stop on the same
                    // frame.
                    if (doorLockDistance < 190 * doorLock.Count)
                    {
                        doorLock[i].sprite.position.Y += 2.5f;
                        doorLockDistance += 2.5f;
                    }
                }

                // This runs without any player check, so the doors start closing as soon as the
                // map acts.
                if (doorLockDistance >= 190 * doorLock.Count)
                {
                    doorsSealed = true;
                    fightStarted = true;
                }
            }

            if (bossKilled)
            {
                for (int i = 0; i < doorLock.Count; i++)
                {
                    // Runs the closing step in reverse until the total distance is back to 0.
                    if (doorLockDistance > 0)
                    {
                        doorLock[i].sprite.position.Y -= 2.5f;
                        doorLockDistance -= 2.5f;
                    }
                }
            }

            //once the fight has started and isn't already over
            if (fightStarted)
            {
                // Counts frames since a player last touched a lift. Touching a lift resets it,
                // so it only grows while lifts are left alone.
                noPlayerOnPipes++;
                //runs once for each pipe
                for (int i = 0; i < hydPlat.Count; i++)
                {
                    foreach (Character p in player)
                    {
                        //The pipes only react to living players
                        //that are standing on them or falling onto them.
                        if (p != null && p.velocity.Y >= 0 && !p.isDead)
                        {
                            if (sRect[i].Intersects(p.collisionRect()))
                            {
                                //since the pipe is stepped on, it sinks at
                                //1.00 pixel per frame, carrying the player with it
                                Block pipe = hydPlat[i];
                                bool playerOnBlackPipe = true;
                                noPlayerOnPipes = 0;

                                foreach (Block b in hydPlat)
                                {
                                    if (b == pipe)
                                    {
                                        b.sprite.position.Y += 1.00f;
                                        // The player is moved the same 1 px so they stay on the
                                        // sinking lift.
                                        p.position.Y += 1.00f;
                                        noPlayerOnPipes = 0;

                                        //Set a floor for the pipe
                                        if (b.sprite.position.Y >= (BG.image.Height - 20 - 15))
                                        {
                                            b.sprite.position.Y = (BG.image.Height) - 20 - 15;
                                            playerOnBlackPipe = false;
                                        }
                                    }
                                }

                                //move the pipes not being stepped on up at 0.14 pixels per frame
                                foreach (Block b in hydPlat)
                                {
                                    if (playerOnBlackPipe)
                                    {
                                        if (b != pipe)
                                        {
                                            // One seventh of a pixel per frame. It is applied once
                                            // per player touching a lift, so two players raise the
                                            // others twice as fast.
                                            b.sprite.position.Y -= 1f / 7;
                                            // Keeps the raised lifts from going higher than 100 px
                                            // below the point where their full image would fit.
                                            if (b.position().Y <= BG.image.Height - b.sprite.image.Height + 100)
                                            {
                                                b.sprite.position.Y = BG.image.Height - b.sprite.image.Height + 100;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // Stricter than zero so that one frame without contact does not start the return.
                // Every frame adds 1.
                if (noPlayerOnPipes > 5)
                {
                    //else, the black pipes move back to their default positions

                        foreach (Block pipes in hydPlat)
                        {
                            // 430 is the resting y given to every lift in the constructor.
                            if (pipes.sprite.position.Y != 430)
                            {
                                //the lift drifts back at 0.01 pixels per frame, and faster
                                //while it is far below its default position
                                if (pipes.sprite.position.Y > 430)
                                {
                                    pipes.sprite.position.Y -= 0.01f;

                                    // Below 500 a lift returns 0.51 px per frame instead of 0.01,
                                    // so deep lifts come back quickly.
                                    if (pipes.sprite.position.Y > 500)
                                    {
                                        pipes.sprite.position.Y -= 0.5f;
                                    }
                                }
                                if (pipes.sprite.position.Y < 430)
                                {
                                    pipes.sprite.position.Y += 0.01f;
                                }
                            }
                        }
                }
            }
        }

        public Map5(ContentManager content)
            : base(content)
        {
            //this presets the background image
            BGLoc = @"Art\Maps\Map5";
            Texture2D tex = content.Load<Texture2D>(BGLoc);
            BG = new Sprite(tex, BGLoc, new Rectangle(0, 0, tex.Width, tex.Height), 1, false);

            // The spawn point, level with the lifts' resting height of 430.
            startX = 50;
            startY = 430;


            //create borders
            string terrainKey = @"Art\Platforms\Plated20";
            Texture2D platform = content.Load<Texture2D>(terrainKey);
            // The floor, 20 px high along the whole bottom of the background.
            Block b = new Block(platform, terrainKey, new Rectangle(0, tex.Height - 20, tex.Width, 20), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);

            // The left wall is split, with a gap from 230 to 430 for the first entrance zone.
            b = new Block(platform, terrainKey, new Rectangle(0, -10, 20, 240), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);

            // Lower left wall. It leaves a second gap of 220 px above the floor for the lower
            // entrance.
            b = new Block(platform, terrainKey, new Rectangle(0, 430, 20, tex.Height - 430 - 220), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);

            // The right wall leaves a 200 px opening ending 520 px above the bottom, covered by
            // the right exit zone.
            b = new Block(platform, terrainKey, new Rectangle(tex.Width - 20, -10, 20, tex.Height - 520 - 200 + 10), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);
            b = new Block(platform, terrainKey, new Rectangle(tex.Width - 20, tex.Height - 520, 20, 620), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);

            //ceiling
            b = new Block(platform, terrainKey, new Rectangle(0, -30, tex.Width, 40), 0.35f, true);
            b.setAsImpassable();
            block.Add(b);
            

            //This loads the moving lift blocks used in this level.
            terrainKey = @"Art\Platforms\CatwalkLift1";
            Texture2D platform2 = content.Load<Texture2D>(terrainKey);

            // A decorative lift on a sine path. It is not in hydPlat, so stepping on it does not
            // sink it.
            Block c = new Block(platform2, terrainKey, new Rectangle(20, BG.image.Height - 20, 72, 15), 0.25f, true);
            c.setAsPlatform();
            c.sprite.setSinMovement(0.7f, 7.8f, -90, 0);
            block.Add(c);

            terrainKey = @"Art\Platforms\CatwalkLift2";
            platform2 = content.Load<Texture2D>(terrainKey);
            c = new Block(platform2, terrainKey, new Rectangle(20, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            // sRect entries must match hydPlat by index, because act overwrites sRect[i] for each
            // lift.
            sRect.Add(new Rectangle(hydPlat[0].sprite.location.Left + 10, hydPlat[0].sprite.location.Top - 5, 52, 20));

            // Lifts are spaced 180 px apart after the first gap of 190 px; the last lift is placed
            // against the right wall.
            c = new Block(platform2, terrainKey, new Rectangle(20 + 190, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[1].sprite.location.Left + 10, hydPlat[1].sprite.location.Top - 5, 52, 20));
            c = new Block(platform2, terrainKey, new Rectangle(20 + 370, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[2].sprite.location.Left + 10, hydPlat[2].sprite.location.Top - 5, 52, 20));

            c = new Block(platform2, terrainKey, new Rectangle(20 + 550, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[3].sprite.location.Left + 10, hydPlat[3].sprite.location.Top - 5, 52, 20));

            c = new Block(platform2, terrainKey, new Rectangle(20 + 730, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[4].sprite.location.Left + 10, hydPlat[4].sprite.location.Top - 5, 52, 20));

            c = new Block(platform2, terrainKey, new Rectangle(20 + 910, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[5].sprite.location.Left + 10, hydPlat[5].sprite.location.Top - 5, 52, 20));

            c = new Block(platform2, terrainKey, new Rectangle(20 + 1090, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[6].sprite.location.Left + 10, hydPlat[6].sprite.location.Top - 5, 52, 20));

            c = new Block(platform2, terrainKey, new Rectangle(tex.Width - 20 - 72, 430, 72, platform2.Height), true);
            c.setAsPlatform();
            block.Add(c);
            hydPlat.Add(c);
            sRect.Add(new Rectangle(hydPlat[7].sprite.location.Left + 10, hydPlat[7].sprite.location.Top - 5, 52, 20));


            //this adds the walls that shut off the entrances to the boss area.
            //they open again once the boss is defeated.
            terrainKey = @"Art\Platforms\BossDoor";
            Texture2D BossLock = content.Load<Texture2D>(terrainKey);
            // Each door is 210 px high and slides down 190 px to close its entrance.
            b = new Block(BossLock, terrainKey, new Rectangle(0, 30, 20, 210), 0.5f, false);
            b.setAsImpassable();
            doorLock.Add(b);
            block.Add(b);

            b = new Block(BossLock, terrainKey, new Rectangle(BG.image.Width - 20, 30, 20, 210), 0.5f, false);
            b.setAsImpassable();
            doorLock.Add(b);
            block.Add(b);

            b = new Block(BossLock, terrainKey, new Rectangle(0, BG.image.Height - 220 - 200, 20, 210), 0.5f, false);
            b.setAsImpassable();
            doorLock.Add(b);
            block.Add(b);

            //this adds the animated ooze at the bottom
            //of the stage
            Texture2D i = content.Load<Texture2D>(@"Art\Hazards\acid1");
            Texture2D j = content.Load<Texture2D>(@"Art\Hazards\acid2");
            Texture2D k = content.Load<Texture2D>(@"Art\Hazards\acid3");
            Texture2D m = content.Load<Texture2D>(@"Art\Hazards\acid4");
            Texture2D[] lava = { i, j, k, m };

            Texture2D cap1 = content.Load<Texture2D>(@"Art\Hazards\acidCap1");
            Texture2D cap2 = content.Load<Texture2D>(@"Art\Hazards\acidCap2");
            Texture2D cap3 = content.Load<Texture2D>(@"Art\Hazards\acidCap3");
            Texture2D cap4 = content.Load<Texture2D>(@"Art\Hazards\acidCap4");

            Texture2D[] caps = { cap1, cap2, cap3, cap4 };

            string[] lavaNames = { @"Art\Hazards\acid1", @"Art\Hazards\acid2", @"Art\Hazards\acid3", @"Art\Hazards\acid4" };
            string[] capNames = { @"Art\Hazards\acidCap1", @"Art\Hazards\acidCap2", @"Art\Hazards\acidCap3", @"Art\Hazards\acidCap4" };
            // The acid body begins under its animated surface strip, which is added separately
            // below.
            hazard.Add(new Hazard(lava, lavaNames, new Rectangle(20, (tex.Height - 500) + cap1.Height, tex.Width - 40, 480 - cap1.Height), 0.1f, true, 1, 0, 1, 10, 0));
            
            // Acid just outside the lower left entrance.
            hazard.Add(new Hazard(lava, lavaNames, new Rectangle(-20, tex.Height - 220, 40, 200), 0.1f, true, 1, 0, 1, 10, 0));
            hazard.Add(new Hazard(caps, capNames, new Rectangle(20, (tex.Height - 500), tex.Width - 40, cap1.Height), 0.1f, true, 1, 0, 1, 10, 0));

            //props
            terrainKey = @"Art\Props\TilingPipes";
            Texture2D tilingPipes = content.Load<Texture2D>(terrainKey);
            Sprite s = new Sprite(tilingPipes, terrainKey, new Rectangle(0, 0, tex.Width, tex.Height), 0.9f, true);
            prop.Add(s);


            //add the warning sign
            terrainKey = @"Art\Props\ChemPlantWatchYourStep";

            Texture2D watch = content.Load<Texture2D>(terrainKey);
            // The warning sign, drawn just in front of the tiled pipes prop at depth 0.9.
            s = new Sprite(watch, terrainKey, new Rectangle(520, 340, watch.Width, watch.Height), 0.91f, false);
            prop.Add(s);

            // Zones placed over the wall openings, so players leave through the entrances the
            // doors seal.
            zone.Add(new Zone(new Rectangle(-10, 230, 20, 200), 4, 5, 1350, 1480, content));
            zone.Add(new Zone(new Rectangle(-10, tex.Height - 220, 20, 200), 4, 5, 1350, 1980, content));
            zone.Add(new Zone(new Rectangle(tex.Width - 10, tex.Height - 800 + 80, 20, 200), 5, 5, 50, 430, content));
        }
    }



}
