/*
 * Plain container for one level's folder, display name, index, pixel size, tile counts and tile
 * grid.
 */
using System;

namespace RolePlaying
{
    public class LevelInfo
    {
        public String folderName;
        public String displayString;
        public int lvlIndex;
        public int width;
        public int height;
        public int tileCountX;
        public int tileCountY;
        public MapObject[,] tiles;
    }
}
