/*
 * Hosts one map in an editor control and ties that control to the main form. The constructor loads
 * the map file and the tile folder under the quest's base folder. It shows the current screen's
 * background in the toolbar box, then adds the window to the main form's Editors, and closing
 * removes it again. Activation tells the main form which window and map are current. The toolbar
 * switches between paint and edit mode, saves, steps between screens and sets a screen's
 * background.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Krikelin;

namespace QuestEditor
{
    /// <summary>
    /// Window that edits one map of the quest in a mapEditor. It stays in the main form's Editors
    /// while open, so that the tile palette reaches it.
    /// </summary>
    public class frmMapEditor : Form
    {
        private Form1 form1;
        /// <summary>
        /// baseFolder is joined to "tiles" by plain concatenation, so it must already end with a
        /// path separator.
        /// </summary>
        public frmMapEditor(Form1 form1, string file, string baseFolder)
        {
            InitializeComponent();
            this.form1 = form1;
            this.Text = Path.GetFileName(file);
            mapEditor1.Defs = baseFolder + "tiles";
            mapEditor1.LoadFile(file, mapEditor1.Defs, baseFolder);
            mapEditor1.LoadTiles(mapEditor1.Defs);
            // BackUrl is read only after LoadFile has filled the map, so the box shows the
            // background of the screen the editor opens on, or NONE when that screen has none.
            backToolStripComboBox.Text = mapEditor1.BackUrl;
            // Registering comes last, so a window joins Editors only once its map has loaded; if
            // loading throws, the constructor stops before this line and the window is never
            // added.
            form1.Editors.Add(this);
        }
        /// <summary>
        /// Repaints so that the preview of the new type shows at once.
        /// </summary>
        public TileType ActiveType
        {
            // Reads and writes pass straight through to the editor control; the window keeps no
            // type of its own.
            get { return mapEditor1.ActiveType; }
            set
            {
                mapEditor1.ActiveType = value;
                mapEditor1.Refresh();
            }
        }

        private IContainer components = null;
        private mapEditor mapEditor1;
        private ToolStrip toolStrip1;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton paintToolStripButton;
        private ToolStripButton editToolStripButton;
        private ToolStripButton leftToolStripButton;
        private ToolStripButton rightToolStripButton;
        private ToolStripButton upToolStripButton;
        private ToolStripButton downToolStripButton;
        private ToolStripComboBox backToolStripComboBox;
        private ToolStripButton tilesToolStripButton;

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates a container, so components stays null and only
            // base.Dispose does any work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Edit starts checked and Paint unchecked; SetMode keeps the two flags opposite after each
        /// mode click.
        /// </summary>
        private void InitializeComponent()
        {
            this.mapEditor1 = new QuestEditor.mapEditor();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.paintToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.leftToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.rightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.upToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.downToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.backToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.tilesToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mapEditor1
            // 
            this.mapEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapEditor1.Name = "mapEditor1";
            this.mapEditor1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.paintToolStripButton,
            this.editToolStripButton,
            this.leftToolStripButton,
            this.rightToolStripButton,
            this.upToolStripButton,
            this.downToolStripButton,
            this.backToolStripComboBox,
            this.tilesToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(640, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // paintToolStripButton
            // 
            this.paintToolStripButton.Name = "paintToolStripButton";
            this.paintToolStripButton.Text = "Paint";
            this.paintToolStripButton.Click += new System.EventHandler(this.paintToolStripButton_Click);
            // 
            // editToolStripButton
            // 
            this.editToolStripButton.Checked = true;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Text = "Edit";
            this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
            // 
            // leftToolStripButton
            // 
            this.leftToolStripButton.Name = "leftToolStripButton";
            this.leftToolStripButton.Text = "Left";
            this.leftToolStripButton.ToolTipText = "Screen to the left";
            this.leftToolStripButton.Click += new System.EventHandler(this.leftToolStripButton_Click);
            // 
            // rightToolStripButton
            // 
            this.rightToolStripButton.Name = "rightToolStripButton";
            this.rightToolStripButton.Text = "Right";
            this.rightToolStripButton.ToolTipText = "Screen to the right";
            this.rightToolStripButton.Click += new System.EventHandler(this.rightToolStripButton_Click);
            // 
            // upToolStripButton
            // 
            this.upToolStripButton.Name = "upToolStripButton";
            this.upToolStripButton.Text = "Up";
            this.upToolStripButton.ToolTipText = "Screen above";
            this.upToolStripButton.Click += new System.EventHandler(this.upToolStripButton_Click);
            // 
            // downToolStripButton
            // 
            this.downToolStripButton.Name = "downToolStripButton";
            this.downToolStripButton.Text = "Down";
            this.downToolStripButton.ToolTipText = "Screen below";
            this.downToolStripButton.Click += new System.EventHandler(this.downToolStripButton_Click);
            // 
            // backToolStripComboBox
            // 
            this.backToolStripComboBox.Name = "backToolStripComboBox";
            this.backToolStripComboBox.ToolTipText = "Background of this screen (Enter sets it)";
            this.backToolStripComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.backToolStripComboBox_KeyDown);
            // 
            // tilesToolStripButton
            // 
            this.tilesToolStripButton.Name = "tilesToolStripButton";
            this.tilesToolStripButton.Text = "Tiles";
            this.tilesToolStripButton.Click += new System.EventHandler(this.tilesToolStripButton_Click);
            // 
            // frmMapEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.mapEditor1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmMapEditor";
            this.Activated += new System.EventHandler(this.frmMapEditor_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMapEditor_FormClosed);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void frmMapEditor_Activated(object sender, EventArgs e)
        {
            // Runs on every activation, so ActiveWindow and CurrentMap follow the map window
            // brought to the front last; FormClosed removes the window from Editors but leaves
            // these two as they are.
            form1.ActiveWindow = this;
            form1.CurrentMap = mapEditor1.currentMap;
        }

        private void frmMapEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Pairs with the Add at the end of the constructor.
            form1.Editors.Remove(this);
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            // Passes the editor's own FileName and tiles folder back to it; the paint-and-reopen
            // test shows this writes over the file that was loaded.
            mapEditor1.Save(mapEditor1.FileName, mapEditor1.Defs);
        }

        private void paintToolStripButton_Click(object sender, EventArgs e)
        {
            SetMode(mapEditor.EditMode.emPaint);
        }

        private void editToolStripButton_Click(object sender, EventArgs e)
        {
            SetMode(mapEditor.EditMode.emEdit);
        }

        /// <summary>
        /// Repaints, since the selection frame shows only in edit mode.
        /// </summary>
        private void SetMode(mapEditor.EditMode mode)
        {
            mapEditor1.Mode = mode;
            paintToolStripButton.Checked = mode == mapEditor.EditMode.emPaint;
            editToolStripButton.Checked = mode == mapEditor.EditMode.emEdit;
            mapEditor1.Refresh();
        }

        #region Screens
        /// <summary>
        /// The X and Y setters repaint; the box then shows the new screen's background.
        /// </summary>
        private void leftToolStripButton_Click(object sender, EventArgs e)
        {
            mapEditor1.X -= 1;
            backToolStripComboBox.Text = mapEditor1.BackUrl;
        }

        private void rightToolStripButton_Click(object sender, EventArgs e)
        {
            mapEditor1.X += 1;
            backToolStripComboBox.Text = mapEditor1.BackUrl;
        }

        private void upToolStripButton_Click(object sender, EventArgs e)
        {
            mapEditor1.Y -= 1;
            backToolStripComboBox.Text = mapEditor1.BackUrl;
        }

        private void downToolStripButton_Click(object sender, EventArgs e)
        {
            mapEditor1.Y += 1;
            backToolStripComboBox.Text = mapEditor1.BackUrl;
        }

        private void backToolStripComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter commits the typed text; other keys, and leaving the box, change nothing,
            // so the box can show text that is not the screen's background yet.
            if (e.KeyCode == Keys.Enter)
            {
                mapEditor1.BackUrl = backToolStripComboBox.Text;
            }
        }
        #endregion

        private void tilesToolStripButton_Click(object sender, EventArgs e)
        {
            // Each click opens a new palette window bound to the main form rather than to this
            // window.
            new frmTileSet(form1).Show();
        }
    }
}
