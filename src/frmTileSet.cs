/*
 * Lists the tile types of the owning Form1's CurrentMap. On selection it hands the chosen type to
 * Form1.ActiveType, which passes it to each map editor. Load relies on the Form1 given to the
 * one-argument constructor.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Krikelin;

namespace QuestEditor
{
    public class frmTileSet : Form
    {
        private Form1 form1;
        public frmTileSet()
        {
            InitializeComponent();
           
        }

        public frmTileSet(Form1 frm1) {
            InitializeComponent();
            this.form1 = frm1;
        }
        /// <summary>
        /// Lists the tile types of the map whose window was active last.
        /// </summary>
        private void  frmTileSet_Load(object sender, System.EventArgs e)
        {
            // The list is filled once, so types added to the map later appear only in a newly
            // opened window.
            foreach (TileType t in form1.CurrentMap.TileTypes.Values)
            {
                listBox1.Items.Add(t);
            }
        }

        /// <summary>
        /// Every open map window paints with the chosen type.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Every item is a TileType added in Load; a cleared selection passes null.
            form1.ActiveType = (TileType)listBox1.SelectedItem;
        }

        private IContainer components = null;
        private ListBox listBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 

        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.Name = "listBox1";
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // frmTileSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(174, 348);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.HelpButton = true;
            this.Name = "frmTileSet";
            this.Text = "frmTileSet";
            this.Load += new System.EventHandler(this.frmTileSet_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
