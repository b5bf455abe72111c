namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The snapping targets the tools use. A target is on when snapping as a whole is enabled
    /// and the target's button of the modeling bottom bar is checked.
    /// </summary>
    public class SnappingManager
    {
        private ModelDesigner modelDesigner;

        public SnappingManager(ModelDesigner modelDesigner)
        {
            this.modelDesigner = modelDesigner;
        }

        private ModellingControlBottomBar BottomBar
        {
            get { return this.modelDesigner.mainForm != null ? this.modelDesigner.mainForm.modellingControlBottomBar : null; }
        }

        /// <summary>True when snapping as a whole is switched on, and Space is not held while Edit > Preference has Space disable it.</summary>
        public bool SnappingEnabled
        {
            get { return this.BottomBar != null && this.BottomBar.SnappingEnabled && !(ModelDesigner.DisableSnappingBySpace && this.modelDesigner.mainForm.Key_Space_Down); }
        }

        public bool SnapToVertex { get { return this.SnappingEnabled && this.BottomBar.cbxSnapToVertex.Checked; } }
        public bool SnapToEdgeMidPoint { get { return this.SnappingEnabled && this.BottomBar.SnapToEdgeMidPoint; } }
        public bool SnapToEdge { get { return this.SnappingEnabled && this.BottomBar.SnapToEdge; } }
        public bool SnapToFace { get { return this.SnappingEnabled && this.BottomBar.cbxSnapToFace.Checked; } }
        public bool SnapToPolyCenter { get { return this.SnappingEnabled && this.BottomBar.SnapToPolyCenter; } }
        public bool SnapToSpline { get { return this.SnappingEnabled && this.BottomBar.SnapToSpline; } }
        public bool SnapToPlane { get { return this.SnappingEnabled && this.BottomBar.SnapToPlane; } }
        public bool SnapToGridPoint { get { return this.SnappingEnabled && this.BottomBar.SnapToGridPoint; } }
        public bool SnapToGridLine { get { return this.SnappingEnabled && this.BottomBar.SnapToGridLine; } }
        public bool SnapToObject { get { return this.SnappingEnabled && this.BottomBar.SnapToObject; } }
        public bool SnapToMesh { get { return this.SnappingEnabled && this.BottomBar.SnapToMesh; } }
    }
}
