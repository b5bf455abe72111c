using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The tool of the bottom bar's Manual Position button (Set Manipulator Position).</summary>
        public TransformMoveOp transformMoveOp;

        /// <summary>
        /// Hands the mode buttons at the top of the Visual Tools window and the modeling bottom
        /// bar's hooks the commands that do the same jobs (the menu items where there are some),
        /// and makes the tool the bar's Manual Position button opens.
        /// </summary>
        private void HandBarCommandsOn()
        {
            this.transformMoveOp = new TransformMoveOp(this);
            AnimationDesignForm f = this.mainForm;
            ModelDesignMainControl mc = f.modelDesignMainControl;
            // Each mode button switches the mode as its item of Selection > Selection Modes does.
            Hashtable modeItems = new Hashtable();
            modeItems[mc.cbxModBody] = f.mnuSetObjectMode;
            modeItems[mc.cbxModComponent] = f.mnuSetMeshMode;
            modeItems[mc.cbxModPolygon] = f.mnuSetPolygonMode;
            modeItems[mc.cbxModEdge] = f.mnuSetEdgeMode;
            modeItems[mc.cbxModVertex] = f.mnuSetVertexMode;
            modeItems[mc.cbxModBone] = f.mnuSetBoneMode;
            mc.cbxModObjectMode_Click = delegate(object sender, EventArgs e)
            {
                MenuItem mi = (MenuItem)modeItems[sender];
                if (mi != null) mi.PerformClick();
            };

            ModellingControlBottomBar bar = f.modellingControlBottomBar;
            // The box has already changed its check when the click comes; the menu follows it.
            bar.oncbxSelectionMode_Click = delegate { SetSelectionMode(bar.cbxSelectionMode.Checked); };
            // Sele's check, from the bar, the menu or a command, puts the selection mode on or off;
            // Mo, Rot, Sca or Uni checked puts it off.
            bar.cbxSelectionMode.CheckedChanged += delegate { SwitchSelectionModeManager(bar.cbxSelectionMode.Checked); };
            foreach (CheckBox manipulator in new CheckBox[] { bar.cbxMove, bar.cbxRotate, bar.cbxScale, bar.cbxUM })
            {
                manipulator.CheckedChanged += delegate(object sender, EventArgs e) { if (((CheckBox)sender).Checked) TurnOffSelectionMode(); };
            }
            bar.isBGImageOpActive = delegate { return this.currentOperation == this.setBackgroundImageOp; };
            bar.saveTransformToList = delegate { f.mnuSaveTransformToList.PerformClick(); };
            bar.loadTransformList = delegate { f.mnuLoadTransformList.PerformClick(); };
            bar.copy_Coord = this.transformManager.CopyPosition;
            bar.paste_Coord = this.transformManager.PastePosition;
            bar.zero_Coord = delegate { this.transformManager.MoveSelectionTo(Vector3.Zero); };
            bar.copy_Scale = this.transformManager.CopySize;
            bar.paste_Scale = this.transformManager.PasteSize;
            // A value typed in the Absolute (Size) or Offset (Scale) boxes moves, turns or scales the
            // selection as the Manipulation Input's boxes of the bar's mode do (Universal moves).
            NumericalTextBox[] boxes = { bar.ntxtXAbs, bar.ntxtYAbs, bar.ntxtZAbs, bar.ntxtXOffset, bar.ntxtYOffset, bar.ntxtZOffset };
            for (int i = 0; i < boxes.Length; i++)
            {
                int axis = i % 3;
                bool absolute = i < 3;
                boxes[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val)
                {
                    if (bar.cbxRotate.Checked) this.transformManager.RotateSelectionByInput(axis, val, absolute);
                    else if (bar.cbxScale.Checked) this.transformManager.ScaleSelectionByInput(axis, val, absolute);
                    else this.transformManager.MoveSelectionByInput(axis, val, absolute);
                };
            }
        }

        public partial class TransformManager
        {
            // What the bottom bar's C buttons copied: the manipulator's position, the selection's size.
            private Vector3? copiedPosition, copiedSize;

            public void CopyPosition()
            {
                Update();
                copiedPosition = ManipulatorPosition;
            }

            public void PastePosition()
            {
                if (copiedPosition != null) MoveSelectionTo(copiedPosition.Value);
            }

            /// <summary>Moves the selection so the manipulator stands at the world point p, as one undo step.</summary>
            public void MoveSelectionTo(Vector3 p)
            {
                Update();
                if (p != ManipulatorPosition) TransformSelectionsByInput(Matrix.Translation(p - ManipulatorPosition));
            }

            /// <summary>The selection's size along the manipulator's axes, as the absolute scale boxes show it.</summary>
            public void CopySize()
            {
                Update();
                Vector3 min, max;
                if (GetBounds(SelectionWorldPoints(), My3DUtil.NormalizeMatrix(matTransform), out min, out max)) copiedSize = max - min;
            }

            /// <summary>Sizes the selection to the copied size, axis by axis as the absolute scale boxes do.</summary>
            public void PasteSize()
            {
                for (int axis = 0; copiedSize != null && axis < 3; axis++)
                {
                    ScaleSelectionByInput(axis, Coord(copiedSize.Value, axis), true);
                }
            }
        }
    }
}
