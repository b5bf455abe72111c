/*
 * Gives each selected mesh of the selected editable characters a random uniform scale and rotation
 * about the mean of its vertex positions. The constructor hooks RandomPose into the panel's
 * delegate, and the panel's ranges and enable flags are read again for every mesh. RandomPose
 * collects the meshes, opens one temporary undo entry, rewrites each mesh's vertex positions in
 * place, then confirms the entry and redraws all views.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The mesh replace tool. Its Random Pose button turns each selected mesh about its own centre
    /// by random angles within the panel's X, Y and Z ranges (degrees) and scales it by a random
    /// factor within the scale range; disabled ranges are left out.
    /// </summary>
    public class ComponentShapeReplaceOp : BaseModelingOperation
    {
        /// <summary>
        /// One generator serves every call, so the random values drawn by successive poses continue
        /// a single sequence.
        /// </summary>
        private Random random = new Random();

        private ComponentShapeReplaceCtrl Ctrl
        {
            get { return modelDesigner.mainForm.componentModControl.componentShapeReplaceCtrl; }
        }

        public ComponentShapeReplaceOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxShapeReplace, modelDesigner.mainForm.componentModControl.componentShapeReplaceCtrl)
        {
            gbxSettings = Ctrl.gbxMain;
            Ctrl.randomPose = new ComponentShapeReplaceCtrl.RandomPose(this.RandomPose);
        }

        /// <summary>A random value between a and b, in either order.</summary>
        private float Between(float a, float b)
        {
            // For example, a = 10, b = -10 and NextDouble 0.25 give 10 + 0.25 * (-20) = 5.
            return a + (float)random.NextDouble() * (b - a);
        }

        /// <summary>Gives each selected mesh a random pose, as one undo step.</summary>
        private void RandomPose()
        {
            if (modelDesigner.UIProcessBlocked) return;
            ArrayList meshes = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c.Disabled || !c.selected) continue;
                    // For a subdivided mesh, its baseMeshComponent is posed instead.
                    meshes.Add(c.Subdivided ? (Component)c.baseMeshComponent : c);
                }
            }
            if (meshes.Count == 0) return;
            // The undo entry is opened only once there is at least one mesh, and it is confirmed
            // after all meshes are posed, so the batch undoes as one step.
            modelDesigner.undoRedoManager.CreateTemperary("Random pose", null, meshes);
            foreach (Component mesh in meshes)
            {
                ArrayList verts = new ArrayList();
                Vector3 center = Vector3.Zero;
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    // Null slots are skipped, so they count neither towards the centre nor in the
                    // transform.
                    if (v == null) continue;
                    verts.Add(v);
                    center += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                }
                // A mesh with no vertices is skipped before the division, so it cannot divide by
                // zero.
                if (verts.Count == 0) continue;
                center /= verts.Count;

                // SlimDX multiplies row vectors, so the scale applies first, then the X, Y and Z
                // turns; for example, 90 degrees becomes π/2 radians.
                Matrix pose = Matrix.Identity;
                if (Ctrl.ScallingEnabled)
                {
                    float s = Between(Ctrl.Scalling1, Ctrl.Scalling2);
                    pose *= Matrix.Scaling(s, s, s);
                }
                if (Ctrl.RotationXEnabled) pose *= Matrix.RotationX(Between(Ctrl.RotationX1, Ctrl.RotationX2) * (float)Math.PI / 180f);
                if (Ctrl.RotationYEnabled) pose *= Matrix.RotationY(Between(Ctrl.RotationY1, Ctrl.RotationY2) * (float)Math.PI / 180f);
                if (Ctrl.RotationZEnabled) pose *= Matrix.RotationZ(Between(Ctrl.RotationZ1, Ctrl.RotationZ2) * (float)Math.PI / 180f);
                // Moving the centre to the origin and back keeps it fixed: with centre (1,0,0) and
                // scale 2, vertex (2,0,0) goes to (3,0,0).
                Matrix m = Matrix.Translation(-center) * pose * Matrix.Translation(center);

                foreach (Vertex v in verts)
                {
                    mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, m);
                }
                // Only the moved vertices are passed on.
                mesh.UpdateAfterDeforming(verts);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }
    }
}
