namespace LanlaNor.AnimationDesign
{
partial class SceneInfoControl
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    internal System.Drawing.Size GetVisualSize()
    {
        return this.Size;
    }
    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.panelMisc = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.cbxVertexColorEnabled = new System.Windows.Forms.CheckBox();
            this.cbxMatCapEnabled = new System.Windows.Forms.CheckBox();
            this.cbxTextureVisible = new System.Windows.Forms.CheckBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.cbxOrganic = new System.Windows.Forms.CheckBox();
            this.cbxHardEdge = new System.Windows.Forms.CheckBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.cbxSmoothEdge = new System.Windows.Forms.CheckBox();
            this.cbxSharpEdge = new System.Windows.Forms.CheckBox();
            this.cbxNormalEdge = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbxWireMesh = new System.Windows.Forms.CheckBox();
            this.cbxTransparent = new System.Windows.Forms.CheckBox();
            this.cbxSolidGray = new System.Windows.Forms.CheckBox();
            this.cbxSolid = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtEdgesSelection = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtVerticesSelection = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtFacesSelection = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtPolygonsSelection = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtMeshesSelection = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtObjectsSelection = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtEdgesScene = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtVerticesScene = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtFacesScene = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPolygonsScene = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMeshesScene = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtObjectsScene = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.panelMisc.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.label15);
            this.gbxMain.Controls.Add(this.panelMisc);
            this.gbxMain.Controls.Add(this.label7);
            this.gbxMain.Controls.Add(this.panel2);
            this.gbxMain.Controls.Add(this.label1);
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(156, 627);
            this.gbxMain.TabIndex = 135;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 322);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(90, 13);
            this.label15.TabIndex = 5;
            this.label15.Text = "Misc Info";
            // 
            // panelMisc
            // 
            this.panelMisc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMisc.Controls.Add(this.panel8);
            this.panelMisc.Controls.Add(this.panel7);
            this.panelMisc.Controls.Add(this.panel6);
            this.panelMisc.Controls.Add(this.panel4);
            this.panelMisc.Location = new System.Drawing.Point(2, 340);
            this.panelMisc.Name = "panelMisc";
            this.panelMisc.Size = new System.Drawing.Size(149, 279);
            this.panelMisc.TabIndex = 4;
            // 
            // panel8
            // 
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.cbxVertexColorEnabled);
            this.panel8.Controls.Add(this.cbxMatCapEnabled);
            this.panel8.Controls.Add(this.cbxTextureVisible);
            this.panel8.Location = new System.Drawing.Point(2, 206);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(144, 66);
            this.panel8.TabIndex = 9;
            // 
            // cbxVertexColorEnabled
            // 
            this.cbxVertexColorEnabled.AutoCheck = false;
            this.cbxVertexColorEnabled.Location = new System.Drawing.Point(3, 45);
            this.cbxVertexColorEnabled.Name = "cbxVertexColorEnabled";
            this.cbxVertexColorEnabled.Size = new System.Drawing.Size(122, 17);
            this.cbxVertexColorEnabled.TabIndex = 9;
            this.cbxVertexColorEnabled.Text = "VertexColor Enabled";
            this.cbxVertexColorEnabled.UseVisualStyleBackColor = true;
            // 
            // cbxMatCapEnabled
            // 
            this.cbxMatCapEnabled.AutoCheck = false;
            this.cbxMatCapEnabled.Location = new System.Drawing.Point(3, 3);
            this.cbxMatCapEnabled.Name = "cbxMatCapEnabled";
            this.cbxMatCapEnabled.Size = new System.Drawing.Size(105, 17);
            this.cbxMatCapEnabled.TabIndex = 8;
            this.cbxMatCapEnabled.Text = "MatCap Enabled";
            this.cbxMatCapEnabled.UseVisualStyleBackColor = true;
            // 
            // cbxTextureVisible
            // 
            this.cbxTextureVisible.AutoCheck = false;
            this.cbxTextureVisible.Location = new System.Drawing.Point(3, 24);
            this.cbxTextureVisible.Name = "cbxTextureVisible";
            this.cbxTextureVisible.Size = new System.Drawing.Size(95, 17);
            this.cbxTextureVisible.TabIndex = 7;
            this.cbxTextureVisible.Text = "Texture Visible";
            this.cbxTextureVisible.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.cbxOrganic);
            this.panel7.Controls.Add(this.cbxHardEdge);
            this.panel7.Location = new System.Drawing.Point(2, 159);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(144, 45);
            this.panel7.TabIndex = 8;
            // 
            // cbxOrganic
            // 
            this.cbxOrganic.AutoCheck = false;
            this.cbxOrganic.Location = new System.Drawing.Point(3, 24);
            this.cbxOrganic.Name = "cbxOrganic";
            this.cbxOrganic.Size = new System.Drawing.Size(97, 17);
            this.cbxOrganic.TabIndex = 8;
            this.cbxOrganic.Text = "Organic Object";
            this.cbxOrganic.UseVisualStyleBackColor = true;
            // 
            // cbxHardEdge
            // 
            this.cbxHardEdge.AutoCheck = false;
            this.cbxHardEdge.Location = new System.Drawing.Point(3, 3);
            this.cbxHardEdge.Name = "cbxHardEdge";
            this.cbxHardEdge.Size = new System.Drawing.Size(111, 17);
            this.cbxHardEdge.TabIndex = 7;
            this.cbxHardEdge.Text = "Hard-Edge Object";
            this.cbxHardEdge.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.cbxSmoothEdge);
            this.panel6.Controls.Add(this.cbxSharpEdge);
            this.panel6.Controls.Add(this.cbxNormalEdge);
            this.panel6.Location = new System.Drawing.Point(2, 91);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(144, 66);
            this.panel6.TabIndex = 7;
            // 
            // cbxSmoothEdge
            // 
            this.cbxSmoothEdge.AutoCheck = false;
            this.cbxSmoothEdge.Location = new System.Drawing.Point(3, 45);
            this.cbxSmoothEdge.Name = "cbxSmoothEdge";
            this.cbxSmoothEdge.Size = new System.Drawing.Size(92, 17);
            this.cbxSmoothEdge.TabIndex = 9;
            this.cbxSmoothEdge.Text = "SmoothEdges";
            this.cbxSmoothEdge.UseVisualStyleBackColor = true;
            // 
            // cbxSharpEdge
            // 
            this.cbxSharpEdge.AutoCheck = false;
            this.cbxSharpEdge.Location = new System.Drawing.Point(3, 24);
            this.cbxSharpEdge.Name = "cbxSharpEdge";
            this.cbxSharpEdge.Size = new System.Drawing.Size(87, 17);
            this.cbxSharpEdge.TabIndex = 8;
            this.cbxSharpEdge.Text = "Sharp Edges";
            this.cbxSharpEdge.UseVisualStyleBackColor = true;
            // 
            // cbxNormalEdge
            // 
            this.cbxNormalEdge.AutoCheck = false;
            this.cbxNormalEdge.Location = new System.Drawing.Point(3, 3);
            this.cbxNormalEdge.Name = "cbxNormalEdge";
            this.cbxNormalEdge.Size = new System.Drawing.Size(92, 17);
            this.cbxNormalEdge.TabIndex = 7;
            this.cbxNormalEdge.Text = "Normal Edges";
            this.cbxNormalEdge.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.cbxWireMesh);
            this.panel4.Controls.Add(this.cbxTransparent);
            this.panel4.Controls.Add(this.cbxSolidGray);
            this.panel4.Controls.Add(this.cbxSolid);
            this.panel4.Location = new System.Drawing.Point(2, 2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(144, 87);
            this.panel4.TabIndex = 5;
            // 
            // cbxWireMesh
            // 
            this.cbxWireMesh.AutoCheck = false;
            this.cbxWireMesh.Location = new System.Drawing.Point(3, 66);
            this.cbxWireMesh.Name = "cbxWireMesh";
            this.cbxWireMesh.Size = new System.Drawing.Size(77, 17);
            this.cbxWireMesh.TabIndex = 10;
            this.cbxWireMesh.Text = "Wire Mesh";
            this.cbxWireMesh.UseVisualStyleBackColor = true;
            // 
            // cbxTransparent
            // 
            this.cbxTransparent.AutoCheck = false;
            this.cbxTransparent.Location = new System.Drawing.Point(3, 45);
            this.cbxTransparent.Name = "cbxTransparent";
            this.cbxTransparent.Size = new System.Drawing.Size(83, 17);
            this.cbxTransparent.TabIndex = 9;
            this.cbxTransparent.Text = "Transparent";
            this.cbxTransparent.UseVisualStyleBackColor = true;
            // 
            // cbxSolidGray
            // 
            this.cbxSolidGray.AutoCheck = false;
            this.cbxSolidGray.Location = new System.Drawing.Point(3, 24);
            this.cbxSolidGray.Name = "cbxSolidGray";
            this.cbxSolidGray.Size = new System.Drawing.Size(74, 17);
            this.cbxSolidGray.TabIndex = 8;
            this.cbxSolidGray.Text = "Solid Gray";
            this.cbxSolidGray.UseVisualStyleBackColor = true;
            // 
            // cbxSolid
            // 
            this.cbxSolid.AutoCheck = false;
            this.cbxSolid.Location = new System.Drawing.Point(3, 3);
            this.cbxSolid.Name = "cbxSolid";
            this.cbxSolid.Size = new System.Drawing.Size(49, 17);
            this.cbxSolid.TabIndex = 7;
            this.cbxSolid.Text = "Solid";
            this.cbxSolid.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 163);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(91, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Selection";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtEdgesSelection);
            this.panel2.Controls.Add(this.label14);
            this.panel2.Controls.Add(this.txtVerticesSelection);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.txtFacesSelection);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.txtPolygonsSelection);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.txtMeshesSelection);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.txtObjectsSelection);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Location = new System.Drawing.Point(2, 179);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(149, 136);
            this.panel2.TabIndex = 2;
            // 
            // txtEdgesSelection
            // 
            this.txtEdgesSelection.BackColor = System.Drawing.Color.Silver;
            this.txtEdgesSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEdgesSelection.Location = new System.Drawing.Point(63, 90);
            this.txtEdgesSelection.Name = "txtEdgesSelection";
            this.txtEdgesSelection.ReadOnly = true;
            this.txtEdgesSelection.Size = new System.Drawing.Size(83, 20);
            this.txtEdgesSelection.TabIndex = 11;
            this.txtEdgesSelection.Text = "0";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(3, 92);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(56, 13);
            this.label14.TabIndex = 10;
            this.label14.Text = "Edges";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVerticesSelection
            // 
            this.txtVerticesSelection.BackColor = System.Drawing.Color.Silver;
            this.txtVerticesSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVerticesSelection.Location = new System.Drawing.Point(63, 112);
            this.txtVerticesSelection.Name = "txtVerticesSelection";
            this.txtVerticesSelection.ReadOnly = true;
            this.txtVerticesSelection.Size = new System.Drawing.Size(83, 20);
            this.txtVerticesSelection.TabIndex = 9;
            this.txtVerticesSelection.Text = "0";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(3, 114);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "Vertices";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFacesSelection
            // 
            this.txtFacesSelection.BackColor = System.Drawing.Color.Silver;
            this.txtFacesSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFacesSelection.Location = new System.Drawing.Point(63, 68);
            this.txtFacesSelection.Name = "txtFacesSelection";
            this.txtFacesSelection.ReadOnly = true;
            this.txtFacesSelection.Size = new System.Drawing.Size(83, 20);
            this.txtFacesSelection.TabIndex = 7;
            this.txtFacesSelection.Text = "0";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(3, 70);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 6;
            this.label9.Text = "Tris";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPolygonsSelection
            // 
            this.txtPolygonsSelection.BackColor = System.Drawing.Color.Silver;
            this.txtPolygonsSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPolygonsSelection.Location = new System.Drawing.Point(63, 46);
            this.txtPolygonsSelection.Name = "txtPolygonsSelection";
            this.txtPolygonsSelection.ReadOnly = true;
            this.txtPolygonsSelection.Size = new System.Drawing.Size(83, 20);
            this.txtPolygonsSelection.TabIndex = 5;
            this.txtPolygonsSelection.Text = "0";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(3, 48);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Polygons";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeshesSelection
            // 
            this.txtMeshesSelection.BackColor = System.Drawing.Color.Silver;
            this.txtMeshesSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMeshesSelection.Location = new System.Drawing.Point(63, 24);
            this.txtMeshesSelection.Name = "txtMeshesSelection";
            this.txtMeshesSelection.ReadOnly = true;
            this.txtMeshesSelection.Size = new System.Drawing.Size(83, 20);
            this.txtMeshesSelection.TabIndex = 3;
            this.txtMeshesSelection.Text = "0";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(3, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(56, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Meshes";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtObjectsSelection
            // 
            this.txtObjectsSelection.BackColor = System.Drawing.Color.Silver;
            this.txtObjectsSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectsSelection.Location = new System.Drawing.Point(63, 2);
            this.txtObjectsSelection.Name = "txtObjectsSelection";
            this.txtObjectsSelection.ReadOnly = true;
            this.txtObjectsSelection.Size = new System.Drawing.Size(83, 20);
            this.txtObjectsSelection.TabIndex = 1;
            this.txtObjectsSelection.Text = "0";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(3, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Objects";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Scene";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtEdgesScene);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.txtVerticesScene);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.txtFacesScene);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.txtPolygonsScene);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.txtMeshesScene);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtObjectsScene);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(2, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(149, 136);
            this.panel1.TabIndex = 0;
            // 
            // txtEdgesScene
            // 
            this.txtEdgesScene.BackColor = System.Drawing.Color.Silver;
            this.txtEdgesScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEdgesScene.Location = new System.Drawing.Point(63, 90);
            this.txtEdgesScene.Name = "txtEdgesScene";
            this.txtEdgesScene.ReadOnly = true;
            this.txtEdgesScene.Size = new System.Drawing.Size(83, 20);
            this.txtEdgesScene.TabIndex = 11;
            this.txtEdgesScene.Text = "0";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(3, 92);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "Edges";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVerticesScene
            // 
            this.txtVerticesScene.BackColor = System.Drawing.Color.Silver;
            this.txtVerticesScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVerticesScene.Location = new System.Drawing.Point(63, 112);
            this.txtVerticesScene.Name = "txtVerticesScene";
            this.txtVerticesScene.ReadOnly = true;
            this.txtVerticesScene.Size = new System.Drawing.Size(83, 20);
            this.txtVerticesScene.TabIndex = 9;
            this.txtVerticesScene.Text = "0";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 114);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Vertices";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFacesScene
            // 
            this.txtFacesScene.BackColor = System.Drawing.Color.Silver;
            this.txtFacesScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFacesScene.Location = new System.Drawing.Point(63, 68);
            this.txtFacesScene.Name = "txtFacesScene";
            this.txtFacesScene.ReadOnly = true;
            this.txtFacesScene.Size = new System.Drawing.Size(83, 20);
            this.txtFacesScene.TabIndex = 7;
            this.txtFacesScene.Text = "0";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Tris";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPolygonsScene
            // 
            this.txtPolygonsScene.BackColor = System.Drawing.Color.Silver;
            this.txtPolygonsScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPolygonsScene.Location = new System.Drawing.Point(63, 46);
            this.txtPolygonsScene.Name = "txtPolygonsScene";
            this.txtPolygonsScene.ReadOnly = true;
            this.txtPolygonsScene.Size = new System.Drawing.Size(83, 20);
            this.txtPolygonsScene.TabIndex = 5;
            this.txtPolygonsScene.Text = "0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Polygons";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeshesScene
            // 
            this.txtMeshesScene.BackColor = System.Drawing.Color.Silver;
            this.txtMeshesScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMeshesScene.Location = new System.Drawing.Point(63, 24);
            this.txtMeshesScene.Name = "txtMeshesScene";
            this.txtMeshesScene.ReadOnly = true;
            this.txtMeshesScene.Size = new System.Drawing.Size(83, 20);
            this.txtMeshesScene.TabIndex = 3;
            this.txtMeshesScene.Text = "0";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Meshes";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtObjectsScene
            // 
            this.txtObjectsScene.BackColor = System.Drawing.Color.Silver;
            this.txtObjectsScene.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectsScene.Location = new System.Drawing.Point(63, 2);
            this.txtObjectsScene.Name = "txtObjectsScene";
            this.txtObjectsScene.ReadOnly = true;
            this.txtObjectsScene.Size = new System.Drawing.Size(83, 20);
            this.txtObjectsScene.TabIndex = 1;
            this.txtObjectsScene.Text = "0";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Objects";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SceneInfoControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SceneInfoControl";
            this.Size = new System.Drawing.Size(156, 627);
            this.gbxMain.ResumeLayout(false);
            this.panelMisc.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

    }

    #endregion
    protected System.Windows.Forms.TextBox txtObjectsScene;
    protected System.Windows.Forms.TextBox txtVerticesScene;
    protected System.Windows.Forms.TextBox txtFacesScene;
    protected System.Windows.Forms.TextBox txtPolygonsScene;
    protected System.Windows.Forms.TextBox txtMeshesScene;
    protected System.Windows.Forms.TextBox txtVerticesSelection;
    protected System.Windows.Forms.TextBox txtFacesSelection;
    protected System.Windows.Forms.TextBox txtPolygonsSelection;
    protected System.Windows.Forms.TextBox txtMeshesSelection;
    protected System.Windows.Forms.TextBox txtObjectsSelection;
    protected System.Windows.Forms.TextBox txtEdgesSelection;
    protected System.Windows.Forms.TextBox txtEdgesScene;


    protected System.Windows.Forms.Panel panelMisc;
    protected System.Windows.Forms.CheckBox cbxSolid;
    protected System.Windows.Forms.CheckBox cbxWireMesh;
    protected System.Windows.Forms.CheckBox cbxTransparent;
    protected System.Windows.Forms.CheckBox cbxSolidGray;
    protected System.Windows.Forms.CheckBox cbxSmoothEdge;
    protected System.Windows.Forms.CheckBox cbxSharpEdge;
    protected System.Windows.Forms.CheckBox cbxNormalEdge;
    protected System.Windows.Forms.CheckBox cbxMatCapEnabled;
    protected System.Windows.Forms.CheckBox cbxTextureVisible;
    protected System.Windows.Forms.CheckBox cbxOrganic;
    protected System.Windows.Forms.CheckBox cbxHardEdge;
    protected System.Windows.Forms.CheckBox cbxVertexColorEnabled;



    private AnimationDesignForm mainForm;
    private AnimationDesignGraphicWindow graphicWindow
    {
        get { return (AnimationDesignGraphicWindow)(mainForm.graphicWindow); }
    }
    private System.Windows.Forms.ToolTip toolTip1;

    public System.Windows.Forms.Panel gbxMain;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel6;
    private System.Windows.Forms.Panel panel8;
    private System.Windows.Forms.Panel panel7;
}
}
