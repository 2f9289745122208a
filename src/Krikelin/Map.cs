using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Krikelin
{
    /// <summary>
    /// A map of a quest: its tiles, the backgrounds of its screens and the tile types that its
    /// tiles use. The file is plain text, one record a line, fields split by tabs (see README).
    /// </summary>
    public class Map
    {
        /// <summary>
        /// A screen of the map.
        /// </summary>
        public class Point
        {
            private int x;
            private int y;
            public Point(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
            public int X
            {
                get { return x; }
            }
            public int Y
            {
                get { return y; }
            }
        }

        /// <summary>
        /// Tiles are 16 px when true, 32 px otherwise.
        /// </summary>
        public bool isMap = false;
        private string baseFolder = "";
        private List<Background> bgs = new List<Background>();
        private List<Tile> tiles = new List<Tile>();
        private Dictionary<string, TileType> tileTypes = new Dictionary<string, TileType>();

        public string BaseFolder
        {
            get { return baseFolder; }
            set { baseFolder = value; }
        }
        public List<Background> Bgs
        {
            get { return bgs; }
        }
        public List<Tile> Tiles
        {
            get { return tiles; }
        }
        /// <summary>
        /// Keyed by the type's name, the file name of its image without ".png".
        /// </summary>
        public Dictionary<string, TileType> TileTypes
        {
            get { return tileTypes; }
        }

        /// <summary>
        /// The tile at cell (left, top) of screen (screenX, screenY), or null. With remove, the
        /// tile found is also taken out of Tiles.
        /// </summary>
        public Tile GetTile(int left, int top, int screenX, int screenY, bool remove)
        {
            foreach (Tile t in tiles)
            {
                if (t.Left == left && t.Top == top && t.screenX == screenX && t.screenY == screenY)
                {
                    if (remove)
                    {
                        tiles.Remove(t);
                    }
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces what the map holds with the file's content. Each type the file names is read
        /// with its image from the tileset folder and is registered.
        /// </summary>
        public void LoadFile(string file, string tileset)
        {
            bgs.Clear();
            tiles.Clear();
            tileTypes.Clear();
            DirectoryInfo images = new DirectoryInfo(tileset);
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('\t');
                switch (f[0])
                {
                    case "isMap":
                        isMap = bool.Parse(f[1]);
                        break;
                    case "type":
                        TileType tt = new TileType();
                        tt.Name = f[1];
                        tt.Solid = bool.Parse(f[2]);
                        tt.Registred = true;
                        // Image.FromFile needs a path the file system gave back.
                        tt.Tile = (Bitmap)Image.FromFile(images.GetFiles(tt.Name + ".png")[0].FullName);
                        tileTypes.Add(tt.Name, tt);
                        break;
                    case "bg":
                        Background b = new Background();
                        b.Point = new Point(int.Parse(f[1]), int.Parse(f[2]));
                        b.Src = f[3];
                        bgs.Add(b);
                        break;
                    case "tile":
                        Tile t = new Tile(this);
                        t.screenX = int.Parse(f[1]);
                        t.screenY = int.Parse(f[2]);
                        t.Left = int.Parse(f[3]);
                        t.Top = int.Parse(f[4]);
                        t.Type = tileTypes[f[5]];
                        tiles.Add(t);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes isMap, the types that the tiles use, the backgrounds and the tiles.
        /// </summary>
        public void Save(string fileName)
        {
            List<string> lines = new List<string>();
            lines.Add("isMap\t" + isMap);
            Dictionary<string, TileType> used = new Dictionary<string, TileType>();
            foreach (Tile t in tiles)
            {
                used[t.Type.Name] = t.Type;
            }
            foreach (TileType tt in used.Values)
            {
                lines.Add("type\t" + tt.Name + "\t" + tt.Solid);
            }
            foreach (Background b in bgs)
            {
                lines.Add("bg\t" + b.Point.X + "\t" + b.Point.Y + "\t" + b.Src);
            }
            foreach (Tile t in tiles)
            {
                lines.Add("tile\t" + t.screenX + "\t" + t.screenY + "\t" + t.Left + "\t" + t.Top + "\t" + t.Type.Name);
            }
            File.WriteAllLines(fileName, lines.ToArray());
        }
    }
}
