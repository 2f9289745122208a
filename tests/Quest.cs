using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

// The forms share one display; run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuestEditor.Tests
{
    /// <summary>
    /// A quest folder made for a test: scripts/intro.script, levels/town.map (one grass tile at
    /// cell 1,1 of screen 0,0), music/ and tiles/ with grass.png and wall.png.
    /// </summary>
    public static class Quest
    {
        public static string Make()
        {
            string root = Path.Combine(Path.GetTempPath(), "quest-" + Guid.NewGuid().ToString("N"));
            foreach (string dir in new[] { "scripts", "levels", "music", "tiles" })
            {
                Directory.CreateDirectory(Path.Combine(root, dir));
            }
            File.WriteAllText(Path.Combine(root, "scripts", "intro.script"), "");
            Tile(root, "grass.png", Color.Green);
            Tile(root, "wall.png", Color.Brown);
            File.WriteAllText(Path.Combine(root, "levels", "town.map"),
                "isMap\tFalse\ntype\tgrass\tFalse\ntile\t0\t0\t1\t1\tgrass\n");
            return root;
        }

        static void Tile(string root, string name, Color color)
        {
            using (Bitmap b = new Bitmap(32, 32))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(color);
                }
                b.Save(Path.Combine(root, "tiles", name), ImageFormat.Png);
            }
        }
    }
}
