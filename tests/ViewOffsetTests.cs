/*
 * Checks that mouse actions on a map editor with a scrolled view land on the map cell under the
 * cursor, which is the screen cell plus the offset CX, CY. A subclass sends synthetic events to
 * the editor's protected handlers, a helper scrolls the view with arrow keys, and the tests
 * compare tile coordinates as text.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Krikelin;
using Xunit;

namespace QuestEditor.Tests
{
    public class ViewOffsetTests
    {
        /// <summary>
        /// Sends keys and mouse events to the editor as Windows Forms does for a user.
        /// </summary>
        class Driven : mapEditor
        {
            public void Key(Keys key)
            {
                // Forwards only keys the control accepts as input keys, so arrow keys reach
                // OnKeyDown as they would from a user.
                if (IsInputKey(key))
                {
                    OnKeyDown(new KeyEventArgs(key));
                }
            }
            public void Down(MouseButtons button, int cellX, int cellY)
            {
                // At 32 px per cell, the +1 puts the point inside the cell instead of on its
                // border, so cell 3 gives x 97.
                OnMouseDown(new MouseEventArgs(button, 1, cellX * 32 + 1, cellY * 32 + 1, 0));
            }
            public void Drag(int cellX, int cellY)
            {
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, cellX * 32 + 1, cellY * 32 + 1, 0));
            }
            public void Up()
            {
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            public void DoubleClickAt(int cellX, int cellY)
            {
                OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, cellX * 32 + 1, cellY * 32 + 1, 0));
            }
        }

        /// <summary>
        /// An editor in Paint mode with a 32 px type, its view moved to cx 2, cy 1.
        /// </summary>
        static Driven MovedEditor()
        {
            Driven editor = new Driven();
            editor.FileName = "moved.map";
            editor.ActiveType = new TileType();
            editor.ActiveType.Tile = new System.Drawing.Bitmap(32, 32);
            editor.Mode = mapEditor.EditMode.emPaint;
            // Two Right presses give CX 2, and Down, Down, Up leave CY 1, so each press moves the
            // view one cell.
            editor.Key(Keys.Right);
            editor.Key(Keys.Right);
            editor.Key(Keys.Down);
            editor.Key(Keys.Down);
            editor.Key(Keys.Up);
            Assert.Equal(2, editor.CX);
            Assert.Equal(1, editor.CY);
            return editor;
        }

        static string Cells(Map map)
        {
            // An empty map yields an empty string.
            return string.Join(" ", map.Tiles.Select(t => t.Left + "," + t.Top));
        }

        [Fact]
        public void PaintingAndDraggingKeepOneTileInTheCellUnderTheCursor()
        {
            Driven editor = MovedEditor();

            // With offset 2,1, screen cell 3,3 is map cell 5,4. Dragging to screen 4,3 should move
            // that tile to 6,4, and the second click paints a new tile at 5,4.
            editor.Down(MouseButtons.Left, 3, 3);
            editor.Drag(3, 3);
            editor.Drag(4, 3);
            editor.Up();
            editor.Down(MouseButtons.Left, 3, 3);
            editor.Up();
            Assert.Equal("6,4 5,4", Cells(editor.currentMap));

            editor.Mode = mapEditor.EditMode.emEdit;
            // In edit mode, a right click is expected to remove only the tile at map 5,4.
            editor.Down(MouseButtons.Right, 3, 3);
            Assert.Equal("6,4", Cells(editor.currentMap));
        }

        [Fact]
        public void DoubleClickOpensTheDialogOnTheTileUnderTheCursor()
        {
            Driven editor = MovedEditor();
            editor.Down(MouseButtons.Left, 3, 3);
            editor.Up();
            editor.Mode = mapEditor.EditMode.emEdit;

            // Answers the modal dialog: sets Left through its grid and presses OK.
            Tile shown = null;
            // DoubleClickAt blocks in the modal dialog's message loop, so a polling timer answers
            // the dialog.
            Timer answer = new Timer();
            answer.Interval = 50;
            answer.Tick += delegate
            {
                frmTileEdit dialog = Application.OpenForms.OfType<frmTileEdit>().FirstOrDefault();
                if (dialog == null)
                {
                    return;
                }
                // Stopping first keeps later ticks from acting again while the dialog closes.
                answer.Stop();
                PropertyGrid grid = dialog.Controls.OfType<PropertyGrid>().Single();
                shown = (Tile)grid.SelectedObject;
                TypeDescriptor.GetProperties(shown)["Left"].SetValue(shown, 9);
                dialog.Controls.OfType<Button>().Single().PerformClick();
            };
            answer.Start();
            editor.DoubleClickAt(3, 3);
            answer.Dispose();

            // The dialog must edit the map's own tile, so Left becomes 9 while Top stays 4.
            Assert.Same(editor.currentMap.Tiles.Single(), shown);
            Assert.Equal("9,4", Cells(editor.currentMap));
        }
    }
}
