/*
 * Tests Map's text format and its cell lookup. One test builds a map in memory, saves it into a
 * made quest folder and reads it back with LoadFile. The other puts a single tile and probes
 * GetTile with each coordinate changed in turn.
 */
using System.IO;
using System.Linq;
using Krikelin;
using Xunit;

namespace QuestEditor.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Types made here have no image and are not registered; Save writes only their name and
        /// Solid, so LoadFile must supply the rest from the tiles folder.
        /// </summary>
        static TileType Type(string name, bool solid)
        {
            TileType t = new TileType();
            t.Name = name;
            t.Solid = solid;
            return t;
        }

        static Tile Put(Map map, TileType type, int sx, int sy, int left, int top)
        {
            Tile t = new Tile(map);
            t.screenX = sx;
            t.screenY = sy;
            t.Left = left;
            t.Top = top;
            t.Type = type;
            map.Tiles.Add(t);
            return t;
        }

        [Fact]
        public void SaveThenLoadFileGivesTheSameMap()
        {
            string quest = Quest.Make();
            string file = Path.Combine(quest, "levels", "saved.map");
            Map map = new Map();
            map.isMap = true;
            Background bg = new Background();
            bg.Point = new Map.Point(1, 2);
            // The space in "sky 2.png" checks that Src survives the line split, which cuts only at
            // tabs.
            bg.Src = "sky 2.png";
            map.Bgs.Add(bg);
            Put(map, Type("grass", false), 0, 0, 3, 4);
            Put(map, Type("wall", true), 1, 2, 5, 6);
            map.Save(file);

            // LoadFile replaces what the map held, town.map's tile among it.
            Map back = new Map();
            back.LoadFile(Path.Combine(quest, "levels", "town.map"), Path.Combine(quest, "tiles"));
            back.LoadFile(file, Path.Combine(quest, "tiles"));

            Assert.True(back.isMap);
            Assert.Equal(new[] { "1 2 sky 2.png" }, back.Bgs.Select(b => b.Point.X + " " + b.Point.Y + " " + b.Src));
            Assert.Equal(new[] { "0 0 3 4 grass", "1 2 5 6 wall" },
                back.Tiles.Select(t => t.screenX + " " + t.screenY + " " + t.Left + " " + t.Top + " " + t.Type.Name));
            // The expected order, grass then wall, is the order of the tiles that use those types.
            Assert.Equal(new[] { "grass False", "wall True" }, back.TileTypes.Values.Select(t => t.Name + " " + t.Solid));
            TileType wall = back.TileTypes["wall"];
            Assert.True(wall.Registred);
            // 32 is the size of the images Quest.Make draws, so this bitmap was read from
            // tiles/wall.png.
            Assert.Equal(32, wall.Tile.Width);
            Assert.Same(wall.Tile, wall.Sprite.Bitmap);
        }

        [Fact]
        public void GetTileFindsOnlyItsOwnScreenAndCellAndRemovesOnlyWhenAsked()
        {
            Map map = new Map();
            Tile t = Put(map, Type("grass", false), 1, 2, 3, 4);

            // Each miss changes one coordinate: screen X, then screen Y, then left and top
            // swapped. A match needs all four.
            Assert.Null(map.GetTile(3, 4, 0, 2, false));
            Assert.Null(map.GetTile(3, 4, 1, 0, false));
            Assert.Null(map.GetTile(4, 3, 1, 2, false));
            Assert.Same(t, map.GetTile(3, 4, 1, 2, false));
            Assert.Contains(t, map.Tiles);
            // With remove set, the same tile is returned and the list is left empty.
            Assert.Same(t, map.GetTile(3, 4, 1, 2, true));
            Assert.Empty(map.Tiles);
        }
    }
}
