using System;

namespace Krikelin
{
    /// <summary>
    /// A tile of a map: its screen, its cell on that screen (Left, Top) and its type.
    /// </summary>
    public class Tile
    {
        private Map map;
        private int sx;
        private int sy;
        private int left;
        private int top;
        private TileType type;
        public Tile(Map map)
        {
            this.map = map;
        }
        public int screenX
        {
            get { return sx; }
            set { sx = value; }
        }
        public int screenY
        {
            get { return sy; }
            set { sy = value; }
        }
        public int Left
        {
            get { return left; }
            set { left = value; }
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public TileType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
