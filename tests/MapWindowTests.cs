/*
 * Drives the map window and its helpers as a user would, on a fresh quest folder each time. The
 * tests paint a tile and reopen the saved file, pass a palette choice to every open window, walk
 * between screens while setting a background, and check the tile dialog's wiring. Protected event
 * methods are called through reflection wherever the test has no real input.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Krikelin;
using Xunit;

namespace QuestEditor.Tests
{
    public class MapWindowTests
    {
        static mapEditor Editor(Form form)
        {
            return form.Controls.OfType<mapEditor>().Single();
        }

        static void Click(Form form, string text)
        {
            // Finds the toolbar item by its Text, so renaming a button breaks these tests.
            form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        /// <summary>
        /// Presses a mouse button on the editor as a user's click does.
        /// </summary>
        static void Press(mapEditor editor, MouseButtons button, int x, int y)
        {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            // Each event carries one click at (x, y) with no wheel movement, and up follows down
            // at the same point, as a click that does not drag.
            down.Invoke(editor, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(editor, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        [Fact]
        public void PaintingWithTheChosenTypeIsSavedAndReopened()
        {
            string quest = Quest.Make();
            string file = Path.Combine(quest, "levels", "town.map");
            Form1 form1 = new Form1(quest);
            frmMapEditor window = new frmMapEditor(form1, file, quest + "\\");
            window.Show();
            mapEditor editor = Editor(window);
            Assert.Equal("town.map", window.Text);
            Assert.Contains(window, form1.Editors);
            // town.map names only grass, so wall here comes from the tiles folder, which the
            // window reads after the map file.
            Assert.Equal(new[] { "grass", "wall" }, editor.currentMap.TileTypes.Keys.OrderBy(k => k));

            form1.ActiveType = editor.currentMap.TileTypes["wall"];
            Click(window, "Paint");
            // town.map sets isMap False, so tiles are 32 px, and 5*32+1, 2*32+1 falls one pixel
            // inside cell 5,2, which the reopened map lists as "5 2 wall".
            Press(editor, MouseButtons.Left, 5 * 32 + 1, 2 * 32 + 1);
            Click(window, "Save");
            window.Close();
            Assert.DoesNotContain(window, form1.Editors);

            frmMapEditor again = new frmMapEditor(form1, file, quest + "\\");
            // The grass tile from town.map is kept beside the painted one.
            Assert.Equal(new[] { "1 1 grass", "5 2 wall" },
                Editor(again).currentMap.Tiles.Select(t => t.Left + " " + t.Top + " " + t.Type.Name));
            again.Dispose();
        }

        [Fact]
        public void ThePaletteGivesEveryOpenWindowTheChosenType()
        {
            string quest = Quest.Make();
            Form1 form1 = new Form1(quest);
            frmMapEditor first = new frmMapEditor(form1, Path.Combine(quest, "levels", "town.map"), quest + "\\");
            frmMapEditor second = new frmMapEditor(form1, Path.Combine(quest, "levels", "town.map"), quest + "\\");
            // Without a window manager X11 activates no window; raise it as Windows Forms does.
            typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(first, new object[] { System.EventArgs.Empty });
            // Only the activated window becomes ActiveWindow; the second is never activated.
            Assert.Same(first, form1.ActiveWindow);
            Assert.Same(Editor(first).currentMap, form1.CurrentMap);

            using (frmTileSet palette = new frmTileSet(form1))
            {
                palette.Show();
                ListBox list = palette.Controls.OfType<ListBox>().Single();
                Assert.Equal(new[] { "grass", "wall" }, list.Items.Cast<TileType>().Select(t => t.Name).OrderBy(n => n));
                // Selecting a list item is all the palette gets; by the time it is disposed, both
                // windows must hold that same TileType object.
                list.SelectedItem = list.Items.Cast<TileType>().Single(t => t.Name == "wall");
            }
            Assert.Equal("wall", Editor(first).ActiveType.Name);
            Assert.Same(Editor(first).ActiveType, Editor(second).ActiveType);
            first.Dispose();
            second.Dispose();
        }

        [Fact]
        public void TheScreenMovesShowAndSetEachScreensBackground()
        {
            string quest = Quest.Make();
            frmMapEditor window = new frmMapEditor(new Form1(quest), Path.Combine(quest, "levels", "town.map"), quest + "\\");
            ToolStripComboBox back = window.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripComboBox>().Single();
            // NONE is what the box shows for a screen with no background.
            Assert.Equal("NONE", back.Text);
            back.Text = "sky.png";
            // Raising Enter on the combo box runs its KeyDown handler, which sets the background
            // of screen 0,0.
            typeof(ToolStripControlHost).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(back, new object[] { new KeyEventArgs(Keys.Enter) });

            Click(window, "Right");
            Click(window, "Down");
            Assert.Equal(1, Editor(window).X);
            Assert.Equal(1, Editor(window).Y);
            Assert.Equal("NONE", back.Text);
            Click(window, "Left");
            Click(window, "Up");
            Assert.Equal("sky.png", back.Text);
            // Only one background exists after the walk, so moving between screens adds none.
            Assert.Equal(new[] { "0 0 sky.png" }, Editor(window).currentMap.Bgs.Select(g => g.Point.X + " " + g.Point.Y + " " + g.Src));
            window.Dispose();
        }

        [Fact]
        public void TheTileDialogEditsTheTileItself()
        {
            Tile tile = new Tile(new Map());
            using (frmTileEdit dialog = new frmTileEdit(tile))
            {
                Assert.Same(tile, dialog.Controls.OfType<PropertyGrid>().Single().SelectedObject);
                Button ok = dialog.Controls.OfType<Button>().Single();
                // The button is also the AcceptButton, so Enter on the dialog closes it with
                // DialogResult.OK.
                Assert.Equal(DialogResult.OK, ok.DialogResult);
                Assert.Same(ok, dialog.AcceptButton);
            }
        }
    }
}
