/*
 * Builds a 1400x2000 vertical level. It has plated walls with three 200 px gaps, alternating
 * catwalks, a catwalk segment that falls once a player touches a sensor above it, an acid pool
 * with a surface layer, decorative props and a zone in each wall gap. act runs the base map logic,
 * starts the fall when the sensor is touched, speeds the platform up on each later call and pins
 * it once it reaches Y = 1965.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace VelveRo
{
    public class Map4:Map
    {
        /// <summary>
        /// Refers to the same Block that is in the block list, so moving it moves the collidable
        /// catwalk.
        /// </summary>
        private Block fallPlat1 = null;
        /// <summary>
        /// The fall goes through three states in one direction only: untouched, falling
        /// (plat1Fallen), landed (plat1Landed). Nothing resets them.
        /// </summary>
        private bool plat1Fallen = false;
        private bool plat1Landed = false;
        /// <summary>
        /// Starts at 0 and grows by .2 on each act call while falling.
        /// </summary>
        private float plat1Vel = 0;
        public Map4(ContentManager content) : base(content)
        {

            BGLoc = "Art\\Maps\\Map4";
            Texture2D temp = content.Load<Texture2D>("Art\\Maps\\Map4");
            // The background rectangle is fixed at 1400x2000, and the walls, catwalks and hazards
            // are all placed relative to it.
            BG = new Sprite(temp, "Art\\Maps\\Map4", new Rectangle(0, 0, 1400, 2000), 1, true);

            startX = 50;
            startY = 430;

            //Start-----------------------
            Texture2D plat = content.Load<Texture2D>("Art\\Platforms\\Plated20");
            // The floor's top is at 1980, and its width of 1600 extends 200 px past the right
            // edge.
            Block blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(0, BG.location.Height - 20, BG.location.Width + 200, 20), .35f, true);
            block.Add(blah);
            // The left wall is split into 0–230 and 430–2000, leaving a gap at y 230–430 where the
            // first zone below sits.
            blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(0, 0, 20, 230), .35f, true);
            block.Add(blah);
            blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(0, 430, 20, BG.location.Height - 430), .35f, true);
            block.Add(blah);
            // The upper right wall has height 2000 - 520 - 200 = 1280. With the lower piece
            // spanning 1480–1780, this leaves gaps at 1280–1480 and 1780–1980, each matching a
            // zone.
            blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(BG.location.Width - 20, 0, 20, BG.location.Height-520-200), .35f, true);
            block.Add(blah);
            blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(BG.location.Width - 20, BG.location.Height-520, 20, 300), .35f, true);
            block.Add(blah);
            // The ceiling spans y -20 to 20, half of it above the map.
            blah = new Block(plat, "Art\\Platforms\\Plated20", new Rectangle(0, -20, BG.location.Width, 40), .35f, true);
            block.Add(blah);

            Texture2D catwalk = content.Load<Texture2D>("Art\\Platforms\\Catwalk1");
            // Catwalks alternate between x = 20 (ending at 1100) and x = 1400 - 20 - 1080 = 300
            // (ending at 1380), leaving a 280 px opening on alternate sides at each level.
            Block walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(20, 430, 1080, 15), true);
            block.Add(walk1);
            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(BG.location.Width-20-1080, 600, 1080, 15), true);
            block.Add(walk1);
            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(20, 770, 1080, 15), true);
            block.Add(walk1);
            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(BG.location.Width - 20 - 1080, 940, 1080, 15), true);
            block.Add(walk1);
            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(20, 1110, 1080, 15), true);
            block.Add(walk1);
            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(BG.location.Width - 20 - 1080, 1265, 1080, 15), true);
            block.Add(walk1);

            // The bottom row at y 1480 is built from three pieces: 20–884, the falling piece at
            // 884–1028, and 1028–1380 (1400 - 360 - 20 + 8 = 1028, plus 352).
            walk1 =new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(20, BG.location.Height - 520, 864, 15), true);
            block.Add(walk1);

            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(BG.location.Width - 360-20+8, BG.location.Height - 520, 352, 15), true);
            block.Add(walk1);

            walk1 = new Block(catwalk, "Art\\Platforms\\Catwalk1", new Rectangle(884, BG.location.Height - 520, 144, 15), true);
            // Tinted to 85% brightness, unlike the untinted catwalks.
            walk1.sprite.col = new Color(.85f, .85f, .85f, 1);
            block.Add(walk1);
            fallPlat1 = walk1;
            // The sensor spans x 904–1008, 20 px in from each end of the falling piece. It covers
            // y 1470–1485, overlapping the platform's top 5 px. act reads it as sRect[0], so it
            // must be the first rectangle in sRect.
            sRect.Add(new Rectangle(904, BG.location.Height - 530, 104, 15));

            Texture2D[] animE = { content.Load<Texture2D>("Art\\Hazards\\acid1"),
                                content.Load<Texture2D>("Art\\Hazards\\acid2"),
                                content.Load<Texture2D>("Art\\Hazards\\acid3"),
                                content.Load<Texture2D>("Art\\Hazards\\acid4")};
            // The paths are listed in the same order as the textures in animE, frame by frame.
            string[] fileE = {"Art\\Hazards\\acid1","Art\\Hazards\\acid2","Art\\Hazards\\acid3","Art\\Hazards\\acid4"};
            
            string[] fileEO = {"Art\\Hazards\\acidCap1","Art\\Hazards\\acidCap2","Art\\Hazards\\acidCap3","Art\\Hazards\\acidCap4"};
            Texture2D[] animEO = { content.Load<Texture2D>("Art\\Hazards\\acidCap1"),
                                content.Load<Texture2D>("Art\\Hazards\\acidCap2"),
                                content.Load<Texture2D>("Art\\Hazards\\acidCap3"),
                                content.Load<Texture2D>("Art\\Hazards\\acidCap4")};

            // The acid body starts just below the surface layer. Its bottom is at 2000 - 500 +
            // capHeight + 480 - capHeight = 1980, the floor top.
            hazard.Add(new Hazard(animE, fileE, new Rectangle(20, BG.location.Height-500+(animEO[0]).Height,BG.location.Width-40, 480-(animEO[0]).Height), .1f, true, 1,0, 1,10, 0f));
            // Fills the lowest right-hand gap, x 1380–1400 and y 1780–1980.
            hazard.Add(new Hazard(animE, fileE, new Rectangle(BG.location.Width-20, BG.location.Height - 220, 20, 200), .1f, true, 1, 0, 1, 10, 0f));
            // The surface layer starts at y 1500 and is exactly one cap frame tall, sitting on top
            // of the acid body.
            hazard.Add(new Hazard(animEO, fileEO, new Rectangle(20, BG.location.Height - 500, BG.location.Width - 40, (animEO[0]).Height), .1f, true, 1, 0, 1, 10, 0f));

          
            String file = "Art\\Props\\TilingPipes";
            Texture2D texture = content.Load<Texture2D>("Art\\Props\\TilingPipes");
            Sprite spr = new Sprite(texture, file, new Rectangle(0, 0, BG.location.Width, BG.location.Height), .9f, true);

            Texture2D tex = content.Load<Texture2D>("Art\\Props\\PipeBoxRearground");
            spr = new Sprite(tex, file, new Rectangle(50, 20, tex.Width, tex.Height), .8f, false);
            prop.Add(spr);
            tex = content.Load<Texture2D>("Art\\Props\\PipeBox");
            spr = new Sprite(tex, file, new Rectangle(50, 20, tex.Width, tex.Height), .75f, false);
            prop.Add(spr);
            tex = content.Load<Texture2D>("Art\\Props\\Fan1");
            spr = new Sprite(tex, file, new Rectangle(500, 210, tex.Width, tex.Height), .76f, false);
            // The fan gets a rotation increment of -10 degrees, converted to radians.
            spr.setRotationInc(MathHelper.ToRadians(-10));
            prop.Add(spr);
            tex = content.Load<Texture2D>("Art\\Props\\CrankValve");
            spr = new Sprite(tex, file, new Rectangle(160, 345, tex.Width, tex.Height), .74f, false);
            // The valve starts turned 90 degrees and is given a tiny rotation increment.
            spr.rotation = MathHelper.ToRadians(90);
            spr.setRotationInc(.0000001f);
            prop.Add(spr);

            //zones **
            zone.Add(new Zone(new Rectangle(-10, 230, 20, 200), 3, 4, 1950, 430, content));
            zone.Add(new Zone(new Rectangle(BG.location.Width-10, BG.location.Height - 720, 20, 200), 5, 4, 50, 430, content));
            zone.Add(new Zone(new Rectangle(BG.location.Width - 10, BG.location.Height - 220, 20, 200), 5, 4, 50, 930, content));

        }
        public override void act(Character[] player)
        {
            // Returns before base.act when the player array itself is null.
            if (player == null)
                return;
            base.act(player);

            if (!plat1Fallen)
            {// Check if ontop of fall platform
                // Any non-null player touching the sensor starts the fall. The first setMovement
                // uses speed 0, because plat1Vel has not grown yet.
                foreach (Character p in player)
                {
                    if (p != null)
                    {
                        if (p.collisionRect().Intersects(sRect[0]))
                        {
                            plat1Fallen = true;
                            fallPlat1.stopAllMovement();
                            fallPlat1.setMovement(plat1Vel, "down");
                        }
                    }
                }
            }
            if (plat1Fallen && !plat1Landed)
            {// Fall has begin
                // The movement is cleared and set again on each call at the new speed. After 10
                // calls the speed is 2.0 per update.
                plat1Vel += .2f;
                fallPlat1.stopAllMovement();
                fallPlat1.setMovement(plat1Vel, "down");
            }
            // Checked on every call. The platform starts at 1480, so nothing happens until it
            // passes 1965.
            if (fallPlat1.position().Y >= 1965)
            {//stop fall
                if (!plat1Landed)
                {
                    plat1Landed = true;
                }
                fallPlat1.stopAllMovement();
                // Pinned at 1965 so that its 15 px height ends exactly at the floor top of 1980.
                // This also runs on every later call, holding it there.
                fallPlat1.sprite.position.Y = 1965;
            }
        }
    } // end map class
}
