using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The vertex align tool: the panel's Apply buttons flatten the selected vertices onto a plane
    /// or an axis line through their centre, mirror them about their centre, or push them onto a
    /// sphere or cylinder around it, in world space or in the manipulator's space.
    /// </summary>
    public class VertexAlignOp : BaseModelingOperation
    {
        private VertexAlignCtrl Ctrl
        {
            get { return modelDesigner.mainForm.vertexModControl.vertexAlignCtrl; }
        }

        public VertexAlignOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxAlign, modelDesigner.mainForm.vertexModControl.vertexAlignCtrl)
        {
            gbxSettings = Ctrl.gbxMain;
            Ctrl.alingVerticesToPlane = new VertexAlignCtrl.AlignVerticesToPlane(this.AlignVertices);
        }

        /// <summary>
        /// Handler of the panel's Apply buttons (see VertexAlignCtrl.Apply for the codes). The space
        /// is the manipulator's with transformAlignment, else the world; the centre is snapPtIn
        /// (moved by snapOffset along the plane normal) or the selection's centre. Works on the
        /// selected vertices of component, or of all selected meshes when it is null; one undo step.
        /// </summary>
        private void AlignVertices(bool transformAlignment, int planeIndex, bool usingCurrentTransform, int flipIndex, float radius,
            bool alongVertexNormals, bool alongX, bool alongY, bool alongZ, ReferenceVector3 snapPtIn, bool cylinderAlignment, float cylinderRadius, int cylinderAxis,
            float snapOffset, Component component)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = new Hashtable();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c.Disabled) continue;
                    Component mesh = c.Subdivided ? (Component)c.baseMeshComponent : c;
                    if (component != null && mesh != component && c != component) continue;
                    ArrayList verts = new ArrayList();
                    foreach (Vertex v in mesh.ar_Vertexs)
                    {
                        if (v != null && v.weight == 1f) verts.Add(v);
                    }
                    if (verts.Count > 0) table[mesh] = verts;
                }
            }
            if (table.Count == 0) return;

            Matrix space = transformAlignment ? modelDesigner.transformManager.MatTransform : Matrix.Identity;
            Matrix toSpace = Matrix.Invert(space);

            // Positions in the alignment space, and their centre.
            Hashtable positions = new Hashtable();
            Vector3 center = Vector3.Zero;
            int count = 0;
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                Matrix toAlign = mesh.frame.CombinedTransformationMatrix * toSpace;
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    Vector3 p = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, toAlign);
                    positions[v] = p;
                    center += p;
                    count++;
                }
            }
            center /= count;
            if (snapPtIn != null)
            {
                center = Vector3.TransformCoordinate(snapPtIn.v, toSpace);
                if (planeIndex >= 0 && planeIndex <= 2)
                {
                    center = SetAxis(center, planeIndex, GetAxis(center, planeIndex) + snapOffset);
                }
            }

            modelDesigner.undoRedoManager.CreateTemperary("Align vertices", null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                Matrix toLocal = Matrix.Invert(mesh.frame.CombinedTransformationMatrix * toSpace);
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    Vector3 p = AlignPoint((Vector3)positions[v], center, planeIndex, flipIndex, radius, cylinderAlignment, cylinderRadius, cylinderAxis);
                    mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(p, toLocal);
                }
                mesh.UpdateAfterDeforming((ArrayList)entry.Value);
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Moves p as the codes ask: planes 0..2 (YZ, ZX, XY), axis lines 4..6 (X, Y, Z), flips 0..2, else sphere or cylinder.</summary>
        private static Vector3 AlignPoint(Vector3 p, Vector3 center, int planeIndex, int flipIndex, float radius, bool cylinderAlignment, float cylinderRadius, int cylinderAxis)
        {
            if (planeIndex >= 0 && planeIndex <= 2)
            {
                return SetAxis(p, planeIndex, GetAxis(center, planeIndex));
            }
            if (planeIndex >= 4 && planeIndex <= 6)
            {
                int axis = planeIndex - 4;
                Vector3 onLine = center;
                return SetAxis(onLine, axis, GetAxis(p, axis));
            }
            if (flipIndex >= 0)
            {
                return SetAxis(p, flipIndex, 2f * GetAxis(center, flipIndex) - GetAxis(p, flipIndex));
            }
            if (cylinderAlignment)
            {
                Vector3 offset = SetAxis(p - center, cylinderAxis, 0f);
                if (offset.Length() < 1e-6f) return p;
                offset.Normalize();
                Vector3 result = center + offset * cylinderRadius;
                return SetAxis(result, cylinderAxis, GetAxis(p, cylinderAxis));
            }
            Vector3 dir = p - center;
            if (dir.Length() < 1e-6f) return p;
            dir.Normalize();
            return center + dir * radius;
        }

        private static float GetAxis(Vector3 v, int axis)
        {
            return axis == 0 ? v.X : (axis == 1 ? v.Y : v.Z);
        }

        private static Vector3 SetAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.X = value;
            else if (axis == 1) v.Y = value;
            else v.Z = value;
            return v;
        }
    }
}
