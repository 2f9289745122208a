using System;

namespace Krikelin
{
    /// <summary>
    /// The background image of one screen of a map.
    /// </summary>
    public class Background
    {
        private Map.Point point;
        private string src;
        public Map.Point Point
        {
            get { return point; }
            set { point = value; }
        }
        public string Src
        {
            get { return src; }
            set { src = value; }
        }
    }
}
