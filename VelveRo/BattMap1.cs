/*
 * Builds a battle arena whose background keeps the texture's own size. The spawn point is at the
 * horizontal centre, a tenth of the way down. Five generic platforms are placed at fixed offsets
 * from the bottom edge, and the first is given two sine movements. act just defers to Map.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace VelveRo
{
    public class BattMap1:Map
    {

        public override void act(Character[] player)
        {
            base.act(player);
        }
        public BattMap1(ContentManager content) : base(content)
        {

            BGLoc = "Art\\Maps\\Battle\\BattMap1";
            Texture2D tempTex = content.Load<Texture2D>("Art\\Maps\\Battle\\BattMap1");
            BG = new Sprite(tempTex, "Art\\Maps\\Battle\\BattMap1", new Rectangle(0, 0, tempTex.Width, tempTex.Height), 1, false);

            // For a 1920x1080 background the start point would be (960, 108).
            startX = BG.location.Width / 2;
            startY = BG.location.Height / 10;

          

            //Platforms
            Texture2D plat = content.Load<Texture2D>("Art\\Platforms\\generic");

            Block temp = new Block(plat, "Art\\Platforms\\generic", new Rectangle(50, BG.location.Height - 400, 72, plat.Height), .5f, true);
            temp.setAsPlatform();
            // The small left platform gets two setSinMovement calls; the second passes 270 degrees
            // converted to radians.
            temp.setSinMovement(.2f, 17, 0, 0);
            temp.setSinMovement(.2f, 10, 90, MathHelper.ToRadians(270));
            block.Add(temp);

            temp = new Block(plat, "Art\\Platforms\\generic", new Rectangle(200, BG.location.Height - 200, 936, plat.Height), .5f, true);
            temp.setAsPlatform();
            block.Add(temp);

            temp = new Block(plat, "Art\\Platforms\\generic", new Rectangle(350, BG.location.Height - 350, 144, plat.Height), .5f, true);
            temp.setAsPlatform();
            block.Add(temp);

            temp = new Block(plat, "Art\\Platforms\\generic", new Rectangle(850, BG.location.Height - 350, 144, plat.Height), .5f, true);
            temp.setAsPlatform();
            block.Add(temp);

            // x = Width/2 - 144 with width 144, so this platform's right edge sits exactly on the
            // horizontal centre.
            temp = new Block(plat, "Art\\Platforms\\generic", new Rectangle(BG.location.Width/2-144, BG.location.Height - 500, 144, plat.Height), .5f, true);
            temp.setAsPlatform();
            block.Add(temp);
            
            // Marks the map as a battle map after all platforms are in place.
            isBattleMap = true;
        }

         
    }
}
