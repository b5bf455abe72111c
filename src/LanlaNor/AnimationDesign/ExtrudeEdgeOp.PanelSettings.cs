using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        /// <summary>The preview form while one is open; the form clears it when it closes.</summary>
        protected ExtrusionPreviewFormDerived extrudPreviewForm;

        ExtrudeEdgeCtrl Ctrl
        {
            get
            {
                return modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl;
            }
        }

        public ExtrudeEdgeOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxExtrude, modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl)
        {
            Ctrl.btnExtrudeClick += new ExtrudeEdgeCtrl.BtnClick(this.btnExtrude_Click);
            Ctrl.btnPreviewClick += new ExtrudeEdgeCtrl.BtnClick(this.btnPreview_Click);
            Ctrl.onExtrudStyleChanged += new ExtrudeEdgeCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
            Ctrl.onExtrudValueChanged += new ExtrudeEdgeCtrl.OnExtrudValueChanged(this.OnExtrudValueChanged);
            Ctrl.onScaleValueChanged += new ExtrudeEdgeCtrl.OnScaleValueChanged(this.OnExtrudValueChanged);
        }

        /// <summary>The panel's flat style Segments: the rings the wall is cut into.</summary>
        protected override int Segment
        {
            get
            {
                return Ctrl.Segment;
            }
            set
            {
                Ctrl.Segment = value;
            }
        }

        /// <summary>A style or direction change rebuilds an open preview (a shoulder style one is the chamfer's).</summary>
        private void OnExtrudStyleChanged()
        {
            modelDesigner.chamferEdgeOp.OnExtrudStyleChanged();
            if (extrudPreviewForm != null)
            {
                extrudPreviewForm.OnExtrudStyleChanged();
            }
        }

        /// <summary>An amount or inset scale change moves an open preview again; a shoulder style one is rebuilt.</summary>
        private void OnExtrudValueChanged()
        {
            modelDesigner.chamferEdgeOp.OnExtrudStyleChanged();
            if (extrudPreviewForm != null)
            {
                extrudPreviewForm.OnExtrudValueChanged(Ctrl.nudPtxPairExtrude.Value);
            }
        }

        /// <summary>Apply: the selected open edges are extruded by the panel's amount and kept as one undo step.</summary>
        private void btnExtrude_Click(object sender, EventArgs e)
        {
            // Shoulder style is the edge chamfer in its extrude style, which reads this panel.
            if (shoulderStyleExtusion)
            {
                modelDesigner.chamferEdgeOp.btnExtrude_Click(sender, e);
                return;
            }
            if (modelDesigner.UIProcessBlocked || extrudPreviewForm != null || EmptyExtrusion)
            {
                return;
            }
            if (ExtrudPreview())
            {
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                modelDesigner.undoRedoManager.RemoveRedundantData();
                UpdateExtrudedComponents();
            }
            this.extrudeGroupSorted = false;
            this.extrudeUnits.Clear();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Preview: the extrusion is shown in a form that keeps or undoes it, and follows the panel meanwhile.</summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (shoulderStyleExtusion)
            {
                modelDesigner.chamferEdgeOp.btnPreview_Click(sender, e);
                return;
            }
            if (modelDesigner.UIProcessBlocked || extrudPreviewForm != null)
            {
                return;
            }
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                extrudPreviewForm = new ExtrusionPreviewFormDerived(this, graphicWindow, null);
                extrudPreviewForm.Show();
            }
        }

        /// <summary>
        /// Ends a kept extrusion: each unit's final update, its mesh rebuilt and its character's
        /// profile data recomputed. The base's form walks polygon extrusion units instead.
        /// </summary>
        private new void UpdateExtrudedComponents()
        {
            ArrayList characterHolders = new ArrayList();
            foreach (ExtrudeUnit unit in this.extrudeUnits)
            {
                unit.FinalUpdate();
                unit.component.UpdateMesh();
                if (!characterHolders.Contains(unit.component.characterHolder))
                {
                    characterHolders.Add(unit.component.characterHolder);
                }
            }
            foreach (CharacterHolder ch in characterHolders)
            {
                ch.ComputeProfileData();
            }
            modelDesigner.changeFlags.selectionChanged = true;
        }

        /// <summary>Common extrusion directions of all groups when they move together (horizontal / vertical edge normals).</summary>
        protected SlimDX.Vector3 averageNormalH;
        protected SlimDX.Vector3 averageNormalV;

        /// <summary>Set while an outside caller drives the axis move in channeled mode.</summary>
        protected bool externalCallAxisMove_New;

        /// <summary>Inset style: the extruded vertices are scaled about their group center instead of moved.</summary>
        public bool IsInsetStyle
        {
            get
            {
                return Ctrl.rdbInset.Checked;
            }
        }

        /// <summary>Scale applied about the group center in inset style; 1 leaves the vertices in place.</summary>
        public float TotalScale
        {
            get
            {
                return Ctrl.nudPtxPairScale.Value;
            }
        }

        /// <summary>Each edge's horizontal normal is tilted by SlopeAngle.</summary>
        protected bool SlopeDirection
        {
            get
            {
                return Ctrl.rdbSlopeAngle.Checked;
            }
        }

        /// <summary>Slope angle in degrees.</summary>
        protected float SlopeAngle
        {
            get
            {
                return (float)Ctrl.nudSlopeAngle.Value;
            }
        }

        /// <summary>Each group moves along its own directions rather than one shared direction.</summary>
        protected bool extrudeSeparately
        {
            get
            {
                return Ctrl.rdbIndividualDir.Checked;
            }
        }

        /// <summary>Each group moves along its average normal.</summary>
        protected bool AveNormalDiretion
        {
            get
            {
                return Ctrl.rdbAveNormalDiretion.Checked;
            }
        }

        /// <summary>Each vertex moves along its direction from the group center.</summary>
        protected bool CenterlDiretion
        {
            get
            {
                return Ctrl.rdbCenterlDiretion.Checked;
            }
        }

        /// <summary>Horizontal edge normals are used rather than vertical ones.</summary>
        protected bool extrudeHorizontaly
        {
            get
            {
                return Ctrl.cbxExtrudeH.Checked;
            }
        }

        /// <summary>An extrusion of amount zero changes nothing.</summary>
        public bool EmptyExtrusion
        {
            get
            {
                return Ctrl.nudPtxPairExtrude.Value == 0;
            }
        }

        /// <summary>Rounded shoulder profile, as set on the panel.</summary>
        public bool Rounded
        {
            get
            {
                return Ctrl.cbxRounded.Checked;
            }
            set
            {
                Ctrl.cbxRounded.Checked = value;
            }
        }

        /// <summary>True when the shoulder style is chosen on the panel.</summary>
        public bool shoulderStyleExtusion
        {
            get
            {
                return Ctrl.rdbShoulderStyle.Checked;
            }
        }

        /// <summary>Number of segments across the shoulder.</summary>
        public int ShoulderSegment
        {
            get
            {
                return (int)Ctrl.nudSeg_ShoulderStyle.Value;
            }
            set
            {
                My3DUtil.SetNudControlValue(value, Ctrl.nudSeg_ShoulderStyle);
            }
        }

        /// <summary>The panel's "Extrude scale" value; the chamfer in extrude style pushes its points by it.</summary>
        public float ExtrudeScale
        {
            get
            {
                return (float)Ctrl.nudExtrudeScale.Value;
            }
        }

        /// <summary>Number of offset segments.</summary>
        public int OffsetSegment
        {
            get
            {
                return (int)Ctrl.nudOffsetSeg.Value;
            }
            set
            {
                My3DUtil.SetNudControlValue(value, Ctrl.nudOffsetSeg);
            }
        }

        /// <summary>
        /// Moves the mirror of a vertex only when symmetry is on and the vertex is on the center
        /// line or on the side of the unit's selected edges. Edge-insert vertices come in as BaseVertex.
        /// </summary>
        private void MoveSymmetryVertex(ExtrudeUnit u, BaseVertex baseVert)
        {
            Vertex vert = (Vertex)baseVert;
            if (BaseVertex.ContainedInComponent(vert))
                if (modelDesigner.IsSymmetryFlagOn)
                    if (u.component.symmetryAxis > -1)
                        if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter || u.hasSelectedPositiveEdge && vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive || u.hasSelectedNegativeEdge && (!vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive))
                        {
                            Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                        }
        }
    }
}
