/*
 * Builds and runs one playable level. The constructor first reads the level's metadata through
 * Technicals. It then parses a space-separated tile file into a grid of MapObject cells, and a
 * height file that sets each cell's GroundLevel. Finally it loads the level's layer textures into
 * the shared Global.layers array. While the tiles are parsed, their codes spawn the player, NPCs,
 * items, chests, teleporter targets and the exit. Update then drives all of these each frame,
 * testing each against the player's bounds, and separate draw methods render ground, actors, lower
 * objects and an overlay texture at different layer depths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;



namespace RolePlaying
{
    /// <summary>
    /// Owns a ContentManager of its own, so Dispose releases what the level loaded through it.
    /// Cells are 64 pixels square throughout, so tile (x, y) starts at pixel (x*64, y*64).
    /// </summary>
    public class Level : IDisposable
    {
        /// <summary>
        /// Grid indexed [x, y] with lvlInfo.tileCountX columns and tileCountY rows.
        /// LoadTilesFromFile fills it, then LoadHeightFile adds the GroundLevel values.
        /// </summary>
        public MapObject[,] tiles;
        public LevelInfo lvlInfo;
        public Texture2D teleporterTex;
        public SpriteFont hudFont;

        /// <summary>
        /// Pixel point that GetBoundsOfObjectAt and RectangleExtensions.GetBottomCenter give for
        /// the start tile; StartNewLife puts the player back here.
        /// </summary>
        private Vector2 start_position = Vector2.Zero;
        private Player player;
        /// <summary>
        /// Last tile coordinates passed to GetBoundsOfObjectAt.
        /// </summary>
        private int focusX;
        private int focusY;

        private int score;
        /// <summary>
        /// Set to true when an exit tile is parsed and to false when a Girl NPC is parsed.
        /// LoadTilesFromFile only demands an exit while it is true, so whichever of those codes
        /// comes later in reading order decides.
        /// </summary>
        public bool exitIsPosition { get; set; }

        /// <summary>
        /// When set, Update ends the level on the next simulated frame, even if the player is
        /// nowhere near the exit point.
        /// </summary>
        public bool ShallExitLevel { get; set; }

        public Player Player
        {
			get { return player; }
		}

        public int Score
        {
            get { return score; }
        }

        public bool ReachedExit
        {
            get { return reachedExit; }
        }

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// Pixel centre of the exit tile, or (-1, -1) until one is parsed; LoadExitTile uses that
        /// sentinel to reject a second exit.
        /// </summary>
        private Point exit = InvalidPosition;
        private static readonly Point InvalidPosition = new Point(-1, -1);

        // Collectable items
        public List<Item> itemsInThisLevel = new List<Item>();

        // gameObjects
        public List<GameObject> objects = new List<GameObject>();

        // Bullets...
        public List<Bullet> bulletsInThisLevel = new List<Bullet>();

           // characters
        public List<NPC> charactersInlevel = new List<NPC>();
        


        private bool reachedExit;
        private TimeSpan timeRemaining;

        private ContentManager content;

        private SoundEffect exitReachedSound;

        /// <summary>
        /// Score awarded for each second of remaining time that is counted down after the exit is
        /// reached.
        /// </summary>
        private const int PointsPerSecond = 5;

        public Animation fireAnimation;
        public Animation teleport_inlet;
        private AnimationPlayer fireSprite;

        /// <summary>
        /// Pixel targets for the four teleporter codes, set by LoadTeleporterTile; a code absent
        /// from the file leaves its vector at zero.
        /// </summary>
        public Vector2 teleportA;
        public Vector2 teleportB;
        public Vector2 teleportC;
        public Vector2 teleportD;

        /// <summary>
        /// Constructs a new level.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider that will be used to construct a ContentManager.
        /// </param>
        /// <param name="tileStream">
        /// A stream containing the tile data.
        /// </param>
        public Level(IServiceProvider serviceProvider, Stream tileStream, Stream heightStream, string levelName, int levelIndex, Camera _cam)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");
            // Metadata must come first: its tile counts size both grids and its folder name builds
            // every texture path below.
            lvlInfo = Technicals.GetLevelInformation(levelName);
            
            // Load background layer textures. For now, all levels must
            // use the same backgrounnd texture.
            timeRemaining = TimeSpan.FromMinutes(2000.0);

            hudFont = Content.Load<SpriteFont>("Fonts/Hud");

            // Tiles must be parsed before the height file, because LoadHeightFile writes into the
            // MapObject cells created here.
            LoadTilesFromFile(tileStream);
            LoadHeightFile(heightStream);
            
            // The Items and ItemsTop slots are never set here, so anything drawing them must fill them first.
            Global.layers = new Texture2D[Global.textLayerCount];

            teleport_inlet = new Animation(Content.Load<Texture2D>("Sprites/Effects/fackel"), 0.3f, true);
            teleporterTex = Content.Load<Texture2D>("Tiles/teleporter");
            
            // Each layer texture is read from the level's own folder; a missing asset makes
            // Content.Load throw, so the level fails to construct.
            Global.layers[(int)TexLayer.Background] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/back");
            Global.layers[(int)TexLayer.GroundTexture] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/ground");
            
            
            Global.layers[(int)TexLayer.Player] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/player");
            Global.layers[(int)TexLayer.HideTexture] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/hide");
            Global.layers[(int)TexLayer.HUD] = Content.Load<Texture2D>("Tiles/Levels/" + lvlInfo.folderName + "/HUD");

            // Load sounds.
            

            exitReachedSound = Content.Load<SoundEffect>("Sounds/ExitReached");
        }

        public void Dispose()
        {
            // Unloading disposes every asset this content manager loaded, including the textures
            // just stored in Global.layers, so those slots must not be drawn after disposal.
            Content.Unload();
        }

        /// <summary>
        /// Reads one line per row of space-separated integers and stores each value as that cell's
        /// GroundLevel. For example, the line "0 1 1 0" as row 3 of a 4-wide level sets tiles[1,3]
        /// and tiles[2,3] to level 1. A line with a different count throws, and a non-numeric token
        /// makes Convert.ToInt32 throw. More rows than tileCountY overrun the grid, while fewer
        /// rows leave the remaining cells unchanged.
        /// </summary>
        public void LoadHeightFile(Stream fileStream)
        {
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                int width = 0;
                int height = 0;

                while (line != null)
        {
                    // Splits on single spaces, so doubled or trailing spaces create empty tokens
                    // that change the count and trip the check below.
                    string[] tiles = line.Split(' ');
                    if (lvlInfo.tileCountX != tiles.Length)
                    {
                        throw new Exception(String.Format("The height file of the level {0} is damaged.", lvlInfo.displayString));
                    }

                    for ( width = 0; width < lvlInfo.tileCountX; ++width)
                    {
                        this.tiles[width, height].GroundLevel = Convert.ToInt32(tiles[width]);
                    }
                    line = reader.ReadLine();
                    ++height;
                }
            }

            
        }


        /// <summary>
        /// Works in two passes: every code string is first copied into a string grid, then each is
        /// converted into a MapObject. The conversion runs row by row, top row first and left to
        /// right, which fixes the order in which objects are spawned.
        /// </summary>
        private void LoadTilesFromFile(Stream fileStream)
        {
            // Load the level and ensure all of the lines are the same length.
            string[,] lines = new string[lvlInfo.tileCountX, lvlInfo.tileCountY];
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                
                int width = 0;
                int height = 0;

                while (line != null)
                {
                    // Each line must split into exactly tileCountX tokens, otherwise the whole
                    // load throws.
                    string[] tiles = line.Split(' ');
                    if (lvlInfo.tileCountX != tiles.Length)
                    {
                        throw new Exception(String.Format("The tiles file of the level {0} is damaged.", lvlInfo.displayString));
                    }
                    
                    for ( width = 0; width < lvlInfo.tileCountX; ++width)
                    {
                        // With more rows than tileCountY this write throws an index exception.
                        // With fewer rows the unset entries stay null and fall into the default
                        // case of LoadTileFromIndex, which throws.
                        lines[width, height] = tiles[width];
                    }
                    line = reader.ReadLine();
                    ++height;
                }
            }
                        
            tiles = new MapObject[lvlInfo.tileCountX, lvlInfo.tileCountY];
            for (int y = 0; y < lvlInfo.tileCountY; ++y)
            {
                for (int x = 0; x < lvlInfo.tileCountX; ++x)
                {
                    string tileType = lines[x, y];
                    tiles[x, y] = LoadTileFromIndex(tileType, x, y);
                }
            }
            
            // Verify that the level has a beginning and an end.
            if (Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            // A start tile is always required; an exit is required only while exitIsPosition is
            // true after all codes are parsed.
            if (exit == InvalidPosition && exitIsPosition)
                throw new NotSupportedException("A level must have an exit.");
        }

        /// <summary>
        /// Loads an individual tile's appearance and behavior.
        /// </summary>
        /// <param name="tileType">
        /// The character loaded from the structure file which
        /// indicates what should be loaded.
        /// </param>
        /// <param name="x">
        /// The X location of this tile in tile space.
        /// </param>
        /// <param name="y">
        /// The Y location of this tile in tile space.
        /// </param>
        /// <returns>The loaded tile.</returns>
        private MapObject LoadTileFromIndex(string tileType, int x, int y)
        {
            // Codes are four-character strings matched exactly and case-sensitively; any unknown
            // code, including an empty token, throws with its coordinates.
            switch (tileType)
            {
                // Collectable items
                case "BEER": return LoadItemTile(x, y, 1, KindOfItem.Beer);
                case "0GEM": return LoadItemTile(x, y, 1, KindOfItem.Gem);
                case "0MAN": return LoadItemTile(x, y, 1, KindOfItem.ManaPoison);
                case "HEAL": return LoadItemTile(x, y, 1, KindOfItem.HealPoison);
                case "CHES": return LoadChestTile(x, y);
                // Key tiles always carry key index 123.
                case "0102": return LoadKeyTile(x, y, 123);
                // Characters
                case "ORCK": return LoadNPCTile(x, y , "Orc", KindOfNPC.Orc);
                case "TEAC": return LoadNPCTile(x, y, "Teacher",  KindOfNPC.Teacher);
                case "WIZD": return LoadNPCTile(x, y, "Wizard", KindOfNPC.Wizard);
                case "GIRL": return LoadNPCTile(x, y, "Girl", KindOfNPC.Girl);
                case "0BOY": return LoadNPCTile(x, y, "Boy",  KindOfNPC.Boy);

                // Teleporter
                case "TPAB": return LoadTeleporterTile(x, y, KindOfObject.Teleporter_A);
                case "TPBA": return LoadTeleporterTile(x, y, KindOfObject.Teleporter_B);
                case "TPCD": return LoadTeleporterTile(x, y, KindOfObject.Teleporter_C);
                case "TPDC": return LoadTeleporterTile(x, y, KindOfObject.Teleporter_D);
           
                // Border
                case "BORD":case "BDL0": case "BDC0": case "BDS0": case "BDR0": case "BDD0": case "BDLD": case "BDT0": case "BDTL": case "BDTR": case "BDRD": case "BCI0":
                    // All twelve border codes share one loader, which picks the collision
                    // rectangle from the code.
                    return LoadBorderTile(x, y, tileType);
                
                // Textures
                case "GRAS": return LoadPassableTextureBlock(x, y, KindOfObject.Grass);
                // Three different codes produce the same footpath cell.
                case "PATH": case "0001": case "0000": return LoadPassableTextureBlock(x, y, KindOfObject.Footpath);
                case "WOOD": return LoadPassableTextureBlock(x, y, KindOfObject.Wood);
                case "LADD": return LoadPassableTextureBlock(x, y, KindOfObject.Stair);
               
                // Start and end
                case "1111": return LoadStartTile(x, y);
                case "XXXX": 
                    tiles[x, y] = LoadTileFromIndex("GRAS", x, y);
                    // Marks that this level needs an exit point, which the check at the end of
                    // LoadTilesFromFile enforces.
                    exitIsPosition = true;
                    return LoadExitTile(x, y);
                default:
                    throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }
        }

        /// <summary>
        /// Instantiates a player, puts him in the level, and remembers where to put him when he is resurrected.
        /// </summary>
        private MapObject LoadStartTile(int x, int y)
        {
            // Only one start tile is allowed. The player object is created here, so any NPC parsed
            // before this tile receives a null player reference, which UpdateNPCs overwrites every
            // frame.
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = KindOfObject.Start;
            tempTile.X = x;
            tempTile.Y = y;

            if (Player != null)
                throw new NotSupportedException("A level may only have one starting point.");
            start_position = RectangleExtensions.GetBottomCenter(GetBoundsOfObjectAt(x, y));
            player = new Player(this, start_position);                  
           
            return tempTile;
        }

        private MapObject LoadTeleporterTile(int x, int y, KindOfObject type)
        {

            switch (type)
            {
                case KindOfObject.Teleporter_A:
                    // Stores the cell's horizontal centre and a point 28 pixels below its bottom
                    // edge: tile (3, 2) gives (224, 220). If a code appears twice, the later
                    // position wins.
                    teleportA = new Vector2(x * 64 + 32, y * 64 + 92);
                    break;
                case KindOfObject.Teleporter_B:
                    teleportB = new Vector2(x * 64 + 32, y * 64 + 92);
                    break;
                case KindOfObject.Teleporter_C:
                    teleportC = new Vector2(x * 64 + 32, y * 64 + 92);
                    break;
                case KindOfObject.Teleporter_D:
                    teleportD = new Vector2(x * 64 + 32, y * 64 + 92);
                    break;
            }
             
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = type;
            tempTile.X = x;
            tempTile.Y = y;
            
            return tempTile;
        }



        /// <summary>
        /// Remembers the location of the level's exit.
        /// </summary>
        private MapObject LoadExitTile(int x, int y)
        {
            MapObject tempTile = new MapObject();
            tempTile.typeOfObject = KindOfObject.Exit;
            tempTile.Collision = CollisionKind.Passable;
            tempTile.X = x;
            tempTile.Y = y;

            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // The exit is a single pixel at the cell centre; Update ends the level once the
            // player's bounding rectangle contains it.
            exit = GetBoundsOfObjectAt(x, y).Center;  
          
            return tempTile;
        }

        /// <summary>
        /// Instantiates a enemy and puts him in the level.
        /// </summary>
        private MapObject LoadNPCTile(int x, int y, string spriteSet, KindOfNPC NPCtype)
        {
            // The cell stays passable and is tagged Enemy whatever the NPC kind. The character
            // itself is added to charactersInlevel at the start point GetBoundsOfObjectAt gives
            // for the cell; kinds not listed in the switch add no character.
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = KindOfObject.Enemy;
            tempTile.X = x;
            tempTile.Y = y;

            Vector2 position = RectangleExtensions.GetBottomCenter(GetBoundsOfObjectAt(x, y));

            switch (NPCtype)
            {
                case KindOfNPC.Girl:
                    charactersInlevel.Add(new Girl(this, player, position, spriteSet, "Maedchen"));
                    // A Girl clears the exit requirement, including one set by an exit tile parsed
                    // earlier.
                    exitIsPosition = false;
                    break;
                case KindOfNPC.Teacher:
                    charactersInlevel.Add(new Teacher(this, player, position, spriteSet, "Lehrer"));
                    break;
                case KindOfNPC.Wizard:
                    charactersInlevel.Add(new Wizard(this, player, position, spriteSet, "Zauberer"));
                    break;
                case KindOfNPC.Orc:
                    charactersInlevel.Add(new Orc(this, player, position, spriteSet, "Bellender Ork"));
                    break;
                case KindOfNPC.Boy:
                    charactersInlevel.Add(new Boy(this, player, position, spriteSet, "Junge (Lehrer)"));
                    break;
            }
            
            return tempTile;
        }

        /// <summary>
        /// Instantiates a key and puts it in the level.
        /// </summary>
        private MapObject LoadKeyTile(int x, int y, int keyIndex)
        {
            // Keys are placed at the cell's pixel centre with a count of 1.
            Point position = GetBoundsOfObjectAt(x, y).Center;
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = KindOfObject.Item;
            tempTile.X = x;
            tempTile.Y = y;

            Vector2 Position = new Vector2(position.X, position.Y);
            Item tempItem = new Key(this, Position, 1, keyIndex);
            itemsInThisLevel.Add(tempItem);

            return tempTile;
        }

        /// <summary>
        /// Instantiates an item and puts it in the level.
        /// </summary>
        private MapObject LoadItemTile(int x, int y, int count, KindOfItem type)
        {        
            Point position = GetBoundsOfObjectAt(x, y).Center;
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = KindOfObject.Item;
            tempTile.X = x;
            tempTile.Y = y;

            Vector2 Position = new Vector2(position.X, position.Y);
            // Every kind handled below replaces this Dummy placeholder; an unhandled kind throws
            // instead of adding anything.
            Item tempItem = new Dummy(this, Position, 0);

            
            switch (type)
            {
                case KindOfItem.Beer:
                    tempItem = new Beer(this, Position, count);
                break;
                case KindOfItem.Gem:
                    tempItem = new Gem(this, Position, count);
                break;
                case KindOfItem.Key:
                    tempItem = new Key(this, Position, count, 123);
                break;
                case KindOfItem.ManaPoison:
                    tempItem = new ManaPoison(this, Position, count);
                break;
                case KindOfItem.HealPoison:
                    tempItem = new HealPoison(this, Position, count);
                break;
                default:
                    throw new Exception("Dieses Item wird nicht abgefangen!");
            }
                itemsInThisLevel.Add(tempItem);
            return tempTile;
        }

        /// <summary>
        /// Plain floor cells: passable, with no object spawned.
        /// </summary>
        private MapObject LoadPassableTextureBlock(int x, int y, KindOfObject type)
        {
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = type;
            tempTile.X = x;
            tempTile.Y = y;
            
            return tempTile;
        }

        /// <summary>
        /// Builds an impassable cell whose collision rectangle covers part of the 64-pixel cell,
        /// depending on the code. For tile (2, 1), BDR0 gives the right half (96, 64, 32, 64) and
        /// BDS0 a strip 2 pixels wide at x 96. An unlisted code, such as the one GetKindOfObjectAt
        /// passes, keeps an empty rectangle at (0, 0).
        /// </summary>
        public MapObject LoadBorderTile(int x, int y, string tileType)
        {
            Rectangle rectangle = new Rectangle();
            
            int xCood = x * 64;
            int yCood = y * 64;
            switch (tileType)
            {
                case "BORD":
                    rectangle = new Rectangle(xCood, yCood, 64, 64);
                    break;
                case "BDL0":
                    rectangle = new Rectangle(xCood, yCood, 32, 64);
                    break;
                case "BDR0":
                    rectangle = new Rectangle(xCood + 32, yCood, 32, 64);
                    break;
                case "BDD0":
                    rectangle = new Rectangle(xCood, yCood + 32, 64, 32);
                    break;
                case "BDT0":
                    rectangle = new Rectangle(xCood, yCood, 64, 32);
                    break;
                case "BDTL":
                    rectangle = new Rectangle(xCood, yCood, 32, 32);
                    break;
                case "BDTR":
                    rectangle = new Rectangle(xCood + 32, yCood, 32, 32);
                    break;
                case "BDLD":
                    rectangle = new Rectangle(xCood, yCood + 32, 32, 32);
                    break;
                case "BDRD":
                    rectangle = new Rectangle(xCood + 32, yCood + 32, 32, 32);
                    break;
                case "BDC0":
                    rectangle = new Rectangle(xCood + 16, yCood, 32, 64);
                    break;
                case "BDS0":
                    rectangle = new Rectangle(xCood + 32, yCood, 2, 64);
                    break;

                case "BCI0":
                    // BCI0 is a small 20 by 5 pixel block, 16 pixels in from the left and 5 pixels
                    // down from the top.
                    rectangle = new Rectangle(xCood + 16, yCood + 5, 20, 5);
                    break;
            }

            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Impassable;
            tempTile.typeOfObject = KindOfObject.Border;
            // GetBoundsOfObjectAt returns this rectangle for border cells, so collision uses it
            // instead of the full cell.
            tempTile.rectange = rectangle;

            tempTile.X = x;
            tempTile.Y = y;

            Point position = (GetBoundsOfObjectAt(x, y)).Center;
                        
            return tempTile;
        }

        private MapObject LoadChestTile(int x, int y)
        {
            MapObject tempTile = new MapObject();
            tempTile.Collision = CollisionKind.Passable;
            tempTile.typeOfObject = KindOfObject.Chest;
            tempTile.X = x;
            tempTile.Y = y;

            Point position = GetBoundsOfObjectAt(x, y).Center;
            Vector2 Position = new Vector2(position.X, position.Y);
            
            // Chest is a GameObject, so it goes into objects, where UpdateGameObjects handles
            // entering, leaving and interaction.
            GameObject tempObject = new Chest(this, Position);
            objects.Add(tempObject);

            return tempTile;
        }


        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// Positions outside the level's boundaries are impassable.
        /// </summary>
        public CollisionKind GetCollision(int x, int y, Player actor)
        {
            // Out-of-range coordinates count as impassable. When the cell and the actor are on
            // different ground levels and both levels are nonzero, the cell blocks; if either
            // level is 0, the cell's own Collision applies. For example, an actor on level 1
            // facing a level-2 cell gets Impassable, while an actor on level 0 gets the cell's
            // kind.
            if (x < 0 || x >= lvlInfo.tileCountX || y < 0 || y >= lvlInfo.tileCountY)
                return CollisionKind.Impassable;

            if (tiles[x, y].GroundLevel != actor.GroundLevel)
            {
                if (tiles[x, y].GroundLevel != 0 && actor.GroundLevel != 0)
                {
                    if (actor.GroundLevel != 0)
    {
                        return CollisionKind.Impassable;
                    }
                    else if (actor.GroundLevel == 0)
                    {
                        return CollisionKind.Passable;
                    }
                }
            }
            return tiles[x, y].Collision;
            
        }

        public CollisionKind GetCollision(int x, int y, NPC actor)
        {
            // Same rules as the Player overload, applied to an NPC's ground level.
            if (x < 0 || x >= lvlInfo.tileCountX || y < 0 || y >= lvlInfo.tileCountY)
                return CollisionKind.Impassable;


            if (tiles[x, y].GroundLevel != actor.GroundLevel)
            {
                if (tiles[x, y].GroundLevel != 0 && actor.GroundLevel != 0)
                {
                    if (actor.GroundLevel != 0)
            {
                        return CollisionKind.Impassable;
                    }
                    else if (actor.GroundLevel == 0)
                    {
                        return CollisionKind.Passable;
                    }
                }
            }
            return tiles[x, y].Collision;
        }

        public MapObject GetKindOfObjectAt(int x, int y)
        {
            // Columns -1 and tileCountX and rows -1 and tileCountY get a fresh impassable border
            // tile with an empty rectangle instead of indexing the array.
            if (x != lvlInfo.tileCountX && x != -1 && y != -1 && y != lvlInfo.tileCountY)
            {
                return tiles[x, y];
            }
            else
            {
                return LoadBorderTile(x, y, "Leo");
            }
        }

        /// <summary>
        /// Returns a border cell's stored collision rectangle, otherwise the full 64x64 cell in
        /// pixels. Coordinates outside the grid also get a full cell: (-1, 0) gives (-64, 0, 64,
        /// 64).
        /// </summary>
        public Rectangle GetBoundsOfObjectAt(int x, int y)
        {
            focusX = x;
            focusY = y;
            if (x < lvlInfo.tileCountX && y < lvlInfo.tileCountY && x != -1 && y != -1)
            {
                KindOfObject objectType = tiles[x, y].typeOfObject;
                if (objectType == KindOfObject.Border)
                {
                    return tiles[x, y].rectange;
                }
            }
            return new Rectangle(x * 64, y * 64, 64, 64);
        }

        /// <summary>
        /// Updates all objects in the world, performs collision between them,
        /// and handles the time limit with scoring.
        /// </summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState, AccelerometerState accelState, DisplayOrientation orientation)
        {
            // fireSprite plays the teleport_inlet animation, which DrawBackGroundAndGroundTexture
            // then draws.
            fireSprite.PlayAnimation(teleport_inlet);
           
           #region update
            // Exactly one of three branches runs per frame. A dead player or expired time only
            // gets physics. After the exit, the remaining time is converted into score. Otherwise
            // the full simulation runs.
            if (!this.Player.IsAlive || TimeRemaining == TimeSpan.Zero)
            {
                this.Player.ApplyPhysics(gameTime);
            }
            else if (ReachedExit)
            {
                // Animate the time being converted into points.
                int seconds = (int)Math.Round(gameTime.ElapsedGameTime.TotalSeconds * 100.0f);
                seconds = Math.Min(seconds, (int)Math.Ceiling(TimeRemaining.TotalSeconds));
                timeRemaining -= TimeSpan.FromSeconds(seconds);
                score += seconds * PointsPerSecond;
            }
            else
            {
                timeRemaining -= gameTime.ElapsedGameTime;
                this.Player.Update(gameTime, keyboardState, gamePadState, accelState, orientation);
                UpdateItems(gameTime);

                // Falling below the last row, whose bottom edge is at tileCountY*64 pixels, kills
                // the player.
                if (this.Player.BoundingRectangle.Top >= lvlInfo.tileCountY * 64)
                    OnPlayerKilled(null);

                UpdateNPCs(gameTime);
                UpdateBullets(gameTime);
                UpdateGameObjects(gameTime);
                if (player.InventoryIsOpen)
                {
                    // The inventory is updated only while open, after NPCs, bullets and game
                    // objects.
                    InventoryMaster.Update(player, gameTime);
                }

                // The && binds tighter than ||, so ShallExitLevel alone ends the level. Otherwise
                // a living player must cover the exit point; when no exit was parsed, that point
                // is (-1, -1), outside the grid.
                if (ShallExitLevel ||this.Player.IsAlive && this.Player.BoundingRectangle.Contains(exit))
                    OnExitReached();
                
            }

            // Clamp the time remaining at zero.
            if (timeRemaining < TimeSpan.Zero)
                timeRemaining = TimeSpan.Zero;
            #endregion
            
        }

        /// <summary>
        /// A bullet that hits the player calls OnHit and is removed, and destroyed bullets are
        /// removed as well. RemoveAt(i--) steps the index back, so the element that slides into
        /// slot i is not skipped.
        /// </summary>
        private void UpdateBullets(GameTime gameTime)
        {
            for (int i = 0; i < bulletsInThisLevel.Count; i++)
            {
                Bullet bullet = bulletsInThisLevel[i];
                bullet.Update(gameTime);

                if (bullet.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    bullet.OnHit(player);
                    bulletsInThisLevel.RemoveAt(i--);
                }
                else if (bullet.isDestroyed)
                    bulletsInThisLevel.RemoveAt(i--);
            }
        }


        /// <summary>
        /// Items within 100 pixels of the player show their name. One that touches the player is
        /// removed before OnCollected runs, with the same index step-back as for bullets.
        /// </summary>
        private void UpdateItems(GameTime gameTime)
        {
            for (int i = 0; i < itemsInThisLevel.Count; i++)
            {
                Item item = itemsInThisLevel[i];
                Vector2 distance = new Vector2(player.Position.X - item.Position.X, player.Position.Y - item.Position.Y);
                if (distance.Length() < 100f)
                {
                    item.DisplayName = true;
                }
                else
                { 
                    item.DisplayName = false; 
                }

                item.Update(gameTime);

                if (item.BoundingCircle.Intersects(this.Player.BoundingRectangle))
                {
                    itemsInThisLevel.RemoveAt(i--);
                    item.OnCollected(this.Player);
                }
            }
        }

        /// <summary>
        /// Detects entering and leaving by comparing against player.colliderObject. OnEnter fires
        /// while the player overlaps an object that is not the current collider, and OnLeave when
        /// the current collider no longer overlaps. This class never assigns colliderObject itself.
        /// </summary>
        private void UpdateGameObjects(GameTime gameTime)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject objct = objects[i];

                objct.Update(gameTime);

                if (objct.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    if (player.colliderObject != objct)
                    {
                        objct.OnEnter(this.Player);
                    }

                }
                else if (player.colliderObject == objct && !objct.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    objct.OnLeave(this.Player);
                }

                if (player.colliderObject == objct)
                {
                    // Interaction requests only reach the object the player currently counts as
                    // its collider.
                    if (player.ShallInteract)
                    {
                        
                        objct.StartInteract(player, gameTime);
                    }
                    else if (player.StopInteract)
                    {
                        objct.StopInteract(player, gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Reassigns each NPC's player reference before updating it, which covers NPCs created
        /// before the start tile.
        /// </summary>
        private void UpdateNPCs (GameTime gameTime)
        {
            foreach (NPC character in charactersInlevel)
            {
                character.player = player;
                character.Update(gameTime);

                if (character.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    // Overlapping an NPC other than the acting one offers interaction;
                    // ShallInteract then starts it, checks quest items and plays the greeting.
                    if (player.ActingNPC != character)
                    {
                        player.CanInteract = true;
                    }
                    if (player.ShallInteract)
                    {
                        player.StartInteractionWith(character, gameTime);
                        character.CheckForQuestItems(player);
                        character.SayHello(gameTime);
                    }
                    
                }
                else if (!character.BoundingRectangle.Intersects(this.Player.BoundingRectangle))
                {
                    // Leaving the acting NPC's bounds clears every interaction flag on both the
                    // NPC and the player.
                    if (player.ActingNPC == character)
                    {
                        character.IsInteracting = false;
                        player.ActingNPC = null;
                        player.IsInteract = false;
                        player.CanInteract = false;
                    }
                }


            }
        }

        /// <summary>
        /// Called when the player is killed.
        /// </summary>
        private void OnPlayerKilled(NPC killedBy)
        {
            this.Player.OnKilled();
        }

        /// <summary>
        /// Called when the player reaches the level's exit.
        /// </summary>
        private void OnExitReached()
        {
            // Queues the finish sound; reachedExit switches Update to the score countdown branch
            // from the next frame on.
            this.Player.OnReachedExit();
            DialogueMaster.AddSoundToQue(Global.Sound_LevelFinished);
            reachedExit = true;
        }

        /// <summary>
        /// Restores the player to the starting point to try the level again.
        /// </summary>
        public void StartNewLife()
        {
            // Puts the player back at the bottom-centre start point computed during loading.
            this.Player.Reset(start_position);
        }

        /// <summary>
        /// Draw everything in the level from background to foreground.
        /// </summary>

        public void DrawBackGroundAndGroundTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //Ground and BackgroundTexture
            if (Global.ShowDebugInformation)
            {
                // In debug mode, each cell is drawn with recTex at scale 2, tinted by its type.
                // Full-height borders are red, while partial borders are orange and use
                // recTex_Top.
                for (int x = 0; x < lvlInfo.tileCountX; ++x)
                {
                    for (int y = 0; y < lvlInfo.tileCountY; ++y)
                    {
                        Color color = Color.White;
                        Texture2D texture = player.recTex;
                        switch (tiles[x, y].typeOfObject)
                        {
                            case KindOfObject.Footpath: color = Color.Green; break;
                            case KindOfObject.Border:
                                if (tiles[x, y].rectange.Height == 64)
                                {
                                    color = Color.Red;
                                }
                                else
                                {
                                    color = Color.Orange;
                                    texture = player.recTex_Top;
                                }
                                break;
                            case KindOfObject.Teleporter_A: color = Color.OldLace; break;
                            case KindOfObject.Teleporter_B: color = Color.OldLace; break;
                            case KindOfObject.Teleporter_C: color = Color.OldLace; break;
                            case KindOfObject.Teleporter_D: color = Color.OldLace; break;
                            case KindOfObject.Stair: color = Color.Pink; break;
                            case KindOfObject.Exit: color = Color.Orange; break;
                            case KindOfObject.Start: color = Color.IndianRed; break;
                                
                            default: color = Color.Green; break;
                        }

                        spriteBatch.Draw(texture, Vector2.Zero + new Vector2(x * 64, y * 64), null, color, 0.0f, new Vector2(0,0), 2f, SpriteEffects.None, 0.1f);
                    }
                }
            }
            if (!Global.HideLevelImage)
            {
                
                // The ground image is drawn unscaled at the origin, so it lines up with level
                // pixel coordinates.
                spriteBatch.Draw(Global.layers[(int)TexLayer.GroundTexture], Vector2.Zero, null, Color.White, 0.0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.1f);
                // The fire sprite lands at pixel (160, 320): the origin minus 32 on x plus (192,
                // 320).
                fireSprite.Draw(gameTime, spriteBatch, Vector2.Zero - new Vector2(32, 0) + new Vector2(192, 320), SpriteEffects.None);
            }

            // Game objects such as chests are drawn after the ground, in list order.
            foreach (GameObject gmobjct in objects)
            {
                gmobjct.Draw(spriteBatch);
            }
        }

        public void DrawPlayer(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The player is drawn before all NPCs, in charactersInlevel order.
            this.Player.Draw(gameTime, spriteBatch, Vector2.Zero);
            foreach (NPC character in charactersInlevel)
            {
                character.Draw(gameTime, spriteBatch);
            }
        }

        public void DrawLowerObjects(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Items are drawn as animations or static textures depending on IsAnimated; only
            // bullets flagged isLower are drawn in this pass.
            foreach (Item item in itemsInThisLevel)
            {
                if (item.IsAnimated)
                    item.Draw_Animation(spriteBatch, gameTime);
                else
                    item.Draw_Texture(spriteBatch);
            }
            foreach (Bullet bullet in bulletsInThisLevel)
            {
                if (bullet.isLower)
                {
                    bullet.Draw(gameTime, spriteBatch);
                }
            }
        }

        public void DrawHideTexture(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //Hide texture
            if (!Global.HideLevelImage)
            {
                // Drawn at layer depth 0.4 against 0.1 for the ground; which ends on top depends
                // on the sort mode the caller passes to SpriteBatch.Begin.
                spriteBatch.Draw(Global.layers[(int)TexLayer.HideTexture], Vector2.Zero, null, Color.White, 0.0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0.4f);
            }
        }
    }
}
