using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
#if DOTNET472
using CheckBox = System.Windows.Forms.CheckBox;
using TabControl = System.Windows.Forms.TabControl;
using UserControl = System.Windows.Forms.UserControl;
#endif
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm
    {
        private void InitializeComponentPart11()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDesignForm));
            this.cbxModEdge2.TabStop = false;
            // 
            // cbxModVertex2
            // 
            this.cbxModVertex2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModVertex2.AutoCheck = false;
            this.cbxModVertex2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModVertex2.ImageIndex = 2;
            this.cbxModVertex2.ImageList = this.imageListViewportBtns;
            this.cbxModVertex2.Location = new System.Drawing.Point(2, 64);
            this.cbxModVertex2.Name = "cbxModVertex2";
            this.cbxModVertex2.Size = new System.Drawing.Size(24, 24);
            this.cbxModVertex2.TabIndex = 112;
            this.cbxModVertex2.TabStop = false;
            // 
            // cbxShaded0
            // 
            this.cbxShaded0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShaded0.AutoCheck = false;
            this.cbxShaded0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShaded0.ImageIndex = 10;
            this.cbxShaded0.ImageList = this.imageListViewportBtns;
            this.cbxShaded0.Location = new System.Drawing.Point(60, 126);
            this.cbxShaded0.Name = "cbxShaded0";
            this.cbxShaded0.Size = new System.Drawing.Size(24, 24);
            this.cbxShaded0.TabIndex = 124;
            this.cbxShaded0.TabStop = false;
            // 
            // cbxShadedAndEdges0
            // 
            this.cbxShadedAndEdges0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShadedAndEdges0.AutoCheck = false;
            this.cbxShadedAndEdges0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShadedAndEdges0.ImageIndex = 11;
            this.cbxShadedAndEdges0.ImageList = this.imageListViewportBtns;
            this.cbxShadedAndEdges0.Location = new System.Drawing.Point(89, 126);
            this.cbxShadedAndEdges0.Name = "cbxShadedAndEdges0";
            this.cbxShadedAndEdges0.Size = new System.Drawing.Size(24, 24);
            this.cbxShadedAndEdges0.TabIndex = 123;
            this.cbxShadedAndEdges0.TabStop = false;
            // 
            // cbxEdges0
            // 
            this.cbxEdges0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdges0.AutoCheck = false;
            this.cbxEdges0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxEdges0.ImageIndex = 9;
            this.cbxEdges0.ImageList = this.imageListViewportBtns;
            this.cbxEdges0.Location = new System.Drawing.Point(31, 126);
            this.cbxEdges0.Name = "cbxEdges0";
            this.cbxEdges0.Size = new System.Drawing.Size(24, 24);
            this.cbxEdges0.TabIndex = 122;
            this.cbxEdges0.TabStop = false;
            // 
            // cbxShaded1
            // 
            this.cbxShaded1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShaded1.AutoCheck = false;
            this.cbxShaded1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShaded1.ImageIndex = 10;
            this.cbxShaded1.ImageList = this.imageListViewportBtns;
            this.cbxShaded1.Location = new System.Drawing.Point(60, 155);
            this.cbxShaded1.Name = "cbxShaded1";
            this.cbxShaded1.Size = new System.Drawing.Size(24, 24);
            this.cbxShaded1.TabIndex = 127;
            this.cbxShaded1.TabStop = false;
            // 
            // cbxShadedAndEdges1
            // 
            this.cbxShadedAndEdges1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShadedAndEdges1.AutoCheck = false;
            this.cbxShadedAndEdges1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShadedAndEdges1.ImageIndex = 11;
            this.cbxShadedAndEdges1.ImageList = this.imageListViewportBtns;
            this.cbxShadedAndEdges1.Location = new System.Drawing.Point(89, 155);
            this.cbxShadedAndEdges1.Name = "cbxShadedAndEdges1";
            this.cbxShadedAndEdges1.Size = new System.Drawing.Size(24, 24);
            this.cbxShadedAndEdges1.TabIndex = 126;
            this.cbxShadedAndEdges1.TabStop = false;
            // 
            // cbxEdges1
            // 
            this.cbxEdges1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdges1.AutoCheck = false;
            this.cbxEdges1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxEdges1.ImageIndex = 9;
            this.cbxEdges1.ImageList = this.imageListViewportBtns;
            this.cbxEdges1.Location = new System.Drawing.Point(31, 155);
            this.cbxEdges1.Name = "cbxEdges1";
            this.cbxEdges1.Size = new System.Drawing.Size(24, 24);
            this.cbxEdges1.TabIndex = 125;
            this.cbxEdges1.TabStop = false;
            // 
            // cbxShaded3
            // 
            this.cbxShaded3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShaded3.AutoCheck = false;
            this.cbxShaded3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShaded3.ImageIndex = 10;
            this.cbxShaded3.ImageList = this.imageListViewportBtns;
            this.cbxShaded3.Location = new System.Drawing.Point(61, 216);
            this.cbxShaded3.Name = "cbxShaded3";
            this.cbxShaded3.Size = new System.Drawing.Size(24, 24);
            this.cbxShaded3.TabIndex = 133;
            this.cbxShaded3.TabStop = false;
            // 
            // cbxShadedAndEdges3
            // 
            this.cbxShadedAndEdges3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShadedAndEdges3.AutoCheck = false;
            this.cbxShadedAndEdges3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShadedAndEdges3.ImageIndex = 11;
            this.cbxShadedAndEdges3.ImageList = this.imageListViewportBtns;
            this.cbxShadedAndEdges3.Location = new System.Drawing.Point(90, 216);
            this.cbxShadedAndEdges3.Name = "cbxShadedAndEdges3";
            this.cbxShadedAndEdges3.Size = new System.Drawing.Size(24, 24);
            this.cbxShadedAndEdges3.TabIndex = 132;
            this.cbxShadedAndEdges3.TabStop = false;
            // 
            // cbxEdges3
            // 
            this.cbxEdges3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdges3.AutoCheck = false;
            this.cbxEdges3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxEdges3.ImageIndex = 9;
            this.cbxEdges3.ImageList = this.imageListViewportBtns;
            this.cbxEdges3.Location = new System.Drawing.Point(32, 216);
            this.cbxEdges3.Name = "cbxEdges3";
            this.cbxEdges3.Size = new System.Drawing.Size(24, 24);
            this.cbxEdges3.TabIndex = 131;
            this.cbxEdges3.TabStop = false;
            // 
            // cbxShaded2
            // 
            this.cbxShaded2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShaded2.AutoCheck = false;
            this.cbxShaded2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShaded2.ImageIndex = 10;
            this.cbxShaded2.ImageList = this.imageListViewportBtns;
            this.cbxShaded2.Location = new System.Drawing.Point(61, 187);
            this.cbxShaded2.Name = "cbxShaded2";
            this.cbxShaded2.Size = new System.Drawing.Size(24, 24);
            this.cbxShaded2.TabIndex = 130;
            this.cbxShaded2.TabStop = false;
            // 
            // cbxShadedAndEdges2
            // 
            this.cbxShadedAndEdges2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShadedAndEdges2.AutoCheck = false;
            this.cbxShadedAndEdges2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxShadedAndEdges2.ImageIndex = 11;
            this.cbxShadedAndEdges2.ImageList = this.imageListViewportBtns;
            this.cbxShadedAndEdges2.Location = new System.Drawing.Point(90, 187);
            this.cbxShadedAndEdges2.Name = "cbxShadedAndEdges2";
            this.cbxShadedAndEdges2.Size = new System.Drawing.Size(24, 24);
            this.cbxShadedAndEdges2.TabIndex = 129;
            this.cbxShadedAndEdges2.TabStop = false;
            // 
            // cbxEdges2
            // 
            this.cbxEdges2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEdges2.AutoCheck = false;
            this.cbxEdges2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxEdges2.ImageIndex = 9;
            this.cbxEdges2.ImageList = this.imageListViewportBtns;
            this.cbxEdges2.Location = new System.Drawing.Point(32, 187);
            this.cbxEdges2.Name = "cbxEdges2";
            this.cbxEdges2.Size = new System.Drawing.Size(24, 24);
            this.cbxEdges2.TabIndex = 128;
            this.cbxEdges2.TabStop = false;
            // 
            // cbxGrid0
            // 
            this.cbxGrid0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGrid0.AutoCheck = false;
            this.cbxGrid0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxGrid0.ImageIndex = 7;
            this.cbxGrid0.ImageList = this.imageListViewportBtns;
            this.cbxGrid0.Location = new System.Drawing.Point(3, 126);
            this.cbxGrid0.Name = "cbxGrid0";
            this.cbxGrid0.Size = new System.Drawing.Size(24, 24);
            this.cbxGrid0.TabIndex = 134;
            this.cbxGrid0.TabStop = false;
            // 
            // cbxGrid1
            // 
            this.cbxGrid1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGrid1.AutoCheck = false;
            this.cbxGrid1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxGrid1.ImageIndex = 7;
            this.cbxGrid1.ImageList = this.imageListViewportBtns;
            this.cbxGrid1.Location = new System.Drawing.Point(3, 155);
            this.cbxGrid1.Name = "cbxGrid1";
            this.cbxGrid1.Size = new System.Drawing.Size(24, 24);
            this.cbxGrid1.TabIndex = 135;
            this.cbxGrid1.TabStop = false;
            // 
            // cbxGrid3
            // 
            this.cbxGrid3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGrid3.AutoCheck = false;
            this.cbxGrid3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxGrid3.ImageIndex = 7;
            this.cbxGrid3.ImageList = this.imageListViewportBtns;
            this.cbxGrid3.Location = new System.Drawing.Point(3, 216);
            this.cbxGrid3.Name = "cbxGrid3";
            this.cbxGrid3.Size = new System.Drawing.Size(24, 24);
            this.cbxGrid3.TabIndex = 137;
            this.cbxGrid3.TabStop = false;
            // 
            // cbxGrid2
            // 
            this.cbxGrid2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGrid2.AutoCheck = false;
            this.cbxGrid2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxGrid2.ImageIndex = 7;
            this.cbxGrid2.ImageList = this.imageListViewportBtns;
            this.cbxGrid2.Location = new System.Drawing.Point(3, 187);
            this.cbxGrid2.Name = "cbxGrid2";
            this.cbxGrid2.Size = new System.Drawing.Size(24, 24);
            this.cbxGrid2.TabIndex = 136;
            this.cbxGrid2.TabStop = false;
            // 
            // imageListRadialMenu
            // 
            this.imageListRadialMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRadialMenu.ImageStream")));
            this.imageListRadialMenu.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRadialMenu.Images.SetKeyName(0, "");
            // 
            // cbxBGImag0
            // 
            this.cbxBGImag0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBGImag0.AutoCheck = false;
            this.cbxBGImag0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBGImag0.ImageIndex = 12;
            this.cbxBGImag0.ImageList = this.imageListViewportBtns;
            this.cbxBGImag0.Location = new System.Drawing.Point(119, 127);
            this.cbxBGImag0.Name = "cbxBGImag0";
            this.cbxBGImag0.Size = new System.Drawing.Size(24, 24);
            this.cbxBGImag0.TabIndex = 138;
            this.cbxBGImag0.TabStop = false;
            // 
            // cbxBGImag1
            // 
            this.cbxBGImag1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBGImag1.AutoCheck = false;
            this.cbxBGImag1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBGImag1.ImageIndex = 12;
            this.cbxBGImag1.ImageList = this.imageListViewportBtns;
            this.cbxBGImag1.Location = new System.Drawing.Point(120, 155);
            this.cbxBGImag1.Name = "cbxBGImag1";
            this.cbxBGImag1.Size = new System.Drawing.Size(24, 24);
            this.cbxBGImag1.TabIndex = 139;
            this.cbxBGImag1.TabStop = false;
            // 
            // cbxBGImag2
            // 
            this.cbxBGImag2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBGImag2.AutoCheck = false;
            this.cbxBGImag2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBGImag2.ImageIndex = 12;
            this.cbxBGImag2.ImageList = this.imageListViewportBtns;
            this.cbxBGImag2.Location = new System.Drawing.Point(120, 187);
            this.cbxBGImag2.Name = "cbxBGImag2";
            this.cbxBGImag2.Size = new System.Drawing.Size(24, 24);
            this.cbxBGImag2.TabIndex = 140;
            this.cbxBGImag2.TabStop = false;
            // 
            // cbxBGImag3
            // 
            this.cbxBGImag3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBGImag3.AutoCheck = false;
            this.cbxBGImag3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBGImag3.ImageIndex = 12;
            this.cbxBGImag3.ImageList = this.imageListViewportBtns;
            this.cbxBGImag3.Location = new System.Drawing.Point(120, 216);
            this.cbxBGImag3.Name = "cbxBGImag3";
            this.cbxBGImag3.Size = new System.Drawing.Size(24, 24);
            this.cbxBGImag3.TabIndex = 141;
            this.cbxBGImag3.TabStop = false;
            // 
            // cbxMultiSelection0
            // 
            this.cbxMultiSelection0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultiSelection0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiSelection0.ImageIndex = 1;
            this.cbxMultiSelection0.ImageList = this.imageListViewportBtns;
            this.cbxMultiSelection0.Location = new System.Drawing.Point(149, 3);
            this.cbxMultiSelection0.Name = "cbxMultiSelection0";
            this.cbxMultiSelection0.Size = new System.Drawing.Size(24, 24);
            this.cbxMultiSelection0.TabIndex = 146;
            this.cbxMultiSelection0.TabStop = false;
            // 
            // cbxMultiSelection1
            // 
            this.cbxMultiSelection1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultiSelection1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiSelection1.ImageIndex = 1;
            this.cbxMultiSelection1.ImageList = this.imageListViewportBtns;
            this.cbxMultiSelection1.Location = new System.Drawing.Point(149, 33);
            this.cbxMultiSelection1.Name = "cbxMultiSelection1";
            this.cbxMultiSelection1.Size = new System.Drawing.Size(24, 24);
            this.cbxMultiSelection1.TabIndex = 147;
            this.cbxMultiSelection1.TabStop = false;
            // 
            // cbxMultiSelection2
            // 
            this.cbxMultiSelection2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultiSelection2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiSelection2.ImageIndex = 1;
            this.cbxMultiSelection2.ImageList = this.imageListViewportBtns;
            this.cbxMultiSelection2.Location = new System.Drawing.Point(149, 64);
            this.cbxMultiSelection2.Name = "cbxMultiSelection2";
            this.cbxMultiSelection2.Size = new System.Drawing.Size(24, 24);
            this.cbxMultiSelection2.TabIndex = 148;
            this.cbxMultiSelection2.TabStop = false;
            // 
            // cbxMultiSelection3
            // 
            this.cbxMultiSelection3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultiSelection3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiSelection3.ImageIndex = 1;
            this.cbxMultiSelection3.ImageList = this.imageListViewportBtns;
            this.cbxMultiSelection3.Location = new System.Drawing.Point(149, 95);
            this.cbxMultiSelection3.Name = "cbxMultiSelection3";
            this.cbxMultiSelection3.Size = new System.Drawing.Size(24, 24);
            this.cbxMultiSelection3.TabIndex = 149;
            this.cbxMultiSelection3.TabStop = false;
            //
            // defaultLookAndFeel1
            //
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Caramel";
            //
            // panelSelectedL
            //
            this.panelSelectedL.BackColor = System.Drawing.Color.DarkCyan;
            this.panelSelectedL.Location = new System.Drawing.Point(394, 53);
            this.panelSelectedL.Name = "panelSelectedL";
            this.panelSelectedL.Size = new System.Drawing.Size(104, 11);
            this.panelSelectedL.TabIndex = 153;
            this.panelSelectedL.Visible = false;
            //
            // panelSelectedR
            //
            this.panelSelectedR.BackColor = System.Drawing.Color.DarkCyan;
            this.panelSelectedR.Location = new System.Drawing.Point(260, 70);
            this.panelSelectedR.Name = "panelSelectedR";
            this.panelSelectedR.Size = new System.Drawing.Size(104, 11);
            this.panelSelectedR.TabIndex = 154;
            this.panelSelectedR.Visible = false;
            //
            // panelSelectedB
            //
            this.panelSelectedB.BackColor = System.Drawing.Color.DarkCyan;
            this.panelSelectedB.Location = new System.Drawing.Point(394, 70);
            this.panelSelectedB.Name = "panelSelectedB";
            this.panelSelectedB.Size = new System.Drawing.Size(104, 11);
            this.panelSelectedB.TabIndex = 155;
            this.panelSelectedB.Visible = false;
