/*
 * Shows one tile in a property grid, with a single OK button that closes the dialog with
 * DialogResult.OK, also when Enter is pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Krikelin;

namespace QuestEditor
{
    /// <summary>
    /// Dialog that shows a tile's values and changes them on the tile itself.
    /// </summary>
    public class frmTileEdit : Form
    {
        public frmTileEdit(Tile tile)
        {
            InitializeComponent();
            // The grid is handed the tile object itself, so each value committed in the grid is
            // set on that tile directly; OK only closes.
            propertyGrid1.SelectedObject = tile;
        }

        private IContainer components = null;
        private PropertyGrid propertyGrid1;
        private Button button1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(240, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            // 
            // frmTileEdit
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 260);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmTileEdit";
            this.Text = "Tile";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
