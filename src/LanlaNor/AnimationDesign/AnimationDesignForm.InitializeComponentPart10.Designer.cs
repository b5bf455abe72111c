namespace LanlaNor.AnimationDesign
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using SlimDX;
    using SlimDX.Direct3D9;

    public partial class AnimationDesignForm : BaseAppForm
    {
        private void InitializeComponentPart10()
        {
            ComponentResourceManager resourceManager = new ComponentResourceManager(typeof(AnimationDesignForm));

            // dockPanelSteppings
            this.dockPanelSteppings.Controls.Add(this.dockPanelSteppings_Container);
            this.dockPanelSteppings.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelSteppings.FloatLocation = new System.Drawing.Point(105, 416);
            this.dockPanelSteppings.ID = new System.Guid("9f28aac3-1049-4ac2-91f4-006d152e3be6");
            this.dockPanelSteppings.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelSteppings.Name = "dockPanelSteppings";
            this.dockPanelSteppings.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanelSteppings.SavedIndex = 4;
            this.dockPanelSteppings.Size = new System.Drawing.Size(200, 200);
            this.dockPanelSteppings.Text = "Steppings";
            this.dockPanelSteppings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            
            this.dockPanelSteppings_Container.AutoScroll = true;
            this.dockPanelSteppings_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelSteppings_Container.Name = "dockPanelSteppings_Container";
            this.dockPanelSteppings_Container.Size = new System.Drawing.Size(196, 174);
            this.dockPanelSteppings_Container.TabIndex = 0;

            // dockPanelRetopo
            this.dockPanelRetopo.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelRetopo.Appearance.Options.UseBackColor = true;
            this.dockPanelRetopo.Controls.Add(this.dockPanelRetopo_Container);
            this.dockPanelRetopo.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelRetopo.FloatLocation = new System.Drawing.Point(266, 221);
            this.dockPanelRetopo.ID = new System.Guid("dee1f9ce-5b14-49d1-a7af-69b8ad0349ac");
            this.dockPanelRetopo.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelRetopo.Name = "dockPanelRetopo";
            this.dockPanelRetopo.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanelRetopo.SavedIndex = 4;
            this.dockPanelRetopo.Size = new System.Drawing.Size(200, 200);
            this.dockPanelRetopo.Text = "Retopo Reference List";
            this.dockPanelRetopo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            
            this.dockPanelRetopo_Container.AutoScroll = true;
            this.dockPanelRetopo_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelRetopo_Container.Name = "dockPanelRetopo_Container";
            this.dockPanelRetopo_Container.Size = new System.Drawing.Size(196, 174);
            this.dockPanelRetopo_Container.TabIndex = 0;

            // dockPanelSubdEdgeCreaseGroups
            this.dockPanelSubdEdgeCreaseGroups.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSubdEdgeCreaseGroups.Appearance.Options.UseBackColor = true;
            this.dockPanelSubdEdgeCreaseGroups.Controls.Add(this.dockPanelSubdEdgeCreaseGroups_Container);
            this.dockPanelSubdEdgeCreaseGroups.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelSubdEdgeCreaseGroups.FloatLocation = new System.Drawing.Point(423, 247);
            this.dockPanelSubdEdgeCreaseGroups.FloatSize = new System.Drawing.Size(393, 353);
            this.dockPanelSubdEdgeCreaseGroups.ID = new System.Guid("0a79d02f-8733-44c3-8989-06af465ecda9");
            this.dockPanelSubdEdgeCreaseGroups.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelSubdEdgeCreaseGroups.Name = "dockPanelSubdEdgeCreaseGroups";
            this.dockPanelSubdEdgeCreaseGroups.OriginalSize = new System.Drawing.Size(200, 200);
            this.dockPanelSubdEdgeCreaseGroups.SavedIndex = 3;
            this.dockPanelSubdEdgeCreaseGroups.Size = new System.Drawing.Size(393, 353);
            this.dockPanelSubdEdgeCreaseGroups.Text = "Subd Edge Crease Groups";
            this.dockPanelSubdEdgeCreaseGroups.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            
            this.dockPanelSubdEdgeCreaseGroups_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelSubdEdgeCreaseGroups_Container.Name = "dockPanelSubdEdgeCreaseGroups_Container";
            this.dockPanelSubdEdgeCreaseGroups_Container.Size = new System.Drawing.Size(389, 327);
            this.dockPanelSubdEdgeCreaseGroups_Container.TabIndex = 0;

            // dockPanelManipulation
            this.dockPanelManipulation.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelManipulation.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelManipulation.Appearance.Options.UseBackColor = true;
            this.dockPanelManipulation.Appearance.Options.UseForeColor = true;
            this.dockPanelManipulation.Controls.Add(this.dockPanelManipulation_Container);
            this.dockPanelManipulation.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanelManipulation.FloatVertical = true;
            this.dockPanelManipulation.ID = new System.Guid("c9f80034-a47e-4f34-856b-5a7abbc9eab0");
            this.dockPanelManipulation.Location = new System.Drawing.Point(19, 651);
            this.dockPanelManipulation.Name = "dockPanelManipulation";
            this.dockPanelManipulation.OriginalSize = new System.Drawing.Size(431, 70);
            this.dockPanelManipulation.Size = new System.Drawing.Size(1673, 70);
            this.dockPanelManipulation.Text = "Manipulation";
            
            this.dockPanelManipulation_Container.AutoScroll = true;
            this.dockPanelManipulation_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelManipulation_Container.Name = "dockPanelManipulation_Container";
            this.dockPanelManipulation_Container.Size = new System.Drawing.Size(1667, 42);
            this.dockPanelManipulation_Container.TabIndex = 0;

            // dockPanelSceneExplorer
            this.dockPanelSceneExplorer.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSceneExplorer.Appearance.Options.UseBackColor = true;
            this.dockPanelSceneExplorer.Controls.Add(this.dockPanelSceneExplorer_Container);
            this.dockPanelSceneExplorer.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelSceneExplorer.FloatSize = new System.Drawing.Size(159, 174);
            this.dockPanelSceneExplorer.FloatVertical = true;
            this.dockPanelSceneExplorer.ID = new System.Guid("9e787c07-8ee0-43de-959b-1dcf05520961");
            this.dockPanelSceneExplorer.Location = new System.Drawing.Point(19, 52);
            this.dockPanelSceneExplorer.Name = "dockPanelSceneExplorer";
            this.dockPanelSceneExplorer.OriginalSize = new System.Drawing.Size(260, 110);
            this.dockPanelSceneExplorer.Size = new System.Drawing.Size(260, 599);
            this.dockPanelSceneExplorer.Text = "Scene Explorer";
            
            this.dockPanelSceneExplorer_Container.AutoScroll = true;
            this.dockPanelSceneExplorer_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelSceneExplorer_Container.Name = "dockPanelSceneExplorer_Container";
            this.dockPanelSceneExplorer_Container.Size = new System.Drawing.Size(254, 571);
            this.dockPanelSceneExplorer_Container.TabIndex = 0;

            // dockPanelTools
            this.dockPanelTools.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelTools.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelTools.Appearance.Options.UseBackColor = true;
            this.dockPanelTools.Appearance.Options.UseForeColor = true;
            this.dockPanelTools.Controls.Add(this.dockPanelTools_Container);
            this.dockPanelTools.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelTools.ID = new System.Guid("e2d82db1-1ba1-4794-a2d6-06c24d94b27d");
            this.dockPanelTools.Location = new System.Drawing.Point(1462, 52);
            this.dockPanelTools.Name = "dockPanelTools";
            this.dockPanelTools.OriginalSize = new System.Drawing.Size(230, 647);
            this.dockPanelTools.Size = new System.Drawing.Size(230, 599);
            this.dockPanelTools.Text = "Visual Tools";
            
            this.dockPanelTools_Container.AutoScroll = true;
            this.dockPanelTools_Container.Controls.Add(this.panelMainControl);
            this.dockPanelTools_Container.Controls.Add(this.panelMeshEdit);
            this.dockPanelTools_Container.Controls.Add(this.panelModeling);
            this.dockPanelTools_Container.Controls.Add(this.panelAnimation);
            this.dockPanelTools_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelTools_Container.Name = "dockPanelTools_Container";
            this.dockPanelTools_Container.Size = new System.Drawing.Size(224, 571);
            this.dockPanelTools_Container.TabIndex = 0;

            // panelMainControl
            this.panelMainControl.Location = new System.Drawing.Point(0, 0);
            this.panelMainControl.Name = "panelMainControl";
            this.panelMainControl.Size = new System.Drawing.Size(220, 790);
            this.panelMainControl.TabIndex = 142;

            this.panelMeshEdit.BorderStyle = BorderStyle.FixedSingle;
            this.panelMeshEdit.Controls.Add(this.rdbMeshEdit_Paint);
            this.panelMeshEdit.Controls.Add(this.rdbMeshEdit_Bone);
            this.panelMeshEdit.Controls.Add(this.rdbMeshEdit_Mesh);
            this.panelMeshEdit.Controls.Add(this.panelMeshEditInner);
            this.panelMeshEdit.Location = new System.Drawing.Point(293, 94);
            this.panelMeshEdit.Name = "panelMeshEdit";
            this.panelMeshEdit.Size = new System.Drawing.Size(220, 188);
            this.panelMeshEdit.TabIndex = 144;

            // rdbMeshEdit_Paint
            this.rdbMeshEdit_Paint.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMeshEdit_Paint.FlatStyle = FlatStyle.Flat;
            this.rdbMeshEdit_Paint.Image = ((Image)(resourceManager.GetObject("rdbMeshEdit_Paint.Image")));
            this.rdbMeshEdit_Paint.Location = new Point(124, 6);
            this.rdbMeshEdit_Paint.Name = "rdbMeshEdit_Paint";
            this.rdbMeshEdit_Paint.Size = new Size(24, 24);
            this.rdbMeshEdit_Paint.TabIndex = 150;

            // rdbMeshEdit_Bone
            this.rdbMeshEdit_Bone.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMeshEdit_Bone.FlatStyle = FlatStyle.Flat;
            this.rdbMeshEdit_Bone.Image = ((Image)(resourceManager.GetObject("rdbMeshEdit_Bone.Image")));
            this.rdbMeshEdit_Bone.Location = new Point(92, 6);
            this.rdbMeshEdit_Bone.Name = "rdbMeshEdit_Bone";
            this.rdbMeshEdit_Bone.Size = new Size(24, 24);
            this.rdbMeshEdit_Bone.TabIndex = 149;

            // rdbMeshEdit_Mesh
            this.rdbMeshEdit_Mesh.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMeshEdit_Mesh.FlatStyle = FlatStyle.Flat;
            this.rdbMeshEdit_Mesh.Image = ((Image)(resourceManager.GetObject("rdbMeshEdit_Mesh.Image")));
            this.rdbMeshEdit_Mesh.Location = new Point(60, 6);
            this.rdbMeshEdit_Mesh.Name = "rdbMeshEdit_Mesh";
            this.rdbMeshEdit_Mesh.Size = new Size(24, 24);
            this.rdbMeshEdit_Mesh.TabIndex = 148;

            this.panelMeshEditInner.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left;
            this.panelMeshEditInner.BorderStyle = BorderStyle.FixedSingle;
            this.panelMeshEditInner.Location = new System.Drawing.Point(4, 36);
            this.panelMeshEditInner.Name = "panelMeshEditInner";
            this.panelMeshEditInner.Size = new System.Drawing.Size(210, 146);
            this.panelMeshEditInner.TabIndex = 147;

            // panelModeling
            this.panelModeling.BorderStyle = BorderStyle.FixedSingle;
            this.panelModeling.Location = new System.Drawing.Point(222, 160);
            this.panelModeling.Name = "panelModeling";
            this.panelModeling.Size = new System.Drawing.Size(220, 188);
            this.panelModeling.TabIndex = 143;

            // panelAnimation
            this.panelAnimation.BorderStyle = BorderStyle.FixedSingle;
            this.panelAnimation.Controls.Add(this.rdbAnimationMode_Spline);
            this.panelAnimation.Controls.Add(this.rdbAnimationMode_Ani);
            this.panelAnimation.Controls.Add(this.panelAnimationInner);
            this.panelAnimation.Location = new System.Drawing.Point(269, 142);
            this.panelAnimation.Name = "panelAnimation";
            this.panelAnimation.Size = new System.Drawing.Size(220, 188);
            this.panelAnimation.TabIndex = 145;

            // rdbAnimationMode_Spline
            this.rdbAnimationMode_Spline.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbAnimationMode_Spline.FlatStyle = FlatStyle.Flat;
            this.rdbAnimationMode_Spline.Image = ((Image)(resourceManager.GetObject("rdbAnimationMode_Spline.Image")));
            this.rdbAnimationMode_Spline.Location = new Point(104, 6);
            this.rdbAnimationMode_Spline.Name = "rdbAnimationMode_Spline";
            this.rdbAnimationMode_Spline.Size = new Size(24, 24);
            this.rdbAnimationMode_Spline.TabIndex = 2;

            // rdbAnimationMode_Ani
            this.rdbAnimationMode_Ani.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbAnimationMode_Ani.FlatStyle = FlatStyle.Flat;
            this.rdbAnimationMode_Ani.Image = ((Image)(resourceManager.GetObject("rdbAnimationMode_Ani.Image")));
            this.rdbAnimationMode_Ani.Location = new Point(72, 6);
            this.rdbAnimationMode_Ani.Name = "rdbAnimationMode_Ani";
            this.rdbAnimationMode_Ani.Size = new Size(24, 24);
            this.rdbAnimationMode_Ani.TabIndex = 1;

            this.panelAnimationInner.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left;
            this.panelAnimationInner.BorderStyle = BorderStyle.FixedSingle;
            this.panelAnimationInner.Location = new System.Drawing.Point(4, 36);
            this.panelAnimationInner.Name = "panelAnimationInner";
            this.panelAnimationInner.Size = new System.Drawing.Size(210, 146);
            this.panelAnimationInner.TabIndex = 147;

            this.imageListToolBar.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListToolBar.ImageStream")));
            this.imageListToolBar.TransparentColor = Color.Transparent;
            this.imageListToolBar.Images.SetKeyName(0, "vertexSquare1.gif");
            this.imageListToolBar.Images.SetKeyName(1, "vertexCircle1.gif");
            this.imageListToolBar.Images.SetKeyName(2, "vertexLasso1.gif");
            this.imageListToolBar.Images.SetKeyName(3, "vertexFence1.gif");
            this.imageListToolBar.Images.SetKeyName(4, "seleCross.gif");
            this.imageListToolBar.Images.SetKeyName(5, "seleInclude.gif");
            this.imageListToolBar.Images.SetKeyName(6, "undo.gif");
            this.imageListToolBar.Images.SetKeyName(7, "redo.gif");
            this.imageListToolBar.Images.SetKeyName(8, "solidview.gif");
            this.imageListToolBar.Images.SetKeyName(9, "TransparentBoxgray.gif");
            this.imageListToolBar.Images.SetKeyName(10, "Boxgray .gif");
            this.imageListToolBar.Images.SetKeyName(11, "wireBox2.gif");
            this.imageListToolBar.Images.SetKeyName(12, "sharpEdges1A.png");
            this.imageListToolBar.Images.SetKeyName(13, "showTexture1.gif");
            this.imageListToolBar.Images.SetKeyName(14, "blckBackFace1A.png");
            this.imageListToolBar.Images.SetKeyName(15, "EdgeColor.gif");
            this.imageListToolBar.Images.SetKeyName(16, "faceCullinBack1.gif");
            this.imageListToolBar.Images.SetKeyName(17, "faceCullinNone1.gif");
            this.imageListToolBar.Images.SetKeyName(18, "faceCullinFront1.gif");
            this.imageListToolBar.Images.SetKeyName(19, "AdRotateView1.gif");
            this.imageListToolBar.Images.SetKeyName(20, "bestfitNew.gif");
            this.imageListToolBar.Images.SetKeyName(21, "bestfitallNew.gif");
            this.imageListToolBar.Images.SetKeyName(22, "multyWindow1.gif");
            this.imageListToolBar.Images.SetKeyName(23, "hideSelected.gif");
            this.imageListToolBar.Images.SetKeyName(24, "unhideAll.gif");
            this.imageListToolBar.Images.SetKeyName(25, "light1.gif");
            this.imageListToolBar.Images.SetKeyName(26, "floor1.gif");
            this.imageListToolBar.Images.SetKeyName(27, "UpAxis.png");
            this.imageListToolBar.Images.SetKeyName(28, "ObjectList2.gif");
            this.imageListToolBar.Images.SetKeyName(29, "refresh.gif");
            this.imageListToolBar.Images.SetKeyName(30, "SoftSelection.gif");
            this.imageListToolBar.Images.SetKeyName(31, "Symmetry.gif");
            this.imageListToolBar.Images.SetKeyName(32, "Save.gif");
            this.imageListToolBar.Images.SetKeyName(33, "SaveInc.gif");
            this.imageListToolBar.Images.SetKeyName(34, "SaveAs.gif");
            this.imageListToolBar.Images.SetKeyName(35, "SaveToLibrary.gif");
            this.imageListToolBar.Images.SetKeyName(36, "Open.gif");
            this.imageListToolBar.Images.SetKeyName(37, "MergeScene.gif");
            this.imageListToolBar.Images.SetKeyName(38, "OpenLibrary.gif");
            this.imageListToolBar.Images.SetKeyName(39, "snappingEnabled.gif");
            this.imageListToolBar.Images.SetKeyName(40, "snaptToGridPoint.gif");
            this.imageListToolBar.Images.SetKeyName(41, "snaptToGridLine.gif");
            this.imageListToolBar.Images.SetKeyName(42, "snaptToVertex.gif");
            this.imageListToolBar.Images.SetKeyName(43, "snaptToEdge.gif");
            this.imageListToolBar.Images.SetKeyName(44, "snaptToEdgeMidPoint.gif");
            this.imageListToolBar.Images.SetKeyName(45, "snaptToFace.gif");
            this.imageListToolBar.Images.SetKeyName(46, "snaptToPolyCenter.gif");
            this.imageListToolBar.Images.SetKeyName(47, "snaptToSpline.gif");
            this.imageListToolBar.Images.SetKeyName(48, "3dc.gif");
            this.imageListToolBar.Images.SetKeyName(49, "bone.gif");
            this.imageListToolBar.Images.SetKeyName(50, "WireBone.gif");
            this.imageListToolBar.Images.SetKeyName(51, "snaptTo Object.gif");
            this.imageListToolBar.Images.SetKeyName(52, "snaptTo Mesh.gif");
            this.imageListToolBar.Images.SetKeyName(53, "snaptTo Plane.gif");
            this.imageListToolBar.Images.SetKeyName(54, "preivew.gif");
            this.imageListToolBar.Images.SetKeyName(55, "silhouette.gif");
            this.imageListToolBar.Images.SetKeyName(56, "HardSurfaceA.png");
            this.imageListToolBar.Images.SetKeyName(57, "UnhideSubset.gif");
            this.imageListToolBar.Images.SetKeyName(58, "IsolateSelection_Object.gif");
            this.imageListToolBar.Images.SetKeyName(59, "IsolateSelection_Polygon2.gif");
            this.imageListToolBar.Images.SetKeyName(60, "Freeze.gif");
            this.imageListToolBar.Images.SetKeyName(61, "UnfreezeSubset.gif");
            this.imageListToolBar.Images.SetKeyName(62, "Subd1A.gif");
            this.imageListToolBar.Images.SetKeyName(63, "Subd2A.gif");
            this.imageListToolBar.Images.SetKeyName(64, "ToggleSubd.gif");
            this.imageListToolBar.Images.SetKeyName(65, "ToggleSubd1.gif");
            this.imageListToolBar.Images.SetKeyName(66, "ToggleSubd2.gif");
            this.imageListToolBar.Images.SetKeyName(67, "ToggleSubd3.gif");
            this.imageListToolBar.Images.SetKeyName(68, "ToggleSubd4.gif");
            this.imageListToolBar.Images.SetKeyName(69, "ToggleSubd5.gif");
            this.imageListToolBar.Images.SetKeyName(70, "ToggleSubd6.gif");
            this.imageListToolBar.Images.SetKeyName(71, "ToggleSubd7.gif");
            this.imageListToolBar.Images.SetKeyName(72, "ToggleSubd8.gif");
            this.imageListToolBar.Images.SetKeyName(73, "Collapse Subd.gif");
            this.imageListToolBar.Images.SetKeyName(74, "AO2.gif");
            this.imageListToolBar.Images.SetKeyName(75, "Retopo.gif");

            this.imageListTwoshotsG6.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListTwoshotsG6.ImageStream")));
            this.imageListTwoshotsG6.TransparentColor = Color.Transparent;
            this.imageListTwoshotsG6.Images.SetKeyName(0, "");
            this.imageListTwoshotsG6.Images.SetKeyName(1, "");
            this.imageListTwoshotsG6.Images.SetKeyName(2, "");
            this.imageListTwoshotsG6.Images.SetKeyName(3, "");
            this.imageListTwoshotsG6.Images.SetKeyName(4, "");
            this.imageListTwoshotsG6.Images.SetKeyName(5, "");
            this.imageListTwoshotsG6.Images.SetKeyName(6, "");
            this.imageListTwoshotsG6.Images.SetKeyName(7, "");
            this.imageListTwoshotsG6.Images.SetKeyName(8, "");
            this.imageListTwoshotsG6.Images.SetKeyName(9, "");
            this.imageListTwoshotsG6.Images.SetKeyName(10, "");
            this.imageListTwoshotsG6.Images.SetKeyName(11, "");
            this.imageListTwoshotsG6.Images.SetKeyName(12, "");
            this.imageListTwoshotsG6.Images.SetKeyName(13, "");
            this.imageListTwoshotsG6.Images.SetKeyName(14, "");
            this.imageListTwoshotsG6.Images.SetKeyName(15, "");
            this.imageListTwoshotsG6.Images.SetKeyName(16, "");
            this.imageListTwoshotsG6.Images.SetKeyName(17, "");
            this.imageListTwoshotsG6.Images.SetKeyName(18, "");
            this.imageListTwoshotsG6.Images.SetKeyName(19, "");
            this.imageListTwoshotsG6.Images.SetKeyName(20, "");
            this.imageListTwoshotsG6.Images.SetKeyName(21, "");
            this.imageListTwoshotsG6.Images.SetKeyName(22, "");
            this.imageListTwoshotsG6.Images.SetKeyName(23, "");
            this.imageListTwoshotsG6.Images.SetKeyName(24, "");
            this.imageListTwoshotsG6.Images.SetKeyName(25, "");
            this.imageListTwoshotsG6.Images.SetKeyName(26, "");
            this.imageListTwoshotsG6.Images.SetKeyName(27, "");
            this.imageListTwoshotsG6.Images.SetKeyName(28, "");
            this.imageListTwoshotsG6.Images.SetKeyName(29, "");

            this.imageListVertexOperation.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListVertexOperation.ImageStream")));
            this.imageListVertexOperation.TransparentColor = Color.Transparent;
            this.imageListVertexOperation.Images.SetKeyName(0, "");
            this.imageListVertexOperation.Images.SetKeyName(1, "");
            this.imageListVertexOperation.Images.SetKeyName(2, "");
            this.imageListVertexOperation.Images.SetKeyName(3, "");
            this.imageListVertexOperation.Images.SetKeyName(4, "");
            this.imageListVertexOperation.Images.SetKeyName(5, "");
            this.imageListVertexOperation.Images.SetKeyName(6, "");
            this.imageListVertexOperation.Images.SetKeyName(7, "");
            this.imageListVertexOperation.Images.SetKeyName(8, "");
            this.imageListVertexOperation.Images.SetKeyName(9, "");
            this.imageListVertexOperation.Images.SetKeyName(10, "");
            this.imageListVertexOperation.Images.SetKeyName(11, "");
            this.imageListVertexOperation.Images.SetKeyName(12, "");

            this.imageListTwoShotObjectView.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListTwoShotObjectView.ImageStream")));
            this.imageListTwoShotObjectView.TransparentColor = Color.Transparent;
            this.imageListTwoShotObjectView.Images.SetKeyName(0, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(1, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(2, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(3, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(4, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(5, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(6, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(7, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(8, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(9, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(10, "");
            this.imageListTwoShotObjectView.Images.SetKeyName(11, "");

            this.imageListPickColor.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListPickColor.ImageStream")));
            this.imageListPickColor.TransparentColor = Color.Transparent;
            this.imageListPickColor.Images.SetKeyName(0, "");
            this.imageListPickColor.Images.SetKeyName(1, "");

            this.imageListTwoShotG7.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListTwoShotG7.ImageStream")));
            this.imageListTwoShotG7.TransparentColor = Color.Transparent;
            this.imageListTwoShotG7.Images.SetKeyName(0, "");
            this.imageListTwoShotG7.Images.SetKeyName(1, "");
            this.imageListTwoShotG7.Images.SetKeyName(2, "");
            this.imageListTwoShotG7.Images.SetKeyName(3, "");
            this.imageListTwoShotG7.Images.SetKeyName(4, "");
            this.imageListTwoShotG7.Images.SetKeyName(5, "");
            this.imageListTwoShotG7.Images.SetKeyName(6, "");
            this.imageListTwoShotG7.Images.SetKeyName(7, "");
            this.imageListTwoShotG7.Images.SetKeyName(8, "");
            this.imageListTwoShotG7.Images.SetKeyName(9, "");
            this.imageListTwoShotG7.Images.SetKeyName(10, "");
            this.imageListTwoShotG7.Images.SetKeyName(11, "");
            this.imageListTwoShotG7.Images.SetKeyName(12, "");
            this.imageListTwoShotG7.Images.SetKeyName(13, "");
            this.imageListTwoShotG7.Images.SetKeyName(14, "");
            this.imageListTwoShotG7.Images.SetKeyName(15, "");
            this.imageListTwoShotG7.Images.SetKeyName(16, "");
            this.imageListTwoShotG7.Images.SetKeyName(17, "");

            this.imageListTwoShotG8.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListTwoShotG8.ImageStream")));
            this.imageListTwoShotG8.TransparentColor = Color.Transparent;
            this.imageListTwoShotG8.Images.SetKeyName(0, "vertex3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(1, "vertex3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(2, "edge3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(3, "edge3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(4, "");
            this.imageListTwoShotG8.Images.SetKeyName(5, "");
            this.imageListTwoShotG8.Images.SetKeyName(6, "polygon3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(7, "polygon3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(8, "object3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(9, "object3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(10, "object3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(11, "object3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(12, "");
            this.imageListTwoShotG8.Images.SetKeyName(13, "");
            this.imageListTwoShotG8.Images.SetKeyName(14, "");
            this.imageListTwoShotG8.Images.SetKeyName(15, "");
            this.imageListTwoShotG8.Images.SetKeyName(16, "");
            this.imageListTwoShotG8.Images.SetKeyName(17, "");
            this.imageListTwoShotG8.Images.SetKeyName(18, "grid.gif");
            this.imageListTwoShotG8.Images.SetKeyName(19, "Transparent.gif");
            this.imageListTwoShotG8.Images.SetKeyName(20, "Edges.gif");
            this.imageListTwoShotG8.Images.SetKeyName(21, "Shaded.gif");
            this.imageListTwoShotG8.Images.SetKeyName(22, "ShadedAndEdges.gif");
            this.imageListTwoShotG8.Images.SetKeyName(23, "BGBtn.gif");
            this.imageListTwoShotG8.Images.SetKeyName(24, "multiSubobject.gif");

            this.imageListLabelImg.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListLabelImg.ImageStream")));
            this.imageListLabelImg.TransparentColor = Color.Transparent;
            this.imageListLabelImg.Images.SetKeyName(0, "");
            this.imageListLabelImg.Images.SetKeyName(1, "");
            this.imageListLabelImg.Images.SetKeyName(2, "");
            this.imageListLabelImg.Images.SetKeyName(3, "");
            this.imageListLabelImg.Images.SetKeyName(4, "");

            this.cbxRepeatAnimation.Checked = true;
            this.cbxRepeatAnimation.CheckState = CheckState.Checked;
            this.cbxRepeatAnimation.Location = new System.Drawing.Point(136, 6);
            this.cbxRepeatAnimation.Name = "cbxRepeatAnimation";
            this.cbxRepeatAnimation.Size = new System.Drawing.Size(46, 24);
            this.cbxRepeatAnimation.TabIndex = 56;
            this.cbxRepeatAnimation.TabStop = false;
            this.cbxRepeatAnimation.Text = "loop";
            this.cbxRepeatAnimation.CheckedChanged += new EventHandler(this.SeceneWindowFocuse);
            this.cbxRepeatAnimation.KeyDown += new KeyEventHandler(this.CheckBox_KeyDown);

            this.cmuKey.MenuItems.AddRange(new MenuItem[] { this.menuItemKeyProperty, this.menuItem30, this.mnuCopyPose, this.mnuPastePose, this.menuItem50, this.menuItemCopyBaseMatrix, this.menuItemPastBaseMatrix, this.menuItem49, this.menuItemCopyBoneMatrix, this.menuItemPastBoneMatrix });

            this.menuItemKeyProperty.Index = 0;
            this.menuItemKeyProperty.Text = "Key properties";
            this.menuItemKeyProperty.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            this.menuItem30.Index = 1;
            this.menuItem30.Text = "-";

            this.mnuCopyPose.Index = 2;
            this.mnuCopyPose.Text = "Copy pose";
            this.mnuCopyPose.Visible = false;
            this.mnuCopyPose.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_Return);

            this.mnuPastePose.Index = 3;
            this.mnuPastePose.Text = "Paste pose";
            this.mnuPastePose.Visible = false;
            this.mnuPastePose.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_Return);

            this.menuItem50.Index = 4;
            this.menuItem50.Text = "-";
            this.menuItem50.Visible = false;

            this.menuItemCopyBaseMatrix.Index = 5;
            this.menuItemCopyBaseMatrix.Text = "Copy base matrix";
            this.menuItemCopyBaseMatrix.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            this.menuItemPastBaseMatrix.Index = 6;
            this.menuItemPastBaseMatrix.Text = "Paste base matrix";
            this.menuItemPastBaseMatrix.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            this.menuItem49.Index = 7;
            this.menuItem49.Text = "-";

            this.menuItemCopyBoneMatrix.Index = 8;
            this.menuItemCopyBoneMatrix.Text = "Copy bone matrix";
            this.menuItemCopyBoneMatrix.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            this.menuItemPastBoneMatrix.Index = 9;
            this.menuItemPastBoneMatrix.Text = "Paste bone matrix";
            this.menuItemPastBoneMatrix.Click += new EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);

            this.imageListRemodelTabPage.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListRemodelTabPage.ImageStream")));
            this.imageListRemodelTabPage.TransparentColor = Color.Transparent;
            this.imageListRemodelTabPage.Images.SetKeyName(0, "");
            this.imageListRemodelTabPage.Images.SetKeyName(1, "");
            this.imageListRemodelTabPage.Images.SetKeyName(2, "");
            this.imageListRemodelTabPage.Images.SetKeyName(3, "");
            this.imageListRemodelTabPage.Images.SetKeyName(4, "");

            this.textBox1.Location = new System.Drawing.Point(655, 170);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(196, 48);
            this.textBox1.TabIndex = 86;
            this.textBox1.Text = "textBox1";

            this.groupBox25.Location = new System.Drawing.Point(350, 363);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(200, 100);
            this.groupBox25.TabIndex = 0;
            this.groupBox25.TabStop = false;
            this.groupBox25.Text = "groupBox25";

            this.panel2_Dummy.BorderStyle = BorderStyle.FixedSingle;
            this.panel2_Dummy.Location = new System.Drawing.Point(468, 331);
            this.panel2_Dummy.Name = "panel2_Dummy";
            this.panel2_Dummy.Size = new System.Drawing.Size(102, 100);
            this.panel2_Dummy.TabIndex = 91;
            this.panel2_Dummy.Visible = false;

            this.panel3_Dummy.BorderStyle = BorderStyle.FixedSingle;
            this.panel3_Dummy.Location = new System.Drawing.Point(311, 440);
            this.panel3_Dummy.Name = "panel3_Dummy";
            this.panel3_Dummy.Size = new System.Drawing.Size(102, 100);
            this.panel3_Dummy.TabIndex = 92;
            this.panel3_Dummy.Visible = false;

            this.panel4_Dummy.BorderStyle = BorderStyle.FixedSingle;
            this.panel4_Dummy.Location = new System.Drawing.Point(311, 329);
            this.panel4_Dummy.Name = "panel4_Dummy";
            this.panel4_Dummy.Size = new System.Drawing.Size(102, 100);
            this.panel4_Dummy.TabIndex = 93;
            this.panel4_Dummy.Visible = false;

            this.panelSelectedT.BackColor = Color.DarkCyan;
            this.panelSelectedT.Location = new System.Drawing.Point(260, 53);
            this.panelSelectedT.Name = "panelSelectedT";
            this.panelSelectedT.Size = new System.Drawing.Size(104, 11);
            this.panelSelectedT.TabIndex = 94;
            this.panelSelectedT.Visible = false;

            this.viewContextMenu.MenuItems.AddRange(new MenuItem[] { this.MnuShowMesh, this.MnuShowMeshUnselected, this.mnuShowVertices, this.mnuShowEdges, this.mnuShowPolygons, this.mnuShowBoundingBox, this.menuItem154, this.mnuToggleGridVisible, this.mnuViewTypeSeperator1, this.mnuCustomPerspective, this.mnuFrontView, this.mnuBackView, this.mnuLeftView, this.mnuRightView, this.mnuTopView, this.mnuBottomView, this.mnuCycleViewsUp, this.mnuCycleViewsDown, this.menuItem142, this.mnuCamera, this.mnuCycleCameraUp, this.mnuCycleCameraDown, this.menuItem174, this.mnuAlignViewToGuideLine, this.mnuAlignViewToEdge, this.menuItem6, this.mnuAlignViewAlongSubobjectSelectionNormal, this.mnuAlignToCamera, this.mnuAlignViewAgainstWorkplane, this.menuItem253, this.mnuCopyViewportSettings, this.mnuPasteViewportSettings, this.menuItem183, this.mnuResetCameraUpVector2, this.mnu2DPanZoomEnabled });
            this.viewContextMenu.Tag = "Viewport Context Menu";
            this.viewContextMenu.Popup += new EventHandler(this.viewContextMenu_Popup);

            this.MnuShowMesh.Checked = true;
            this.MnuShowMesh.Index = 0;
            this.MnuShowMesh.Text = "Show Mesh On Selected";
            this.MnuShowMeshUnselected.Checked = true;
            this.MnuShowMeshUnselected.Index = 1;
            this.MnuShowMeshUnselected.Text = "Show Mesh On Unselected";
            this.mnuShowVertices.Checked = true;
            this.mnuShowVertices.Index = 2;
            this.mnuShowVertices.Text = "Show Vertex";
            this.mnuShowEdges.Checked = true;
            this.mnuShowEdges.Index = 3;
            this.mnuShowEdges.Text = "Show Edge";
            this.mnuShowPolygons.Checked = true;
            this.mnuShowPolygons.Index = 4;
            this.mnuShowPolygons.Text = "Show Selected Polygons";
            this.mnuShowBoundingBox.Checked = true;
            this.mnuShowBoundingBox.Index = 5;
            this.mnuShowBoundingBox.Text = "Show Bounding Box";
            this.menuItem154.Index = 6;
            this.menuItem154.Text = "-";
            this.mnuToggleGridVisible.Index = 7;
            this.mnuToggleGridVisible.Text = "Toggle Grid Visibility";
            this.mnuViewTypeSeperator1.Index = 8;
            this.mnuViewTypeSeperator1.Text = "-";
            this.mnuCustomPerspective.Index = 9;
            this.mnuCustomPerspective.Text = "Custom (Perspective)";
            this.mnuFrontView.Index = 10;
            this.mnuFrontView.Text = "Front";
            this.mnuBackView.Index = 11;
            this.mnuBackView.Text = "Back";
            this.mnuLeftView.Index = 12;
            this.mnuLeftView.Text = "Left";
            this.mnuRightView.Index = 13;
            this.mnuRightView.Text = "Right";
            this.mnuTopView.Index = 14;
            this.mnuTopView.Text = "Top";
            this.mnuBottomView.Index = 15;
            this.mnuBottomView.Text = "Bottom";
            this.mnuCycleViewsUp.Index = 16;
            this.mnuCycleViewsUp.Text = "Cycle Views Up";
            this.mnuCycleViewsDown.Index = 17;
            this.mnuCycleViewsDown.Text = "Cycle Views Down";
            this.menuItem142.Index = 18;
            this.menuItem142.Text = "-";
            this.mnuCamera.Index = 19;
            this.mnuCamera.Text = "Cameras";
            this.mnuCycleCameraUp.Index = 20;
            this.mnuCycleCameraUp.Text = "Cycle Camera Up";
            this.mnuCycleCameraDown.Index = 21;
            this.mnuCycleCameraDown.Text = "Cycle Camera Down";
            this.menuItem174.Index = 22;
            this.menuItem174.Text = "-";
            this.mnuAlignViewToGuideLine.Index = 23;
            this.mnuAlignViewToGuideLine.Text = "Align Along A Guide Line Object";
            this.mnuAlignViewToEdge.Index = 24;
            this.mnuAlignViewToEdge.Text = "Align Along An Edge";
            this.menuItem6.Index = 25;
            this.menuItem6.MenuItems.AddRange(new MenuItem[] { this.mnuAlignViewToManipulatorX, this.mnuAlignViewToManipulatorY, this.mnuAlignViewToManipulatorZ });
            this.menuItem6.Text = "Align Along Manipulator";
            this.mnuAlignViewToManipulatorX.Index = 0;
            this.mnuAlignViewToManipulatorX.Text = "X";
            this.mnuAlignViewToManipulatorY.Index = 1;
            this.mnuAlignViewToManipulatorY.Text = "Y";
            this.mnuAlignViewToManipulatorZ.Index = 2;
            this.mnuAlignViewToManipulatorZ.Text = "Z";
            this.mnuAlignViewAlongSubobjectSelectionNormal.Index = 26;
            this.mnuAlignViewAlongSubobjectSelectionNormal.Text = "Align Along Subobject Normal";
            this.mnuAlignToCamera.Index = 27;
            this.mnuAlignToCamera.Text = "Align To Camera";
            this.mnuAlignViewAgainstWorkplane.Index = 28;
            this.mnuAlignViewAgainstWorkplane.Text = "Perpendicular To Workplane";
            this.menuItem253.Index = 29;
            this.menuItem253.Text = "-";
            this.mnuCopyViewportSettings.Index = 30;
            this.mnuCopyViewportSettings.Text = "Copy Viewport Settings";
            this.mnuPasteViewportSettings.Index = 31;
            this.mnuPasteViewportSettings.Text = "Paste Viewport Settings";
            this.menuItem183.Index = 32;
            this.menuItem183.Text = "-";
            this.mnuResetCameraUpVector2.Index = 33;
            this.mnuResetCameraUpVector2.Text = "Reset Camera Up-Vector";
            this.mnu2DPanZoomEnabled.Index = 34;
            this.mnu2DPanZoomEnabled.Text = "2D Pan/Zoom Enabled";

            this.gbxMis.BorderStyle = BorderStyle.FixedSingle;
            this.gbxMis.Controls.Add(this.cbxGray);
            this.gbxMis.Controls.Add(this.cbxBestFit);
            this.gbxMis.Controls.Add(this.cbxShowObject);
            this.gbxMis.Controls.Add(this.cbxHideSelectedObject);
            this.gbxMis.Controls.Add(this.cbxCamera);
            this.gbxMis.Controls.Add(this.cbxHideBone);
            this.gbxMis.Controls.Add(this.gbxPlay);
            this.gbxMis.Controls.Add(this.cbxBoneDrawMode);
            this.gbxMis.Controls.Add(this.cbxFrontView);
            this.gbxMis.Controls.Add(this.cbxBestFitAll);
            this.gbxMis.Controls.Add(this.cbxHView);
            this.gbxMis.Controls.Add(this.panel1_Dummy);
            this.gbxMis.Controls.Add(this.txtInstruction);
            this.gbxMis.Controls.Add(this.cbxSolid);
            this.gbxMis.Controls.Add(this.cbxRightView);
            this.gbxMis.Controls.Add(this.cbxTransParent);
            this.gbxMis.Controls.Add(this.cbxWire);
            this.gbxMis.Controls.Add(this.cbxShowBone);
            this.gbxMis.Controls.Add(this.cbxDownView);
            this.gbxMis.Controls.Add(this.cbxUpView);
            this.gbxMis.Controls.Add(this.cbxBackView);
            this.gbxMis.Controls.Add(this.cbxLeftView);
            this.gbxMis.Controls.Add(this.cbxRefresh);
            this.gbxMis.Location = new System.Drawing.Point(358, 244);
            this.gbxMis.Name = "gbxMis";
            this.gbxMis.Size = new System.Drawing.Size(152, 64);
            this.gbxMis.TabIndex = 96;
            this.gbxMis.Visible = false;

            this.gbxPlay.BorderStyle = BorderStyle.FixedSingle;
            this.gbxPlay.Controls.Add(this.cbxGotoEnd);
            this.gbxPlay.Controls.Add(this.cbxGotoStartPt);
            this.gbxPlay.Controls.Add(this.cbxStepForward);
            this.gbxPlay.Controls.Add(this.cbxStepBackward);
            this.gbxPlay.Controls.Add(this.checkBoxGoFree);
            this.gbxPlay.Controls.Add(this.cbxRepeatAnimation);
            this.gbxPlay.Controls.Add(this.cbxPlay);
            this.gbxPlay.Controls.Add(this.cbxSelectCharacter);
            this.gbxPlay.Controls.Add(this.cbxSelectBone);
            this.gbxPlay.Controls.Add(this.cmbxCharacterName);
            this.gbxPlay.Controls.Add(this.txtFrameName);
            this.gbxPlay.Controls.Add(this.cbxAddCharacter);
            this.gbxPlay.Location = new System.Drawing.Point(60, 21);
            this.gbxPlay.Name = "gbxPlay";
            this.gbxPlay.Size = new System.Drawing.Size(111, 34);
            this.gbxPlay.TabIndex = 98;
            this.gbxPlay.Visible = false;

            this.panelSmartTips.BackColor = Color.Gray;
            this.panelSmartTips.BorderStyle = BorderStyle.FixedSingle;
            this.panelSmartTips.Location = new System.Drawing.Point(560, 115);
            this.panelSmartTips.Name = "panelSmartTips";
            this.panelSmartTips.Size = new System.Drawing.Size(51, 28);
            this.panelSmartTips.TabIndex = 100;

            this.panelToolInstantHelp.BackColor = Color.Black;
            this.panelToolInstantHelp.BorderStyle = BorderStyle.FixedSingle;
            this.panelToolInstantHelp.Controls.Add(this.btnCopy_InstantHelp);
            this.panelToolInstantHelp.Controls.Add(this.lblInstanHelpToolName);
            this.panelToolInstantHelp.Controls.Add(this.panelInstanHelp);
            this.panelToolInstantHelp.Controls.Add(this.panelInstantHelpDrager);
            this.panelToolInstantHelp.Controls.Add(this.label2);
            this.panelToolInstantHelp.Location = new System.Drawing.Point(560, 158);
            this.panelToolInstantHelp.Name = "panelToolInstantHelp";
            this.panelToolInstantHelp.Size = new System.Drawing.Size(224, 80);
            this.panelToolInstantHelp.TabIndex = 101;
            this.panelToolInstantHelp.Visible = false;

            this.btnCopy_InstantHelp.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.btnCopy_InstantHelp.Location = new System.Drawing.Point(84, 56);
            this.btnCopy_InstantHelp.Name = "btnCopy_InstantHelp";
            this.btnCopy_InstantHelp.Size = new System.Drawing.Size(54, 20);
            this.btnCopy_InstantHelp.TabIndex = 5;
            this.btnCopy_InstantHelp.Text = "Copy";
            this.btnCopy_InstantHelp.UseVisualStyleBackColor = true;

            this.lblInstanHelpToolName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.lblInstanHelpToolName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblInstanHelpToolName.ForeColor = Color.LightSkyBlue;
            this.lblInstanHelpToolName.Location = new System.Drawing.Point(12, 2);
            this.lblInstanHelpToolName.Name = "lblInstanHelpToolName";
            this.lblInstanHelpToolName.Size = new System.Drawing.Size(200, 16);
            this.lblInstanHelpToolName.TabIndex = 4;
            this.lblInstanHelpToolName.Text = "label1";

            this.panelInstanHelp.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            this.panelInstanHelp.BackColor = Color.Black;
            this.panelInstanHelp.Controls.Add(this.txtToolInstantHelp);
            this.panelInstanHelp.Controls.Add(this.cmbxRecord);
            this.panelInstanHelp.Location = new System.Drawing.Point(4, 20);
            this.panelInstanHelp.Name = "panelInstanHelp";
            this.panelInstanHelp.Size = new System.Drawing.Size(251, 38);
            this.panelInstanHelp.TabIndex = 3;

            this.txtToolInstantHelp.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.txtToolInstantHelp.BorderStyle = BorderStyle.FixedSingle;
            this.txtToolInstantHelp.Location = new System.Drawing.Point(0, 0);
            this.txtToolInstantHelp.Multiline = true;
            this.txtToolInstantHelp.Name = "txtToolInstantHelp";
            this.txtToolInstantHelp.ReadOnly = true;
            this.txtToolInstantHelp.Size = new System.Drawing.Size(215, 1000);
            this.txtToolInstantHelp.TabIndex = 0;
            this.txtToolInstantHelp.Text = "fsdfsdfsdfsdfsdfdsfsdfdsf";

            this.panelInstantHelpDrager.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            this.panelInstantHelpDrager.BackColor = Color.DimGray;
            this.panelInstantHelpDrager.BorderStyle = BorderStyle.FixedSingle;
            this.panelInstantHelpDrager.Location = new System.Drawing.Point(153, 62);
            this.panelInstantHelpDrager.Name = "panelInstantHelpDrager";
            this.panelInstantHelpDrager.Size = new System.Drawing.Size(66, 12);
            this.panelInstantHelpDrager.TabIndex = 2;

            this.label2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new System.Drawing.Point(8, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Instant Help";

            this.cbxModComponent0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModComponent0.AutoCheck = false;
            this.cbxModComponent0.FlatStyle = FlatStyle.Flat;
            this.cbxModComponent0.ImageIndex = 5;
            this.cbxModComponent0.ImageList = this.imageListViewportBtns;
            this.cbxModComponent0.Location = new System.Drawing.Point(90, 3);
            this.cbxModComponent0.Name = "cbxModComponent0";
            this.cbxModComponent0.Size = new System.Drawing.Size(24, 24);
            this.cbxModComponent0.TabIndex = 106;
            this.cbxModComponent0.TabStop = false;

            this.imageListViewportBtns.ImageStream = ((ImageListStreamer)(resourceManager.GetObject("imageListViewportBtns.ImageStream")));
            this.imageListViewportBtns.TransparentColor = Color.Transparent;
            this.imageListViewportBtns.Images.SetKeyName(0, "Bone_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(1, "Multip_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(2, "Vertex_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(3, "Edge_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(4, "Polygon_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(5, "Mesh_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(6, "Object_Mode.png");
            this.imageListViewportBtns.Images.SetKeyName(7, "grid_Large.gif");
            this.imageListViewportBtns.Images.SetKeyName(8, "Transparent2.png");
            this.imageListViewportBtns.Images.SetKeyName(9, "Edges_Img.png");
            this.imageListViewportBtns.Images.SetKeyName(10, "Shaded_Img.png");
            this.imageListViewportBtns.Images.SetKeyName(11, "ShadedEdges_Img.png");
            this.imageListViewportBtns.Images.SetKeyName(12, "BGImg.png");
            this.imageListViewportBtns.Images.SetKeyName(13, "View.png");

            this.cbxModBody0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBody0.AutoCheck = false;
            this.cbxModBody0.FlatStyle = FlatStyle.Flat;
            this.cbxModBody0.ImageIndex = 6;
            this.cbxModBody0.ImageList = this.imageListViewportBtns;
            this.cbxModBody0.Location = new System.Drawing.Point(119, 3);
            this.cbxModBody0.Name = "cbxModBody0";
            this.cbxModBody0.Size = new System.Drawing.Size(24, 24);
            this.cbxModBody0.TabIndex = 105;
            this.cbxModBody0.TabStop = false;

            this.cbxModPolygon0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPolygon0.AutoCheck = false;
            this.cbxModPolygon0.FlatStyle = FlatStyle.Flat;
            this.cbxModPolygon0.ImageIndex = 4;
            this.cbxModPolygon0.ImageList = this.imageListViewportBtns;
            this.cbxModPolygon0.Location = new System.Drawing.Point(61, 3);
            this.cbxModPolygon0.Name = "cbxModPolygon0";
            this.cbxModPolygon0.Size = new System.Drawing.Size(24, 24);
            this.cbxModPolygon0.TabIndex = 104;
            this.cbxModPolygon0.TabStop = false;

            this.cbxModEdge0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModEdge0.AutoCheck = false;
            this.cbxModEdge0.FlatStyle = FlatStyle.Flat;
            this.cbxModEdge0.ImageIndex = 3;
            this.cbxModEdge0.ImageList = this.imageListViewportBtns;
            this.cbxModEdge0.Location = new System.Drawing.Point(32, 3);
            this.cbxModEdge0.Name = "cbxModEdge0";
            this.cbxModEdge0.Size = new System.Drawing.Size(24, 24);
            this.cbxModEdge0.TabIndex = 103;
            this.cbxModEdge0.TabStop = false;

            this.cbxModVertex0.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModVertex0.AutoCheck = false;
            this.cbxModVertex0.FlatStyle = FlatStyle.Flat;
            this.cbxModVertex0.ImageIndex = 2;
            this.cbxModVertex0.ImageList = this.imageListViewportBtns;
            this.cbxModVertex0.Location = new System.Drawing.Point(3, 3);
            this.cbxModVertex0.Name = "cbxModVertex0";
            this.cbxModVertex0.Size = new System.Drawing.Size(24, 24);
            this.cbxModVertex0.TabIndex = 102;
            this.cbxModVertex0.TabStop = false;

            this.cbxModComponent1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModComponent1.AutoCheck = false;
            this.cbxModComponent1.FlatStyle = FlatStyle.Flat;
            this.cbxModComponent1.ImageIndex = 5;
            this.cbxModComponent1.ImageList = this.imageListViewportBtns;
            this.cbxModComponent1.Location = new System.Drawing.Point(89, 32);
            this.cbxModComponent1.Name = "cbxModComponent1";
            this.cbxModComponent1.Size = new System.Drawing.Size(24, 24);
            this.cbxModComponent1.TabIndex = 111;
            this.cbxModComponent1.TabStop = false;

            this.cbxModBody1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBody1.AutoCheck = false;
            this.cbxModBody1.FlatStyle = FlatStyle.Flat;
            this.cbxModBody1.ImageIndex = 6;
            this.cbxModBody1.ImageList = this.imageListViewportBtns;
            this.cbxModBody1.Location = new System.Drawing.Point(118, 32);
            this.cbxModBody1.Name = "cbxModBody1";
            this.cbxModBody1.Size = new System.Drawing.Size(24, 24);
            this.cbxModBody1.TabIndex = 110;
            this.cbxModBody1.TabStop = false;

            this.cbxModPolygon1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPolygon1.AutoCheck = false;
            this.cbxModPolygon1.FlatStyle = FlatStyle.Flat;
            this.cbxModPolygon1.ImageIndex = 4;
            this.cbxModPolygon1.ImageList = this.imageListViewportBtns;
            this.cbxModPolygon1.Location = new System.Drawing.Point(60, 32);
            this.cbxModPolygon1.Name = "cbxModPolygon1";
            this.cbxModPolygon1.Size = new System.Drawing.Size(24, 24);
            this.cbxModPolygon1.TabIndex = 109;
            this.cbxModPolygon1.TabStop = false;

            this.cbxModEdge1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModEdge1.AutoCheck = false;
            this.cbxModEdge1.FlatStyle = FlatStyle.Flat;
            this.cbxModEdge1.ImageIndex = 3;
            this.cbxModEdge1.ImageList = this.imageListViewportBtns;
            this.cbxModEdge1.Location = new System.Drawing.Point(31, 32);
            this.cbxModEdge1.Name = "cbxModEdge1";
            this.cbxModEdge1.Size = new System.Drawing.Size(24, 24);
            this.cbxModEdge1.TabIndex = 108;
            this.cbxModEdge1.TabStop = false;

            this.cbxModVertex1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModVertex1.AutoCheck = false;
            this.cbxModVertex1.FlatStyle = FlatStyle.Flat;
            this.cbxModVertex1.ImageIndex = 2;
            this.cbxModVertex1.ImageList = this.imageListViewportBtns;
            this.cbxModVertex1.Location = new System.Drawing.Point(2, 32);
            this.cbxModVertex1.Name = "cbxModVertex1";
            this.cbxModVertex1.Size = new System.Drawing.Size(24, 24);
            this.cbxModVertex1.TabIndex = 107;
            this.cbxModVertex1.TabStop = false;

            this.cbxModComponent3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModComponent3.AutoCheck = false;
            this.cbxModComponent3.FlatStyle = FlatStyle.Flat;
            this.cbxModComponent3.ImageIndex = 5;
            this.cbxModComponent3.ImageList = this.imageListViewportBtns;
            this.cbxModComponent3.Location = new System.Drawing.Point(90, 95);
            this.cbxModComponent3.Name = "cbxModComponent3";
            this.cbxModComponent3.Size = new System.Drawing.Size(24, 24);
            this.cbxModComponent3.TabIndex = 121;
            this.cbxModComponent3.TabStop = false;

            this.cbxModBody3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBody3.AutoCheck = false;
            this.cbxModBody3.FlatStyle = FlatStyle.Flat;
            this.cbxModBody3.ImageIndex = 6;
            this.cbxModBody3.ImageList = this.imageListViewportBtns;
            this.cbxModBody3.Location = new System.Drawing.Point(119, 95);
            this.cbxModBody3.Name = "cbxModBody3";
            this.cbxModBody3.Size = new System.Drawing.Size(24, 24);
            this.cbxModBody3.TabIndex = 120;
            this.cbxModBody3.TabStop = false;

            this.cbxModPolygon3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPolygon3.AutoCheck = false;
            this.cbxModPolygon3.FlatStyle = FlatStyle.Flat;
            this.cbxModPolygon3.ImageIndex = 4;
            this.cbxModPolygon3.ImageList = this.imageListViewportBtns;
            this.cbxModPolygon3.Location = new System.Drawing.Point(61, 95);
            this.cbxModPolygon3.Name = "cbxModPolygon3";
            this.cbxModPolygon3.Size = new System.Drawing.Size(24, 24);
            this.cbxModPolygon3.TabIndex = 119;
            this.cbxModPolygon3.TabStop = false;

            this.cbxModEdge3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModEdge3.AutoCheck = false;
            this.cbxModEdge3.FlatStyle = FlatStyle.Flat;
            this.cbxModEdge3.ImageIndex = 3;
            this.cbxModEdge3.ImageList = this.imageListViewportBtns;
            this.cbxModEdge3.Location = new System.Drawing.Point(32, 95);
            this.cbxModEdge3.Name = "cbxModEdge3";
            this.cbxModEdge3.Size = new System.Drawing.Size(24, 24);
            this.cbxModEdge3.TabIndex = 118;
            this.cbxModEdge3.TabStop = false;

            this.cbxModVertex3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModVertex3.AutoCheck = false;
            this.cbxModVertex3.FlatStyle = FlatStyle.Flat;
            this.cbxModVertex3.ImageIndex = 2;
            this.cbxModVertex3.ImageList = this.imageListViewportBtns;
            this.cbxModVertex3.Location = new System.Drawing.Point(3, 95);
            this.cbxModVertex3.Name = "cbxModVertex3";
            this.cbxModVertex3.Size = new System.Drawing.Size(24, 24);
            this.cbxModVertex3.TabIndex = 117;
            this.cbxModVertex3.TabStop = false;

            this.cbxModComponent2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModComponent2.AutoCheck = false;
            this.cbxModComponent2.FlatStyle = FlatStyle.Flat;
            this.cbxModComponent2.ImageIndex = 5;
            this.cbxModComponent2.ImageList = this.imageListViewportBtns;
            this.cbxModComponent2.Location = new System.Drawing.Point(89, 64);
            this.cbxModComponent2.Name = "cbxModComponent2";
            this.cbxModComponent2.Size = new System.Drawing.Size(24, 24);
            this.cbxModComponent2.TabIndex = 116;
            this.cbxModComponent2.TabStop = false;

            this.cbxModBody2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBody2.AutoCheck = false;
            this.cbxModBody2.FlatStyle = FlatStyle.Flat;
            this.cbxModBody2.ImageIndex = 6;
            this.cbxModBody2.ImageList = this.imageListViewportBtns;
            this.cbxModBody2.Location = new System.Drawing.Point(118, 64);
            this.cbxModBody2.Name = "cbxModBody2";
            this.cbxModBody2.Size = new System.Drawing.Size(24, 24);
            this.cbxModBody2.TabIndex = 115;
            this.cbxModBody2.TabStop = false;

            this.cbxModPolygon2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPolygon2.AutoCheck = false;
            this.cbxModPolygon2.FlatStyle = FlatStyle.Flat;
            this.cbxModPolygon2.ImageIndex = 4;
            this.cbxModPolygon2.ImageList = this.imageListViewportBtns;
            this.cbxModPolygon2.Location = new System.Drawing.Point(60, 64);
            this.cbxModPolygon2.Name = "cbxModPolygon2";
            this.cbxModPolygon2.Size = new System.Drawing.Size(24, 24);
            this.cbxModPolygon2.TabIndex = 114;
            this.cbxModPolygon2.TabStop = false;

            this.cbxModEdge2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModEdge2.AutoCheck = false;
            this.cbxModEdge2.FlatStyle = FlatStyle.Flat;
            this.cbxModEdge2.ImageIndex = 3;
            this.cbxModEdge2.ImageList = this.imageListViewportBtns;
            this.cbxModEdge2.Location = new System.Drawing.Point(31, 64);
            this.cbxModEdge2.Name = "cbxModEdge2";
            this.cbxModEdge2.Size = new System.Drawing.Size(24, 24);
            this.cbxModEdge2.TabIndex = 113;
        }
    }
}
