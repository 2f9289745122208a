using System;
using System.Drawing;

namespace Krikelin
{
    /// <summary>
    /// A kind of tile, named by the file name of its image without ".png". Registred is true
    /// for the types that a map file names.
    /// </summary>
    public class TileType
    {
        private string name;
        private bool solid;
        private bool registred;
        private Bitmap tile;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Solid
        {
            get { return solid; }
            set { solid = value; }
        }
        public bool Registred
        {
            get { return registred; }
            set { registred = value; }
        }
        /// <summary>
        /// The image drawn for tiles of this type.
        /// </summary>
        public Bitmap Tile
        {
            get { return tile; }
            set { tile = value; }
        }
        /// <summary>
        /// The preview of this type, always its Tile image.
        /// </summary>
        public Sprite Sprite
        {
            get { return new Sprite(this); }
        }
        /// <summary>
        /// Lists and the tile dialog show the type by its name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// The preview of a tile type.
    /// </summary>
    public class Sprite
    {
        private TileType type;
        public Sprite(TileType type)
        {
            this.type = type;
        }
        public Bitmap Bitmap
        {
            get { return type.Tile; }
        }
    }
}
