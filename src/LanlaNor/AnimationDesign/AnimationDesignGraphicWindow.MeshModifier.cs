using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Manager of the x File Model Modification mode (DesignMode.meshModify). It keeps the
        /// separate undo histories of the mesh (vertex), bone positioning and body paint pages,
        /// shows the page picked by the mesh edit radio buttons, handles the page check boxes and
        /// draws the selected object's vertices and bones.
        /// </summary>
        public class MeshModifier
        {
            public AnimationDesignGraphicWindow graphicWindow;
            public AnimationDesignForm mainForm;

            private UndoRedoManager undoRedoer;
            private UndoRedoManager bonePositionerUndoRedoer;
            private UndoRedoManager bodyPaintUndoRedoer;

            // Colour of the vertex points drawn on the mesh page.
            private static readonly Color vertexColor = Color.Yellow;

            public MeshModifier(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
                this.mainForm = (AnimationDesignForm)graphicWindow.mainForm;
                this.undoRedoer = new UndoRedoManager(graphicWindow);
                this.bonePositionerUndoRedoer = new UndoRedoManager(graphicWindow);
                this.bodyPaintUndoRedoer = new UndoRedoManager(graphicWindow);
            }

            /// <summary>The vertex (mesh page) history.</summary>
            public IUndoRedo GetUndoRedoer()
            {
                return this.undoRedoer;
            }

            /// <summary>The bone positioning (bone page) history.</summary>
            public IUndoRedo GetBonePositionerUndoRedoer()
            {
                return this.bonePositionerUndoRedoer;
            }

            /// <summary>The body paint (paint page) history.</summary>
            public IUndoRedo GetBodyPaintUndoRedoer()
            {
                return this.bodyPaintUndoRedoer;
            }

            /// <summary>
            /// A click on a check box of the mesh modification pages, matched by its Name: the
            /// page undo/redo boxes step their page's history, the remove boxes take the selected
            /// object out of the scene.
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
                    case "cbxUndoBonePositioning":
                        this.bonePositionerUndoRedoer.Undo();
                        break;
                    case "cbxRedoBonePositioning":
                        this.bonePositionerUndoRedoer.Redo();
                        break;
                    case "cbxUndoPaint":
                        this.bodyPaintUndoRedoer.Undo();
                        break;
                    case "cbxRedoPaint":
                        this.bodyPaintUndoRedoer.Redo();
                        break;
                    case "cbxRemoveCharacterMeshModifyBonePage":
                    case "cbxRemoveCharacterBodyPaint":
                        this.RemoveSelectedCharacter(true);
                        break;
                }
            }

            /// <summary>
            /// One of the mesh edit radio buttons (Mesh, Bone, Paint) changed: only the page of
            /// the checked one is shown.
            /// </summary>
            public void rdbMeshEditMode_CheckedChanged(object sender, EventArgs e)
            {
                RadioButton radButton = (RadioButton)sender;
                if (!radButton.Checked)
                {
                    return;
                }
                this.mainForm.xFileMeshControl.Visible = radButton == this.mainForm.rdbMeshEdit_Mesh;
                this.mainForm.xFileBoneControl.Visible = radButton == this.mainForm.rdbMeshEdit_Bone;
                this.mainForm.xFilePaintControl.Visible = radButton == this.mainForm.rdbMeshEdit_Paint;
                this.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// An object loaded in this mode enters the scene and becomes the selected one.
            /// </summary>
            public void OnCharacterAdded(Character character)
            {
                this.graphicWindow.AddCharacter(character);
                this.graphicWindow.SelectedCharacter = character;
                this.graphicWindow.ResetCharacterNameComboBox();
                this.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Removes the selected object from the scene (checkSaving: ask to save unsaved keys
            /// when it is the last one). With the scene empty, the page histories are cleared.
            /// </summary>
            public void RemoveSelectedCharacter(bool checkSaving)
            {
                Character character = this.graphicWindow.SelectedCharacter;
                if (character == null)
                {
                    return;
                }
                if (this.graphicWindow.operationManager.OnCharacterRemoved(character, true, checkSaving)
                    && this.graphicWindow.containedCharacters.Count == 0)
                {
                    this.undoRedoer.Clear();
                    this.bonePositionerUndoRedoer.Clear();
                    this.bodyPaintUndoRedoer.Clear();
                }
                this.graphicWindow.UpdateAllViews();
            }

            /// <summary>The bone symmetry settings changed: the views are redrawn with them.</summary>
            public void OnCharacterFrameSymmetryChanged()
            {
                this.graphicWindow.UpdateAllViews();
            }

            /// <summary>On the bone page, draws the bones of the selected object.</summary>
            public void Render()
            {
                Character character = this.graphicWindow.SelectedCharacter;
                if (character != null && this.mainForm.rdbMeshEdit_Bone.Checked)
                {
                    character.DrawBones();
                }
            }

            /// <summary>
            /// On the mesh page, draws the vertices of the selected object's meshes as points,
            /// each mesh with its frame's combined matrix.
            /// </summary>
            public void RenderVertex()
            {
                Character character = this.graphicWindow.SelectedCharacter;
                if (character == null || !this.mainForm.rdbMeshEdit_Mesh.Checked)
                {
                    return;
                }
                SlimDX.Direct3D9.Device device = this.graphicWindow.device;
                bool lightingEnabled = device.GetRenderState(RenderState.Lighting) != 0;
                device.SetRenderState(RenderState.Lighting, false);
                device.VertexFormat = CustomVertex.PositionColored.Format;
                int color = vertexColor.ToArgb();
                foreach (MeshContainerDerived meshContainer in character.GetMeshContainers())
                {
                    if (meshContainer.MeshData == null || meshContainer.MeshData.Mesh == null || meshContainer.frame == null)
                    {
                        continue;
                    }
                    Mesh mesh = meshContainer.MeshData.Mesh;
                    CustomVertex.PositionColored[] points = new CustomVertex.PositionColored[mesh.VertexCount];
                    // The position is the first element of every vertex.
                    DataStream stream = mesh.LockVertexBuffer(LockFlags.ReadOnly);
                    for (int i = 0; i < points.Length; i++)
                    {
                        stream.Position = (long)i * mesh.BytesPerVertex;
                        points[i] = new CustomVertex.PositionColored(stream.Read<Vector3>(), color);
                    }
                    mesh.UnlockVertexBuffer();
                    if (points.Length > 0)
                    {
                        device.SetTransform(TransformState.World, meshContainer.frame.CombinedTransformationMatrix);
                        device.DrawUserPrimitives(PrimitiveType.PointList, points.Length, points);
                    }
                }
                device.SetRenderState(RenderState.Lighting, lightingEnabled);
            }

            /// <summary>Writes the bone and body paint page options as the table "MeshModifier".</summary>
            public void SaveCustomSettings(DataSet ds)
            {
                DataTable dt = new DataTable("MeshModifier");
                ds.Tables.Add(dt);
                dt.Columns.Add(new DataColumn("BodyPaintAir", typeof(bool)));
                dt.Columns.Add(new DataColumn("BodyPaintSharpEdge", typeof(bool)));
                dt.Columns.Add(new DataColumn("BodyPaintWeight", typeof(decimal)));
                dt.Columns.Add(new DataColumn("BoneRepositionModifiedMode", typeof(bool)));
                dt.Columns.Add(new DataColumn("FrameSpaceGismoModifyBone", typeof(bool)));
                dt.Columns.Add(new DataColumn("ScaleBoneAffectChildBones", typeof(bool)));
                dt.Columns.Add(new DataColumn("AffectStaticMeshes", typeof(bool)));

                XFilePaintControl paint = this.mainForm.xFilePaintControl;
                XFileBoneControl bone = this.mainForm.xFileBoneControl;
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr["BodyPaintAir"] = paint.rdbBodyPaintAir.Checked;
                dr["BodyPaintSharpEdge"] = paint.rdbBodyPaintSharpEdge.Checked;
                dr["BodyPaintWeight"] = paint.nudBodyPaintWeight.Value;
                dr["BoneRepositionModifiedMode"] = bone.rdbBoneRepositionModifiedMode.Checked;
                dr["FrameSpaceGismoModifyBone"] = bone.rdbFrameSpaceGismoModifyBone.Checked;
                dr["ScaleBoneAffectChildBones"] = bone.cbxScaleBoneAffectChildBones.Checked;
                dr["AffectStaticMeshes"] = bone.cbxAffectStaticMeshes.Checked;
            }

            /// <summary>Sets the page options back from the table written by SaveCustomSettings.</summary>
            public void RetrieveCustomSettings(DataSet ds)
            {
                DataTable dt = ds.Tables["MeshModifier"];
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                DataRow dr = dt.Rows[0];
                XFilePaintControl paint = this.mainForm.xFilePaintControl;
                XFileBoneControl bone = this.mainForm.xFileBoneControl;
                if ((bool)dr["BodyPaintAir"]) paint.rdbBodyPaintAir.Checked = true;
                else paint.rdbBodyPaintSolid.Checked = true;
                if ((bool)dr["BodyPaintSharpEdge"]) paint.rdbBodyPaintSharpEdge.Checked = true;
                else paint.rdbBodyPaintBlurEdge.Checked = true;
                paint.nudBodyPaintWeight.Value = Math.Max(paint.nudBodyPaintWeight.Minimum,
                    Math.Min(paint.nudBodyPaintWeight.Maximum, (decimal)dr["BodyPaintWeight"]));
                if ((bool)dr["BoneRepositionModifiedMode"]) bone.rdbBoneRepositionModifiedMode.Checked = true;
                else bone.rdbBoneRepositionInitialMode.Checked = true;
                if ((bool)dr["FrameSpaceGismoModifyBone"]) bone.rdbFrameSpaceGismoModifyBone.Checked = true;
                else bone.rdbWorldSpaceGismoModifyBone.Checked = true;
                bone.cbxScaleBoneAffectChildBones.Checked = (bool)dr["ScaleBoneAffectChildBones"];
                bone.cbxAffectStaticMeshes.Checked = (bool)dr["AffectStaticMeshes"];
            }
        }
    }
}
