using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Geometry;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    //A map contains basic elements in a section of the game. When you initialize it, it should simply contain a background
    //image and four walls (to prevent you from falling out of the level. The maps should be initialized with specific code
    //manually. There will be a Testing map which the devs will use to test various things. There can also be no more than
    //one dungeon map drawn on the screen at once (except for the Testing level presumably
    public class Map
    {

        //array that stores all relative props/blocks/hazards/etc. the "block" array is split up for seperation of objects

        public Microsoft.Xna.Framework.Media.Song bgMusic;

        public bool isBattleMap = false;
        public List<Block> block = new List<Block>();
        public ArrayList prop = new ArrayList();
        public ArrayList hazard = new ArrayList();
        public ArrayList zone = new ArrayList();
        public ArrayList destructible = new ArrayList();
        public ArrayList physicsObjects = new ArrayList();
        public ArrayList item = new ArrayList();

        //array of enemy that stores all relative enemy objects. Also hsould seperate all the elements into seperate arrays for easy search
        public ArrayList enemy = new ArrayList();

        //array of areas used for NPC scripting
        public List<Area> area = new List<Area>();

        //an array of all of the sprite ladders in the game. These should be used in at least some form on all back levels
        public List<Sprite> ladder = new List<Sprite>();

        public Sprite BG;

        public int Width = 0;
        public int Height = 0;
        public int X = 0;
        public int Y = 0;

        public float startX = 50;
        public float startY = 0;

        public string BGLoc;

        public int MapNumber = -1;

        public List<Rectangle> sRect = new List<Rectangle>();

        public ContentManager content;

        //lets every scripting area react to the players
        public virtual void act(Character[] player)
        {
            // Runs every scripting area once per call, in list order, with the same player array;
            // an empty area list leaves the call doing nothing.
            foreach (Area b in area)
            {
                b.act(player);
            }
        }

        //The constructor simply instantiates a map with the base building blocks in a box
        public Map(ContentManager content)
        {
            // The placeholder background is loaded here so BG is never null before GetMap picks a
            // real room; GetMap loads it again and replaces it.
            string loc = "Art\\Maps\\dummyMap";
            Texture2D BGimage = content.Load<Texture2D>(loc);

            //this rectangle signifies the surface that the BG should occupy in the game world
            Rectangle rect = new Rectangle(0, 0, BGimage.Width, BGimage.Height);

            this.content = content;

            BG = new Sprite(BGimage, loc, rect, 1.0f, false);

            // The lists are cleared even though they were just created, so a freshly built map
            // always starts with no walls, props, zones or enemies.
            block.Clear();
            block.TrimExcess();

            prop.Clear();
            prop.TrimToSize();

            hazard.Clear();
            hazard.TrimToSize();

            zone.Clear();
            zone.TrimToSize();

            destructible.Clear();
            destructible.TrimToSize();

            physicsObjects.Clear();
            physicsObjects.TrimToSize();

            enemy.Clear();
            enemy.TrimToSize();


        }

        //retrieve the appropriate map for the given CASE (yes I understand this is just like the Instantiation, but the constructor really helps
        //because it's so much easier to dereference all of this also!
        public Map GetMap(int num)
        {
            // MapNumber is set before any branch, so even a dedicated room type that gets returned
            // leaves this map holding the requested number.
            MapNumber = num;

            BGLoc = "Art\\Maps\\dummyMap";
            Texture2D BGimage = content.Load<Texture2D>(BGLoc);

            //this rectangle signifies the surface that the BG should occupy in the game world
            Rectangle rect = new Rectangle(0, 0, BGimage.Width, BGimage.Height);

            BG = new Sprite(BGimage, BGLoc, rect, 1.0f, false);


            // Every list is emptied before the room is rebuilt, so calling GetMap again on the
            // same map never stacks a second set of walls, doors or exit zones onto the first.
            block.Clear();
            block.TrimExcess();

            prop.Clear();
            prop.TrimToSize();

            hazard.Clear();
            hazard.TrimToSize();

            zone.Clear();
            zone.TrimToSize();

            destructible.Clear();
            destructible.TrimToSize();

            physicsObjects.Clear();
            physicsObjects.TrimToSize();

            enemy.Clear();
            enemy.TrimToSize();


            // A forced collection here frees the objects of the previous room before the new room
            // loads its textures.
            System.GC.Collect();

            // Numbers handed to a dedicated room type return a new map, so the lists filled in
            // here stay on this object and the black mask at the end is never added to that room.
            if (num == -1)
            {

                return new TestMap(content);

            }

            //Case 1: Very first map that you spawn in

            if (num == 0)
            {
                //store BG info
                BGLoc = "Art\\Maps\\Map0";
                BGimage = content.Load<Texture2D>(BGLoc);

                //this rectangle signifies the surface that the BG should occupy in the game world
                rect = new Rectangle(0, 0, BGimage.Width, BGimage.Height);

                BG = new Sprite(BGimage, BGLoc, rect, 1.0f, false);

                // Spawn point for this room: 70 pixels in and 380 pixels down.
                startX = 70;
                startY = 380;


                //store block and floor 
                string blocLoc = "Art\\Platforms\\Plated20";
                Texture2D blocim = content.Load<Texture2D>(blocLoc);

                // Floor strip along the bottom edge, 20 pixels tall, so its top is 20 above the
                // background's bottom edge.
                Block plate = new Block(blocim, blocLoc, new Rectangle(0, BGimage.Height - 20, BGimage.Width, 20), true);
                plate.setAsImpassable();

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, 20, BGimage.Height), true);
                plate.setAsImpassable();

                block.Add(plate);

                // The right wall stops 220 pixels above the bottom, leaving a 200 pixel gap above
                // the 20 pixel floor. For a 600 pixel background it runs from 0 to 380.
                plate = new Block(blocim, blocLoc, new Rectangle(BGimage.Width - 20, 0, 20, BGimage.Height - 20 - 200), true);
                plate.setAsImpassable();

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, BGimage.Width, 20), true);
                plate.setAsImpassable();

                block.Add(plate);

                Texture2D door1 = content.Load<Texture2D>("Art\\Destructibles\\Door1_1");
                Texture2D door2 = content.Load<Texture2D>("Art\\Destructibles\\Door1_2");
                Texture2D door3 = content.Load<Texture2D>("Art\\Destructibles\\Door1_3");

                // The breakable door fills the 200 pixel gap left in the right wall, with its top
                // 220 pixels above the bottom edge.
                destructible.Add(new Destructible(100, door1, door2, door3, "Art\\Destructibles\\Door1_1", "Art\\Destructibles\\Door1_2", "Art\\Destructibles\\Door1_3",
                    new Rectangle(BGimage.Width - 20, BGimage.Height - 220, door1.Width, door1.Height),0.3f, false));

               

                //place platforms onto screen
                blocLoc = "Art\\Props\\box1";
                Texture2D plat = content.Load<Texture2D>(blocLoc);
                // The boxes are stacked in rows of whole box heights above the floor. Each higher
                // row starts one pixel lower, by 20, 19, 18 and 17, so the rows overlap slightly
                // instead of leaving gaps.
                plate = new Block(plat, blocLoc, new Rectangle(23, BGimage.Height - 20 - plat.Height, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(22+plat.Width, BGimage.Height - 20 - plat.Height, plat.Width, plat.Height), 0.5f, false);
                
                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(50, BGimage.Height - 19 - plat.Height * 2, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(53 + plat.Width, BGimage.Height - 19 - plat.Height * 2, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(plat.Width+21, BGimage.Height - 18 - plat.Height * 3, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(20, BGimage.Height - 18 - plat.Height * 3, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);

                plate = new Block(plat, blocLoc, new Rectangle(33, BGimage.Height - 17 - plat.Height * 4, plat.Width, plat.Height), 0.5f, false);

                plate.setAsPlatform();
                block.Add(plate);


                string basicStuff = "Art\\Props\\Shadow";
                Texture2D basict = content.Load<Texture2D>(basicStuff);

                // The shadow overlay starts 20 pixels above the top edge and is 20 pixels wider
                // and taller than the background, so it also covers the edges.
                Sprite dummy = new Sprite(basict, basicStuff, new Rectangle(0, -20, BGimage.Width + 20, BGimage.Height + 20),0.1f,true);
                prop.Add(dummy);
                


                // The exit zone sits on the right edge where the door is, reaching 10 pixels past
                // the edge. It leads to room 1 and places the player at 50, 430.
                Rectangle temp = new Rectangle(BGimage.Width - 10, BGimage.Height - 220, 30, 200);
                zone.Add(new Zone(temp, 1, 0, 50,430, content));

               

            }

            if (num == 1)
            {
                //store BG info
                BGLoc = "Art\\Maps\\Hallway1";
                BGimage = content.Load<Texture2D>(BGLoc);

                //this rectangle signifies the surface that the BG should occupy in the game world
                rect = new Rectangle(0, 0, BGimage.Width, BGimage.Height);

                BG = new Sprite(BGimage, BGLoc, rect, 1.0f, false);

                startX = 50;
                startY = 430;


                //store block and floor 
                string blocLoc = "Art\\Platforms\\Plated20";
                Texture2D blocim = content.Load<Texture2D>(blocLoc);

                Block plate = new Block(blocim, blocLoc, new Rectangle(0, BGimage.Height - 20, BGimage.Width, 20), 0.35f, true);

                block.Add(plate);

                // Both side walls end 220 pixels above the bottom, leaving 200 pixel doorways at
                // floor level on each side.
                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, 20, BGimage.Height - 220), 0.35f, true);

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(BGimage.Width - 20, 0, 20, BGimage.Height - 220), 0.35f, true);

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, BGimage.Width, 20), 0.35f, true);

                block.Add(plate);


                blocLoc = "Art\\Destructibles\\Door1_3";
                Texture2D doorClosed = content.Load<Texture2D>(blocLoc);

                // The left doorway is shown closed only as a picture; it is a prop, so it has no
                // collision and cannot be broken.
                Sprite door = new Sprite(doorClosed, blocLoc, new Rectangle(0, BGimage.Height - 220, doorClosed.Width, 200), 0.6f, false);
                prop.Add(door);



                string basicStuff = "Art\\Props\\Shadow";
                Texture2D basict = content.Load<Texture2D>(basicStuff);

                // The shadow covers everything except the rightmost 1500 pixels, which the
                // lightbox below covers, so the two overlays meet exactly.
                Sprite dummy = new Sprite(basict, basicStuff, new Rectangle(0, 0, BGimage.Width-1500, BGimage.Height), 0.1f, true);
                prop.Add(dummy);

                basicStuff = "Art\\Props\\Lightbox1";
                basict = content.Load<Texture2D>(basicStuff);

                Sprite light1 = new Sprite(basict, basicStuff, new Rectangle(BGimage.Width - 1500, 0, 1500, BGimage.Height), 0.1f, true);
                prop.Add(light1);

                basicStuff = "Art\\Props\\DoorLight";
                basict = content.Load<Texture2D>(basicStuff);
                // The door glow is drawn at the right doorway's height, shifted 20 pixels past the
                // edge of the background.
                light1 = new Sprite(basict, basicStuff, new Rectangle(BGimage.Width - basict.Width+20, BGimage.Height-220, basict.Width, basict.Height),0.09f,false);
                prop.Add(light1);


                // The left exit leads back to room 0 and the right exit leads on to room 2. Each
                // zone reaches 10 pixels past the edge, so the player can enter it through the
                // doorway.
                zone.Add(new Zone(new Rectangle(-10, BGimage.Height - 220, 20, 200), 0, 1, 360, 380, content));
                zone.Add(new Zone(new Rectangle(BGimage.Width - 10, BGimage.Height - 220, 20, 200), 2, 1, 50, 780, content));

            }

            if (num == 2)
            {
                return new Map2(content);
            }

            if (num == 3)
            {
                //store BG info
                BGLoc = "Art\\Maps\\Hallway1";
                BGimage = content.Load<Texture2D>(BGLoc);

                //this rectangle signifies the surface that the BG should occupy in the game world
                rect = new Rectangle(0, 0, BGimage.Width, BGimage.Height);

                BG = new Sprite(BGimage, BGLoc, rect, 1.0f, false);

                startX = 50;
                startY = 430;


                //store block and floor 
                string blocLoc = "Art\\Platforms\\Plated20";
                Texture2D blocim = content.Load<Texture2D>(blocLoc);

                Block plate = new Block(blocim, blocLoc, new Rectangle(0, BGimage.Height - 20, BGimage.Width, 20), 0.35f, true);

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, 20, BGimage.Height - 220), 0.35f, true);

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(BGimage.Width - 20, 0, 20, BGimage.Height - 220), 0.35f, true);

                block.Add(plate);

                plate = new Block(blocim, blocLoc, new Rectangle(0, 0, BGimage.Width, 20), 0.35f, true);

                block.Add(plate);


                // Room 3 uses the hallway art again. Its left exit leads back to room 2 and its
                // right exit leads on to room 4.
                zone.Add(new Zone(new Rectangle(-10, BGimage.Height - 220, 20, 200), 2, 3, 1150, 780, content));
                zone.Add(new Zone(new Rectangle(BGimage.Width - 10, BGimage.Height - 220, 20, 200), 4, 3, 50, 430, content));

            }

            if (num == 4)
            {
                return new Map4(content);
            }

            if (num == 5)
            {
                return new Map5(content);
            }

            if (num == 100)
            {
                
                return new Map100(content);
            }

            if (num == 100000)
            {

                return new BattMap1(content);
            }

            //DEBUG: BLACK MASK TO NEST THE BG IN COMPLETE CONCEALMENT
            if (MapNumber >= 0)
            {
                string spriteDir = "Art\\GUI\\BlackMask";
                Texture2D masktexture = content.Load<Texture2D>(spriteDir);
                // Four black strips, each 500 pixels deep, frame the background on the top, right,
                // left and bottom. Their very small depth value keeps them separate from the
                // room's own props.
                Sprite nest = new Sprite(masktexture, spriteDir, new Rectangle(-500, -500, BG.location.Width + 1000, 500),.0005f, false);
                prop.Add(nest);

                Sprite nest2 = new Sprite(masktexture, spriteDir, new Rectangle(BG.location.Width, -500, 500, BGimage.Height + 500), .0005f, false);
                prop.Add(nest2);

                Sprite nest3 = new Sprite(masktexture, spriteDir, new Rectangle(-500, -500, 500, BG.location.Height + 500), .0005f, false);
                prop.Add(nest3);

                Sprite nest4 = new Sprite(masktexture, spriteDir, new Rectangle(-500, BG.location.Height, BG.location.Width + 1000, 500), .0005f, false);
                prop.Add(nest4);
            }
            return this;
        }



    }
}
