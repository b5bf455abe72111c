using System.Windows.Forms;
using DevExpress.XtraBars;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The toolbar items the graphic window passes on in model design. Most stand for a main
    /// menu item and run it through the menu handlers, so toolbar and menu do the same thing; the
    /// items are told apart by their names.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The main menu item a toolbar item stands for on a click, or null.</summary>
        private MenuItem MenuItemOfBarItem(string name)
        {
            switch (name)
            {
                case "barCbxSnappingEnabled": return mainForm.mnuSnappingEnable;
                case "barCbxSnapToGridPoint": return mainForm.mnuSnappingToggleGridPoint;
                case "barCbxSnapToGridLine": return mainForm.mnuSnappingToggleGridLine;
                case "barCbxSnapToVertex": return mainForm.mnuSnappingToggleVertex;
                case "barCbxSnapToEdge": return mainForm.mnuSnappingToggleEdge;
                case "barCbxSnapToEdgeMidPoint": return mainForm.mnuSnappingToggleEdgeMidPoint;
                case "barCbxSnapToFace": return mainForm.mnuSnappingToggleFace;
                case "barCbxSnapToPolyCenter": return mainForm.mnuSnappingTogglePolygonCenter;
                case "barCbxSnapToSpline": return mainForm.mnuSnappingToggleSpline;
                case "barCbxSnapToObject": return mainForm.mnuSnappingToggleObject;
                case "barCbxSnapToMesh": return mainForm.mnuSnappingToggleMesh;
                case "barCbxSnapToPlane": return mainForm.mnuSnappingTogglePlane;
                case "barCbxToggleSmthHardEdges": return mainForm.mnuModelingToggleHardSoftEdges;
                case "barCbxShowHideTexture": return mainForm.mnuModelingToggleTextureVisible;
                case "barCbxBackFaceInGray": return mainForm.mnuModelingBackFaceInGray;
                case "barBtnToggleEdgeColor": return mainForm.mnuModelingToggleEdgeColor;
                case "barCbxPreview": return mainForm.mnuPreview;
                case "barCbxSilhouette": return mainForm.mnuSilhouette;
                case "barCbxAO": return mainForm.mnuAOEnabled;
                case "barCbxSoftSelectionEnabled": return mainForm.mnuSoftSelectionEnabled;
                case "barCbxSymmetryEnabled": return mainForm.mnuSymmetryEnabled;
                case "barBtnCollapseSubd": return mainForm.mnuCollapseSubdivision;
                case "barBtnToggleSubd": return mainForm.mnuToggleSubdivision;
                case "barBtnSubd1": return mainForm.mnuSubdivision1;
                case "barBtnSubd2": return mainForm.mnuSubdivision2;
                case "barBtnSaveScene": return mainForm.mnuSaveModelScene;
                case "barBtnSaveSceneInc": return mainForm.mnuSaveModelSceneIncremental;
                case "barBtnSaveSceneAs": return mainForm.mnuSaveModelSceneAs;
                case "barBtnOpenScene": return mainForm.mnuLoadModelScene;
                case "barBtnMergeScene": return mainForm.mnuMergeModelScene;
                case "barCbxFreeze": return mainForm.mnuFreezeMeshes;
                case "barCbxUnfreezeSubset": return mainForm.mnuUnfreezeSubset;
                case "barCbxUnhideSubset": return mainForm.mnuUnhideSubset;
                case "barCbxIsolateSelectionObject": return mainForm.mnuIsolateSelectionObject;
                case "barCbxIsolateSelectionPolygon": return mainForm.mnuIsolateSelectionPolygon;
            }
            return null;
        }

        /// <summary>The main menu item a double click stands for (the "all objects" forms), or null.</summary>
        private MenuItem MenuItemOfBarItemDoubleClick(string name)
        {
            switch (name)
            {
                case "barCbxToggleSmthHardEdges": return mainForm.mnuModelingToggleHardSoftEdgesAll;
                case "barCbxShowHideTexture": return mainForm.mnuModelingToggleTextureVisibleAll;
            }
            return null;
        }

        public void OnBarItem_Click(object sender)
        {
            Control button = sender as Control;
            if (button != null && !UIProcessBlocked)
            {
                // The 3D-Coat bar's pop-up buttons carry the captions of the File > 3D-Coat AppLink items.
                foreach (MenuItem linkItem in mainForm.mnu3DCoat_ppp.Parent.MenuItems)
                {
                    if (linkItem.Text == button.Text)
                    {
                        ((PopupControlContainer)button.Parent).HidePopup();
                        graphicWindow.OnMenuItem_Click(linkItem);
                    }
                }
                return;
            }
            BarItem item = sender as BarItem;
            if (item == null || UIProcessBlocked) return;
            if (item.Name == "barcbxSelectionBorderStyle")
            {
                // The check item has already changed its own check; the style follows it.
                SetCrossingSelection(((BarCheckItem)item).Checked);
                return;
            }
            if (item.Name == "barBtnCullMode")
            {
                // Back faces culled, no culling, front faces culled, going round.
                if (ObjectCullMode == SlimDX.Direct3D9.Cull.Counterclockwise) SetNoneCullingRenderMode();
                else if (ObjectCullMode == SlimDX.Direct3D9.Cull.None) SetFrontCullingRenderMode();
                else SetBackCullingRenderMode();
                return;
            }
            MenuItem menuItem = MenuItemOfBarItem(item.Name);
            if (menuItem != null)
            {
                graphicWindow.OnMenuItem_Click(menuItem);
                SyncBarCheckItem(item, menuItem);
            }
        }

        public void OnBarItem_DoubleClick(object sender)
        {
            BarItem item = sender as BarItem;
            if (item == null || UIProcessBlocked) return;
            MenuItem menuItem = MenuItemOfBarItemDoubleClick(item.Name);
            if (menuItem != null)
            {
                graphicWindow.OnMenuItem_Click(menuItem);
            }
        }

        /// <summary>A check item changed: its check is brought back in step with the option it stands for.</summary>
        public void OnBarItem_CheckedChanged(object sender)
        {
            BarCheckItem item = sender as BarCheckItem;
            if (item == null) return;
            MenuItem menuItem = MenuItemOfBarItem(item.Name);
            if (menuItem != null)
            {
                SyncBarCheckItem(item, menuItem);
            }
        }

        /// <summary>Only menu items whose check holds an option; the commands on objects (edges, textures, subdivision, freeze, hide) hold none.</summary>
        private bool MenuItemHoldsState(MenuItem menuItem)
        {
            return menuItem != mainForm.mnuModelingToggleHardSoftEdges && menuItem != mainForm.mnuModelingToggleTextureVisible
                && menuItem != mainForm.mnuModelingToggleEdgeColor && menuItem != mainForm.mnuCollapseSubdivision
                && menuItem != mainForm.mnuToggleSubdivision && menuItem != mainForm.mnuSubdivision1 && menuItem != mainForm.mnuSubdivision2
                && menuItem != mainForm.mnuFreezeMeshes && menuItem != mainForm.mnuUnfreezeSubset && menuItem != mainForm.mnuUnhideSubset;
        }

        private void SyncBarCheckItem(BarItem item, MenuItem menuItem)
        {
            BarCheckItem check = item as BarCheckItem;
            if (check != null && MenuItemHoldsState(menuItem) && check.Checked != menuItem.Checked)
            {
                check.Checked = menuItem.Checked;
            }
        }
    }
}
