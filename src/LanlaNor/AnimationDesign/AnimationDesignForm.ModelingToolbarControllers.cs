using System.Collections;
#if USE_D3D_DIALOG
#endif
using System;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using DataTable = System.Data.DataTable;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {
        #region ModelingSnappingControler
        private partial class ModelingSnappingControler {

            void BarItemClicked(object sender, ItemClickEventArgs e) {
                Control cbx = null;
                if (e.Item == mainForm.barCbxSnapToGridPoint) {
                    cbx = mainForm.cbxSnapToGridPoint;
                }
                else if (e.Item == mainForm.barCbxSnapToGridLine) {
                    cbx = mainForm.cbxSnapToGridLine;
                }
                else if (e.Item == mainForm.barCbxSnapToVertex) {
                    cbx = mainForm.cbxSnapToVertex;
                }
                else if (e.Item == mainForm.barCbxSnapToEdge) {
                    cbx = mainForm.cbxSnapToEdge;
                }
                else if (e.Item == mainForm.barCbxSnapToEdgeMidPoint) {
                    cbx = mainForm.cbxSnapToEdgeMidPoint;
                }
                else if (e.Item == mainForm.barCbxSnapToFace) {
                    cbx = mainForm.cbxSnapToFace;
                }
                else if (e.Item == mainForm.barCbxSnapToPolyCenter) {
                    cbx = mainForm.cbxSnapToPolygonCenter;
                }
                else if (e.Item == mainForm.barCbxSnapToSpline) {
                    cbx = mainForm.cbxSnapToSpline;
                }
                else if (e.Item == mainForm.barCbxSnapToObject) {
                    cbx = mainForm.cbxSnapToObject;
                }
                else if (e.Item == mainForm.barCbxSnapToMesh) {
                    cbx = mainForm.cbxSnapToMesh;
                }
                else if (e.Item == mainForm.barCbxSnapToPlane)
                {
                    cbx = mainForm.cbxSnapToPlane;
                }
                if (cbx != null) {
                    cbx_MouseUp(cbx, new MouseEventArgs(MouseButtons.Left, 0, 1, 1, 0), false);
                }
            }

            public void OnSnappingOptionChangedInButtonControl() {
                cbxCheckChangeEventBlocked = true;
                OnSnappingOptionChangedInButtonControl(false, false);
                cbxCheckChangeEventBlocked = false;
            }

            public void OnSnappingOptionChangedFromMenu() {
                cbxCheckChangeEventBlocked = true;
                menuCheckChangeBlocked = true;
                mainForm.modellingControlBottomBar.cbxSnapToGridPoint.Checked = mainForm.mnuSnappingGridPoint.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToGridLine.Checked = mainForm.mnuSnappingGridLine.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToVertex.Checked = mainForm.mnuSnappingVertex.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToEdge.Checked = mainForm.mnuSnappingEdge.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked = mainForm.mnuSnappingEdgeMidPoint.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToFace.Checked = mainForm.mnuSnappingFace.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToPolyCenter.Checked = mainForm.mnuSnappingPolygonCenter.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToSpline.Checked = mainForm.mnuSnappingSpline.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToObject.Checked = mainForm.mnuSnappingObject.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToMesh.Checked = mainForm.mnuSnappingMesh.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToPlane.Checked = mainForm.mnuSnappingPlane.Checked;
                OnSnappingOptionChangedInButtonControl(false, true);
                cbxCheckChangeEventBlocked = false;
                menuCheckChangeBlocked = false;
            }

            public void OnSnappingOptionChangedFromBar() {
                mainForm.modellingControlBottomBar.cbxSnapToGridPoint.Checked = mainForm.cbxSnapToGridPoint.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToGridLine.Checked = mainForm.cbxSnapToGridLine.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToVertex.Checked = mainForm.cbxSnapToVertex.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToEdge.Checked = mainForm.cbxSnapToEdge.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked = mainForm.cbxSnapToEdgeMidPoint.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToFace.Checked = mainForm.cbxSnapToFace.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToPolyCenter.Checked = mainForm.cbxSnapToPolygonCenter.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToSpline.Checked = mainForm.cbxSnapToSpline.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToObject.Checked = mainForm.cbxSnapToObject.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToMesh.Checked = mainForm.cbxSnapToMesh.Checked;
                mainForm.modellingControlBottomBar.cbxSnapToPlane.Checked = mainForm.cbxSnapToPlane.Checked;
                OnSnappingOptionChangedInButtonControl(true, false);
            }

            void OnSnappingOptionChangedInButtonControl(bool isChangeOriginatedFormBar, bool isChangeOriginatedFromMenu) {
                if (!isChangeOriginatedFromMenu && !menuCheckChangeBlocked) {
                    mainForm.mnuSnappingGridPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridPoint.Checked;
                    mainForm.mnuSnappingGridLine.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridLine.Checked;
                    mainForm.mnuSnappingVertex.Checked = mainForm.modellingControlBottomBar.cbxSnapToVertex.Checked;
                    mainForm.mnuSnappingEdge.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdge.Checked;
                    mainForm.mnuSnappingEdgeMidPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked;
                    mainForm.mnuSnappingFace.Checked = mainForm.modellingControlBottomBar.cbxSnapToFace.Checked;
                    mainForm.mnuSnappingPolygonCenter.Checked = mainForm.modellingControlBottomBar.cbxSnapToPolyCenter.Checked;
                    mainForm.mnuSnappingSpline.Checked = mainForm.modellingControlBottomBar.cbxSnapToSpline.Checked;
                    mainForm.mnuSnappingObject.Checked = mainForm.modellingControlBottomBar.cbxSnapToObject.Checked;
                    mainForm.mnuSnappingMesh.Checked = mainForm.modellingControlBottomBar.cbxSnapToMesh.Checked;
                    mainForm.mnuSnappingPlane.Checked = mainForm.modellingControlBottomBar.cbxSnapToPlane.Checked;
                }
                if (!isChangeOriginatedFormBar) {
                    mainForm.cbxSnapToGridPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridPoint.Checked;
                    mainForm.cbxSnapToGridLine.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridLine.Checked;
                    mainForm.cbxSnapToVertex.Checked = mainForm.modellingControlBottomBar.cbxSnapToVertex.Checked;
                    mainForm.cbxSnapToEdge.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdge.Checked;
                    mainForm.cbxSnapToEdgeMidPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked;
                    mainForm.cbxSnapToFace.Checked = mainForm.modellingControlBottomBar.cbxSnapToFace.Checked;
                    mainForm.cbxSnapToPolygonCenter.Checked = mainForm.modellingControlBottomBar.cbxSnapToPolyCenter.Checked;
                    mainForm.cbxSnapToSpline.Checked = mainForm.modellingControlBottomBar.cbxSnapToSpline.Checked;
                    mainForm.cbxSnapToObject.Checked = mainForm.modellingControlBottomBar.cbxSnapToObject.Checked;
                    mainForm.cbxSnapToMesh.Checked = mainForm.modellingControlBottomBar.cbxSnapToMesh.Checked;
                    mainForm.cbxSnapToPlane.Checked = mainForm.modellingControlBottomBar.cbxSnapToPlane.Checked;
                }

                mainForm.mnuSnappingToggleGridPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridPoint.Checked;
                mainForm.mnuSnappingToggleGridLine.Checked = mainForm.modellingControlBottomBar.cbxSnapToGridLine.Checked;
                mainForm.mnuSnappingToggleVertex.Checked = mainForm.modellingControlBottomBar.cbxSnapToVertex.Checked;
                mainForm.mnuSnappingToggleEdge.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdge.Checked;
                mainForm.mnuSnappingToggleEdgeMidPoint.Checked = mainForm.modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked;
                mainForm.mnuSnappingToggleFace.Checked = mainForm.modellingControlBottomBar.cbxSnapToFace.Checked;
                mainForm.mnuSnappingTogglePolygonCenter.Checked = mainForm.modellingControlBottomBar.cbxSnapToPolyCenter.Checked;
                mainForm.mnuSnappingToggleSpline.Checked = mainForm.modellingControlBottomBar.cbxSnapToSpline.Checked;
                mainForm.mnuSnappingToggleObject.Checked = mainForm.modellingControlBottomBar.cbxSnapToObject.Checked;
                mainForm.mnuSnappingToggleMesh.Checked = mainForm.modellingControlBottomBar.cbxSnapToMesh.Checked;
                mainForm.mnuSnappingTogglePlane.Checked = mainForm.modellingControlBottomBar.cbxSnapToPlane.Checked;
            }

            void SetOptionButtonColor(CheckButton cbx) {
                cbx.ForeColor= cbx.Parent.BackColor;
                cbx.Appearance.ForeColor = cbx.Parent.BackColor;
                cbx.Appearance.BackColor = cbx.Parent.BackColor;
            }

            private void popupControlContainerSnapping_Popup(object sender, EventArgs e) {
                foreach (CheckButton cbx in mainForm.popupControlContainerSnapping.Controls) {
                    SetOptionButtonColor(cbx);
                }
            }

            private void cbx_CheckedChanged(object sender, EventArgs e) {
                CheckButton cbx = (CheckButton)sender;
                SetOptionButtonColor(cbx);
                if(!cbxCheckChangeEventBlocked)
                    OnSnappingOptionChangedFromBar();
            }

            private void cbx_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
                cbx_MouseUp(sender, e, true);
            }
            public void cbx_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e, bool isDirectBtn) {
                Control ctr = (Control)sender;
                Rectangle recTest = new Rectangle(new Point(0, 0), ctr.Size);
                if (recTest.Contains(e.X, e.Y)) {
                    if (e.Button == MouseButtons.Left) {
                        foreach (CheckButton cbx in mainForm.popupControlContainerSnapping.Controls) {
                            if (isDirectBtn) {
                                if (cbx != ctr) {
                                    cbx.Checked = false;
                                }
                            }
                            else {
                                if (Control.ModifierKeys == Keys.Control) {
                                    if (cbx == ctr) {
                                        cbx.Checked = !cbx.Checked;
                                    }
                                }
                                else if (Control.ModifierKeys == Keys.Shift) {
                                    cbx.Checked = false;
                                }
                                else {
                                    if (cbx != ctr) {
                                        cbx.Checked = false;
                                    }
                                    else {
                                        cbx.Checked = !cbx.Checked;
                                    }
                                }
                            }

                        }
                        if (isDirectBtn) {
                            mainForm.popupControlContainerSnapping.HidePopup();
                        }
                    }
                    else if (e.Button == MouseButtons.Middle) {
                        foreach (CheckButton cbx in mainForm.popupControlContainerSnapping.Controls) {
                            if (isDirectBtn) {
                                if (cbx != ctr && cbx.Checked) {
                                    cbx.Checked = false;
                                }
                            }
                            else {
                                cbx.Checked = false;
                            }

                        }
                    }
                    else if (e.Button == MouseButtons.Right && !isDirectBtn) {
                        foreach (CheckButton cbx in mainForm.popupControlContainerSnapping.Controls) {
                            if (cbx != ctr) {
                                cbx.Checked = !cbx.Checked;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ModelingSelectionToolController
        private class ModelingSelectionToolController
        {

            private AnimationDesignForm mainForm;

            public ModelingSelectionToolController(AnimationDesignForm mainForm)
            {
                this.mainForm = mainForm;
                foreach (Control ctr in this.mainForm.popupControlContainerSelectionTool.Controls)
                {
                    ctr.MouseUp += new System.Windows.Forms.MouseEventHandler(Control_MouseUp);
                }
            }

            private void Control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                Control ctr = (Control)sender;
                Rectangle recTest = new Rectangle(new Point(0, 0), ctr.Size);
                if (recTest.Contains(e.X, e.Y))
                {
                    if (sender == mainForm.btnRectangleSelection)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuSqareMarquee);
                    }
                    else if (sender == mainForm.btnCircleSelection)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuCircleMarquee);
                    }
                    else if (sender == mainForm.btnLassoSelection)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuLassoMarquee);
                    }
                    else if (sender == mainForm.btnFenceSelection)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuFenceMarquee);
                    }
                    mainForm.popupControlContainerSelectionTool.HidePopup();
                }
            }

        }
        #endregion

        #region ModelingCullModeController
        private class ModelingCullModeController
        {

            private AnimationDesignForm mainForm;

            public ModelingCullModeController(AnimationDesignForm mainForm)
            {
                this.mainForm = mainForm;
                foreach (Control ctr in this.mainForm.popupControlContainerCullMode.Controls)
                {
                    ctr.MouseUp += new System.Windows.Forms.MouseEventHandler(Control_MouseUp);
                }
            }

            private void Control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                Control ctr = (Control)sender;
                Rectangle recTest = new Rectangle(new Point(0, 0), ctr.Size);
                if (recTest.Contains(e.X, e.Y))
                {
                    if (sender == mainForm.btnModelingCullBack)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuModelingCullBackFacing);
                    }
                    else if (sender == mainForm.btnModelingCullNone)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuModelingCullNone);
                    }
                    else if (sender == mainForm.btnModelingCullFront)
                    {
                        ((AnimationDesignGraphicWindow)mainForm.graphicWindow).OnMenuItem_Click(mainForm.mnuModelingCullFrontFacing);
                    }
                    mainForm.popupControlContainerCullMode.HidePopup();
                }
            }

        }
        #endregion

        #region ModelingSymmetryCutController
        private class ModelingSymmetryCutController
        {

            private AnimationDesignForm mainForm;
            public bool symmetryCutPopupShown;

            public ModelingSymmetryCutController(AnimationDesignForm mainForm)
            {
                this.mainForm = mainForm;
                popup = this.mainForm.popupControlContainerSymmetryCut;
                foreach (Control ctr in this.mainForm.popupControlContainerSymmetryCut.Controls)
                {
                    ctr.MouseUp += new System.Windows.Forms.MouseEventHandler(Control_MouseUp);
                }
                this.mainForm.popupControlContainerSymmetryCut.MouseMove += new System.Windows.Forms.MouseEventHandler(this.popupControlContainerSymmetryCut_MouseMove);
                this.mainForm.popupControlContainerSymmetryCut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.popupControlContainerSymmetryCut_MouseDown);
                this.mainForm.popupControlContainerSymmetryCut.Popup += new System.EventHandler(this.popupControlContainerSymmetryCut_Popup);

                this.mainForm.popupControlContainerSymmetryCut.CloseUp += new System.EventHandler(this.popupControlContainerSymmetryCut_CloseUp);
                this.mainForm.cbxSymmetrAxisX.CheckedChanged += new System.EventHandler(this.cbxSymmetrAxis_CheckedChanged);
                this.mainForm.cbxSymmetrAxisY.CheckedChanged += new System.EventHandler(this.cbxSymmetrAxis_CheckedChanged);
                this.mainForm.cbxSymmetrAxisZ.CheckedChanged += new System.EventHandler(this.cbxSymmetrAxis_CheckedChanged);
            }

            private Point MLBPt;
            private DevExpress.XtraBars.PopupControlContainer popup;

            void popupControlContainerSymmetryCut_MouseMove(object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.Left)
                {
                    var frm = popup.FindForm();
                    Point newPt = new Point(frm.Location.X + e.X - MLBPt.X, frm.Location.Y + e.Y - MLBPt.Y);
                    frm.Location = newPt;
                }
            }
            void popupControlContainerSymmetryCut_MouseDown(object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.Left) {
                    MLBPt = new Point(e.X, e.Y);
                }
            }
            void popupControlContainerSymmetryCut_CloseUp(object sender, EventArgs e) {
                symmetryCutPopupShown = false;
            }
            void popupControlContainerSymmetryCut_Popup(object sender, EventArgs e) {
                symmetryCutPopupShown = true;
                AnimationDesignGraphicWindow win = (AnimationDesignGraphicWindow)mainForm.graphicWindow;
                win.modelDesigner.temporaryAxisPlaneToShow = mainForm.GetShortcutSymmetryAxis();
                win.modelDesigner.symmetryAxisOptionJusetSet = true;
                win.UpdateAllViews();
                mainForm.cbxSymmetrAxisX.Checked = mainForm.mnuSymmetryX.Checked;
                mainForm.cbxSymmetrAxisY.Checked = mainForm.mnuSymmetryY.Checked;
                mainForm.cbxSymmetrAxisZ.Checked = mainForm.mnuSymmetryZ.Checked;
            }

            private void cbxSymmetrAxis_CheckedChanged(object sender, EventArgs e) {
                AnimationDesignGraphicWindow win = (AnimationDesignGraphicWindow)mainForm.graphicWindow;
                var cbx = (CheckEdit)sender;
                if (cbx.Checked) {
                    if (cbx == mainForm.cbxSymmetrAxisX) {
                        mainForm.SetShortcutSymmetryAxis(0);
                        win.modelDesigner.temporaryAxisPlaneToShow = mainForm.GetShortcutSymmetryAxis();
                        win.modelDesigner.symmetryAxisOptionJusetSet = true;
                        win.UpdateAllViews();
                        mainForm.cbxSymmetrAxisX.Enabled = false;
                        mainForm.cbxSymmetrAxisY.Enabled = true;
                        mainForm.cbxSymmetrAxisZ.Enabled = true;
                        mainForm.cbxSymmetrAxisX.Checked = true;
                        mainForm.cbxSymmetrAxisY.Checked = false;
                        mainForm.cbxSymmetrAxisZ.Checked = false;
                    }
                    else if (cbx == mainForm.cbxSymmetrAxisY) {
                        mainForm.SetShortcutSymmetryAxis(1);
                        win.modelDesigner.temporaryAxisPlaneToShow = mainForm.GetShortcutSymmetryAxis();
                        win.modelDesigner.symmetryAxisOptionJusetSet = true;
                        win.UpdateAllViews();
                        mainForm.cbxSymmetrAxisX.Enabled = true;
                        mainForm.cbxSymmetrAxisY.Enabled = false;
                        mainForm.cbxSymmetrAxisZ.Enabled = true;
                        mainForm.cbxSymmetrAxisX.Checked = false;
                        mainForm.cbxSymmetrAxisY.Checked = true;
                        mainForm.cbxSymmetrAxisZ.Checked = false;
                    }
                    else if (cbx == mainForm.cbxSymmetrAxisZ) {
                        mainForm.SetShortcutSymmetryAxis(2);
                        win.modelDesigner.temporaryAxisPlaneToShow = mainForm.GetShortcutSymmetryAxis();
                        win.modelDesigner.symmetryAxisOptionJusetSet = true;
                        win.UpdateAllViews();
                        mainForm.cbxSymmetrAxisX.Enabled = true;
                        mainForm.cbxSymmetrAxisY.Enabled = true;
                        mainForm.cbxSymmetrAxisZ.Enabled = false;
                        mainForm.cbxSymmetrAxisX.Checked = false;
                        mainForm.cbxSymmetrAxisY.Checked = false;
                        mainForm.cbxSymmetrAxisZ.Checked = true;
                    }
                }
            }

            private void Control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                Control ctr = (Control)sender;
                Rectangle recTest = new Rectangle(new Point(0, 0), ctr.Size);
                if (recTest.Contains(e.X, e.Y))
                {
                    AnimationDesignGraphicWindow win = (AnimationDesignGraphicWindow)mainForm.graphicWindow;
                    if (sender == mainForm.btnRemoveNegativeWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemoveNegativeWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnRemovePositiveWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemovePositiveWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnRemoveNegativeNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemoveNegativeNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnRemovePositiveNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemovePositiveNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnRemoveLessGeoSideWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemoveLessGeoSideWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnRemoveLessGeoSideNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutRemoveLessGeoSideNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_XWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceXWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_YWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceYWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_ZWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceZWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_XNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceXNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_YNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceYNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                    if (sender == mainForm.btnWorldSpace_ZNoWeld)
                    {
                        win.OnMenuItem_Click(mainForm.mnuSymmetryCutWorldSpaceZNoWeld);
                        mainForm.popupControlContainerSymmetryCut.HidePopup();
                        return;
                    }
                }
            }

        }
        #endregion

        #region ModelingWindowListController

        private partial class ModelingWindowListController
        {

            private AnimationDesignForm mainForm;
            private Point MLBPt;
            private DevExpress.XtraBars.PopupControlContainer popup;

            Hashtable cbx_dp_table;
            Hashtable dp_cbx_table;
        }

        #endregion
    }
}
