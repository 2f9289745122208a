/*
 * Checks what the main window shows for a quest folder, the tree of its maps and scripts, and that
 * the New Map actions leave the tree alone before any quest is open.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuestEditor.Tests
{
    public class MainWindowTests
    {
        static TreeView Tree(Form1 form)
        {
            return form.Controls.OfType<TreeView>().Single();
        }

        [Fact]
        public void AQuestFolderListsItsMapsAndScripts()
        {
            using (Form1 form = new Form1(Quest.Make()))
            {
                TreeNode quest = Tree(form).Nodes[0];
                // Under the quest node, the first child lists maps by file name without ".map",
                // and the second lists scripts with their extension kept.
                Assert.Equal(new[] { "town" }, quest.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "intro.script" }, quest.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // No map window is open yet.
                Assert.Null(form.ActiveType);
            }
        }

        [Fact]
        public void BeforeAQuestIsOpenNewMapDoesNothing()
        {
            using (Form1 form = new Form1())
            {
                Button newMap = form.Controls.OfType<Button>().Single(b => b.Text == "New Map");
                Assert.Contains(form.Controls.OfType<Button>(), b => b.Text == "Open");
                ToolStripItem menuItem = Tree(form).ContextMenuStrip.Items.Cast<ToolStripItem>().Single();
                Assert.Equal("New Map", menuItem.Text);

                // A dialog here would wait for a click and hold the run.
                newMap.PerformClick();
                // Both the button and the tree's only context menu item are clicked, and the first
                // branch must still have no children, so neither of them may add a map.
                menuItem.PerformClick();
                Assert.Empty(Tree(form).Nodes[0].Nodes[0].Nodes);
            }
        }
    }
}
