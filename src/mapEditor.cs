/*
 * Edits one tile map on a user control. It keeps a Krikelin.Map and draws the tiles of the current
 * screen (x, y), shifted by a view offset (cx, cy) counted in tiles. Mouse pixels become tile
 * cells through getQuad. A right click removes tiles under the cursor. A left click selects a tile
 * in edit mode or places ActiveType in paint mode, where dragging keeps placing until the button
 * is released. Arrow keys and vertical scrolling move the view. Tiles are drawn only after
 * LoadFile has set a file name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuestEditor;
using System.Collections.Generic;
using Krikelin;
using System.IO;

namespace QuestEditor
{
    public class mapEditor : System.Windows.Forms.UserControl
    {
        private IContainer components = null;
        private int guideColumn = 0;
        private int cT = 12;
        private int guideRow = 0;
        private EditMode mode = EditMode.emEdit;
        string baseFolder = "";
        public mapEditor()
        {
            InitializeComponent();
            // The map must exist before TileSize is read below, since TileSize asks currentMap
            // whether it is a map.
            currentMap = new Map();
            // guideColumn and guideRow count the tiles that fit in 1024 pixels: 64 at 16 px, 32 at
            // 32 px. They are fixed here and only drive the red guide lines.
            guideColumn = 1024 / this.TileSize;
            guideRow = 1024 / this.TileSize;
        }
        /// <summary>
        /// Set from a non-right mouse-down until any mouse-up; MouseMove places tiles only while it
        /// is set.
        /// </summary>
        private bool draw = false;
        private bool removed = false;
        #region Getters&Setters
        /// <summary>
        /// CX and CY read and write the view offset fields cx and cy. Unlike X and Y, they do not
        /// repaint, so callers must call Refresh.
        /// </summary>
        public int CX
        {
            get
            {
                return cx;
            }
            set
            {
                cx = value;
            }
        }
        public int CY
        {
            get
            {
                return cy;
            }
            set
            {
                cy = value;
            }
        }
        /// <summary>
        /// This is the pixel size of one cell: 16 when the map sets isMap and 32 otherwise. Every
        /// cell-to-pixel conversion here goes through it, so it follows the loaded map.
        /// </summary>
        public int TileSize
        {
            get
            {
                if (currentMap.isMap == true)
                {
                    return 16;
                }
                else
                {
                    return 32;
                }
            }
        }
        /// <summary>
        /// Scans every background and keeps the last one at screen (x, y), so with duplicates the
        /// later entry wins; null when none matches.
        /// </summary>
        public Background GetBackground(int x, int y)
        {
            Background b = null;
            foreach (Background bac in currentMap.Bgs)
            {
                if (x == bac.Point.X && y == bac.Point.Y)
                {
                    b = bac;
                }
            }
            return b;
        }
        /// <summary>
        /// "NONE" means the current screen has no background. Setting a value on a screen with none
        /// adds an entry, even for "NONE", so Form1's designer line setting BackUrl to "NONE" adds
        /// an entry at screen (0, 0) to the new empty map.
        /// </summary>
        public string BackUrl
        {
            get
            {
                Background b = GetBackground(this.x, this.y);
                if (b != null)
                {
                    return b.Src;
                }
                else
                {
                    return "NONE";
                }
            }
            set
            {
                Background b = GetBackground(this.x, this.y);
                if (b != null)
                {
                    b.Src = value;
                }
                else
                {
                    Background bn = new Background();
                    bn.Point = new Krikelin.Map.Point(this.x,this.y);
                    bn.Src = value;
                    currentMap.Bgs.Add(bn);
                    
                }
            }
        }
        /// <summary>
        /// BaseFolder is set on the map before its LoadFile runs. Storing the file name makes
        /// Loaded true, which lets Draw show tiles, and gives fastSave its target.
        /// </summary>
        public void LoadFile(string file, string tileset, string baseFolder)
        {
            currentMap.BaseFolder = baseFolder;
            currentMap.LoadFile(file, tileset);
            this.fileName = file;
        }
        public EditMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }
        public string BaseFolder
        {
            get
            {
                return baseFolder;
            }
            set
            {
                baseFolder = value;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Y and X pick the screen. Draw shows only tiles whose screenY and screenX match, and new
        /// tiles are stamped with them. Setting either repaints at once.
        /// </summary>
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
                this.Refresh();
            }
        }
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
                this.Refresh();
            }
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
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
        #endregion

        #region Code
        private void InitializeComponent()
        {
            // 
            this.SuspendLayout();
            // 
            // mapEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "mapEditor";
            this.Size = new System.Drawing.Size(368, 328);
            this.Load += new System.EventHandler(this.mapEditor_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.mapEditor_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mapEditor_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mapEditor_MouseDoubleClick);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mapEditor_Scroll);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mapEditor_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mapEditor_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mapEditor_KeyDown);
            this.ResumeLayout(false);

        }
        
        private TileType activeType;
        public TileType ActiveType {
        	get { return activeType; }
        	set { activeType = value; }
        }
        private Tile ActiveTile;
        
        public bool Loaded {
        	get { return this.FileName != null ; }
        }
        
        
        /// <summary>
        /// Each PNG becomes a TileType keyed by its name without ".png", so grass.png gives
        /// "grass". A key the map already has is left as it is. New types start unregistered and
        /// solid and take their image from the file.
        /// </summary>
        public void LoadTiles(string tileDefinitions) {
			DirectoryInfo di = new DirectoryInfo(tileDefinitions);
        	
        	foreach(FileInfo f in di.GetFiles("*.png")) {
        		string fn = f.Name.Replace(".png","");
				
        			TileType tp = null;
        		if(!this.currentMap.TileTypes.TryGetValue(fn, out tp)) {
	        		TileType t = new TileType();
	        		t.Registred = false;
	        		t.Name = fn;
	        		t.Solid = true;
	        		this.currentMap.TileTypes.Add(fn,t);
	        		t.Tile = (Bitmap)Image.FromFile(f.FullName);
        		}
        	}
        }
        string defs;
        public string Defs {
        	get { return defs; }
        	set { defs = value; }
        }
        
        /// <summary>
        /// Writes the map to the given path; fastSave writes it to the file last loaded.
        /// </summary>
        public void Save(string fileName, string defs) {
              this.currentMap.Save(fileName);
        }
        private void fastSave() {
        	currentMap.Save(this.fileName);
        }

        private void mapEditor_Load(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Each tile of the current screen is drawn at ((Left - cx) * TileSize, (Top - cy) *
        /// TileSize): with TileSize 16, Left 5 and cx 2 it lands at x = 48. Images keep their own
        /// pixel size and are not scaled to TileSize. In edit mode the active tile gets a yellow
        /// frame. Then come the red guides and, if a type is chosen, its sprite at the top-left
        /// corner.
        /// </summary>
        private void Draw(BufferedGraphics e) {
            e.Graphics.Clear(Color.White);
            if (this.Loaded == true)
            {
                int sx = cT, sy = cT;

                foreach (Tile t in currentMap.Tiles)
                {
                    if (t.screenX == this.x && t.screenY == this.y)
                    {
                        e.Graphics.DrawImage(t.Type.Tile, new Rectangle(t.Left* this.TileSize - cx * TileSize, t.Top * this.TileSize - cy * TileSize, t.Type.Tile.Width, t.Type.Tile.Height));
                        if (t == this.ActiveTile && Mode == EditMode.emEdit)
                        {
                        	e.Graphics.DrawRectangle(new Pen(Color.Yellow, 3.0f), new Rectangle(t.Left* this.TileSize - cx * TileSize, t.Top * this.TileSize - cy * TileSize, t.Type.Tile.Width, t.Type.Tile.Height));	
                        }
                    }
                }

            }
            // Red guides at TileSize * guideColumn and TileSize * guideRow. These mark pixel 1024
            // only while TileSize equals its value at construction; e.g. built at 32 and drawn at
            // 16, they fall at 512.
            e.Graphics.DrawLine(new Pen(Color.Red), new Point(TileSize * guideColumn, 0), new Point(TileSize * guideRow, this.Height));
            e.Graphics.DrawLine(new Pen(Color.Red), new Point(0, TileSize * guideRow), new Point(this.Width, TileSize * guideRow));
            if (this.activeType != null)
            {

                e.Graphics.DrawRectangle(new Pen(Color.Yellow, 1.0f), new Rectangle(2, 2, TileSize, TileSize));
                e.Graphics.DrawImage(this.activeType.Sprite.Bitmap, new Point(2, 2));
            }


        }
        /// <summary>
        /// Draws into an off-screen buffer and copies it to the control in one step, so a repaint
        /// never shows a half-drawn frame. The buffer and context are created and disposed on each
        /// paint.
        /// </summary>
        private void mapEditor_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            BufferedGraphicsContext currentContext = new BufferedGraphicsContext();

            BufferedGraphics myBuffer = currentContext.Allocate(e.Graphics, this.ClientRectangle);

            this.Draw(myBuffer);

            myBuffer.Render();
            myBuffer.Dispose();
            currentContext.Dispose();
        }
        /// <summary>
        /// Counts how many whole ranges fit in dim. For range 16, pixels 0 to 15 give 0, 16 gives 1
        /// and 40 gives 2, and a negative dim gives 0. The loop runs dim + 1 times, so its cost
        /// grows with the pixel value.
        /// </summary>
        public int getQuad(int range, int dim)
        {
            int x = 0, y = 0;
            for (int i = 0; i <= dim; i++)
            {
                if (x == range) { x = 0; y++; }

                x++;
            }
            return y;
        }
        /// <summary>
        /// The view offset in tiles is subtracted from tile positions when drawing and added to
        /// clicked cells. Keys and scrolling can take it below zero.
        /// </summary>
        int cx = 0;
        int cy = 0;
        public Map currentMap;
        private List<Krikelin.Background> Bgs;
        private int x = 0;
        private int y = 0;
        private Point latestSelection;
        private string fileName;
        /// <summary>
        /// The clicked cell is getQuad of the pixel plus the view offset. Drawing here goes
        /// straight to the control through CreateGraphics and is not kept; the next Paint redraws
        /// everything from the map.
        /// </summary>
        private void  mapEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int X = getQuad(TileSize, e.X);
            int Y = getQuad(TileSize, e.Y);
            Graphics g = this.CreateGraphics();
            if (e.Button == MouseButtons.Right)
            {
                // The found tile is redrawn first. GetTile is then asked again with its last
                // argument true, and each tile it returns is removed and its area painted white
                // until it returns null.
                this.ActiveTile = this.currentMap.GetTile(X + this.cx, Y + this.cy, x, y, false);
                if (ActiveTile != null)
                {
                    g.DrawImage(ActiveTile.Type.Tile, new Rectangle((ActiveTile.Left - cx) * TileSize, (ActiveTile.Top - cy) * TileSize, ActiveTile.Type.Tile.Width, ActiveTile.Type.Tile.Height));
                    while ((this.ActiveTile = this.currentMap.GetTile(X + this.cx, Y + this.cy, x, y, true)) != null)
                    {
                        currentMap.Tiles.Remove(ActiveTile);
                        g.FillRectangle(new SolidBrush(Color.White), (ActiveTile.Left - cx) * TileSize, (ActiveTile.Top - cy) * TileSize, ActiveTile.Type.Tile.Width, ActiveTile.Type.Tile.Height);
                    }

                }

            }
            else
            {
                // Any other button starts a drag, which MouseMove continues in paint mode.
                draw = true;


                Tile o = currentMap.GetTile(X + cx, Y + cy, x, y, false);
                switch (Mode)
                {
                    case EditMode.emEdit:
                        // The previous active tile is redrawn to hide its frame before the clicked
                        // tile becomes active. The new frame sits at the cursor's cell on screen.
                        if (o != null)
                        {
                            if (this.ActiveTile != null)
                            {
                                g.DrawImage(this.ActiveTile.Type.Tile, new Rectangle((this.ActiveTile.Left - cx) * TileSize, (this.ActiveTile.Top - cy) * TileSize, this.ActiveTile.Type.Tile.Width, this.ActiveTile.Type.Tile.Height));

                            }
                            this.ActiveTile = o;
                            g.DrawRectangle(new Pen(Color.Yellow, 3.0f), new Rectangle(X * TileSize, Y * TileSize, o.Type.Tile.Width, o.Type.Tile.Height));
                        }
                        break;
                    case EditMode.emPaint:

                        // The same lookup repeats until GetTile returns null, and each tile found
                        // is removed. Without a chosen type the click only removes tiles.
                        while (o != null)
                        {
                            this.currentMap.Tiles.Remove(o);

                            o = currentMap.GetTile(X + cx, Y + cy, x, y, false);
                        }
                        if (ActiveType != null)
                        {
                            // The new tile takes the current screen, the clicked cell and
                            // ActiveType, and becomes the active tile.
                            Tile p = new Tile(this.currentMap);
                            p.screenX = this.x;
                            p.screenY = this.y;
                            p.Left = X + cx;
                            p.Type = ActiveType;
                            p.Top = Y + cy;

                            currentMap.Tiles.Add(p);
                            this.ActiveTile = p;
                            g.DrawImage(this.ActiveTile.Type.Tile, new Rectangle((this.ActiveTile.Left - cx) * TileSize, (this.ActiveTile.Top - cy) * TileSize, this.ActiveTile.Type.Tile.Width, this.ActiveTile.Type.Tile.Height));
                            g.DrawImage(p.Type.Tile, new Rectangle(X * TileSize, Y * TileSize, p.Type.Tile.Width, p.Type.Tile.Height));
                        }

                        break;


                }

            }
            g.Dispose();
        }
        /// <summary>
        /// While dragging in paint mode, each move event removes at most one tile found in the cell
        /// and adds a new one, even when the cursor stays in the same cell. Unlike in MouseDown,
        /// the new tile is drawn scaled to TileSize.
        /// </summary>
        private void  mapEditor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            removed = false;
            int X = getQuad(TileSize, e.X);
            int Y = getQuad(TileSize, e.Y);
            Graphics g = this.CreateGraphics();
            if (Mode == EditMode.emPaint)
            {

                if (draw == true)
                {
                    Tile o = currentMap.GetTile(X + cx, Y + cy, x, y, false);

                    if (o != null)
                    {
                        currentMap.Tiles.Remove(o);

                    }
                    if (ActiveType != null)
                    {
                        Tile t = new Tile(this.currentMap);
                        t.screenX = this.x;
                        t.screenY = this.y;
                        t.Left = X + cx;
                        t.Type = ActiveType;
                        t.Top = Y + cy;
                        currentMap.Tiles.Add(t);
                        g.DrawImage(t.Type.Tile, new Rectangle(X * TileSize, Y * TileSize, TileSize, TileSize));

                    }
                }
            }
            g.Dispose();
        }
        private void mapEditor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Any button release ends the drag.
            draw = false;
        }
        private void  mapEditor_DoubleClick(object sender, System.EventArgs e)
        {
          

        }
        /// <summary>
        /// In edit mode this opens frmTileEdit on the tile under the cursor; the dialog result is
        /// not acted on here.
        /// </summary>
        private void mapEditor_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int X = getQuad(TileSize, e.X);
            int Y = getQuad(TileSize, e.Y);
            if (this.mode == EditMode.emEdit)
            {
                Tile o = currentMap.GetTile(X + this.cx, Y + this.cy, x, y, false);

                if (o != null)
                {
                    frmTileEdit te = new frmTileEdit(o);
                    if (te.ShowDialog() == DialogResult.OK)
                    {

                    }

                }
            }
        }

		/// <summary>
		/// The arrows move the view, so they go to KeyDown instead of moving the focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Down:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Each arrow moves the view one tile: Left and Right change cx, Up and Down change cy.
		/// Refresh runs for every key.
		/// </summary>
		private void  mapEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				
				
				case System.Windows.Forms.Keys.Left: 
					cx--;
					  
					
					break;
				
				case System.Windows.Forms.Keys.Up: 
					cy--;
					  
					
					break;
				
				case System.Windows.Forms.Keys.Down: 
					cy++;
					  
					
					break;
				
				case System.Windows.Forms.Keys.Right: 
					cx++;
					break;
					
				
				
				
				default: 
					  break;
				
			}
			this.Refresh();
		}
        #endregion
		
		/// <summary>
		/// Each vertical scroll event moves the view one row, whatever the distance, and an
		/// unchanged value counts as down. Horizontal scrolling is ignored, and nothing here
		/// repaints.
		/// </summary>
		private void  mapEditor_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			if (e.ScrollOrientation == System.Windows.Forms.ScrollOrientation.VerticalScroll)
			{
				if (e.NewValue >= e.OldValue)
				{
					cy++;
				}
				else
				{
					cy--;
				}
			}
		}
		
		/// <summary>
		/// emPaint places ActiveType on click and drag; emEdit selects tiles and opens the tile
		/// dialog on double-click. Right-click removal works in both modes.
		/// </summary>
		public enum EditMode
		{
		
		    emPaint,
		    emEdit
		
		}
	}
	
}
