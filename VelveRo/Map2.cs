/*
 * Builds a walled room from one background texture, then keeps feeding it slime enemies from a
 * pipe near the top. The constructor loads the background, sets the player start, and adds four
 * impassable edge walls. It also adds light props, a platform drawn as a crate, two side zones and
 * the spawn pipe. Each act call runs the base map logic and counts the non-null players once. The
 * first wave spawns on the 30th call and later waves every 150 calls, each adding one clone of the
 * slime template per player while there are fewer than 1000 enemies.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    public class Map2 : Map
    {
        //Load All Textures Within Here...
        int spawnTimer = 30;
        /// <summary>
        /// Counted on the first act call where it is still 0; if every entry is null it stays 0, is
        /// recounted each call, and waves add nothing.
        /// </summary>
        int numPlayers = 0;
        /// <summary>
        /// Pipe rectangle; act also uses it to place new slimes at its horizontal centre.
        /// </summary>
        Rectangle spawnArea;
        /// <summary>
        /// Template only: act clones it for each spawn and never adds it to the enemy list itself.
        /// </summary>
        Character slime;

        //Constructor Method
        public Map2(ContentManager content)
            : base(content)
        {
            //Set the background for this map
            BGLoc = @"Art\Maps\Map2";
            // The loaded texture is put on the base BG sprite, then BG is replaced by a sprite
            // whose rectangle matches the texture size, so BG.location equals the image bounds
            // used below.
            BG.image = content.Load<Texture2D>(BGLoc);
            Texture2D mainBG = BG.image;
            BG = new Sprite(mainBG, BGLoc, new Rectangle(0, 0, mainBG.Width, mainBG.Height), 1, false);


            startX = 50;
            startY = 780;

            //Add Some Block objects!
            Block interaction;
            string textureLoca = @"Art\Platforms\Plated20";
            Texture2D textureIM = content.Load<Texture2D>(textureLoca);
            //----Create the Walls----
            //Fill out Map edges
            Block bottom = new Block(textureIM, textureLoca, new Rectangle(0, mainBG.Height-20, mainBG.Width, 20), 0.35f, true);
            bottom.setAsImpassable();
            block.Add(bottom);

            // Side walls stop 220 px above the bottom, leaving a 200 px gap above the 20 px floor;
            // with a 900 px background they cover 0 to 680, the gap is 680 to 880 and the floor is
            // 880 to 900.
            Block left = new Block(textureIM, textureLoca, new Rectangle(0, 0, 20, mainBG.Height-220), 0.35f, true);
            left.setAsImpassable();
            block.Add(left);

            Block right = new Block(textureIM, textureLoca, new Rectangle(mainBG.Width-20, 0, 20, mainBG.Height-220), 0.35f, true);
            right.setAsImpassable();
            block.Add(right);

            Block top = new Block(textureIM, textureLoca, new Rectangle(0, 0, mainBG.Width, 20), 0.35f, true);
            top.setAsImpassable();
            block.Add(top);

            //-----Begin Some Decorations
            textureLoca = @"Art\Props\Shadow";
            Texture2D shadow = content.Load<Texture2D>(textureLoca);
            // The shadow covers the whole background rectangle; multiplying the colour by 0.1f
            // scales every channel, alpha included, so it is drawn faint.
            Sprite deco = new Sprite(shadow,textureLoca,BG.location,0.2f,false);
            deco.setColor(new Color(1,1,1)*0.1f);
                prop.Add(deco);


            textureLoca = @"Art\Props\LightCone";
            Texture2D cone = content.Load<Texture2D>(textureLoca);
            for (int i = 0; i < 4; i++)
            {
                // Cones sit at x = 300, 600, 900 and 1200; the rectangle width comes from the
                // background height minus 50, and the 90 degree rotation turns that length on its
                // side.
                deco = new Sprite(cone, textureLoca, new Rectangle(300 + 300*i, 10, BG.location.Height - 50, cone.Height), 0.19f, false);
                deco.rotation = MathHelper.ToRadians(90);
                deco.setColor(new Color(1, 1, 0.85f)*0.9f);
                prop.Add(deco);
            }

            textureLoca = @"Art\Props\SpotLight";
            Texture2D spot = content.Load<Texture2D>(textureLoca);
            for (int i = 0; i < 4; i++)
            {
                // Spotlights sit at x = 137, 437, 737 and 1037.
                deco = new Sprite(spot, textureLoca, new Rectangle(137 + 300 * i, 10, spot.Width, spot.Height), 0.18f, false);
                prop.Add(deco);
            }

            //--Make a 'fake' crate thats actually a platfrom...
            textureLoca = @"Art\Props\box2";
            Texture2D fakeCrate = content.Load<Texture2D>(textureLoca);
            // Four texture widths wide and three heights tall, with the bottom resting on top of
            // the 20 px floor, just right of the 20 px left wall.
            Block crate = new Block(fakeCrate,textureLoca,new Rectangle(52,BG.location.Height-20-(fakeCrate.Height*3), fakeCrate.Width*4, fakeCrate.Height*3),0.5f,true);
            crate.setAsPlatform();
            block.Add(crate);
            textureLoca = @"Art\Props\DecalBiohazard";
            Texture2D biohazard = content.Load<Texture2D>(textureLoca);
            // Uses the same rectangle as the crate; its depth of 0.499 is just off the crate's
            // 0.5, so the two always draw in the same order.
            Sprite bio = new Sprite(biohazard, textureLoca, new Rectangle(52, BG.location.Height - 20 - (biohazard.Height * 3), biohazard.Width * 4, biohazard.Height * 3), 0.499f, true);
            prop.Add(bio);




            //trasitions



            
            zone.Add(new Zone(new Rectangle(-10, BG.image.Height-220, 20, 200), 1, 2, 1950, 430, content));
            zone.Add(new Zone(new Rectangle(BG.image.Width - 10, BG.image.Height - 220, 20, 200), 3, 2, 50, 430, content));


            //-----Enemy Spawn pipes!
            textureLoca = @"Art\Props\BrokenPipeVert";
            Texture2D pipe = content.Load<Texture2D>(textureLoca);
            // The pipe starts two thirds of the way across the background and 15 px below its top,
            // at half the texture size.
            spawnArea = new Rectangle(BG.location.X+BG.location.Width-BG.location.Width/3,BG.location.Top+15,pipe.Width/2,pipe.Height/2);
            Sprite spawnPipe = new Sprite(pipe, textureLoca, spawnArea, 0.19f, false);
            prop.Add(spawnPipe);
            textureLoca = @"Art\GUI\Square";
            pipe = content.Load<Texture2D>(textureLoca);
            // Two 5 px dark strips sit just inside the pipe's left and right edges and are 10 px
            // shorter than it.
            interaction = new Block(pipe, textureLoca, new Rectangle(spawnArea.Left+10, spawnArea.Top, 5, spawnArea.Height-10), false);
            interaction.sprite.setColor(new Color(0, 0, 0) * 1f);
            block.Add(interaction);
            textureLoca = @"Art\GUI\Square";
            pipe = content.Load<Texture2D>(textureLoca);
            interaction = new Block(pipe, textureLoca, new Rectangle(spawnArea.Right-15, spawnArea.Top, 5, spawnArea.Height-10), false);
            interaction.sprite.setColor(new Color(0, 0, 0) * 1f);
            block.Add(interaction);
            slime = new SlimeG(content);
        }

        public override void act(Character[] player)
        {
            base.act(player);

            //See how many players are in game
            if (numPlayers == 0)
            {
                foreach (Character c in player)
                {
                    if (c != null)
                        numPlayers++;
                }
            }

            //Quickly make this into a ticker
            spawnTimer--;
            if (spawnTimer <= 0)
            {
                //Spawn out nabb enemies
                if (enemy.Count < 1000)
                {
                    // One slime per counted player, so two players get two per wave.
                    for (int i = 0; i < numPlayers; i++)
                    {
                        Character c = slime.clone();
                        // Centred on the pipe horizontally, one slime image height below the
                        // pipe's top.
                        c.position = new Vector2(spawnArea.Left+spawnArea.Width/2, spawnArea.Top + c.image.Height);
                        c.teamNumber = 2;
                        enemy.Add(c);
                    }
                }
                spawnTimer = 150;
            }
            

        }
    }
}
