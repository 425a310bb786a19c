/*
 * Builds a very wide level using the Bluesky background stretched to 20000x2000. It adds a brown
 * ground block, four invisible impassable strips enclosing the area, small invisible platforms and
 * jungle props at several depth values. act runs the base map logic, then counts the non-null
 * players once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace VelveRo
{
    public class Map100:Map
    {
        /// <summary>
        /// Stays 0 until an act call sees a non-null player; after that it is never recounted, even
        /// if players join or leave.
        /// </summary>
        int numPlayers = 0;
        public override void act(Character[] player)
        {
            base.act(player);
            if (numPlayers == 0)
            {
                foreach (Character p in player)
                {
                    if (p != null)
                        numPlayers++;
                }
            }
        }

        public Map100(ContentManager content) : base(content)
        {
            BGLoc = "Art\\Maps\\Bluesky";
            BG.image = content.Load<Texture2D>(BGLoc);
            Texture2D temp = BG.image;
            // The sprite is given a fixed 20000x2000 rectangle whatever the texture's own size,
            // and later placements are derived from it.
            BG = new Sprite(temp, BGLoc, new Rectangle(0, 0, 20000, 2000), 1, false);
            startX = 400;
            // 2000 - 250 = 1750, which puts the spawn 100 px above the ground top at 1850.
            startY = (float)BG.location.Height-250;

            //Start-----------------------
            String plat = "Art\\GUI\\Square";
            Texture2D block = content.Load<Texture2D>(plat);
            // The ground runs from x = 250 to the right edge with its top at 2000 - 150 = 1850, so
            // the first 250 px have no ground under them.
            Block blah = new Block(block, plat, new Rectangle(250, BG.location.Height - 150,BG.location.Width-250, 150), .35f, true);
            blah.sprite.col = new Color(.4f, .25f, 0);
            blah.setAsBlock();
            this.block.Add(blah);
            // A transparent impassable floor strip sits just below the map, spanning y 2000 to
            // 2020.
            blah = new Block(block, plat, new Rectangle(0, BG.location.Height, BG.location.Width, 20), .35f, true);
            blah.sprite.col = new Color(0, 0, 0, 0);
            blah.setAsImpassable();
            this.block.Add(blah);
            // The left wall occupies x -20 to 0, with height 2000 + 1000 = 3000, so it runs from y
            // -1000 to 2000.
            blah = new Block(block, plat, new Rectangle(-20, -1000, 20, BG.location.Height+1000), .35f, true);
            blah.sprite.col = new Color(0, 0, 0, 0);
            blah.setAsImpassable();
            this.block.Add(blah);
            // The right wall starts at x = 20000, just outside the background, and matches the
            // left wall's vertical span.
            blah = new Block(block, plat, new Rectangle(BG.location.Width , -1000, 20, BG.location.Height + 1000), .35f, true);
            blah.sprite.col = new Color(0, 0, 0, 0);
            blah.setAsImpassable();
            this.block.Add(blah);
            // This ceiling strip lies along the top of the two walls at y -1000, closing the box
            // well above the visible sky.
            blah = new Block(block, plat, new Rectangle(0, -1000, BG.location.Width, 20), .35f, true);
            blah.sprite.col = new Color(0, 0, 0, 0);
            blah.setAsImpassable();
            this.block.Add(blah);


            plat = "Art\\GUI\\Square";
            Texture2D tex = content.Load<Texture2D>(plat);
            Block block1 = new Block(tex, plat, new Rectangle(250, BG.location.Height - 150, BG.location.Width-250, 150), .35f, true);
            block1.sprite.col = new Color(.4f, .25f, 0);
            block1.setAsBlock();
            this.block.Add(block1);

            plat = "Art\\GUI\\Square";
            tex = content.Load<Texture2D>(plat);
            // The colour is fully transparent, so this platform collides without showing any art;
            // the next three are the same.
            block1 = new Block(tex, plat, new Rectangle(360, 1700, 110, 20), .35f, true);
            block1.sprite.col = new Color(0, 0, 0, 0);
            block1.setAsPlatform();
            this.block.Add(block1);


            plat = "Art\\GUI\\Square";
            tex = content.Load<Texture2D>(plat);
            block1 = new Block(tex, plat, new Rectangle(610, 1575, 65, 20), .35f, true);
            block1.sprite.col = new Color(0, 0, 0, 0);
            block1.setAsPlatform();
            this.block.Add(block1);

            plat = "Art\\GUI\\Square";
            tex = content.Load<Texture2D>(plat);
            block1 = new Block(tex, plat, new Rectangle(415, 1345, 200, 20), .35f, true);
            block1.sprite.col = new Color(0, 0, 0, 0);
            block1.setAsPlatform();
            this.block.Add(block1);

            block1 = new Block(tex, plat, new Rectangle(415, 1445, 200, 20), .35f, true);
            block1.sprite.col = new Color(0, 0, 0, 0);
            block1.setAsPlatform();
            this.block.Add(block1);

            plat = "Art\\Props\\JungleTreeBG";
            tex = content.Load<Texture2D>(plat);
            // The tree backdrop stretches from x = 1050 to the right edge. Its bottom is at 2000 -
            // 145 = 1855, 5 px below the ground top.
            Sprite spr = new Sprite(tex, plat, new Rectangle(1050, BG.location.Height - tex.Height - 145, BG.location.Width-1050, tex.Height), .95f, true);
            prop.Add(spr);
            plat = "Art\\Props\\JungleTreeBGLeftCap";
            tex = content.Load<Texture2D>(plat);
            // The left cap starts at x = 590 and uses depth .949, just below the backdrop strip's
            // .95.
            spr = new Sprite(tex, plat, new Rectangle(590, BG.location.Height - tex.Height - 145,tex.Width, tex.Height), .949f, true);
            prop.Add(spr);
            plat = "Art\\Props\\JungTree1";
            tex = content.Load<Texture2D>(plat);
            spr = new Sprite(tex, plat, new Rectangle(350,BG.location.Height-tex.Height-145, tex.Width, tex.Height), .8f, false);
            prop.Add(spr);
            plat = "Art\\Props\\Crash1";
            Texture2D text = content.Load<Texture2D>(plat);
            spr = new Sprite(text, plat, new Rectangle(1350, BG.location.Height - text.Height - 145, text.Width, text.Height), .9f, false);
            prop.Add(spr);

        }
    } 
}
