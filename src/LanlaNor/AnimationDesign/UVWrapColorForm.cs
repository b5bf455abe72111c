/*
 * Runs a modal preferences dialog for UV mapping, with color swatch labels, a polygon opacity
 * control and a selection radius preview. Clicking any swatch opens a color dialog, and an
 * accepted color goes back onto the swatch before the virtual ApplyColor runs. The opacity control
 * and the Reset button also end in virtual hooks, which are empty here. The selection radius is
 * read from UVUnwrapForm.SelectionAllowanceSet on Load and written back only on OK. Each radius
 * change resizes the preview picture box around a cached center.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class UVWrapColorForm : FrontOperationForm
	{
        /// <summary>
        /// Static, so it is computed once from the preview's designer geometry on the first radius
        /// change and then shared by every instance of the form.
        /// </summary>
        static ReferencePoint ptxSelectionRadiusCenter;

        protected NudCtrlPair nudCtrlPairOpacityRadialMenu;

        private NudResetter NudResetter_nudSelectionRadius;

        protected System.Windows.Forms.Label lblColorGrid;
        protected System.Windows.Forms.Label lblColorSelection;
        protected System.Windows.Forms.Label lblColorEdge;
        protected System.Windows.Forms.Label lblColorBack;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label colorLblGrid;
		private System.Windows.Forms.Label colorLblSelection;
		private System.Windows.Forms.Label colorLblEdge;
		private System.Windows.Forms.Label colorLblBack;
		private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Label colorLblUnselected;
        protected System.Windows.Forms.Label lblColorUnselected;
        protected System.Windows.Forms.Label lblColorSeam;
        private System.Windows.Forms.Label colorLblSeamNew;
        protected System.Windows.Forms.Label lblColorPeltControl;
        protected System.Windows.Forms.Label lblColorPeltEdgeTension;
        private System.Windows.Forms.Label colorLblPeltControl;
        private System.Windows.Forms.Label colorLblPeltTension;
        protected System.Windows.Forms.Label lblColorPeltEdgeTensionShrunk;
        private System.Windows.Forms.Label colorLblPeltTensionShrunk;
        protected System.Windows.Forms.Label lblSoftSelectionColor;
        private System.Windows.Forms.Label colorLblSoftSelection;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.PictureBox ptxSelectionRadius;
        protected System.Windows.Forms.NumericUpDown nudSelectionRadius;
        protected System.Windows.Forms.Label lblColorPolygon;
        private System.Windows.Forms.Label colorLblPolygon;
        private System.Windows.Forms.Panel panelParentOpacityRadialMenu;
        private System.Windows.Forms.Panel panelChildOpacityRadialMenu;
        private System.Windows.Forms.NumericUpDown nudOpacityRadialMenu;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Label colorLblTileGrid;
        protected System.Windows.Forms.Label lblColorTileGrid;
        private System.Windows.Forms.Label colorLblTileGridNormal;
        protected System.Windows.Forms.Label lblColorTileGridNormal;
        private System.ComponentModel.Container components = null;

        public UVWrapColorForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) :
            base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Both the spinner change and the typed-input change of the opacity pair go to the
            // same handler, so either one leads to ApplyColor.
            nudCtrlPairOpacityRadialMenu = new NudCtrlPair(this.nudOpacityRadialMenu, this.panelParentOpacityRadialMenu, panelChildOpacityRadialMenu, 0);

            nudCtrlPairOpacityRadialMenu.onValueChanged = new NudCtrlPair.OnValueChanged(OnOpactityChangedRadialMenu);
            nudCtrlPairOpacityRadialMenu.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnOpactityChangedRadialMenu);

            CheckBoxTwin.Create(new System.Windows.Forms.Control[] { btnCancel, btnOK, btnReset });

            // Captures the spinner value at construction, which is the designer default of 8, not
            // the saved radius that Load sets later.
            NudResetter_nudSelectionRadius = new NudResetter(nudSelectionRadius, (System.Single)nudSelectionRadius.Value, null);


            base.ScaleUI_Core();

		}

        protected override void ScaleUI()
        {
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
                }

            }

			base.Dispose( disposing );
		}

        /// <summary>
        /// Every swatch label's Click goes to lblColorBack_Click. The opacity spinner runs from 0
        /// to 1 in steps of 0.1 and starts at 0.3. The radius spinner runs from 2 to 48 in steps of
        /// 2 and starts at 8. ValueChanged is wired only after that starting value is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UVWrapColorForm));
            this.colorLblGrid = new System.Windows.Forms.Label();
            this.lblColorGrid = new System.Windows.Forms.Label();
            this.colorLblSelection = new System.Windows.Forms.Label();
            this.lblColorSelection = new System.Windows.Forms.Label();
            this.colorLblEdge = new System.Windows.Forms.Label();
            this.lblColorEdge = new System.Windows.Forms.Label();
            this.colorLblBack = new System.Windows.Forms.Label();
            this.lblColorBack = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.colorLblTileGridNormal = new System.Windows.Forms.Label();
            this.lblColorTileGridNormal = new System.Windows.Forms.Label();
            this.colorLblTileGrid = new System.Windows.Forms.Label();
            this.lblColorTileGrid = new System.Windows.Forms.Label();
            this.lblColorPolygon = new System.Windows.Forms.Label();
            this.colorLblPolygon = new System.Windows.Forms.Label();
            this.panelParentOpacityRadialMenu = new System.Windows.Forms.Panel();
            this.panelChildOpacityRadialMenu = new System.Windows.Forms.Panel();
            this.nudOpacityRadialMenu = new System.Windows.Forms.NumericUpDown();
            this.label68 = new System.Windows.Forms.Label();
            this.colorLblSoftSelection = new System.Windows.Forms.Label();
            this.lblSoftSelectionColor = new System.Windows.Forms.Label();
            this.lblColorPeltEdgeTensionShrunk = new System.Windows.Forms.Label();
            this.colorLblPeltTensionShrunk = new System.Windows.Forms.Label();
            this.colorLblPeltControl = new System.Windows.Forms.Label();
            this.lblColorPeltControl = new System.Windows.Forms.Label();
            this.lblColorPeltEdgeTension = new System.Windows.Forms.Label();
            this.colorLblPeltTension = new System.Windows.Forms.Label();
            this.colorLblSeamNew = new System.Windows.Forms.Label();
            this.lblColorSeam = new System.Windows.Forms.Label();
            this.colorLblUnselected = new System.Windows.Forms.Label();
            this.lblColorUnselected = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ptxSelectionRadius = new System.Windows.Forms.PictureBox();
            this.nudSelectionRadius = new System.Windows.Forms.NumericUpDown();
            this.groupBox1.SuspendLayout();
            this.panelParentOpacityRadialMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityRadialMenu)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxSelectionRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectionRadius)).BeginInit();
            this.SuspendLayout();
            // 
            // colorLblGrid
            // 
            this.colorLblGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblGrid.Location = new System.Drawing.Point(13, 18);
            this.colorLblGrid.Name = "colorLblGrid";
            this.colorLblGrid.Size = new System.Drawing.Size(147, 19);
            this.colorLblGrid.TabIndex = 57;
            this.colorLblGrid.Text = "Grid";
            this.colorLblGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorGrid
            // 
            this.lblColorGrid.AllowDrop = true;
            this.lblColorGrid.BackColor = System.Drawing.Color.Green;
            this.lblColorGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorGrid.Location = new System.Drawing.Point(172, 18);
            this.lblColorGrid.Name = "lblColorGrid";
            this.lblColorGrid.Size = new System.Drawing.Size(43, 19);
            this.lblColorGrid.TabIndex = 58;
            this.lblColorGrid.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblSelection
            // 
            this.colorLblSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblSelection.Location = new System.Drawing.Point(13, 91);
            this.colorLblSelection.Name = "colorLblSelection";
            this.colorLblSelection.Size = new System.Drawing.Size(147, 19);
            this.colorLblSelection.TabIndex = 59;
            this.colorLblSelection.Text = "Selection";
            this.colorLblSelection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorSelection
            // 
            this.lblColorSelection.AllowDrop = true;
            this.lblColorSelection.BackColor = System.Drawing.Color.Green;
            this.lblColorSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorSelection.Location = new System.Drawing.Point(172, 91);
            this.lblColorSelection.Name = "lblColorSelection";
            this.lblColorSelection.Size = new System.Drawing.Size(43, 19);
            this.lblColorSelection.TabIndex = 60;
            this.lblColorSelection.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblEdge
            // 
            this.colorLblEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblEdge.Location = new System.Drawing.Point(13, 128);
            this.colorLblEdge.Name = "colorLblEdge";
            this.colorLblEdge.Size = new System.Drawing.Size(147, 19);
            this.colorLblEdge.TabIndex = 61;
            this.colorLblEdge.Text = "Edge";
            this.colorLblEdge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorEdge
            // 
            this.lblColorEdge.AllowDrop = true;
            this.lblColorEdge.BackColor = System.Drawing.Color.Green;
            this.lblColorEdge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorEdge.Location = new System.Drawing.Point(172, 128);
            this.lblColorEdge.Name = "lblColorEdge";
            this.lblColorEdge.Size = new System.Drawing.Size(43, 19);
            this.lblColorEdge.TabIndex = 62;
            this.lblColorEdge.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblBack
            // 
            this.colorLblBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblBack.Location = new System.Drawing.Point(13, 184);
            this.colorLblBack.Name = "colorLblBack";
            this.colorLblBack.Size = new System.Drawing.Size(147, 18);
            this.colorLblBack.TabIndex = 63;
            this.colorLblBack.Text = "Back Ground";
            this.colorLblBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorBack
            // 
            this.lblColorBack.AllowDrop = true;
            this.lblColorBack.BackColor = System.Drawing.Color.Green;
            this.lblColorBack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorBack.Location = new System.Drawing.Point(172, 184);
            this.lblColorBack.Name = "lblColorBack";
            this.lblColorBack.Size = new System.Drawing.Size(43, 18);
            this.lblColorBack.TabIndex = 64;
            this.lblColorBack.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(281, 69);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(281, 23);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 27);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.colorLblTileGridNormal);
            this.groupBox1.Controls.Add(this.lblColorTileGridNormal);
            this.groupBox1.Controls.Add(this.colorLblTileGrid);
            this.groupBox1.Controls.Add(this.lblColorTileGrid);
            this.groupBox1.Controls.Add(this.lblColorPolygon);
            this.groupBox1.Controls.Add(this.colorLblPolygon);
            this.groupBox1.Controls.Add(this.panelParentOpacityRadialMenu);
            this.groupBox1.Controls.Add(this.nudOpacityRadialMenu);
            this.groupBox1.Controls.Add(this.label68);
            this.groupBox1.Controls.Add(this.colorLblSoftSelection);
            this.groupBox1.Controls.Add(this.lblSoftSelectionColor);
            this.groupBox1.Controls.Add(this.lblColorPeltEdgeTensionShrunk);
            this.groupBox1.Controls.Add(this.colorLblPeltTensionShrunk);
            this.groupBox1.Controls.Add(this.colorLblPeltControl);
            this.groupBox1.Controls.Add(this.lblColorPeltControl);
            this.groupBox1.Controls.Add(this.lblColorPeltEdgeTension);
            this.groupBox1.Controls.Add(this.colorLblPeltTension);
            this.groupBox1.Controls.Add(this.colorLblSeamNew);
            this.groupBox1.Controls.Add(this.lblColorSeam);
            this.groupBox1.Controls.Add(this.colorLblUnselected);
            this.groupBox1.Controls.Add(this.lblColorUnselected);
            this.groupBox1.Controls.Add(this.btnReset);
            this.groupBox1.Controls.Add(this.lblColorBack);
            this.groupBox1.Controls.Add(this.colorLblSelection);
            this.groupBox1.Controls.Add(this.lblColorSelection);
            this.groupBox1.Controls.Add(this.colorLblGrid);
            this.groupBox1.Controls.Add(this.lblColorGrid);
            this.groupBox1.Controls.Add(this.colorLblEdge);
            this.groupBox1.Controls.Add(this.lblColorEdge);
            this.groupBox1.Controls.Add(this.colorLblBack);
            this.groupBox1.Location = new System.Drawing.Point(5, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(225, 365);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Colors";
            // 
            // colorLblTileGridNormal
            // 
            this.colorLblTileGridNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblTileGridNormal.Location = new System.Drawing.Point(13, 35);
            this.colorLblTileGridNormal.Name = "colorLblTileGridNormal";
            this.colorLblTileGridNormal.Size = new System.Drawing.Size(147, 19);
            this.colorLblTileGridNormal.TabIndex = 165;
            this.colorLblTileGridNormal.Text = "Tile Grid";
            this.colorLblTileGridNormal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorTileGridNormal
            // 
            this.lblColorTileGridNormal.AllowDrop = true;
            this.lblColorTileGridNormal.BackColor = System.Drawing.Color.Green;
            this.lblColorTileGridNormal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorTileGridNormal.Location = new System.Drawing.Point(172, 35);
            this.lblColorTileGridNormal.Name = "lblColorTileGridNormal";
            this.lblColorTileGridNormal.Size = new System.Drawing.Size(43, 19);
            this.lblColorTileGridNormal.TabIndex = 166;
            this.lblColorTileGridNormal.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblTileGrid
            // 
            this.colorLblTileGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblTileGrid.Location = new System.Drawing.Point(13, 54);
            this.colorLblTileGrid.Name = "colorLblTileGrid";
            this.colorLblTileGrid.Size = new System.Drawing.Size(147, 19);
            this.colorLblTileGrid.TabIndex = 163;
            this.colorLblTileGrid.Text = "Tile Grid(High Light)";
            this.colorLblTileGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorTileGrid
            // 
            this.lblColorTileGrid.AllowDrop = true;
            this.lblColorTileGrid.BackColor = System.Drawing.Color.Green;
            this.lblColorTileGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorTileGrid.Location = new System.Drawing.Point(172, 54);
            this.lblColorTileGrid.Name = "lblColorTileGrid";
            this.lblColorTileGrid.Size = new System.Drawing.Size(43, 19);
            this.lblColorTileGrid.TabIndex = 164;
            this.lblColorTileGrid.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // lblColorPolygon
            // 
            this.lblColorPolygon.AllowDrop = true;
            this.lblColorPolygon.BackColor = System.Drawing.Color.Green;
            this.lblColorPolygon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorPolygon.Location = new System.Drawing.Point(172, 165);
            this.lblColorPolygon.Name = "lblColorPolygon";
            this.lblColorPolygon.Size = new System.Drawing.Size(43, 19);
            this.lblColorPolygon.TabIndex = 162;
            this.lblColorPolygon.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblPolygon
            // 
            this.colorLblPolygon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblPolygon.Location = new System.Drawing.Point(13, 165);
            this.colorLblPolygon.Name = "colorLblPolygon";
            this.colorLblPolygon.Size = new System.Drawing.Size(147, 19);
            this.colorLblPolygon.TabIndex = 161;
            this.colorLblPolygon.Text = "Polygon Color";
            this.colorLblPolygon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelParentOpacityRadialMenu
            // 
            this.panelParentOpacityRadialMenu.BackColor = System.Drawing.Color.Gray;
            this.panelParentOpacityRadialMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParentOpacityRadialMenu.Controls.Add(this.panelChildOpacityRadialMenu);
            this.panelParentOpacityRadialMenu.Location = new System.Drawing.Point(17, 294);
            this.panelParentOpacityRadialMenu.Name = "panelParentOpacityRadialMenu";
            this.panelParentOpacityRadialMenu.Size = new System.Drawing.Size(198, 23);
            this.panelParentOpacityRadialMenu.TabIndex = 160;
            // 
            // panelChildOpacityRadialMenu
            // 
            this.panelChildOpacityRadialMenu.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChildOpacityRadialMenu.Location = new System.Drawing.Point(0, 0);
            this.panelChildOpacityRadialMenu.Name = "panelChildOpacityRadialMenu";
            this.panelChildOpacityRadialMenu.Size = new System.Drawing.Size(29, 23);
            this.panelChildOpacityRadialMenu.TabIndex = 6;
            // 
            // nudOpacityRadialMenu
            // 
            this.nudOpacityRadialMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudOpacityRadialMenu.DecimalPlaces = 2;
            this.nudOpacityRadialMenu.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudOpacityRadialMenu.Location = new System.Drawing.Point(155, 270);
            this.nudOpacityRadialMenu.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOpacityRadialMenu.Name = "nudOpacityRadialMenu";
            this.nudOpacityRadialMenu.Size = new System.Drawing.Size(60, 20);
            this.nudOpacityRadialMenu.TabIndex = 159;
            this.nudOpacityRadialMenu.Value = new decimal(new int[] {
            3,
            0,
            0,
            65536});
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(14, 272);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(104, 17);
            this.label68.TabIndex = 158;
            this.label68.Text = "Polgon Opacity";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colorLblSoftSelection
            // 
            this.colorLblSoftSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblSoftSelection.Location = new System.Drawing.Point(14, 110);
            this.colorLblSoftSelection.Name = "colorLblSoftSelection";
            this.colorLblSoftSelection.Size = new System.Drawing.Size(147, 18);
            this.colorLblSoftSelection.TabIndex = 79;
            this.colorLblSoftSelection.Text = "Soft Selection";
            this.colorLblSoftSelection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSoftSelectionColor
            // 
            this.lblSoftSelectionColor.AllowDrop = true;
            this.lblSoftSelectionColor.BackColor = System.Drawing.Color.Green;
            this.lblSoftSelectionColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSoftSelectionColor.Location = new System.Drawing.Point(172, 110);
            this.lblSoftSelectionColor.Name = "lblSoftSelectionColor";
            this.lblSoftSelectionColor.Size = new System.Drawing.Size(43, 18);
            this.lblSoftSelectionColor.TabIndex = 80;
            this.lblSoftSelectionColor.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // lblColorPeltEdgeTensionShrunk
            // 
            this.lblColorPeltEdgeTensionShrunk.AllowDrop = true;
            this.lblColorPeltEdgeTensionShrunk.BackColor = System.Drawing.Color.Green;
            this.lblColorPeltEdgeTensionShrunk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorPeltEdgeTensionShrunk.Location = new System.Drawing.Point(172, 239);
            this.lblColorPeltEdgeTensionShrunk.Name = "lblColorPeltEdgeTensionShrunk";
            this.lblColorPeltEdgeTensionShrunk.Size = new System.Drawing.Size(43, 19);
            this.lblColorPeltEdgeTensionShrunk.TabIndex = 78;
            this.lblColorPeltEdgeTensionShrunk.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblPeltTensionShrunk
            // 
            this.colorLblPeltTensionShrunk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblPeltTensionShrunk.Location = new System.Drawing.Point(13, 239);
            this.colorLblPeltTensionShrunk.Name = "colorLblPeltTensionShrunk";
            this.colorLblPeltTensionShrunk.Size = new System.Drawing.Size(147, 19);
            this.colorLblPeltTensionShrunk.TabIndex = 77;
            this.colorLblPeltTensionShrunk.Text = "Pelt Tension Shrunk";
            this.colorLblPeltTensionShrunk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // colorLblPeltControl
            // 
            this.colorLblPeltControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblPeltControl.Location = new System.Drawing.Point(13, 202);
            this.colorLblPeltControl.Name = "colorLblPeltControl";
            this.colorLblPeltControl.Size = new System.Drawing.Size(147, 19);
            this.colorLblPeltControl.TabIndex = 76;
            this.colorLblPeltControl.Text = "Pelt Control";
            this.colorLblPeltControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorPeltControl
            // 
            this.lblColorPeltControl.AllowDrop = true;
            this.lblColorPeltControl.BackColor = System.Drawing.Color.Green;
            this.lblColorPeltControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorPeltControl.Location = new System.Drawing.Point(172, 202);
            this.lblColorPeltControl.Name = "lblColorPeltControl";
            this.lblColorPeltControl.Size = new System.Drawing.Size(43, 19);
            this.lblColorPeltControl.TabIndex = 75;
            this.lblColorPeltControl.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // lblColorPeltEdgeTension
            // 
            this.lblColorPeltEdgeTension.AllowDrop = true;
            this.lblColorPeltEdgeTension.BackColor = System.Drawing.Color.Green;
            this.lblColorPeltEdgeTension.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorPeltEdgeTension.Location = new System.Drawing.Point(172, 221);
            this.lblColorPeltEdgeTension.Name = "lblColorPeltEdgeTension";
            this.lblColorPeltEdgeTension.Size = new System.Drawing.Size(43, 18);
            this.lblColorPeltEdgeTension.TabIndex = 74;
            this.lblColorPeltEdgeTension.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblPeltTension
            // 
            this.colorLblPeltTension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblPeltTension.Location = new System.Drawing.Point(13, 221);
            this.colorLblPeltTension.Name = "colorLblPeltTension";
            this.colorLblPeltTension.Size = new System.Drawing.Size(147, 18);
            this.colorLblPeltTension.TabIndex = 73;
            this.colorLblPeltTension.Text = "Pelt Tension Stretched";
            this.colorLblPeltTension.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // colorLblSeamNew
            // 
            this.colorLblSeamNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblSeamNew.Location = new System.Drawing.Point(13, 147);
            this.colorLblSeamNew.Name = "colorLblSeamNew";
            this.colorLblSeamNew.Size = new System.Drawing.Size(147, 18);
            this.colorLblSeamNew.TabIndex = 72;
            this.colorLblSeamNew.Text = "Seam Edge";
            this.colorLblSeamNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorSeam
            // 
            this.lblColorSeam.AllowDrop = true;
            this.lblColorSeam.BackColor = System.Drawing.Color.Green;
            this.lblColorSeam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorSeam.Location = new System.Drawing.Point(172, 147);
            this.lblColorSeam.Name = "lblColorSeam";
            this.lblColorSeam.Size = new System.Drawing.Size(43, 18);
            this.lblColorSeam.TabIndex = 71;
            this.lblColorSeam.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // colorLblUnselected
            // 
            this.colorLblUnselected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colorLblUnselected.Location = new System.Drawing.Point(13, 73);
            this.colorLblUnselected.Name = "colorLblUnselected";
            this.colorLblUnselected.Size = new System.Drawing.Size(147, 18);
            this.colorLblUnselected.TabIndex = 68;
            this.colorLblUnselected.Text = "Vertex";
            this.colorLblUnselected.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorUnselected
            // 
            this.lblColorUnselected.AllowDrop = true;
            this.lblColorUnselected.BackColor = System.Drawing.Color.Green;
            this.lblColorUnselected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorUnselected.Location = new System.Drawing.Point(172, 73);
            this.lblColorUnselected.Name = "lblColorUnselected";
            this.lblColorUnselected.Size = new System.Drawing.Size(43, 18);
            this.lblColorUnselected.TabIndex = 69;
            this.lblColorUnselected.Click += new System.EventHandler(this.lblColorBack_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(71, 325);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(77, 26);
            this.btnReset.TabIndex = 67;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ptxSelectionRadius);
            this.groupBox2.Controls.Add(this.nudSelectionRadius);
            this.groupBox2.Location = new System.Drawing.Point(236, 202);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 166);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Selection Radius";
            // 
            // ptxSelectionRadius
            // 
            this.ptxSelectionRadius.Image = ((System.Drawing.Image)(resources.GetObject("ptxSelectionRadius.Image")));
            this.ptxSelectionRadius.Location = new System.Drawing.Point(29, 22);
            this.ptxSelectionRadius.Name = "ptxSelectionRadius";
            this.ptxSelectionRadius.Size = new System.Drawing.Size(115, 111);
            this.ptxSelectionRadius.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ptxSelectionRadius.TabIndex = 1;
            this.ptxSelectionRadius.TabStop = false;
            // 
            // nudSelectionRadius
            // 
            this.nudSelectionRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSelectionRadius.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudSelectionRadius.Location = new System.Drawing.Point(58, 133);
            this.nudSelectionRadius.Maximum = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.nudSelectionRadius.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudSelectionRadius.Name = "nudSelectionRadius";
            this.nudSelectionRadius.Size = new System.Drawing.Size(57, 20);
            this.nudSelectionRadius.TabIndex = 0;
            this.nudSelectionRadius.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudSelectionRadius.ValueChanged += new System.EventHandler(this.nudSelectionRadius_ValueChanged);
            this.nudSelectionRadius.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudSelectionRadius_KeyUp);
            // 
            // UVWrapColorForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(417, 373);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "UVWrapColorForm";
            this.Text = "UV Mapping Preference";
            this.Load += new System.EventHandler(this.UVWrapColorForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.panelParentOpacityRadialMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacityRadialMenu)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxSelectionRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSelectionRadius)).EndInit();
            this.ResumeLayout(false);

        }

        #region My Members

        private void OnOpactityChangedRadialMenu()
        {
            ApplyColor();
        }

        /// <summary>
        /// Seeds the dialog with the swatch's current color. Returns true only when the user
        /// confirms, in which case the swatch takes the chosen color.
        /// </summary>
        private bool SetColorLableColorFromDialog(Label lbl)
        {
            bool retVal = false;

            MyColorDialog colorDialog = new MyColorDialog(graphicWindow);
            colorDialog.Color = lbl.BackColor;

            // Continuous rendering is kept on only while the color dialog is open.
            this.CanRenderAllTime = true;

            if (colorDialog.ShowMyDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lbl.BackColor = colorDialog.Color;
                retVal = true;
            }

            this.CanRenderAllTime = false;

            return retVal;
        }
        #endregion

        #region Event Handlers

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The decimal is truncated to int. Cancel skips this line, so the stored radius only
            // changes on OK.
            UVUnwrapForm.SelectionAllowanceSet = (int)nudSelectionRadius.Value;

            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void lblColorBack_Click(object sender, System.EventArgs e)
        {
            BorderStyle enterBorderStyle = ((Label)sender).BorderStyle;
            Color enterBorderColor = Color.Green;

            // ApplyColor runs only when a color was actually chosen, so cancelling the dialog
            // leaves everything unchanged.
            if (this.SetColorLableColorFromDialog((System.Windows.Forms.Label)sender))
            {
                ApplyColor();
            }
        }
        /// <summary>
        /// Empty here. Derived forms push the swatch colors and opacity to the view.
        /// </summary>
        protected virtual void ApplyColor()
        {

        }

        /// <summary>
        /// Empty here. The Reset button only reaches derived overrides through this hook.
        /// </summary>
        protected virtual void ResetColor()
        {

        }

        private void btnReset_Click(object sender, System.EventArgs e)
        {
            ResetColor();
        }

        private void nudSelectionRadius_ValueChanged(object sender, System.EventArgs e)
        {
            // Derived from the designer geometry: 29 + 115/2 = 86 and 22 + 111/2 = 77, which gives
            // a center of (86, 77).
            if (ptxSelectionRadiusCenter == null)
            {
                ptxSelectionRadiusCenter = new ReferencePoint(ptxSelectionRadius.Location.X + ptxSelectionRadius.Width / 2, ptxSelectionRadius.Location.Y + ptxSelectionRadius.Height / 2);
            }

            nudSelectionRadius.Value = nudSelectionRadius.Value;
            int rad = (int)nudSelectionRadius.Value;

            // Makes the box a square of side 2 × rad, centered on the cached point. For example, a
            // radius of 8 gives a 16×16 box at (78, 69).
            ptxSelectionRadius.Size = new System.Drawing.Size(2 * rad, 2 * rad);

            ptxSelectionRadius.Location = new System.Drawing.Point(
                                                ptxSelectionRadiusCenter.X - rad,
                                                ptxSelectionRadiusCenter.Y - rad);
        }

        private void nudSelectionRadius_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Releasing a key runs the resize again, so the preview keeps up with keyboard edits
            // to the spinner.
            nudSelectionRadius_ValueChanged(null, null);
        }

        private void UVWrapColorForm_Load(object sender, System.EventArgs e)
        {
            // Loads the saved radius into the spinner, then calls the change handler directly.
            // This ensures the preview is sized even if the value did not change.
            My3DUtil.SetNudControlValue((float)UVUnwrapForm.SelectionAllowanceSet, nudSelectionRadius);

            nudSelectionRadius_ValueChanged(null, null);
        }

        #endregion


    }
}
