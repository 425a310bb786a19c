/*
 * Builds a 1000 by 1000 room on top of the base map. After the base constructor clears the lists,
 * it swaps in a sky background, lays a brown ground slab, rings the room with invisible impassable
 * bars and places a tree. Each act call runs the base areas, then counts the non-null players
 * once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Geometry;
using Microsoft.Xna.Framework.Content;

namespace VelveRo
{
    public class MapX : Map
    {
        private int numPlayers = 0;

        public MapX(ContentManager content)
            : base(content)
        {
            // The background rectangle and every wall below are measured from BG.location, so
            // these two values size the whole room.
            int h = 1000;
            int w = 1000;

            BGLoc = "Art\\Maps\\Bluesky";

            startX = 400;
            // The start point stands on the ground slab, whose top is 150 pixels above the room's
            // bottom edge.
            startY = 850;

            BG.image = content.Load<Texture2D>(BGLoc);

            Texture2D BGimage = BG.image;
            //this rectangle signifies the surface that the BG should occupy in the game world
            Rectangle rect = new Rectangle(0, 0, w, h);

            BG = new Sprite(BGimage, BGLoc, rect, 1f, true);

            string blocLoc = "Art\\GUI\\Square";
            Texture2D blocim = content.Load<Texture2D>(blocLoc);

            // The slab spans x 250 to 1000 and y 850 to 1000, leaving a 250 pixel gap on the left
            // down to the bar at y 1000.
            Block plate = new Block(blocim, blocLoc, new Rectangle(250, BG.location.Height - 150, BG.location.Width - 250, 150), 0.35f, true);

            plate.sprite.col = new Color(.4f, .25f, 0);
            plate.setAsBlock();

            block.Add(plate);

            // Alpha 0 hides these bars. The side walls and ceiling reach up to y -1000, so there
            // is 1000 pixels of headroom above the visible room.
            plate = new Block(blocim, blocLoc, new Rectangle(0, BG.location.Height, BG.location.Width, 20), 0.35f, true);
            plate.sprite.col = new Color(0, 0, 0,0);
            plate.setAsImpassable();


            block.Add(plate);

            plate = new Block(blocim, blocLoc, new Rectangle(-20, -1000, 20, BG.location.Height + 1000), 0.35f, true);
            plate.sprite.col = new Color(0, 0, 0, 0);
            plate.setAsImpassable();

            block.Add(plate);

            plate = new Block(blocim, blocLoc, new Rectangle(BG.location.Width, -1000, 20, BG.location.Height + 1000), 0.35f, true);
            plate.sprite.col = new Color(0, 0, 0, 0);
            plate.setAsImpassable();

            block.Add(plate);

            plate = new Block(blocim, blocLoc, new Rectangle(0, -1000, BG.location.Width, 20), 0.35f, true);
            plate.sprite.col = new Color(0, 0, 0, 0);
            plate.setAsImpassable();

            block.Add(plate);




            blocLoc = "Art\\GUI\\Square";
            Texture2D square = content.Load<Texture2D>(blocLoc);

            // Same rectangle as the first slab, but set as a platform.
            Block sq2 = new Block(square, blocLoc, new Rectangle(250, BG.location.Height - 150, BG.location.Width - 250, 150), 0.35f, true);

            sq2.sprite.col = new Color(.4f, .25f, 0);
            sq2.setAsPlatform();
            block.Add(sq2);




            //tree
            Texture2D tree = content.Load<Texture2D>(("Art\\Props\\JungTree1"));
            // With a 1000 pixel room, y = 1000 - tree height - 145 sinks the tree's base 5 pixels
            // into the slab top at 850.
            Sprite jungtree1 = new Sprite(tree, blocLoc, new Rectangle(350, BG.location.Height - tree.Height - 145, tree.Width, tree.Height), 0.8f, false);
            prop.Add(jungtree1);
        }

        public override void act(Character[] player)
        {
            base.act(player);
            // The count is fixed once it is non-zero. If every entry is null, it stays zero and is
            // counted again on the next call.
            if (numPlayers == 0)
            {
                foreach (Character c in player)
                    if (c != null)
                        numPlayers++;
            }
        }
    }
}
