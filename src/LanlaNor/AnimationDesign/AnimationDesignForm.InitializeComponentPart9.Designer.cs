namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        private void InitializeComponentPart9() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationDesignForm));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            // 
            // popupControlContainer3DCLink
            // 
            this.popupControlContainer3DCLink.Manager = this.barManager1;
            this.popupControlContainer3DCLink.Name = "popupControlContainer3DCLink";
            this.popupControlContainer3DCLink.Size = new System.Drawing.Size(314, 248);
            this.popupControlContainer3DCLink.TabIndex = 163;
            this.popupControlContainer3DCLink.Visible = false;
            // 
            // btnDropmeshin3DCoatforAutoretopology
            // 
            this.btnDropmeshin3DCoatforAutoretopology.Location = new System.Drawing.Point(3, 223);
            this.btnDropmeshin3DCoatforAutoretopology.Name = "btnDropmeshin3DCoatforAutoretopology";
            this.btnDropmeshin3DCoatforAutoretopology.Size = new System.Drawing.Size(309, 23);
            this.btnDropmeshin3DCoatforAutoretopology.TabIndex = 10;
            this.btnDropmeshin3DCoatforAutoretopology.Text = "Drop mesh in 3D-Coat for Auto-retopology";
            // 
            // btnDropmeshin3DCoatasacurveprofile
            // 
            this.btnDropmeshin3DCoatasacurveprofile.Location = new System.Drawing.Point(3, 201);
            this.btnDropmeshin3DCoatasacurveprofile.Name = "btnDropmeshin3DCoatasacurveprofile";
            this.btnDropmeshin3DCoatasacurveprofile.Size = new System.Drawing.Size(309, 23);
            this.btnDropmeshin3DCoatasacurveprofile.TabIndex = 9;
            this.btnDropmeshin3DCoatasacurveprofile.Text = "Drop mesh in 3D-Coat as a curve profile";
            // 
            // btnDropmeshin3DCoatasnewmergingprimitiveforvoxels
            // 
            this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels.Location = new System.Drawing.Point(3, 179);
            this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels.Name = "btnDropmeshin3DCoatasnewmergingprimitiveforvoxels";
            this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels.Size = new System.Drawing.Size(309, 23);
            this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels.TabIndex = 8;
            this.btnDropmeshin3DCoatasnewmergingprimitiveforvoxels.Text = "Drop mesh in 3D-Coat as new merging primitive for voxels";
            // 
            // btnDropmeshin3DCoatasnewpenalpha
            // 
            this.btnDropmeshin3DCoatasnewpenalpha.Location = new System.Drawing.Point(3, 157);
            this.btnDropmeshin3DCoatasnewpenalpha.Name = "btnDropmeshin3DCoatasnewpenalpha";
            this.btnDropmeshin3DCoatasnewpenalpha.Size = new System.Drawing.Size(309, 23);
            this.btnDropmeshin3DCoatasnewpenalpha.TabIndex = 7;
            this.btnDropmeshin3DCoatasnewpenalpha.Text = "Drop mesh in 3D-Coat as new pen alpha";
            // 
            // btnDropmeshin3DCoatasvoxelobject
            // 
            this.btnDropmeshin3DCoatasvoxelobject.Location = new System.Drawing.Point(3, 135);
            this.btnDropmeshin3DCoatasvoxelobject.Name = "btnDropmeshin3DCoatasvoxelobject";
            this.btnDropmeshin3DCoatasvoxelobject.Size = new System.Drawing.Size(309, 23);
            this.btnDropmeshin3DCoatasvoxelobject.TabIndex = 6;
            this.btnDropmeshin3DCoatasvoxelobject.Text = "Drop mesh in 3D-Coat as voxel object";
            // 
            // btnDropretopomeshasnewlayerin3DCoat
            // 
            this.btnDropretopomeshasnewlayerin3DCoat.Location = new System.Drawing.Point(3, 113);
            this.btnDropretopomeshasnewlayerin3DCoat.Name = "btnDropretopomeshasnewlayerin3DCoat";
            this.btnDropretopomeshasnewlayerin3DCoat.Size = new System.Drawing.Size(309, 23);
            this.btnDropretopomeshasnewlayerin3DCoat.TabIndex = 5;
            this.btnDropretopomeshasnewlayerin3DCoat.Text = "Drop retopo mesh as new layer in 3D-Coat";
            // 
            // btnDropreferencemeshto3DCoat
            // 
            this.btnDropreferencemeshto3DCoat.Location = new System.Drawing.Point(3, 91);
            this.btnDropreferencemeshto3DCoat.Name = "btnDropreferencemeshto3DCoat";
            this.btnDropreferencemeshto3DCoat.Size = new System.Drawing.Size(309, 23);
            this.btnDropreferencemeshto3DCoat.TabIndex = 4;
            this.btnDropreferencemeshto3DCoat.Text = "Drop reference mesh to 3D-Coat";
            // 
            // btnPerformUVmappingin3DCoat
            // 
            this.btnPerformUVmappingin3DCoat.Location = new System.Drawing.Point(3, 69);
            this.btnPerformUVmappingin3DCoat.Name = "btnPerformUVmappingin3DCoat";
            this.btnPerformUVmappingin3DCoat.Size = new System.Drawing.Size(309, 23);
            this.btnPerformUVmappingin3DCoat.TabIndex = 3;
            this.btnPerformUVmappingin3DCoat.Tag = "";
            this.btnPerformUVmappingin3DCoat.Text = "Perform UV-mapping in 3D-Coat";
            // 
            // btnPaintmeshin3DCoatusingPtex
            // 
            this.btnPaintmeshin3DCoatusingPtex.Location = new System.Drawing.Point(3, 47);
            this.btnPaintmeshin3DCoatusingPtex.Name = "btnPaintmeshin3DCoatusingPtex";
            this.btnPaintmeshin3DCoatusingPtex.Size = new System.Drawing.Size(309, 23);
            this.btnPaintmeshin3DCoatusingPtex.TabIndex = 2;
            this.btnPaintmeshin3DCoatusingPtex.Text = "Paint mesh in 3D-Coat using Ptex";
            // 
            // btnPaintmeshin3DCoatusingmicrovertexpainting
            // 
            this.btnPaintmeshin3DCoatusingmicrovertexpainting.Location = new System.Drawing.Point(3, 25);
            this.btnPaintmeshin3DCoatusingmicrovertexpainting.Name = "btnPaintmeshin3DCoatusingmicrovertexpainting";
            this.btnPaintmeshin3DCoatusingmicrovertexpainting.Size = new System.Drawing.Size(309, 23);
            this.btnPaintmeshin3DCoatusingmicrovertexpainting.TabIndex = 1;
            this.btnPaintmeshin3DCoatusingmicrovertexpainting.Text = "Paint mesh in 3D-Coat using microvertex painting";
            // 
            // btnPaintmeshin3DCoatusingperpixelpainting
            // 
            this.btnPaintmeshin3DCoatusingperpixelpainting.Image = ((System.Drawing.Image)(resources.GetObject("btnPaintmeshin3DCoatusingperpixelpainting.Image")));
            this.btnPaintmeshin3DCoatusingperpixelpainting.Location = new System.Drawing.Point(3, 3);
            this.btnPaintmeshin3DCoatusingperpixelpainting.Name = "btnPaintmeshin3DCoatusingperpixelpainting";
            this.btnPaintmeshin3DCoatusingperpixelpainting.Size = new System.Drawing.Size(309, 23);
            this.btnPaintmeshin3DCoatusingperpixelpainting.TabIndex = 0;
            this.btnPaintmeshin3DCoatusingperpixelpainting.Text = "Paint mesh in 3D-Coat using per-pixel painting";
            // 
            // barFile
            // 
            this.barFile.BarName = "File Bar";
            this.barFile.DockCol = 6;
            this.barFile.DockRow = 0;
            this.barFile.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSaveScene),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSaveSceneInc),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSaveSceneAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnOpenScene, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnMergeScene),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnOpenLibrary)});
            this.barFile.Offset = 1588;
            this.barFile.Text = "File Bar";
            // 
            // barBtnSaveScene
            // 
            this.barBtnSaveScene.Caption = "Save Scene";
            this.barBtnSaveScene.Id = 46;
            this.barBtnSaveScene.ImageIndex = 32;
            this.barBtnSaveScene.Name = "barBtnSaveScene";
            toolTipItem1.Text = "Save Scene";
            superToolTip1.Items.Add(toolTipItem1);
            this.barBtnSaveScene.SuperTip = superToolTip1;
            // 
            // barBtnSaveSceneInc
            // 
            this.barBtnSaveSceneInc.Caption = "Save Scene Incremental";
            this.barBtnSaveSceneInc.Id = 47;
            this.barBtnSaveSceneInc.ImageIndex = 33;
            this.barBtnSaveSceneInc.Name = "barBtnSaveSceneInc";
            toolTipItem2.Text = "Save Scene Incremental";
            superToolTip2.Items.Add(toolTipItem2);
            this.barBtnSaveSceneInc.SuperTip = superToolTip2;
            // 
            // barBtnSaveSceneAs
            // 
            this.barBtnSaveSceneAs.Caption = "Save Scene As";
            this.barBtnSaveSceneAs.Id = 48;
            this.barBtnSaveSceneAs.ImageIndex = 34;
            this.barBtnSaveSceneAs.Name = "barBtnSaveSceneAs";
            toolTipItem3.Text = "Save Scene As";
            superToolTip3.Items.Add(toolTipItem3);
            this.barBtnSaveSceneAs.SuperTip = superToolTip3;
            // 
            // barBtnOpenScene
            // 
            this.barBtnOpenScene.Caption = "Open Scene";
            this.barBtnOpenScene.Id = 50;
            this.barBtnOpenScene.ImageIndex = 36;
            this.barBtnOpenScene.Name = "barBtnOpenScene";
            toolTipItem4.Text = "Open Scene";
            superToolTip4.Items.Add(toolTipItem4);
            this.barBtnOpenScene.SuperTip = superToolTip4;
            // 
            // barBtnMergeScene
            // 
            this.barBtnMergeScene.Caption = "Merge Scene";
            this.barBtnMergeScene.Id = 51;
            this.barBtnMergeScene.ImageIndex = 37;
            this.barBtnMergeScene.Name = "barBtnMergeScene";
            toolTipItem5.Text = "Merge Scene";
            superToolTip5.Items.Add(toolTipItem5);
            this.barBtnMergeScene.SuperTip = superToolTip5;
            // 
            // barBtnOpenLibrary
            // 
            this.barBtnOpenLibrary.Caption = "Open Library";
            this.barBtnOpenLibrary.Id = 52;
            this.barBtnOpenLibrary.ImageIndex = 38;
            this.barBtnOpenLibrary.Name = "barBtnOpenLibrary";
            toolTipItem6.Text = "Open Object Library";
            superToolTip6.Items.Add(toolTipItem6);
            this.barBtnOpenLibrary.SuperTip = superToolTip6;
            // 
            // barSnapping
            // 
            this.barSnapping.BarName = "Snapping Bar";
            this.barSnapping.DockCol = 2;
            this.barSnapping.DockRow = 0;
            this.barSnapping.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barSnapping.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnappingEnabled),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnSnappingList),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToGridPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToGridLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToVertex),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToEdge),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToEdgeMidPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToFace),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToPolyCenter),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToSpline),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToObject),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToMesh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCbxSnapToPlane)});
            this.barSnapping.Offset = 382;
            this.barSnapping.Text = "Snapping Bar";
            // 
            // barCbxSnappingEnabled
            // 
            this.barCbxSnappingEnabled.Caption = "Snapping Enabled";
            this.barCbxSnappingEnabled.Checked = true;
            this.barCbxSnappingEnabled.Id = 61;
            this.barCbxSnappingEnabled.ImageIndex = 39;
            this.barCbxSnappingEnabled.Name = "barCbxSnappingEnabled";
            toolTipItem7.Text = "Snapping Enabled";
            superToolTip7.Items.Add(toolTipItem7);
            this.barCbxSnappingEnabled.SuperTip = superToolTip7;
            // 
            // barBtnSnappingList
            // 
            this.barBtnSnappingList.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barBtnSnappingList.DropDownControl = this.popupControlContainerSnapping;
            this.barBtnSnappingList.Id = 72;
            this.barBtnSnappingList.Name = "barBtnSnappingList";
            toolTipItem8.Text = "Snapping List";
            superToolTip8.Items.Add(toolTipItem8);
            this.barBtnSnappingList.SuperTip = superToolTip8;
            // 
            // barCbxSnapToGridPoint
            // 
            this.barCbxSnapToGridPoint.Caption = "Snap To Grid Point";
            this.barCbxSnapToGridPoint.Id = 80;
            this.barCbxSnapToGridPoint.ImageIndex = 40;
            this.barCbxSnapToGridPoint.Name = "barCbxSnapToGridPoint";
            toolTipItem9.Text = "Snap To Grid Point";
            superToolTip9.Items.Add(toolTipItem9);
            this.barCbxSnapToGridPoint.SuperTip = superToolTip9;
            // 
            // barCbxSnapToGridLine
            // 
            this.barCbxSnapToGridLine.Caption = "Snap To Grid Line";
            this.barCbxSnapToGridLine.Id = 81;
            this.barCbxSnapToGridLine.ImageIndex = 41;
            this.barCbxSnapToGridLine.Name = "barCbxSnapToGridLine";
            toolTipItem10.Text = "Snap To Grid Line";
            superToolTip10.Items.Add(toolTipItem10);
            this.barCbxSnapToGridLine.SuperTip = superToolTip10;
            // 
            // barCbxSnapToVertex
            // 
            this.barCbxSnapToVertex.Caption = "Snap To Vertex";
            this.barCbxSnapToVertex.Id = 82;
            this.barCbxSnapToVertex.ImageIndex = 42;
            this.barCbxSnapToVertex.Name = "barCbxSnapToVertex";
            toolTipItem11.Text = "Snap To Vertex";
            superToolTip11.Items.Add(toolTipItem11);
            this.barCbxSnapToVertex.SuperTip = superToolTip11;
            // 
            // barCbxSnapToEdge
            // 
            this.barCbxSnapToEdge.Caption = "Snap To Edge";
            this.barCbxSnapToEdge.Id = 83;
            this.barCbxSnapToEdge.ImageIndex = 43;
            this.barCbxSnapToEdge.Name = "barCbxSnapToEdge";
            toolTipItem12.Text = "Snap To Edge";
            superToolTip12.Items.Add(toolTipItem12);
            this.barCbxSnapToEdge.SuperTip = superToolTip12;
            // 
            // barCbxSnapToEdgeMidPoint
            // 
            this.barCbxSnapToEdgeMidPoint.Caption = "Snap To Edge Mid Point";
            this.barCbxSnapToEdgeMidPoint.Id = 84;
            this.barCbxSnapToEdgeMidPoint.ImageIndex = 44;
            this.barCbxSnapToEdgeMidPoint.Name = "barCbxSnapToEdgeMidPoint";
            toolTipItem13.Text = "Snap To Edge Mid Point";
            superToolTip13.Items.Add(toolTipItem13);
            this.barCbxSnapToEdgeMidPoint.SuperTip = superToolTip13;
            // 
            // barCbxSnapToFace
            // 
            this.barCbxSnapToFace.Caption = "Snap To Face";
            this.barCbxSnapToFace.Id = 85;
            this.barCbxSnapToFace.ImageIndex = 45;
            this.barCbxSnapToFace.Name = "barCbxSnapToFace";
            toolTipItem14.Text = "Snap To Face";
            superToolTip14.Items.Add(toolTipItem14);
            this.barCbxSnapToFace.SuperTip = superToolTip14;
            // 
            // barCbxSnapToPolyCenter
            // 
            this.barCbxSnapToPolyCenter.Caption = "Snap To Poly Center";
            this.barCbxSnapToPolyCenter.Id = 86;
            this.barCbxSnapToPolyCenter.ImageIndex = 46;
            this.barCbxSnapToPolyCenter.Name = "barCbxSnapToPolyCenter";
            toolTipItem15.Text = "Snap To Poly Center";
            superToolTip15.Items.Add(toolTipItem15);
            this.barCbxSnapToPolyCenter.SuperTip = superToolTip15;
            // 
            // barCbxSnapToSpline
            // 
            this.barCbxSnapToSpline.Caption = "Snap To Spline";
            this.barCbxSnapToSpline.Id = 87;
            this.barCbxSnapToSpline.ImageIndex = 47;
            this.barCbxSnapToSpline.Name = "barCbxSnapToSpline";
            toolTipItem16.Text = "Snap To Spline";
            superToolTip16.Items.Add(toolTipItem16);
            this.barCbxSnapToSpline.SuperTip = superToolTip16;
            // 
            // barCbxSnapToObject
            // 
            this.barCbxSnapToObject.Caption = "Snap To Object";
            this.barCbxSnapToObject.Id = 88;
            this.barCbxSnapToObject.ImageIndex = 51;
            this.barCbxSnapToObject.Name = "barCbxSnapToObject";
            toolTipItem17.Text = "Snap To Object";
            superToolTip17.Items.Add(toolTipItem17);
            this.barCbxSnapToObject.SuperTip = superToolTip17;
            // 
            // barCbxSnapToMesh
            // 
            this.barCbxSnapToMesh.Caption = "Snap To Mesh";
            this.barCbxSnapToMesh.Id = 89;
            this.barCbxSnapToMesh.ImageIndex = 52;
            this.barCbxSnapToMesh.Name = "barCbxSnapToMesh";
            toolTipItem18.Text = "Snap To Mesh";
            superToolTip18.Items.Add(toolTipItem18);
            this.barCbxSnapToMesh.SuperTip = superToolTip18;
            // 
            // barCbxSnapToPlane
            // 
            this.barCbxSnapToPlane.Caption = "Snap To Plane";
            this.barCbxSnapToPlane.Id = 90;
            this.barCbxSnapToPlane.ImageIndex = 53;
            this.barCbxSnapToPlane.Name = "barCbxSnapToPlane";
            toolTipItem19.Text = "Snap To Plane";
            superToolTip19.Items.Add(toolTipItem19);
            this.barCbxSnapToPlane.SuperTip = superToolTip19;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1711, 28);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 721);
            this.barDockControlBottom.Size = new System.Drawing.Size(1711, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 28);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 693);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1711, 28);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 693);
            // 
            // dockManager1
            // 
            this.dockManager1.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
            this.hideContainerRight,
            this.hideContainerLeft});
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.DockModeVS2005FadeFramesCount = 1;
            this.dockManager1.Form = this;
            this.dockManager1.HiddenPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelAnimationControl,
            this.dockPanelSoftSelection,
            this.dockPanelLightSettings,
            this.dockPanelTransformList,
            this.dockPanelSceneHierarchy,
            this.dockPanelObjectList,
            this.dockPanelMatCap,
            this.dockPanelMaterialLibrary2,
            this.dockPanelSimpleMaterial,
            this.dockPanelMathSelection,
            this.dockPanelSteppings,
            this.dockPanelRetopo,
            this.dockPanelSubdEdgeCreaseGroups});
            this.dockManager1.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.dockPanelManipulation,
            this.dockPanelSceneExplorer,
            this.dockPanelTools});
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "System.Windows.Forms.MenuStrip",
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // hideContainerRight
            // 
            this.hideContainerRight.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.hideContainerRight.Controls.Add(this.dockPanelMaterialLibrary);
            this.hideContainerRight.Controls.Add(this.dockPanelSceneInfo);
            this.hideContainerRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.hideContainerRight.Location = new System.Drawing.Point(1692, 52);
            this.hideContainerRight.Name = "hideContainerRight";
            this.hideContainerRight.Size = new System.Drawing.Size(19, 669);
            // 
            // dockPanelMaterialLibrary
            // 
            this.dockPanelMaterialLibrary.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelMaterialLibrary.Appearance.Options.UseBackColor = true;
            this.dockPanelMaterialLibrary.Controls.Add(this.dockPanelMaterialLibrary_Container);
            this.dockPanelMaterialLibrary.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelMaterialLibrary.FloatSize = new System.Drawing.Size(290, 302);
            this.dockPanelMaterialLibrary.ID = new System.Guid("5fac82ff-88f0-4ffb-b09e-941aa2afe480");
            this.dockPanelMaterialLibrary.Location = new System.Drawing.Point(0, 0);
            this.dockPanelMaterialLibrary.Name = "dockPanelMaterialLibrary";
            this.dockPanelMaterialLibrary.OriginalSize = new System.Drawing.Size(325, 597);
            this.dockPanelMaterialLibrary.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelMaterialLibrary.SavedIndex = 3;
            this.dockPanelMaterialLibrary.Size = new System.Drawing.Size(325, 672);
            this.dockPanelMaterialLibrary.Text = "Materials";
            this.dockPanelMaterialLibrary.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanelMaterialLibrary_Container
            // 
            this.dockPanelMaterialLibrary_Container.AutoScroll = true;
            this.dockPanelMaterialLibrary_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelMaterialLibrary_Container.Name = "dockPanelMaterialLibrary_Container";
            this.dockPanelMaterialLibrary_Container.Size = new System.Drawing.Size(319, 644);
            this.dockPanelMaterialLibrary_Container.TabIndex = 0;
            // 
            // dockPanelSceneInfo
            // 
            this.dockPanelSceneInfo.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSceneInfo.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelSceneInfo.Appearance.Options.UseBackColor = true;
            this.dockPanelSceneInfo.Appearance.Options.UseForeColor = true;
            this.dockPanelSceneInfo.Controls.Add(this.dockPanelSceneInfo_Container);
            this.dockPanelSceneInfo.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelSceneInfo.FloatVertical = true;
            this.dockPanelSceneInfo.ID = new System.Guid("fc653b1c-6526-4cf2-9339-e756c3491d36");
            this.dockPanelSceneInfo.Location = new System.Drawing.Point(0, 0);
            this.dockPanelSceneInfo.Name = "dockPanelSceneInfo";
            this.dockPanelSceneInfo.OriginalSize = new System.Drawing.Size(156, 99);
            this.dockPanelSceneInfo.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelSceneInfo.SavedIndex = 3;
            this.dockPanelSceneInfo.Size = new System.Drawing.Size(156, 672);
            this.dockPanelSceneInfo.Text = "Scene Info";
            this.dockPanelSceneInfo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanelSceneInfo_Container
            // 
            this.dockPanelSceneInfo_Container.AutoScroll = true;
            this.dockPanelSceneInfo_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelSceneInfo_Container.Name = "dockPanelSceneInfo_Container";
            this.dockPanelSceneInfo_Container.Size = new System.Drawing.Size(150, 644);
            this.dockPanelSceneInfo_Container.TabIndex = 0;
            // 
            // hideContainerLeft
            // 
            this.hideContainerLeft.BackColor = System.Drawing.Color.FromArgb(159, 164, 170);
            this.hideContainerLeft.Controls.Add(this.dockPanelManipulationInput);
            this.hideContainerLeft.Controls.Add(this.dockPanelToolSearch);
            this.hideContainerLeft.Controls.Add(this.dockPanelSmartTips);
            this.hideContainerLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.hideContainerLeft.Location = new System.Drawing.Point(0, 52);
            this.hideContainerLeft.Name = "hideContainerLeft";
            this.hideContainerLeft.Size = new System.Drawing.Size(19, 669);
            // 
            // dockPanelManipulationInput
            // 
            this.dockPanelManipulationInput.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelManipulationInput.Appearance.Options.UseBackColor = true;
            this.dockPanelManipulationInput.Controls.Add(this.dockPanelManipulationInput_Container);
            this.dockPanelManipulationInput.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelManipulationInput.ID = new System.Guid("3c585bb3-d4d2-45c0-a271-2ba01668477b");
            this.dockPanelManipulationInput.Location = new System.Drawing.Point(-255, 0);
            this.dockPanelManipulationInput.Name = "dockPanelManipulationInput";
            this.dockPanelManipulationInput.OriginalSize = new System.Drawing.Size(255, 200);
            this.dockPanelManipulationInput.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelManipulationInput.SavedIndex = 3;
            this.dockPanelManipulationInput.Size = new System.Drawing.Size(255, 648);
            this.dockPanelManipulationInput.Text = "Manipulation Input";
            this.dockPanelManipulationInput.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanelManipulationInput_Container
            // 
            this.dockPanelManipulationInput_Container.AutoScroll = true;
            this.dockPanelManipulationInput_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelManipulationInput_Container.Name = "dockPanelManipulationInput_Container";
            this.dockPanelManipulationInput_Container.Size = new System.Drawing.Size(249, 620);
            this.dockPanelManipulationInput_Container.TabIndex = 0;
            // 
            // dockPanelToolSearch
            // 
            this.dockPanelToolSearch.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelToolSearch.Appearance.Options.UseBackColor = true;
            this.dockPanelToolSearch.Controls.Add(this.dockPanelToolSearch_Container);
            this.dockPanelToolSearch.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelToolSearch.FloatVertical = true;
            this.dockPanelToolSearch.ID = new System.Guid("e09f6f56-104a-44d3-bc1c-48af629b2d5f");
            this.dockPanelToolSearch.Location = new System.Drawing.Point(0, 0);
            this.dockPanelToolSearch.Name = "dockPanelToolSearch";
            this.dockPanelToolSearch.OriginalSize = new System.Drawing.Size(357, 276);
            this.dockPanelToolSearch.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelToolSearch.SavedIndex = 3;
            this.dockPanelToolSearch.Size = new System.Drawing.Size(357, 672);
            this.dockPanelToolSearch.Text = "Tool Search";
            this.dockPanelToolSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanelToolSearch_Container
            // 
            this.dockPanelToolSearch_Container.AutoScroll = true;
            this.dockPanelToolSearch_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelToolSearch_Container.Name = "dockPanelToolSearch_Container";
            this.dockPanelToolSearch_Container.Size = new System.Drawing.Size(351, 644);
            this.dockPanelToolSearch_Container.TabIndex = 0;
            // 
            // dockPanelSmartTips
            // 
            this.dockPanelSmartTips.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSmartTips.Appearance.Options.UseBackColor = true;
            this.dockPanelSmartTips.Controls.Add(this.dockPanelSmartTips_Container);
            this.dockPanelSmartTips.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelSmartTips.ID = new System.Guid("67a424dc-f152-440b-a16d-7933d837bd71");
            this.dockPanelSmartTips.Location = new System.Drawing.Point(0, 0);
            this.dockPanelSmartTips.Name = "dockPanelSmartTips";
            this.dockPanelSmartTips.OriginalSize = new System.Drawing.Size(211, 200);
            this.dockPanelSmartTips.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.dockPanelSmartTips.SavedIndex = 2;
            this.dockPanelSmartTips.Size = new System.Drawing.Size(211, 672);
            this.dockPanelSmartTips.Text = "Smart Tips";
            this.dockPanelSmartTips.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanelSmartTips_Container
            // 
            this.dockPanelSmartTips_Container.AutoScroll = true;
            this.dockPanelSmartTips_Container.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSmartTips_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelSmartTips_Container.Name = "dockPanelSmartTips_Container";
            this.dockPanelSmartTips_Container.Size = new System.Drawing.Size(205, 644);
            this.dockPanelSmartTips_Container.TabIndex = 0;
            // 
            // dockPanelAnimationControl
            // 
            this.dockPanelAnimationControl.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelAnimationControl.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelAnimationControl.Appearance.Options.UseBackColor = true;
            this.dockPanelAnimationControl.Appearance.Options.UseForeColor = true;
            this.dockPanelAnimationControl.Controls.Add(this.dockPanelAnimationControl_Container);
            this.dockPanelAnimationControl.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanelAnimationControl.FloatVertical = true;
            this.dockPanelAnimationControl.ID = new System.Guid("3a9ef568-e9ce-403e-89bd-9cf6b8400dfa");
            this.dockPanelAnimationControl.Location = new System.Drawing.Point(0, 411);
            this.dockPanelAnimationControl.Name = "dockPanelAnimationControl";
            this.dockPanelAnimationControl.OriginalSize = new System.Drawing.Size(200, 169);
            this.dockPanelAnimationControl.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.dockPanelAnimationControl.SavedIndex = 2;
            this.dockPanelAnimationControl.Size = new System.Drawing.Size(754, 169);
            this.dockPanelAnimationControl.Text = "Animation Control";
            this.dockPanelAnimationControl.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelAnimationControl_Container
            // 
            this.dockPanelAnimationControl_Container.AutoScroll = true;
            this.dockPanelAnimationControl_Container.Controls.Add(this.gbxBottomControls);
            this.dockPanelAnimationControl_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelAnimationControl_Container.Name = "dockPanelAnimationControl_Container";
            this.dockPanelAnimationControl_Container.Size = new System.Drawing.Size(748, 141);
            this.dockPanelAnimationControl_Container.TabIndex = 0;
            // 
            // gbxBottomControls
            // 
            this.gbxBottomControls.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxBottomControls.Controls.Add(this.cmbxAngleSnap);
            this.gbxBottomControls.Controls.Add(this.lblAngleSnap);
            this.gbxBottomControls.Controls.Add(this.cmbxTotalScaleNum);
            this.gbxBottomControls.Controls.Add(this.groupBox7);
            this.gbxBottomControls.Controls.Add(this.lblVolume);
            this.gbxBottomControls.Controls.Add(this.rdbSelectedBones);
            this.gbxBottomControls.Controls.Add(this.rdbAllBones);
            this.gbxBottomControls.Controls.Add(this.lblSpeed);
            this.gbxBottomControls.Controls.Add(this.label4);
            this.gbxBottomControls.Controls.Add(this.cbxDeleteKey);
            this.gbxBottomControls.Controls.Add(this.trackBarSpeed);
            this.gbxBottomControls.Controls.Add(this.trackBarVolume);
            this.gbxBottomControls.Controls.Add(this.label3);
            this.gbxBottomControls.Location = new System.Drawing.Point(0, 0);
            this.gbxBottomControls.Name = "gbxBottomControls";
            this.gbxBottomControls.Size = new System.Drawing.Size(794, 117);
            this.gbxBottomControls.TabIndex = 99;
            this.gbxBottomControls.Visible = false;
            // 
            // cmbxAngleSnap
            // 
            this.cmbxAngleSnap.Items.AddRange(new object[] {
            "0",
            "10",
            "15",
            "20",
            "30",
            "45",
            "60",
            "90"});
            this.cmbxAngleSnap.Location = new System.Drawing.Point(732, 75);
            this.cmbxAngleSnap.Name = "cmbxAngleSnap";
            this.cmbxAngleSnap.Size = new System.Drawing.Size(58, 21);
            this.cmbxAngleSnap.TabIndex = 131;
            // 
            // lblAngleSnap
            // 
            this.lblAngleSnap.Location = new System.Drawing.Point(725, 60);
            this.lblAngleSnap.Name = "lblAngleSnap";
            this.lblAngleSnap.Size = new System.Drawing.Size(64, 13);
            this.lblAngleSnap.TabIndex = 130;
            this.lblAngleSnap.Text = "Angle Snap";
            this.lblAngleSnap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxTotalScaleNum
            // 
            this.cmbxTotalScaleNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTotalScaleNum.Items.AddRange(new object[] {
            "100",
            "233"});
            this.cmbxTotalScaleNum.Location = new System.Drawing.Point(2, 75);
            this.cmbxTotalScaleNum.Name = "cmbxTotalScaleNum";
            this.cmbxTotalScaleNum.Size = new System.Drawing.Size(79, 21);
            this.cmbxTotalScaleNum.TabIndex = 61;
            this.cmbxTotalScaleNum.TabStop = false;
            this.cmbxTotalScaleNum.SelectedIndexChanged += new System.EventHandler(this.cmbxTotalScaleNum_SelectedIndexChanged);
            this.cmbxTotalScaleNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationDesignForm_KeyDown);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.lblSounRecording);
            this.groupBox7.Controls.Add(this.cbxRecordSound);
            this.groupBox7.Controls.Add(this.cmbxSoundRecordSource);
            this.groupBox7.Location = new System.Drawing.Point(355, 60);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(90, 39);
            this.groupBox7.TabIndex = 74;
            this.groupBox7.TabStop = false;
            // 
            // lblVolume
            // 
            this.lblVolume.ImageIndex = 3;
            this.lblVolume.ImageList = this.imageListSound;
            this.lblVolume.Location = new System.Drawing.Point(301, 77);
            this.lblVolume.Name = "lblVolume";
            this.lblVolume.Size = new System.Drawing.Size(24, 24);
            this.lblVolume.TabIndex = 70;
            this.lblVolume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpeed
            // 
            this.lblSpeed.BackColor = System.Drawing.Color.Gainsboro;
            this.lblSpeed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSpeed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblSpeed.Location = new System.Drawing.Point(178, 86);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(42, 15);
            this.lblSpeed.TabIndex = 72;
            this.lblSpeed.Text = "1.000";
            this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // trackBarSpeed
            // 
            this.trackBarSpeed.LargeChange = 1;
            this.trackBarSpeed.Location = new System.Drawing.Point(80, 58);
            this.trackBarSpeed.Maximum = 120;
            this.trackBarSpeed.Minimum = 1;
            this.trackBarSpeed.Name = "trackBarSpeed";
            this.trackBarSpeed.Size = new System.Drawing.Size(197, 45);
            this.trackBarSpeed.TabIndex = 71;
            this.trackBarSpeed.TickFrequency = 5;
            this.trackBarSpeed.Value = 61;
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.LargeChange = 1000;
            this.trackBarVolume.Location = new System.Drawing.Point(269, 58);
            this.trackBarVolume.Maximum = 0;
            this.trackBarVolume.Minimum = -5000;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(88, 45);
            this.trackBarVolume.SmallChange = 1000;
            this.trackBarVolume.TabIndex = 69;
            this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(1, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 62;
            this.label3.Text = "maximum scales";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dockPanelSoftSelection
            // 
            this.dockPanelSoftSelection.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSoftSelection.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelSoftSelection.Appearance.Options.UseBackColor = true;
            this.dockPanelSoftSelection.Appearance.Options.UseForeColor = true;
            this.dockPanelSoftSelection.Controls.Add(this.dockPanelSoftSelection_Container);
            this.dockPanelSoftSelection.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelSoftSelection.FloatLocation = new System.Drawing.Point(83, 220);
            this.dockPanelSoftSelection.FloatSize = new System.Drawing.Size(226, 392);
            this.dockPanelSoftSelection.ID = new System.Guid("20338a04-9c91-4d50-8974-a683015092fd");
            this.dockPanelSoftSelection.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelSoftSelection.Name = "dockPanelSoftSelection";
            this.dockPanelSoftSelection.OriginalSize = new System.Drawing.Size(241, 125);
            this.dockPanelSoftSelection.SavedIndex = 1;
            this.dockPanelSoftSelection.Size = new System.Drawing.Size(226, 392);
            this.dockPanelSoftSelection.Text = "Soft Selection";
            this.dockPanelSoftSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelSoftSelection_Container
            // 
            this.dockPanelSoftSelection_Container.AutoScroll = true;
            this.dockPanelSoftSelection_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelSoftSelection_Container.Name = "dockPanelSoftSelection_Container";
            this.dockPanelSoftSelection_Container.Size = new System.Drawing.Size(222, 366);
            this.dockPanelSoftSelection_Container.TabIndex = 0;
            // 
            // dockPanelLightSettings
            // 
            this.dockPanelLightSettings.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelLightSettings.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelLightSettings.Appearance.Options.UseBackColor = true;
            this.dockPanelLightSettings.Appearance.Options.UseForeColor = true;
            this.dockPanelLightSettings.Controls.Add(this.dockPanelLightSettings_Container);
            this.dockPanelLightSettings.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelLightSettings.FloatLocation = new System.Drawing.Point(1142, 145);
            this.dockPanelLightSettings.ID = new System.Guid("f8312b12-71df-4840-b098-6117e810ccb8");
            this.dockPanelLightSettings.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelLightSettings.Name = "dockPanelLightSettings";
            this.dockPanelLightSettings.OriginalSize = new System.Drawing.Size(241, 0);
            this.dockPanelLightSettings.SavedIndex = 2;
            this.dockPanelLightSettings.Size = new System.Drawing.Size(200, 200);
            this.dockPanelLightSettings.Text = "Light Settings";
            this.dockPanelLightSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelLightSettings_Container
            // 
            this.dockPanelLightSettings_Container.AutoScroll = true;
            this.dockPanelLightSettings_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelLightSettings_Container.Name = "dockPanelLightSettings_Container";
            this.dockPanelLightSettings_Container.Size = new System.Drawing.Size(196, 174);
            this.dockPanelLightSettings_Container.TabIndex = 0;
            // 
            // dockPanelTransformList
            // 
            this.dockPanelTransformList.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelTransformList.Appearance.Options.UseBackColor = true;
            this.dockPanelTransformList.Controls.Add(this.dockPanelTransformList_Container);
            this.dockPanelTransformList.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelTransformList.FloatVertical = true;
            this.dockPanelTransformList.ID = new System.Guid("f808c80a-97c3-43e8-bf6b-65d6f3d6c233");
            this.dockPanelTransformList.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelTransformList.Name = "dockPanelTransformList";
            this.dockPanelTransformList.OriginalSize = new System.Drawing.Size(247, 35);
            this.dockPanelTransformList.SavedIndex = 1;
            this.dockPanelTransformList.Size = new System.Drawing.Size(200, 200);
            this.dockPanelTransformList.Text = "Transform List";
            this.dockPanelTransformList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelTransformList_Container
            // 
            this.dockPanelTransformList_Container.AutoScroll = true;
            this.dockPanelTransformList_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelTransformList_Container.Name = "dockPanelTransformList_Container";
            this.dockPanelTransformList_Container.Size = new System.Drawing.Size(196, 174);
            this.dockPanelTransformList_Container.TabIndex = 0;
            // 
            // dockPanelSceneHierarchy
            // 
            this.dockPanelSceneHierarchy.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSceneHierarchy.Appearance.Options.UseBackColor = true;
            this.dockPanelSceneHierarchy.Controls.Add(this.dockPanelSceneHierarchy_Container);
            this.dockPanelSceneHierarchy.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelSceneHierarchy.FloatLocation = new System.Drawing.Point(1007, 251);
            this.dockPanelSceneHierarchy.FloatSize = new System.Drawing.Size(200, 320);
            this.dockPanelSceneHierarchy.ID = new System.Guid("6417bcd8-23a4-46ab-b2cc-fcc1cafcdc80");
            this.dockPanelSceneHierarchy.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelSceneHierarchy.Name = "dockPanelSceneHierarchy";
            this.dockPanelSceneHierarchy.OriginalSize = new System.Drawing.Size(245, 200);
            this.dockPanelSceneHierarchy.SavedIndex = 3;
            this.dockPanelSceneHierarchy.Size = new System.Drawing.Size(200, 320);
            this.dockPanelSceneHierarchy.Text = "Scene Hierarchy";
            this.dockPanelSceneHierarchy.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelSceneHierarchy_Container
            // 
            this.dockPanelSceneHierarchy_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelSceneHierarchy_Container.Name = "dockPanelSceneHierarchy_Container";
            this.dockPanelSceneHierarchy_Container.Size = new System.Drawing.Size(196, 294);
            this.dockPanelSceneHierarchy_Container.TabIndex = 0;
            // 
            // dockPanelObjectList
            // 
            this.dockPanelObjectList.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelObjectList.Appearance.Options.UseBackColor = true;
            this.dockPanelObjectList.Controls.Add(this.dockPanelObjectList_Container);
            this.dockPanelObjectList.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelObjectList.FloatLocation = new System.Drawing.Point(945, 264);
            this.dockPanelObjectList.FloatSize = new System.Drawing.Size(200, 257);
            this.dockPanelObjectList.ID = new System.Guid("b8dadcf3-810e-4fca-93ab-08af9b258e99");
            this.dockPanelObjectList.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelObjectList.Name = "dockPanelObjectList";
            this.dockPanelObjectList.OriginalSize = new System.Drawing.Size(260, 200);
            this.dockPanelObjectList.SavedIndex = 3;
            this.dockPanelObjectList.Size = new System.Drawing.Size(200, 257);
            this.dockPanelObjectList.TabStop = false;
            this.dockPanelObjectList.Text = "Object List";
            this.dockPanelObjectList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelObjectList_Container
            // 
            this.dockPanelObjectList_Container.AutoScroll = true;
            this.dockPanelObjectList_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelObjectList_Container.Name = "dockPanelObjectList_Container";
            this.dockPanelObjectList_Container.Size = new System.Drawing.Size(196, 231);
            this.dockPanelObjectList_Container.TabIndex = 0;
            // 
            // dockPanelMatCap
            // 
            this.dockPanelMatCap.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelMatCap.Appearance.Options.UseBackColor = true;
            this.dockPanelMatCap.Controls.Add(this.dockPanelMatCap_Container);
            this.dockPanelMatCap.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelMatCap.ID = new System.Guid("137c9816-e0fd-43d5-8e20-5d57d8a53aec");
            this.dockPanelMatCap.Location = new System.Drawing.Point(1200, 28);
            this.dockPanelMatCap.Name = "dockPanelMatCap";
            this.dockPanelMatCap.OriginalSize = new System.Drawing.Size(79, 200);
            this.dockPanelMatCap.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelMatCap.SavedIndex = 4;
            this.dockPanelMatCap.Size = new System.Drawing.Size(79, 597);
            this.dockPanelMatCap.Text = "MatCap";
            this.dockPanelMatCap.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelMatCap_Container
            // 
            this.dockPanelMatCap_Container.AutoScroll = true;
            this.dockPanelMatCap_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelMatCap_Container.Name = "dockPanelMatCap_Container";
            this.dockPanelMatCap_Container.Size = new System.Drawing.Size(73, 569);
            this.dockPanelMatCap_Container.TabIndex = 0;
            // 
            // dockPanelMaterialLibrary2
            // 
            this.dockPanelMaterialLibrary2.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelMaterialLibrary2.Appearance.Options.UseBackColor = true;
            this.dockPanelMaterialLibrary2.Controls.Add(this.dockPanelMaterialLibrary2_Container);
            this.dockPanelMaterialLibrary2.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelMaterialLibrary2.ID = new System.Guid("62c61895-c15b-487a-9352-8669b71c2e35");
            this.dockPanelMaterialLibrary2.Location = new System.Drawing.Point(0, 298);
            this.dockPanelMaterialLibrary2.Name = "dockPanelMaterialLibrary2";
            this.dockPanelMaterialLibrary2.OriginalSize = new System.Drawing.Size(64, 299);
            this.dockPanelMaterialLibrary2.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.dockPanelMaterialLibrary2.SavedIndex = 1;
            this.dockPanelMaterialLibrary2.SavedParent = this.dockPanelSimpleMaterial;
            this.dockPanelMaterialLibrary2.Size = new System.Drawing.Size(77, 299);
            this.dockPanelMaterialLibrary2.Text = "Material Library";
            this.dockPanelMaterialLibrary2.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelMaterialLibrary2_Container
            // 
            this.dockPanelMaterialLibrary2_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelMaterialLibrary2_Container.Name = "dockPanelMaterialLibrary2_Container";
            this.dockPanelMaterialLibrary2_Container.Size = new System.Drawing.Size(71, 271);
            this.dockPanelMaterialLibrary2_Container.TabIndex = 0;
            // 
            // dockPanelSimpleMaterial
            // 
            this.dockPanelSimpleMaterial.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSimpleMaterial.Appearance.Options.UseBackColor = true;
            this.dockPanelSimpleMaterial.Controls.Add(this.dockPanelSimpleMaterial_Container);
            this.dockPanelSimpleMaterial.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelSimpleMaterial.ID = new System.Guid("cad68ff8-d155-479e-9d0d-b2cdcbfaa957");
            this.dockPanelSimpleMaterial.Location = new System.Drawing.Point(1279, 28);
            this.dockPanelSimpleMaterial.Name = "dockPanelSimpleMaterial";
            this.dockPanelSimpleMaterial.OriginalSize = new System.Drawing.Size(77, 200);
            this.dockPanelSimpleMaterial.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelSimpleMaterial.SavedIndex = 3;
            this.dockPanelSimpleMaterial.Size = new System.Drawing.Size(77, 597);
            this.dockPanelSimpleMaterial.Text = "Simple Material";
            this.dockPanelSimpleMaterial.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelSimpleMaterial_Container
            // 
            this.dockPanelSimpleMaterial_Container.Location = new System.Drawing.Point(3, 25);
            this.dockPanelSimpleMaterial_Container.Name = "dockPanelSimpleMaterial_Container";
            this.dockPanelSimpleMaterial_Container.Size = new System.Drawing.Size(71, 569);
            this.dockPanelSimpleMaterial_Container.TabIndex = 0;
            // 
            // dockPanelMathSelection
            // 
            this.dockPanelMathSelection.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelMathSelection.Appearance.ForeColor = System.Drawing.Color.Black;
            this.dockPanelMathSelection.Appearance.Options.UseBackColor = true;
            this.dockPanelMathSelection.Appearance.Options.UseForeColor = true;
            this.dockPanelMathSelection.Controls.Add(this.dockPanelMathSelection_Container);
            this.dockPanelMathSelection.Dock = DevExpress.XtraBars.Docking.DockingStyle.Float;
            this.dockPanelMathSelection.FloatLocation = new System.Drawing.Point(1049, 347);
            this.dockPanelMathSelection.FloatSize = new System.Drawing.Size(253, 213);
            this.dockPanelMathSelection.FloatVertical = true;
            this.dockPanelMathSelection.ID = new System.Guid("f935d279-6864-45c8-9e1d-085b953a485e");
            this.dockPanelMathSelection.Location = new System.Drawing.Point(-32768, -32768);
            this.dockPanelMathSelection.Name = "dockPanelMathSelection";
            this.dockPanelMathSelection.OriginalSize = new System.Drawing.Size(247, 203);
            this.dockPanelMathSelection.SavedIndex = 1;
            this.dockPanelMathSelection.Size = new System.Drawing.Size(253, 213);
            this.dockPanelMathSelection.Text = "Math Selection";
            this.dockPanelMathSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            // 
            // dockPanelMathSelection_Container
            // 
            this.dockPanelMathSelection_Container.AutoScroll = true;
            this.dockPanelMathSelection_Container.Location = new System.Drawing.Point(2, 24);
            this.dockPanelMathSelection_Container.Name = "dockPanelMathSelection_Container";
            this.dockPanelMathSelection_Container.Size = new System.Drawing.Size(249, 187);
            this.dockPanelMathSelection_Container.TabIndex = 0;
            // 
            // dockPanelSteppings
            // 
            this.dockPanelSteppings.Appearance.BackColor = System.Drawing.Color.DarkGray;
            this.dockPanelSteppings.Appearance.Options.UseBackColor = true;
        }
    }
}
