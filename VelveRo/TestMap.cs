/*
 * Builds a test level on a fixed background. The constructor sets the map bounds and start point
 * from the background size, then adds a sine-moving platform, static platforms and a diagonal run
 * of small blocks. It also adds a zone, a three-image breakable door, border blocks, rotating gear
 * props, an animated arc hazard, three med kits and three team-2 enemies. act runs the base map
 * logic, then grows or shrinks the calendar prop each call, turning at a width under 100 and a
 * width over the texture width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    public class TestMap : Map
    {
        //Load All Textures Within Here...
        Sprite wallCalendar = null;
        /// <summary>
        /// Direction flag for the calendar; it starts false, so the calendar first shrinks.
        /// </summary>
        bool calendarSizeUp = false;

        //Constructor Method
        public TestMap(ContentManager content) : base(content)
        {
            BGLoc = @"Art\Maps\cheapBG";

            // Loads the texture onto the base sprite, then replaces BG with a sprite sized to that
            // texture.
            BG.image = content.Load<Texture2D>(@"Art\Maps\cheapBG");
            BG = new Sprite(BG.image, BGLoc, new Rectangle(0, 0, BG.image.Width, BG.image.Height), 1, true);

            Texture2D boxText = content.Load<Texture2D>(@"Art\Platforms\box1");
            Texture2D generic = content.Load<Texture2D>(@"Art\Platforms\generic");
            // The map bounds are the background's full size from the origin.
            X = 0;
            Y = 0;
            Width = BG.image.Width;
            Height = BG.image.Height;
            startX = 50;
            // Start point is 30 px above the bottom, just above the floor block added later.
            startY = BG.image.Height - 30;

            // This platform also gets sine movement from setSinMovement; the others stay still.
            Block blo = new Block(boxText, @"Art\Platforms\box1", new Rectangle(20, BG.image.Height - 100, 150, 75), true);
            blo.setSinMovement(0.75f, 5, -30, 0);
            blo.setAsPlatform();
            block.Add(blo);

            blo = new Block(boxText, @"Art\Platforms\box1", new Rectangle(400, BG.image.Height - 100, 400, 75), true);
            blo.setAsPlatform();
            block.Add(blo);

            blo = new Block(boxText, @"Art\Platforms\box1", new Rectangle(1117, BG.image.Height - 397, 150, 75), true);
            blo.setAsPlatform();
            block.Add(blo);

            // i runs 0, 9, ..., 297, giving 34 blocks of 20x20 that step 9 px right and 9 px up
            // from (800, height - 100); each overlaps the one before, forming a diagonal ramp.
            for (int i = 0; i < 300; i += 9)
            {
                blo = new Block(generic, @"Art\Platforms\generic", new Rectangle(800 + i, BG.image.Height - 100 - i, 20, 20), false);
                blo.setAsBlock();
                block.Add(blo);
            }
            // Slab under the start of the diagonal.
            block.Add(new Block(generic, @"Art\Platforms\generic", new Rectangle(800, BG.image.Height - 100, 200, 20), true));

            //Create some zones
            zone.Add(new Zone(new Rectangle(1200, BG.location.Height - 700, 50, 150), -1, -1, 150, BG.location.Height - 50, content));


            //Create a breakable block!
            Texture2D doorIM1 = content.Load<Texture2D>(@"Art\Destructibles\Door1_1");
            Texture2D doorIM2 = content.Load<Texture2D>(@"Art\Destructibles\Door1_2");
            Texture2D doorIM3 = content.Load<Texture2D>(@"Art\Destructibles\Door1_3");
            // The door sits 20 px from the right edge and 220 px above the bottom, overlapping the
            // right border block added below.
            destructible.Add(new Destructible(100, doorIM1, doorIM2, doorIM3, @"Art\Destructibles\Door1_1", @"Art\Destructibles\Door1_2", @"Art\Destructibles\Door1_3",
                new Rectangle(BG.image.Width - 20, BG.image.Height - 220, doorIM1.Width, doorIM1.Height), 0.3f, false));


            //Make some platforms with these images
            block.Add(new Block(generic, @"Art\Platforms\generic", new Rectangle(0, BG.image.Height - 20, BG.image.Width, 50), true));
            block.Add(new Block(generic, @"Art\Platforms\generic", new Rectangle(0, 0, 20, BG.image.Height), true));
            block.Add(new Block(generic, @"Art\Platforms\generic", new Rectangle(BG.image.Width - 20, 0, 60, BG.image.Height), true));


            //Lets Make some decorations!
            Texture2D arcPillar = content.Load<Texture2D>(@"Art\Hazards\arcPillar");
            // Two pillars 50 px apart, their bottoms level with the top of the platforms at height
            // - 100, at different depths.
            prop.Add(new Sprite(arcPillar, @"Art\Hazards\arcPillar", new Rectangle(500, BG.image.Height - 100 - arcPillar.Height, arcPillar.Width, arcPillar.Height), 0.4f, false));
            prop.Add(new Sprite(arcPillar, @"Art\Hazards\arcPillar", new Rectangle(550, BG.image.Height - 100 - arcPillar.Height, arcPillar.Width, arcPillar.Height), 0.2f, false));

            Texture2D gear1 = content.Load<Texture2D>(@"Art\Props\Gear1");
            Texture2D gear2 = content.Load<Texture2D>(@"Art\Props\Gear2");
            Texture2D[] gear = { gear1, gear2 };
            // Each gear is followed by a cast of the last prop to Sprite to set its rotation;
            // neighbouring gears get opposite signs of 1 degree.
            prop.Add(new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(307, 298, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(1));
            prop.Add(new Sprite(gear2, @"Art\Props\Gear2", new Rectangle(308, 303 + gear1.Width - 10, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(-1));
            prop.Add(new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(354, 303 + gear1.Width - 10, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(1));

            // Repeats the upper gear group 300 px lower.
            prop.Add(new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(309, 598, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(1));
            prop.Add(new Sprite(gear2, @"Art\Props\Gear2", new Rectangle(308, 603 + gear1.Width - 10, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(-1));
            prop.Add(new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(354, 603 + gear1.Height - 10, gear1.Width, gear1.Height), 0.9f, false));
            ((Sprite)prop[prop.Count - 1]).setRotationInc(MathHelper.ToRadians(1));

            //More Hard coded stuff!
            Sprite ge = new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(50, 600, gear1.Width, gear1.Height), 0.9f, true);
            ge.setRotationInc(MathHelper.ToRadians(1));
            prop.Add(ge);
            ge = new Sprite(gear1, @"Art\Props\Gear1", new Rectangle(150, 600, gear1.Width, gear1.Height), 0.9f, true);
            ge.setRotationInc(MathHelper.ToRadians(-5));
            ge.setSinMovement(1f, 2, 90, 0);
            ge.setSinMovement(1.5f, 3, 0, 0);
            ge.setMovement(0.5f, 0);
            ge.setColor(Color.LightGreen);
            prop.Add(ge);


            //Trying something new
            Texture2D acid1 = content.Load<Texture2D>(@"Art\Hazards\acid1");
            Texture2D acid2 = content.Load<Texture2D>(@"Art\Hazards\acid2");
            Texture2D acid3 = content.Load<Texture2D>(@"Art\Hazards\acid3");
            Texture2D acid4 = content.Load<Texture2D>(@"Art\Hazards\acid4");
            Texture2D[] acidArt = { acid1, acid2, acid3, acid4 };

            Texture2D acidCap1 = content.Load<Texture2D>(@"Art\Hazards\acidCap1");
            Texture2D acidCap2 = content.Load<Texture2D>(@"Art\Hazards\acidCap2");
            Texture2D acidCap3 = content.Load<Texture2D>(@"Art\Hazards\acidCap3");
            Texture2D acidCap4 = content.Load<Texture2D>(@"Art\Hazards\acidCap4");
            string[] acidName = { @"Art\Hazards\acid1", @"Art\Hazards\acid2", @"Art\Hazards\acid3", @"Art\Hazards\acid4" };
            string[] acidCapName = { @"Art\Hazards\acidCap1", @"Art\Hazards\acidCap2", @"Art\Hazards\acidCap3", @"Art\Hazards\acidCap4" };
            Texture2D[] acidCap = { acidCap1, acidCap2, acidCap3, acidCap4 };


            Texture2D arc1 = content.Load<Texture2D>(@"Art\Hazards\arc1");
            Texture2D arc2 = content.Load<Texture2D>(@"Art\Hazards\arc2");
            Texture2D arc3 = content.Load<Texture2D>(@"Art\Hazards\arc3");
            Texture2D[] hotArt = new Texture2D[] { arc1,arc2,arc3};
            string[] hotName = new string[] { @"Art\Hazards\arc1", @"Art\Hazards\arc2", @"Art\Hazards\arc3" };
            // The hazard is drawn with the three arc frames and sits over the first pillar at x =
            // 500, 50 px wide and as tall as one frame.
            Hazard h = new Hazard(hotArt, hotName, new Rectangle(503, BG.image.Height - 100 - arc1.Height, 50, arc1.Height), 0.3f, true, 10, 0, 0, 10, 10);
            hazard.Add(h);


            // Med kits at (500, 300), (820, 50) and (200, 300).
            item.Add(new Item("MedKit", content, 500, 300));
            item.Add(new Item("MedKit", content, 320 + 500, 300-250));
            item.Add(new Item("MedKit", content, 200, 300));

            //Put an enemy in da playa!
            Character c = new SlimeG(content);
            // Each enemy goes on team 2, the same team Map2 gives its spawns.
            c.position = new Vector2(600, BG.location.Bottom-150);
            c.teamNumber = 2;
            enemy.Add(c);

            c = new Black(content);
            c.position = new Vector2(790, BG.location.Bottom - 50);
            c.teamNumber = 2;
            enemy.Add(c);

            c = new Mitz(content);
            c.position = new Vector2(390, BG.location.Bottom-50);
            c.teamNumber = 2;
            enemy.Add(c);


            //Funny stuf go here I think
            Texture2D calImg = content.Load<Texture2D>(@"Art\Props\WhiteCalendar");
            Sprite cal = new Sprite(calImg, @"Art\Props\WhiteCalendar",new Rectangle(550,BG.image.Height-100,calImg.Width,calImg.Height),0.35f,false);
            wallCalendar = cal;
            prop.Add(wallCalendar);
            // Tinted orange with a 0.7 factor on every channel, scaled to 1.2, and given a 1
            // degree rotation increment.
            wallCalendar.setColor(new Color(1, 0.5f, 0) * 0.7f);
            wallCalendar.setScale(1.2f);
            wallCalendar.setRotationInc(MathHelper.ToRadians(1f));
            
        }

        public override void act(Character [] player)
        {
            base.act(player);

            //funny act thngz here
            if (wallCalendar.location.Width < 100)
                calendarSizeUp = true;
            if (wallCalendar.location.Width > wallCalendar.image.Width)
                calendarSizeUp = false;
            // Each call changes the size by one inflate step in the current direction.
            if (calendarSizeUp)
                wallCalendar.inflate(1);
            else
                wallCalendar.inflate(-1);
        }
    }


}
