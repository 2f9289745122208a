/*
 * Runs the quest window. A quest folder, given to the constructor or picked with Open, is checked
 * for scripts, levels and music subfolders. Its .map and .script files are shown under the Maps
 * and Scripts nodes of a fixed Quest tree. Double-clicking a map node opens a frmMapEditor on the
 * path kept in the node's tag. New Map writes an empty Krikelin.Map into levels and rebuilds the
 * tree. The form also holds the Editors list, through which ActiveType hands one tile type to each
 * editor, and CurrentMap, which frmTileSet reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuestEditor;
using System.Collections.Generic;
using System.IO;
using Krikelin;

namespace QuestEditor
{
	/// <summary>
	/// Description of Form1.
	/// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        private frmMapEditor activeWindow;
        public frmMapEditor ActiveWindow
        {
        	get { return activeWindow; }
        	set { activeWindow = value; }
        }
        
        /// <summary>
        /// Null until the first successful LoadQuest, which gives it a new empty list; ActiveType
        /// checks for null before using it.
        /// </summary>
        List<frmMapEditor> editors;
        public List<frmMapEditor> Editors {
        	get { return editors; }
        	set { editors = value; }
        }
        
        /// <summary>
        /// The quest folder plus a trailing backslash, so subfolder names can be appended directly:
        /// a quest at Q gives Q\ and newMap_Click then looks in Q\levels. Empty until a quest
        /// loads.
        /// </summary>
        string baseFolder = "";
        /// <summary>
        /// Constructors
        /// </summary>
        public Form1()
        {
            InitializeComponent();

        }
        /// <summary>
        /// InitializeComponent has to come first, since LoadQuest ends in List, which fills tree
        /// nodes created there.
        /// </summary>
        public Form1(string Quest)
        {
            InitializeComponent();
            LoadQuest(Quest);


        }
        /// <summary>
        /// The quest folder must hold "scripts", "levels" and "music" subfolders. A missing one
        /// throws at [0] and ends in the message box, leaving the previous quest as it was.
        /// </summary>
        private void LoadQuest(string Quest)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(Quest);
                DirectoryInfo dirScripts = root.GetDirectories("scripts")[0];
                DirectoryInfo dirMaps = root.GetDirectories("levels")[0];
                DirectoryInfo dirMusic = root.GetDirectories("music")[0];
                editors = new List<frmMapEditor>();
                baseFolder = Quest + "\\";
                scripts = new List<FileInfo>();
                // Only files directly inside scripts are taken, since GetFiles with a pattern and
                // no search option does not look in subfolders. The music folder only has to
                // exist.
                foreach (FileInfo fi in dirScripts.GetFiles("*.script"))
                {
                    scripts.Add(fi);
                }

                maps = new List<FileInfo>();
                foreach (FileInfo fi in dirMaps.GetFiles("*.map"))
                {
                    maps.Add(fi);
                }
                // List runs inside the try, so an error while filling the tree also ends in the
                // message box.
                this.List();
            }
            catch
            {
                // Any exception in the block, not only a missing subfolder, shows this same
                // message.
                MessageBox.Show("Couldn't open quest");
            }
        }
        #region Accssors
        /// <summary>
        /// The getter reports the first editor's type and returns null while no map window is
        /// open. The setter gives every open editor the same type.
        /// </summary>
        public Krikelin.TileType ActiveType {
        	get
        	{
        		if(editors != null && editors.Count > 0)
        		{
	        		return editors[0].ActiveType;
        		}
        		else
        		return null;
        	}
        	set 
        	{
        		// Before a quest loads, editors is null and the value is dropped.
        		if(editors != null)
        		foreach(frmMapEditor ed in editors) {
        			ed.ActiveType = value;
        		}
        	}
        }
        #endregion
        #region Listing

        /// <summary>
        /// Nodes[0].Nodes[0] is Maps and Nodes[0].Nodes[1] is Scripts, in the order
        /// InitializeComponent adds them. Both lists must be non-null, which LoadQuest ensures
        /// before calling this.
        /// </summary>
        public void List()
        {
            treeView1.Nodes[0].Nodes[0].Nodes.Clear();
            foreach (FileInfo fi in maps)
            {
                // Replace drops every ".map" in the name, so "cave.map" shows as "cave". The tag
                // keeps the full path behind a "map=" prefix, which treeView1_DoubleClick looks
                // for.
                TreeNode tn = treeView1.Nodes[0].Nodes[0].Nodes.Add(fi.Name.Replace(".map", ""));
                tn.Tag = "map=" + fi.FullName;
            }
            treeView1.Nodes[0].Nodes[1].Nodes.Clear();
            foreach (FileInfo fi in scripts)
            {
                // Script nodes get no tag, so double-clicking them opens nothing.
                TreeNode tn = treeView1.Nodes[0].Nodes[1].Nodes.Add(fi.Name);
            }
        }
        #endregion

        /// <summary>
        /// Null until a quest loads; newMap_Click takes a null list to mean no quest is open.
        /// </summary>
        private List<System.IO.FileInfo> maps;
        private List<System.IO.FileInfo> scripts;
        private List<System.IO.FileInfo> music;
        private Krikelin.Map defMap;
        /// <summary>
        /// Accessors
        /// </summary>
        public Krikelin.Map CurrentMap
        {
            get
            {
                return defMap;
            }
            set
            {
                defMap = value;
            }
        }
        private System.Windows.Forms.TreeView treeView1;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.ImageList imageList1;

        private System.Windows.Forms.Timer timer1;

        private IContainer components = null;
        private mapEditor mapEditor1;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;

        private System.Windows.Forms.ToolStripMenuItem newMapToolStripMenuItem;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.Button button5;
        /// <summary>
        /// Dispose any unused resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed Quest tree, whose Maps and Scripts children List fills. The New Map
        /// menu item and button1 both go to newMap_Click, button5 goes to the Open handler, and
        /// tree double-clicks go to treeView1_DoubleClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Maps", 2, 2);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Scripts");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Music");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Quest", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.mapEditor1 = new QuestEditor.mapEditor();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button1 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.FullRowSelect = true;
            this.treeView1.Location = new System.Drawing.Point(3, 23);
            this.treeView1.Name = "treeView1";
            treeNode1.ImageIndex = 2;
            treeNode1.Name = "Node1";
            treeNode1.SelectedImageIndex = 2;
            treeNode1.Text = "Maps";
            treeNode2.Name = "Node3";
            treeNode2.Text = "Scripts";
            treeNode3.Name = "Node4";
            treeNode3.Text = "Music";
            treeNode4.ImageIndex = 0;
            treeNode4.Name = "Node0";
            treeNode4.Text = "Quest";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4});
            this.treeView1.Size = new System.Drawing.Size(234, 329);
            this.treeView1.TabIndex = 12;
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Quest Tree";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // mapEditor1
            // 
            this.mapEditor1.ActiveType = null;
            this.mapEditor1.BackUrl = "NONE";
            this.mapEditor1.BaseFolder = "";
            this.mapEditor1.CX = 0;
            this.mapEditor1.CY = 0;
            this.mapEditor1.Defs = null;
            this.mapEditor1.FileName = null;
            this.mapEditor1.Location = new System.Drawing.Point(87, 398);
            this.mapEditor1.Mode = QuestEditor.mapEditor.EditMode.emEdit;
            this.mapEditor1.Name = "mapEditor1";
            this.mapEditor1.Size = new System.Drawing.Size(150, 150);
            this.mapEditor1.TabIndex = 15;
            this.mapEditor1.X = 0;
            this.mapEditor1.Y = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMapToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 26);
            // 
            // newMapToolStripMenuItem
            // 
            this.newMapToolStripMenuItem.Name = "newMapToolStripMenuItem";
            this.newMapToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.newMapToolStripMenuItem.Text = "New Map";
            this.newMapToolStripMenuItem.Click += new System.EventHandler(this.newMap_Click);
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(3, 358);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 24);
            this.button1.TabIndex = 17;
            this.button1.Text = "New Map";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.newMap_Click);
            // 
            // button5
            // 
            this.button5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button5.Location = new System.Drawing.Point(96, 358);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(87, 24);
            this.button5.TabIndex = 18;
            this.button5.Text = "Open";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(243, 455);
            this.Controls.Add(this.mapEditor1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.treeView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = " ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region Events
       
        private void Form1_Load(object sender, System.EventArgs e)
        {



        }

        #region Toolbar


        #endregion

        #region Mapeditor
        #endregion
        #region Button3
        private void mapEditor1_Load(object sender, System.EventArgs e)
        {

        }
        private void button3_Click(object sender, System.EventArgs e)
        {


        }
     
        private void mapEditor1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

          
        }
        #endregion


        #endregion

        #region Button5










        #endregion

        /// <summary>
        /// The dialog starts at the executable's path. Only OK passes the chosen folder to
        /// LoadQuest, and the dialog is disposed after either answer.
        /// </summary>
        private void button5_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

            folderBrowser.SelectedPath = Application.ExecutablePath;
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
              
                this.LoadQuest(folderBrowser.SelectedPath);
                
            }
            folderBrowser.Dispose();
        }

        /// <summary>
        /// Saves an empty map in the quest's levels folder and lists it. Open map windows stay in
        /// Editors, so they keep following the tile palette. Does nothing before a quest is open.
        /// </summary>
        private void newMap_Click(object sender, System.EventArgs e)
        {
            // This also keeps an empty baseFolder from making levels a path relative to the
            // working directory.
            if (maps == null)
            {
                return;
            }
            DirectoryInfo levels = new DirectoryInfo(baseFolder + "levels");
            SaveFileDialog sf = new SaveFileDialog();
            sf.Filter = "Maps (*.map)|*.map";
            sf.InitialDirectory = levels.FullName;
            if (sf.ShowDialog() == DialogResult.OK)
            {
                // Only the chosen file name is kept and joined to levels. Choosing x.map in any
                // folder writes levels\x.map.
                FileInfo fi = new FileInfo(Path.Combine(levels.FullName, Path.GetFileName(sf.FileName)));
                // The check keeps maps free of duplicates when an existing map is chosen; that
                // file is still overwritten by the empty map saved next.
                if (!fi.Exists)
                {
                    maps.Add(fi);
                }
                new Krikelin.Map().Save(fi.FullName);
                this.List();
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing goes ahead only on Yes; otherwise Cancel keeps the form open.
            if (MessageBox.Show("Do you want to close", "?", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {

            }
            else e.Cancel = true;
        }

        private void Form1_Load_1(object sender, EventArgs e)
        {

        }



        #region Treeview
      

        /// <summary>
        /// Only nodes tagged "map=" by List open an editor, since the Quest, Maps, Scripts and
        /// Music nodes have no tag. Each double-click makes a new window, even for a map that is
        /// already open.
        /// </summary>
        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                string tag = (string)treeView1.SelectedNode.Tag;
                if (tag != null && tag.StartsWith("map="))
                {

               
           	// Substring removes the prefix and leaves the full file path; baseFolder gives the
           	// editor the quest root.
           	frmMapEditor editor = new frmMapEditor(this, tag.Substring("map=".Length), baseFolder);
                    editor.Show();
                   
                }
            }
        }
        #endregion

      
		private void  mapEditor1_Load_1(object sender, System.EventArgs e)
		{
		}
		
		private void  mapEditor1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}
		
		private void  mapEditor1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
		}
		
		private void  Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			
		}
		
		/// <summary>
		/// This handler and the next three move mapEditor1's view by one tile: button8 lowers CY,
		/// button9 raises CX, button11 lowers CX and button10 raises CY. Refresh follows because CX
		/// and CY do not repaint on their own.
		/// </summary>
		private void  button8_Click(object sender, System.EventArgs e)
		{
            mapEditor1.CY-=1;
            mapEditor1.Refresh();
		}
		
		private void  button9_Click(object sender, System.EventArgs e)
		{
            mapEditor1.CX += 1;
            mapEditor1.Refresh();
		}
		
		private void  button11_Click(object sender, System.EventArgs e)
		{
            mapEditor1.CX -= 1;
            mapEditor1.Refresh();
        }
		
		private void  button10_Click(object sender, System.EventArgs e)
		{
            mapEditor1.CY += 1;
            mapEditor1.Refresh();
		}
		
		private void  timer1_Tick(object sender, System.EventArgs e)
		{
		}
		
		private void  treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			
		}
	}
	
				
				
			
		
}