//
            // miscControlContainer
            // 
            this.miscControlContainer.Controls.Add(this.cbxView3);
            this.miscControlContainer.Controls.Add(this.cbxView2);
            this.miscControlContainer.Controls.Add(this.cbxView1);
            this.miscControlContainer.Controls.Add(this.cbxView0);
            this.miscControlContainer.Controls.Add(this.popupControlContainerCullMode);
            this.miscControlContainer.Controls.Add(this.popupControlContainerSelectionTool);
            this.miscControlContainer.Controls.Add(this.popupControlContainerSnapping);
            this.miscControlContainer.Controls.Add(this.cbxTransparent3);
            this.miscControlContainer.Controls.Add(this.cbxTransparent2);
            this.miscControlContainer.Controls.Add(this.cbxTransparent1);
            this.miscControlContainer.Controls.Add(this.cbxTransparent0);
            this.miscControlContainer.Controls.Add(this.cbxBone3);
            this.miscControlContainer.Controls.Add(this.cbxBone2);
            this.miscControlContainer.Controls.Add(this.cbxBone1);
            this.miscControlContainer.Controls.Add(this.cbxBone0);
            this.miscControlContainer.Controls.Add(this.cbxModVertex0);
            this.miscControlContainer.Controls.Add(this.popupControlContainerRedo);
            this.miscControlContainer.Controls.Add(this.popupControlContainerUndo);
            this.miscControlContainer.Controls.Add(this.cbxModEdge0);
            this.miscControlContainer.Controls.Add(this.cbxModPolygon0);
            this.miscControlContainer.Controls.Add(this.cbxModBody0);
            this.miscControlContainer.Controls.Add(this.cbxModComponent0);
            this.miscControlContainer.Controls.Add(this.cbxModVertex1);
            this.miscControlContainer.Controls.Add(this.cbxModEdge1);
            this.miscControlContainer.Controls.Add(this.cbxMultiSelection3);
            this.miscControlContainer.Controls.Add(this.cbxModPolygon1);
            this.miscControlContainer.Controls.Add(this.cbxMultiSelection2);
            this.miscControlContainer.Controls.Add(this.cbxModBody1);
            this.miscControlContainer.Controls.Add(this.cbxMultiSelection1);
            this.miscControlContainer.Controls.Add(this.cbxModComponent1);
            this.miscControlContainer.Controls.Add(this.cbxMultiSelection0);
            this.miscControlContainer.Controls.Add(this.cbxModVertex2);
            this.miscControlContainer.Controls.Add(this.cbxBGImag3);
            this.miscControlContainer.Controls.Add(this.cbxModEdge2);
            this.miscControlContainer.Controls.Add(this.cbxZoom);
            this.miscControlContainer.Controls.Add(this.cbxBGImag2);
            this.miscControlContainer.Controls.Add(this.cbxPan);
            this.miscControlContainer.Controls.Add(this.cbxModPolygon2);
            this.miscControlContainer.Controls.Add(this.cbxRotate);
            this.miscControlContainer.Controls.Add(this.cbxMultyWindow);
            this.miscControlContainer.Controls.Add(this.cbxBGImag1);
            this.miscControlContainer.Controls.Add(this.cbxModBody2);
            this.miscControlContainer.Controls.Add(this.cbxBGImag0);
            this.miscControlContainer.Controls.Add(this.cbxModComponent2);
            this.miscControlContainer.Controls.Add(this.cbxGrid3);
            this.miscControlContainer.Controls.Add(this.cbxModVertex3);
            this.miscControlContainer.Controls.Add(this.cbxGrid2);
            this.miscControlContainer.Controls.Add(this.cbxModEdge3);
            this.miscControlContainer.Controls.Add(this.cbxGrid1);
            this.miscControlContainer.Controls.Add(this.cbxModPolygon3);
            this.miscControlContainer.Controls.Add(this.cbxGrid0);
            this.miscControlContainer.Controls.Add(this.cbxModBody3);
            this.miscControlContainer.Controls.Add(this.cbxShaded3);
            this.miscControlContainer.Controls.Add(this.cbxModComponent3);
            this.miscControlContainer.Controls.Add(this.cbxShadedAndEdges3);
            this.miscControlContainer.Controls.Add(this.cbxEdges0);
            this.miscControlContainer.Controls.Add(this.cbxEdges3);
            this.miscControlContainer.Controls.Add(this.cbxShadedAndEdges0);
            this.miscControlContainer.Controls.Add(this.cbxShaded2);
            this.miscControlContainer.Controls.Add(this.cbxShaded0);
            this.miscControlContainer.Controls.Add(this.cbxShadedAndEdges2);
            this.miscControlContainer.Controls.Add(this.cbxEdges1);
            this.miscControlContainer.Controls.Add(this.cbxEdges2);
            this.miscControlContainer.Controls.Add(this.cbxShadedAndEdges1);
            this.miscControlContainer.Controls.Add(this.cbxShaded1);
            this.miscControlContainer.Location = new System.Drawing.Point(291, 132);
            this.miscControlContainer.Name = "miscControlContainer";
            this.miscControlContainer.Size = new System.Drawing.Size(239, 348);
            this.miscControlContainer.TabIndex = 180;
            this.miscControlContainer.Visible = false;
            // 
            // cbxView3
            // 
            this.cbxView3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxView3.AutoCheck = false;
            this.cbxView3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxView3.ImageIndex = 13;
            this.cbxView3.ImageList = this.imageListViewportBtns;
            this.cbxView3.Location = new System.Drawing.Point(177, 215);
            this.cbxView3.Name = "cbxView3";
            this.cbxView3.Size = new System.Drawing.Size(24, 24);
            this.cbxView3.TabIndex = 187;
            this.cbxView3.TabStop = false;
            // 
            // cbxView2
            // 
            this.cbxView2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxView2.AutoCheck = false;
            this.cbxView2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxView2.ImageIndex = 13;
            this.cbxView2.ImageList = this.imageListViewportBtns;
            this.cbxView2.Location = new System.Drawing.Point(177, 186);
            this.cbxView2.Name = "cbxView2";
            this.cbxView2.Size = new System.Drawing.Size(24, 24);
            this.cbxView2.TabIndex = 186;
            this.cbxView2.TabStop = false;
            // 
            // cbxView1
            // 
            this.cbxView1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxView1.AutoCheck = false;
            this.cbxView1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxView1.ImageIndex = 13;
            this.cbxView1.ImageList = this.imageListViewportBtns;
            this.cbxView1.Location = new System.Drawing.Point(177, 154);
            this.cbxView1.Name = "cbxView1";
            this.cbxView1.Size = new System.Drawing.Size(24, 24);
            this.cbxView1.TabIndex = 185;
            this.cbxView1.TabStop = false;
            // 
            // cbxView0
            // 
            this.cbxView0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxView0.AutoCheck = false;
            this.cbxView0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxView0.ImageIndex = 13;
            this.cbxView0.ImageList = this.imageListViewportBtns;
            this.cbxView0.Location = new System.Drawing.Point(177, 126);
            this.cbxView0.Name = "cbxView0";
            this.cbxView0.Size = new System.Drawing.Size(24, 24);
            this.cbxView0.TabIndex = 184;
            this.cbxView0.TabStop = false;
            // 
            // cbxTransparent3
            // 
            this.cbxTransparent3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTransparent3.AutoCheck = false;
            this.cbxTransparent3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxTransparent3.ImageIndex = 8;
            this.cbxTransparent3.ImageList = this.imageListViewportBtns;
            this.cbxTransparent3.Location = new System.Drawing.Point(147, 216);
            this.cbxTransparent3.Name = "cbxTransparent3";
            this.cbxTransparent3.Size = new System.Drawing.Size(24, 24);
            this.cbxTransparent3.TabIndex = 180;
            this.cbxTransparent3.TabStop = false;
            // 
            // cbxTransparent2
            // 
            this.cbxTransparent2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTransparent2.AutoCheck = false;
            this.cbxTransparent2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxTransparent2.ImageIndex = 8;
            this.cbxTransparent2.ImageList = this.imageListViewportBtns;
            this.cbxTransparent2.Location = new System.Drawing.Point(147, 187);
            this.cbxTransparent2.Name = "cbxTransparent2";
            this.cbxTransparent2.Size = new System.Drawing.Size(24, 24);
            this.cbxTransparent2.TabIndex = 179;
            this.cbxTransparent2.TabStop = false;
            // 
            // cbxTransparent1
            // 
            this.cbxTransparent1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTransparent1.AutoCheck = false;
            this.cbxTransparent1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxTransparent1.ImageIndex = 8;
            this.cbxTransparent1.ImageList = this.imageListViewportBtns;
            this.cbxTransparent1.Location = new System.Drawing.Point(147, 155);
            this.cbxTransparent1.Name = "cbxTransparent1";
            this.cbxTransparent1.Size = new System.Drawing.Size(24, 24);
            this.cbxTransparent1.TabIndex = 178;
            this.cbxTransparent1.TabStop = false;
            // 
            // cbxTransparent0
            // 
            this.cbxTransparent0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTransparent0.AutoCheck = false;
            this.cbxTransparent0.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxTransparent0.ImageIndex = 8;
            this.cbxTransparent0.ImageList = this.imageListViewportBtns;
            this.cbxTransparent0.Location = new System.Drawing.Point(147, 127);
            this.cbxTransparent0.Name = "cbxTransparent0";
            this.cbxTransparent0.Size = new System.Drawing.Size(24, 24);
            this.cbxTransparent0.TabIndex = 177;
            this.cbxTransparent0.TabStop = false;
            // 
            // cbxBone3
            // 
            this.cbxBone3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBone3.AutoCheck = false;
            this.cbxBone3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBone3.ImageIndex = 0;
            this.cbxBone3.ImageList = this.imageListViewportBtns;
            this.cbxBone3.Location = new System.Drawing.Point(177, 95);
            this.cbxBone3.Name = "cbxBone3";
            this.cbxBone3.Size = new System.Drawing.Size(24, 24);
            this.cbxBone3.TabIndex = 176;
            this.cbxBone3.TabStop = false;
            // 
            // cbxBone2
            // 
            this.cbxBone2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBone2.AutoCheck = false;
            this.cbxBone2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBone2.ImageIndex = 0;
            this.cbxBone2.ImageList = this.imageListViewportBtns;
            this.cbxBone2.Location = new System.Drawing.Point(177, 64);
            this.cbxBone2.Name = "cbxBone2";
            this.cbxBone2.Size = new System.Drawing.Size(24, 24);
            this.cbxBone2.TabIndex = 175;
            this.cbxBone2.TabStop = false;
            // 
            // cbxBone1
            // 
            this.cbxBone1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBone1.AutoCheck = false;
            this.cbxBone1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBone1.ImageIndex = 0;
            this.cbxBone1.ImageList = this.imageListViewportBtns;
            this.cbxBone1.Location = new System.Drawing.Point(177, 33);
            this.cbxBone1.Name = "cbxBone1";
            this.cbxBone1.Size = new System.Drawing.Size(24, 24);
            this.cbxBone1.TabIndex = 174;
            this.cbxBone1.TabStop = false;
            // 
            // cbxBone0
            // 
            this.cbxBone0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBone0.AutoCheck = false;
            this.cbxBone0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBone0.ImageIndex = 0;
            this.cbxBone0.ImageList = this.imageListViewportBtns;
            this.cbxBone0.Location = new System.Drawing.Point(177, 3);
            this.cbxBone0.Name = "cbxBone0";
            this.cbxBone0.Size = new System.Drawing.Size(24, 24);
            this.cbxBone0.TabIndex = 173;
            this.cbxBone0.TabStop = false;
            // 
            // contextMenuStripWeld
            // 
            this.contextMenuStripWeld.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseToolStripMenuItem,
            this.collapseEdgeLoopToolStripMenuItem,
            this.collapseEdgeRingToolStripMenuItem,
            this.weldToNearestToolStripMenuItem,
            this.weld2LoopsToolStripMenuItem,
            this.openWeldToolToolStripMenuItem});
            this.contextMenuStripWeld.Name = "contextMenuStripWeld";
            this.contextMenuStripWeld.Size = new System.Drawing.Size(179, 136);
            // 
            // collapseToolStripMenuItem
            // 
            this.collapseToolStripMenuItem.Name = "collapseToolStripMenuItem";
            this.collapseToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.collapseToolStripMenuItem.Text = "Collapse";
            // 
            // collapseEdgeLoopToolStripMenuItem
            // 
            this.collapseEdgeLoopToolStripMenuItem.Name = "collapseEdgeLoopToolStripMenuItem";
            this.collapseEdgeLoopToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.collapseEdgeLoopToolStripMenuItem.Text = "Collapse Edge Loop";
            // 
            // collapseEdgeRingToolStripMenuItem
            // 
            this.collapseEdgeRingToolStripMenuItem.Name = "collapseEdgeRingToolStripMenuItem";
            this.collapseEdgeRingToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.collapseEdgeRingToolStripMenuItem.Text = "Collapse Edge Ring";
            // 
            // weldToNearestToolStripMenuItem
            // 
            this.weldToNearestToolStripMenuItem.Name = "weldToNearestToolStripMenuItem";
            this.weldToNearestToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.weldToNearestToolStripMenuItem.Text = "Weld To Nearest";
            // 
            // weld2LoopsToolStripMenuItem
            // 
            this.weld2LoopsToolStripMenuItem.Name = "weld2LoopsToolStripMenuItem";
            this.weld2LoopsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.weld2LoopsToolStripMenuItem.Text = "Weld 2 Loops";
            // 
            // openWeldToolToolStripMenuItem
            // 
            this.openWeldToolToolStripMenuItem.Name = "openWeldToolToolStripMenuItem";
            this.openWeldToolToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.openWeldToolToolStripMenuItem.Text = "Open Weld Tool";
            // 
            // contextMenuStripEdgeRingGrow
            // 
            this.contextMenuStripEdgeRingGrow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ringGrowToolStripMenuItem,
            this.ringGrowFullToolStripMenuItem});
            this.contextMenuStripEdgeRingGrow.Name = "contextMenuStripWeld";
            this.contextMenuStripEdgeRingGrow.Size = new System.Drawing.Size(165, 48);
            // 
            // ringGrowToolStripMenuItem
            // 
            this.ringGrowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ringGrowStride1ToolStripMenuItem,
            this.ringGrowStride2ToolStripMenuItem,
            this.ringGrowStride3ToolStripMenuItem,
            this.ringGrowStride4ToolStripMenuItem,
            this.ringGrowStride5ToolStripMenuItem,
            this.ringGrowStride6ToolStripMenuItem,
            this.ringGrowStride7ToolStripMenuItem,
            this.ringGrowStride8ToolStripMenuItem,
            this.ringGrowStride9ToolStripMenuItem,
            this.ringGrowStride10ToolStripMenuItem});
            this.ringGrowToolStripMenuItem.Name = "ringGrowToolStripMenuItem";
            this.ringGrowToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.ringGrowToolStripMenuItem.Text = "Ring Grow Single";
            // 
            // ringGrowStride1ToolStripMenuItem
            // 
            this.ringGrowStride1ToolStripMenuItem.Name = "ringGrowStride1ToolStripMenuItem";
            this.ringGrowStride1ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride1ToolStripMenuItem.Text = "Stride 1";
            // 
            // ringGrowStride2ToolStripMenuItem
            // 
            this.ringGrowStride2ToolStripMenuItem.Name = "ringGrowStride2ToolStripMenuItem";
            this.ringGrowStride2ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride2ToolStripMenuItem.Text = "Stride 2";
            // 
            // ringGrowStride3ToolStripMenuItem
            // 
            this.ringGrowStride3ToolStripMenuItem.Name = "ringGrowStride3ToolStripMenuItem";
            this.ringGrowStride3ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride3ToolStripMenuItem.Text = "Stride 3";
            // 
            // ringGrowStride4ToolStripMenuItem
            // 
            this.ringGrowStride4ToolStripMenuItem.Name = "ringGrowStride4ToolStripMenuItem";
            this.ringGrowStride4ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride4ToolStripMenuItem.Text = "Stride 4";
            // 
            // ringGrowStride5ToolStripMenuItem
            // 
            this.ringGrowStride5ToolStripMenuItem.Name = "ringGrowStride5ToolStripMenuItem";
            this.ringGrowStride5ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride5ToolStripMenuItem.Text = "Stride 5";
            // 
            // ringGrowStride6ToolStripMenuItem
            // 
            this.ringGrowStride6ToolStripMenuItem.Name = "ringGrowStride6ToolStripMenuItem";
            this.ringGrowStride6ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride6ToolStripMenuItem.Text = "Stride 6";
            // 
            // ringGrowStride7ToolStripMenuItem
            // 
            this.ringGrowStride7ToolStripMenuItem.Name = "ringGrowStride7ToolStripMenuItem";
            this.ringGrowStride7ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride7ToolStripMenuItem.Text = "Stride 7";
            // 
            // ringGrowStride8ToolStripMenuItem
            // 
            this.ringGrowStride8ToolStripMenuItem.Name = "ringGrowStride8ToolStripMenuItem";
            this.ringGrowStride8ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride8ToolStripMenuItem.Text = "Stride 8";
            // 
            // ringGrowStride9ToolStripMenuItem
            // 
            this.ringGrowStride9ToolStripMenuItem.Name = "ringGrowStride9ToolStripMenuItem";
            this.ringGrowStride9ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride9ToolStripMenuItem.Text = "Stride 9";
            // 
            // ringGrowStride10ToolStripMenuItem
            // 
            this.ringGrowStride10ToolStripMenuItem.Name = "ringGrowStride10ToolStripMenuItem";
            this.ringGrowStride10ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowStride10ToolStripMenuItem.Text = "Stride 10";
            // 
            // ringGrowFullToolStripMenuItem
            // 
            this.ringGrowFullToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ringGrowFullStride1ToolStripMenuItem,
            this.ringGrowFullStride2ToolStripMenuItem,
            this.ringGrowFullStride3ToolStripMenuItem,
            this.ringGrowFullStride4ToolStripMenuItem,
            this.ringGrowFullStride5ToolStripMenuItem,
            this.ringGrowFullStride6ToolStripMenuItem,
            this.ringGrowFullStride7ToolStripMenuItem,
            this.ringGrowFullStride8ToolStripMenuItem,
            this.ringGrowFullStride9ToolStripMenuItem,
            this.ringGrowFullStride10ToolStripMenuItem});
            this.ringGrowFullToolStripMenuItem.Name = "ringGrowFullToolStripMenuItem";
            this.ringGrowFullToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.ringGrowFullToolStripMenuItem.Text = "Ring Grow Full";
            // 
            // ringGrowFullStride1ToolStripMenuItem
            // 
            this.ringGrowFullStride1ToolStripMenuItem.Name = "ringGrowFullStride1ToolStripMenuItem";
            this.ringGrowFullStride1ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride1ToolStripMenuItem.Text = "Stride 1";
            // 
            // ringGrowFullStride2ToolStripMenuItem
            // 
            this.ringGrowFullStride2ToolStripMenuItem.Name = "ringGrowFullStride2ToolStripMenuItem";
            this.ringGrowFullStride2ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride2ToolStripMenuItem.Text = "Stride 2";
            // 
            // ringGrowFullStride3ToolStripMenuItem
            // 
            this.ringGrowFullStride3ToolStripMenuItem.Name = "ringGrowFullStride3ToolStripMenuItem";
            this.ringGrowFullStride3ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride3ToolStripMenuItem.Text = "Stride 3";
            // 
            // ringGrowFullStride4ToolStripMenuItem
            // 
            this.ringGrowFullStride4ToolStripMenuItem.Name = "ringGrowFullStride4ToolStripMenuItem";
            this.ringGrowFullStride4ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride4ToolStripMenuItem.Text = "Stride 4";
            // 
            // ringGrowFullStride5ToolStripMenuItem
            // 
            this.ringGrowFullStride5ToolStripMenuItem.Name = "ringGrowFullStride5ToolStripMenuItem";
            this.ringGrowFullStride5ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride5ToolStripMenuItem.Text = "Stride 5";
            // 
            // ringGrowFullStride6ToolStripMenuItem
            // 
            this.ringGrowFullStride6ToolStripMenuItem.Name = "ringGrowFullStride6ToolStripMenuItem";
            this.ringGrowFullStride6ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride6ToolStripMenuItem.Text = "Stride 6";
            // 
            // ringGrowFullStride7ToolStripMenuItem
            // 
            this.ringGrowFullStride7ToolStripMenuItem.Name = "ringGrowFullStride7ToolStripMenuItem";
            this.ringGrowFullStride7ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride7ToolStripMenuItem.Text = "Stride 7";
            // 
            // ringGrowFullStride8ToolStripMenuItem
            // 
            this.ringGrowFullStride8ToolStripMenuItem.Name = "ringGrowFullStride8ToolStripMenuItem";
            this.ringGrowFullStride8ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride8ToolStripMenuItem.Text = "Stride 8";
            // 
            // ringGrowFullStride9ToolStripMenuItem
            // 
            this.ringGrowFullStride9ToolStripMenuItem.Name = "ringGrowFullStride9ToolStripMenuItem";
            this.ringGrowFullStride9ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride9ToolStripMenuItem.Text = "Stride 9";
            // 
            // ringGrowFullStride10ToolStripMenuItem
            // 
            this.ringGrowFullStride10ToolStripMenuItem.Name = "ringGrowFullStride10ToolStripMenuItem";
            this.ringGrowFullStride10ToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.ringGrowFullStride10ToolStripMenuItem.Text = "Stride 10";
            // 
            // contextShadingSolid
            // 
            this.contextShadingSolid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shadingSolidToolStripMenuItem,
            this.shadingSolidAllToolStripMenuItem,
            this.shadingSolidUnselectedToolStripMenuItem,
            this.shadingSolidUnderCursorToolStripMenuItem});
            this.contextShadingSolid.Name = "contextShadingSolid";
            this.contextShadingSolid.Size = new System.Drawing.Size(171, 92);
            // 
            // shadingSolidToolStripMenuItem
            // 
            this.shadingSolidToolStripMenuItem.Name = "shadingSolidToolStripMenuItem";
            this.shadingSolidToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.shadingSolidToolStripMenuItem.Text = "Solid";
            // 
            // shadingSolidAllToolStripMenuItem
            // 
            this.shadingSolidAllToolStripMenuItem.Name = "shadingSolidAllToolStripMenuItem";
            this.shadingSolidAllToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.shadingSolidAllToolStripMenuItem.Text = "Solid All";
            // 
            // shadingSolidUnselectedToolStripMenuItem
            // 
            this.shadingSolidUnselectedToolStripMenuItem.Name = "shadingSolidUnselectedToolStripMenuItem";
            this.shadingSolidUnselectedToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.shadingSolidUnselectedToolStripMenuItem.Text = "Solid Unselected";
            // 
            // shadingSolidUnderCursorToolStripMenuItem
            // 
            this.shadingSolidUnderCursorToolStripMenuItem.Name = "shadingSolidUnderCursorToolStripMenuItem";
            this.shadingSolidUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.shadingSolidUnderCursorToolStripMenuItem.Text = "Solid UnderCursor";
            // 
            // contextShadingSolidGray
            // 
            this.contextShadingSolidGray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shadingSolidGrayToolStripMenuItem,
            this.shadingSolidGrayAllToolStripMenuItem,
            this.shadingSolidGrayUnselectedToolStripMenuItem,
            this.shadingSolidGrayUnderCursorToolStripMenuItem});
            this.contextShadingSolidGray.Name = "contextShadingSolidGray";
            this.contextShadingSolidGray.Size = new System.Drawing.Size(198, 92);
            // 
            // shadingSolidGrayToolStripMenuItem
            // 
            this.shadingSolidGrayToolStripMenuItem.Name = "shadingSolidGrayToolStripMenuItem";
            this.shadingSolidGrayToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.shadingSolidGrayToolStripMenuItem.Text = "Solid Gray";
            // 
            // shadingSolidGrayAllToolStripMenuItem
            // 
            this.shadingSolidGrayAllToolStripMenuItem.Name = "shadingSolidGrayAllToolStripMenuItem";
            this.shadingSolidGrayAllToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.shadingSolidGrayAllToolStripMenuItem.Text = "Solid Gray All";
            // 
            // shadingSolidGrayUnselectedToolStripMenuItem
            // 
            this.shadingSolidGrayUnselectedToolStripMenuItem.Name = "shadingSolidGrayUnselectedToolStripMenuItem";
            this.shadingSolidGrayUnselectedToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.shadingSolidGrayUnselectedToolStripMenuItem.Text = "Solid Gray Unselected";
            // 
            // shadingSolidGrayUnderCursorToolStripMenuItem
            // 
            this.shadingSolidGrayUnderCursorToolStripMenuItem.Name = "shadingSolidGrayUnderCursorToolStripMenuItem";
            this.shadingSolidGrayUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.shadingSolidGrayUnderCursorToolStripMenuItem.Text = "Solid Gray UnderCursor";
            // 
            // contextShadingTransparent
            // 
            this.contextShadingTransparent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shadingTransparentToolStripMenuItem,
            this.shadingTransparentAllToolStripMenuItem,
            this.shadingTransparentUnselectedToolStripMenuItem,
            this.shadingTransparentUnderCursorToolStripMenuItem});
            this.contextShadingTransparent.Name = "contextShadingTransparent";
            this.contextShadingTransparent.Size = new System.Drawing.Size(207, 92);
            // 
            // shadingTransparentToolStripMenuItem
            // 
            this.shadingTransparentToolStripMenuItem.Name = "shadingTransparentToolStripMenuItem";
            this.shadingTransparentToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.shadingTransparentToolStripMenuItem.Text = "Transparent";
            // 
            // shadingTransparentAllToolStripMenuItem
            // 
            this.shadingTransparentAllToolStripMenuItem.Name = "shadingTransparentAllToolStripMenuItem";
            this.shadingTransparentAllToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.shadingTransparentAllToolStripMenuItem.Text = "Transparent All";
            // 
            // shadingTransparentUnselectedToolStripMenuItem
            // 
            this.shadingTransparentUnselectedToolStripMenuItem.Name = "shadingTransparentUnselectedToolStripMenuItem";
            this.shadingTransparentUnselectedToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.shadingTransparentUnselectedToolStripMenuItem.Text = "Transparent Unselected";
            // 
            // shadingTransparentUnderCursorToolStripMenuItem
            // 
            this.shadingTransparentUnderCursorToolStripMenuItem.Name = "shadingTransparentUnderCursorToolStripMenuItem";
            this.shadingTransparentUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.shadingTransparentUnderCursorToolStripMenuItem.Text = "Transparent UnderCursor";
            // 
            // contextShadingWireMesh
            // 
            this.contextShadingWireMesh.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shadingWireMeshToolStripMenuItem,
            this.shadingWireMeshAllToolStripMenuItem,
            this.shadingWireMeshUnselectedToolStripMenuItem,
            this.shadingWireMeshUnderCursorToolStripMenuItem});
            this.contextShadingWireMesh.Name = "contextShadingWireMesh";
            this.contextShadingWireMesh.Size = new System.Drawing.Size(201, 92);
            // 
            // shadingWireMeshToolStripMenuItem
            // 
            this.shadingWireMeshToolStripMenuItem.Name = "shadingWireMeshToolStripMenuItem";
            this.shadingWireMeshToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.shadingWireMeshToolStripMenuItem.Text = "Wire Mesh";
            // 
            // shadingWireMeshAllToolStripMenuItem
            // 
            this.shadingWireMeshAllToolStripMenuItem.Name = "shadingWireMeshAllToolStripMenuItem";
            this.shadingWireMeshAllToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.shadingWireMeshAllToolStripMenuItem.Text = "Wire Mesh All";
            // 
            // shadingWireMeshUnselectedToolStripMenuItem
            // 
            this.shadingWireMeshUnselectedToolStripMenuItem.Name = "shadingWireMeshUnselectedToolStripMenuItem";
            this.shadingWireMeshUnselectedToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.shadingWireMeshUnselectedToolStripMenuItem.Text = "Wire Mesh Unselected";
            // 
            // shadingWireMeshUnderCursorToolStripMenuItem
            // 
            this.shadingWireMeshUnderCursorToolStripMenuItem.Name = "shadingWireMeshUnderCursorToolStripMenuItem";
            this.shadingWireMeshUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.shadingWireMeshUnderCursorToolStripMenuItem.Text = "Wire Mesh UnderCursor";
            // 
            // contextShowSubdCage
            // 
            this.contextShowSubdCage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showSubdivisionCageToolStripMenuItem,
            this.showSubdivisionCageAllToolStripMenuItem,
            this.showSubdivisionCageUnselectedToolStripMenuItem,
            this.showSubdivisionCageUnderCursorToolStripMenuItem});
            this.contextShowSubdCage.Name = "contextShadingWireMesh";
            this.contextShowSubdCage.Size = new System.Drawing.Size(268, 92);
            // 
            // showSubdivisionCageToolStripMenuItem
            // 
            this.showSubdivisionCageToolStripMenuItem.Name = "showSubdivisionCageToolStripMenuItem";
            this.showSubdivisionCageToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.showSubdivisionCageToolStripMenuItem.Text = "Show Subdivision Cage";
            // 
            // showSubdivisionCageAllToolStripMenuItem
            // 
            this.showSubdivisionCageAllToolStripMenuItem.Name = "showSubdivisionCageAllToolStripMenuItem";
            this.showSubdivisionCageAllToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.showSubdivisionCageAllToolStripMenuItem.Text = "Show Subdivision Cage All";
            // 
            // showSubdivisionCageUnselectedToolStripMenuItem
            // 
            this.showSubdivisionCageUnselectedToolStripMenuItem.Name = "showSubdivisionCageUnselectedToolStripMenuItem";
            this.showSubdivisionCageUnselectedToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.showSubdivisionCageUnselectedToolStripMenuItem.Text = "Show Subdivision Cage Unselected";
            // 
            // showSubdivisionCageUnderCursorToolStripMenuItem
            // 
            this.showSubdivisionCageUnderCursorToolStripMenuItem.Name = "showSubdivisionCageUnderCursorToolStripMenuItem";
            this.showSubdivisionCageUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(267, 22);
            this.showSubdivisionCageUnderCursorToolStripMenuItem.Text = "Show Subdivision Cage UnderCursor";
            // 
            // contextHideSubdCage
            // 
            this.contextHideSubdCage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideSubdivisionCageToolStripMenuItem,
            this.hideSubdivisionCageAllToolStripMenuItem,
            this.hideSubdivisionCageUnselectedToolStripMenuItem,
            this.hideSubdivisionCageUnderCursorToolStripMenuItem});
            this.contextHideSubdCage.Name = "contextShadingWireMesh";
            this.contextHideSubdCage.Size = new System.Drawing.Size(264, 92);
            // 
            // hideSubdivisionCageToolStripMenuItem
            // 
            this.hideSubdivisionCageToolStripMenuItem.Name = "hideSubdivisionCageToolStripMenuItem";
            this.hideSubdivisionCageToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.hideSubdivisionCageToolStripMenuItem.Text = "Hide Subdivision Cage";
            // 
            // hideSubdivisionCageAllToolStripMenuItem
            // 
            this.hideSubdivisionCageAllToolStripMenuItem.Name = "hideSubdivisionCageAllToolStripMenuItem";
            this.hideSubdivisionCageAllToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.hideSubdivisionCageAllToolStripMenuItem.Text = "Hide Subdivision Cage All";
            // 
            // hideSubdivisionCageUnselectedToolStripMenuItem
            // 
            this.hideSubdivisionCageUnselectedToolStripMenuItem.Name = "hideSubdivisionCageUnselectedToolStripMenuItem";
            this.hideSubdivisionCageUnselectedToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.hideSubdivisionCageUnselectedToolStripMenuItem.Text = "Hide Subdivision Cage Unselected";
            // 
            // hideSubdivisionCageUnderCursorToolStripMenuItem
            // 
            this.hideSubdivisionCageUnderCursorToolStripMenuItem.Name = "hideSubdivisionCageUnderCursorToolStripMenuItem";
            this.hideSubdivisionCageUnderCursorToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.hideSubdivisionCageUnderCursorToolStripMenuItem.Text = "Hide Subdivision Cage UnderCursor";
            // 
            // contextMenuStripBoolean
            // 
            this.contextMenuStripBoolean.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addBooleanToolStripMenuItem,
            this.unionBooleanToolStripMenuItem,
            this.intersectBooleanToolStripMenuItem,
            this.subtractABBooleanToolStripMenuItem,
            this.subtractBABooleanToolStripMenuItem,
            this.chopBooleanToolStripMenuItem,
            this.cutToolStripMenuItem});
            this.contextMenuStripBoolean.Name = "contextMenuStripBoolean";
            this.contextMenuStripBoolean.Size = new System.Drawing.Size(147, 158);
            // 
            // addBooleanToolStripMenuItem
            // 
            this.addBooleanToolStripMenuItem.Name = "addBooleanToolStripMenuItem";
            this.addBooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.addBooleanToolStripMenuItem.Text = "Add";
            // 
            // unionBooleanToolStripMenuItem
            // 
            this.unionBooleanToolStripMenuItem.Name = "unionBooleanToolStripMenuItem";
            this.unionBooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.unionBooleanToolStripMenuItem.Text = "Union";
            // 
            // intersectBooleanToolStripMenuItem
            // 
            this.intersectBooleanToolStripMenuItem.Name = "intersectBooleanToolStripMenuItem";
            this.intersectBooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.intersectBooleanToolStripMenuItem.Text = "Intersect";
            // 
            // subtractABBooleanToolStripMenuItem
            // 
            this.subtractABBooleanToolStripMenuItem.Name = "subtractABBooleanToolStripMenuItem";
            this.subtractABBooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.subtractABBooleanToolStripMenuItem.Text = "Subtract(A-B)";
            // 
            // subtractBABooleanToolStripMenuItem
            // 
            this.subtractBABooleanToolStripMenuItem.Name = "subtractBABooleanToolStripMenuItem";
            this.subtractBABooleanToolStripMenuItem.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.subtractBABooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.subtractBABooleanToolStripMenuItem.Text = "Subtract(B-A)";
            // 
            // chopBooleanToolStripMenuItem
            // 
            this.chopBooleanToolStripMenuItem.Name = "chopBooleanToolStripMenuItem";
            this.chopBooleanToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.chopBooleanToolStripMenuItem.Text = "Chop";
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refineBooleanToolStripMenuItem,
            this.splitBooleanToolStripMenuItem,
            this.removeInsideBooleanToolStripMenuItem,
            this.removeOutsideBooleanToolStripMenuItem});
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            // 
            // refineBooleanToolStripMenuItem
            // 
            this.refineBooleanToolStripMenuItem.Name = "refineBooleanToolStripMenuItem";
            this.refineBooleanToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.refineBooleanToolStripMenuItem.Text = "Refine";
            // 
            // splitBooleanToolStripMenuItem
            // 
            this.splitBooleanToolStripMenuItem.Name = "splitBooleanToolStripMenuItem";
            this.splitBooleanToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.splitBooleanToolStripMenuItem.Text = "Split";
            // 
            // removeInsideBooleanToolStripMenuItem
            // 
            this.removeInsideBooleanToolStripMenuItem.Name = "removeInsideBooleanToolStripMenuItem";
            this.removeInsideBooleanToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
        }
    }
}
