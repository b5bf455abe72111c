using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Manager of the curve (spline) animation mode (DesignMode.curveCharacterCreation). It
        /// handles the check boxes of the spline panel and draws the selected curve object's
        /// bones.
        /// </summary>
        public class CurveCharacterManager
        {
            public AnimationDesignGraphicWindow graphicWindow;
            public AnimationDesignForm mainForm;

            public CurveCharacterManager(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
                this.mainForm = (AnimationDesignForm)graphicWindow.mainForm;
            }

            /// <summary>
            /// A click on a check box of the spline panel, matched by its Name: remove, undo and
            /// redo act on the scene; the curve point tool boxes form one group.
            /// </summary>
            public void CheckBoxClick(object sender, EventArgs e)
            {
                CheckBox cbx = sender as CheckBox;
                if (cbx == null)
                {
                    return;
                }
                switch (cbx.Name)
                {
                    case "cbxRemoveCharacterCurveMode":
                        this.graphicWindow.RemoveSelectedCharacter();
                        break;
                    case "cbxUndoCurve":
                        this.graphicWindow.UndoAnimationDesign();
                        break;
                    case "cbxRedoCurve":
                        this.graphicWindow.RedoAnimationDesign();
                        break;
                    case "cbxMoveCurvePoint":
                    case "cbxCreateCurvePoint":
                    case "cbxInsertCurvePoint":
                    case "cbxScaleCurvePoint":
                    case "cbxRotateCurvePoint":
                    case "cbxMirrorSplineVertex":
                    case "cbxAttachVertex":
                    case "cbxMoveCurvePointTangent":
                    case "cbxRotateCurvePointTangent":
                        this.SelectCurvePointTool(cbx);
                        break;
                }
            }

            /// <summary>
            /// Only one curve point tool box stays checked. While one is checked, the selected
            /// curve object is in curve edit mode, so all of its points are shown.
            /// </summary>
            private void SelectCurvePointTool(CheckBox cbx)
            {
                AnimationSplineControl spline = this.mainForm.animationSplineControl;
                foreach (CheckBox tool in new CheckBox[] { spline.cbxMoveCurvePoint, spline.cbxCreateCurvePoint, spline.cbxInsertCurvePoint,
                    spline.cbxScaleCurvePoint, spline.cbxRotateCurvePoint, spline.cbxMirrorSplineVertex, spline.cbxAttachVertex,
                    spline.cbxMoveCurvePointTangent, spline.cbxRotateCurvePointTangent })
                {
                    if (tool != cbx)
                    {
                        tool.Checked = false;
                    }
                }
                CurveCharacter curveCharacter = this.graphicWindow.SelectedCharacter as CurveCharacter;
                if (curveCharacter != null)
                {
                    curveCharacter.isInCurveEditMode = cbx.Checked;
                }
                this.graphicWindow.UpdateAllViews();
            }

            /// <summary>Draws the bones of the selected curve object.</summary>
            public void Render()
            {
                CurveCharacter curveCharacter = this.graphicWindow.SelectedCharacter as CurveCharacter;
                if (curveCharacter != null)
                {
                    curveCharacter.DrawBones();
                }
            }
        }
    }
}
