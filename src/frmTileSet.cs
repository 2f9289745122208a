using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuestEditor
{
    /// <summary>
    /// Fixed tool window with a help button, 174 by 348 client pixels.
    /// </summary>
    public class frmTileSet : Form
    {
        private Form1 form1;
        public frmTileSet()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// Keeps the main form for this window. The parameterless constructor leaves form1 null.
        /// </summary>
        public frmTileSet(Form1 frm1) {
            InitializeComponent();
            this.form1 = frm1;
        }
        private void  frmTileSet_Load(object sender, System.EventArgs e)
        {
        }

        private IContainer components = null;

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
            
            this.SuspendLayout();
            // 
            // frmTileSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(174, 348);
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
