using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Scene states shown in menus, radial menus and the HUD: isolation and subset modes, and
    /// whether the workplane lies in one of the world planes.
    /// </summary>
    public class SceneMiscInfo
    {
        /// <summary>A scene state the commands switch on and off.</summary>
        public class StateFlag : ReferenceContextBoolean
        {
            public override bool value
            {
                get { return this.b; }
                set { this.b = value; }
            }
        }

        /// <summary>
        /// True when the workplane lies in a world plane: its normal (the second row of the
        /// workplane matrix) runs along the world axis at axisIndex (0 = X for YZ, 1 = Y for ZX,
        /// 2 = Z for XY).
        /// </summary>
        public class WorkplaneAlignedToWorld : ReferenceContextBoolean
        {
            private AnimationDesignGraphicWindow graphicWindow;
            private int axisIndex;

            public WorkplaneAlignedToWorld(AnimationDesignGraphicWindow graphicWindow, int axisIndex)
            {
                this.graphicWindow = graphicWindow;
                this.axisIndex = axisIndex;
            }

            public override bool value
            {
                get
                {
                    if (this.graphicWindow == null || this.graphicWindow.workPlane == null) return false;
                    Matrix m = this.graphicWindow.workPlane.matrix;
                    Vector3 n = new Vector3(m.M21, m.M22, m.M23);
                    float length = n.Length();
                    if (length < 1e-6f) return false;
                    float along = this.axisIndex == 0 ? n.X : (this.axisIndex == 1 ? n.Y : n.Z);
                    return Math.Abs(Math.Abs(along) / length - 1f) < 1e-4f;
                }
            }
        }

        public StateFlag isIsolationSelectionOn = new StateFlag();
        public StateFlag unhideSubsetOn = new StateFlag();
        public StateFlag unfreezeSubsetOn = new StateFlag();
        public WorkplaneAlignedToWorld isWorkplaneAlingedToWorldXY;
        public WorkplaneAlignedToWorld isWorkplaneAlingedToWorldYZ;
        public WorkplaneAlignedToWorld isWorkplaneAlingedToWorldZX;

        public SceneMiscInfo(AnimationDesignGraphicWindow graphicWindow)
        {
            this.isWorkplaneAlingedToWorldXY = new WorkplaneAlignedToWorld(graphicWindow, 2);
            this.isWorkplaneAlingedToWorldYZ = new WorkplaneAlignedToWorld(graphicWindow, 0);
            this.isWorkplaneAlingedToWorldZX = new WorkplaneAlignedToWorld(graphicWindow, 1);
        }

        /// <summary>The isolation modes that are on, for the HUD, or "Off" when none is.</summary>
        public string GetISOString()
        {
            ArrayList on = new ArrayList();
            if (this.isIsolationSelectionOn.value) on.Add("Isolate Selection");
            if (this.unhideSubsetOn.value) on.Add("Unhide Subset");
            if (this.unfreezeSubsetOn.value) on.Add("Unfreeze Subset");
            return on.Count == 0 ? "Off" : string.Join(", ", (string[])on.ToArray(typeof(string)));
        }
    }
}
