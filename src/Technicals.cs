/*
 * Finds levels on disk. GetLevels scans the subfolders of Content/Levels and, for each one holding
 * exactly two files, parses <name>/<name>.ldf into a LevelInfo and appends it to Global.Levels.
 * The parser reads Key:Value lines, ignores unknown keys, and throws on a file without a display
 * name, a non-zero width and height, and an index.
 */
using System;
using System.IO;

namespace RolePlaying
{
    public static class Technicals
    {
        public static void GetLevels()
        {
            // A relative path, resolved against the process's current directory.
            DirectoryInfo info = new DirectoryInfo("Content/Levels");
            DirectoryInfo[] infos = info.GetDirectories();

            for (int levelFolderCount = 0; levelFolderCount <= infos.Length - 1; levelFolderCount++)
            {
                // If a folder has 2 files we assume it is a level and add it to the level list
                if (infos[levelFolderCount].GetFiles().Length == 2)
                    Global.Levels.Add(GetLevelInformation(infos[levelFolderCount].Name));
            }
        }

        public static LevelInfo GetLevelInformation(String foldername)
        {
            LevelInfo level = new LevelInfo();
            // -1 marks a missing Index, so a file that gives Index as -1 is rejected too.
            level.lvlIndex = -1;

            string[] lines = File.ReadAllLines("Content/Levels/" + foldername + "/" + foldername + ".ldf");

            foreach (string line in lines)
            {
                // Only the first two pieces are used, so "DisplayName:A:B" gives "A". A known key
                // with no colon throws IndexOutOfRangeException, and a non-numeric value makes
                // Convert.ToInt32 throw FormatException.
                String[] delim = line.Split(':');

                switch (delim[0])
                {
                    case "DisplayName":
                        level.displayString = delim[1];
                        break;
                    case "Width":
                        level.width = Convert.ToInt32(delim[1]);
                        break;
                    case "Height":
                        level.height = Convert.ToInt32(delim[1]);
                        break;
                    case "Index":
                        level.lvlIndex = Convert.ToInt32(delim[1]);
                        break;
                    case "TileCountX":
                        level.tileCountX = Convert.ToInt32(delim[1]);
                        break;
                    case "TileCountY":
                        level.tileCountY = Convert.ToInt32(delim[1]);
                        break;
                }
            }

            level.folderName = foldername;

            // Tile counts are not checked and stay 0 if absent. A repeated key keeps its last
            // value.
            if (level.displayString == null || level.width == 0 || level.height == 0 || level.lvlIndex == -1)
                throw new Exception("Invalid level information file detected! " + foldername);

            return level;
        }
    }
}
