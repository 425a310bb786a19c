using Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace VelveRo
{
    //Loads a map.
    class DRMap
    {
        //the map being loaded
        public Map map;

        /// <summary>
        /// Kept from the constructor so load can hand it to the map it builds.
        /// </summary>
        ContentManager content;

        //loads the map
        public void load(string mapName)
        {
            map = new Map2(content);
        }

        //saves a map (not used)
        public void save(string mapName)
        {
        }

        /// <summary>
        /// The content manager must be supplied here because load uses it to build the map.
        /// </summary>
        public DRMap(ContentManager cont)
        {
            content = cont;
        }
    }
}
