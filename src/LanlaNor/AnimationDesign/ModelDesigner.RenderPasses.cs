using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The designer's passes of the graphic window's frame: objects other than meshes first,
    /// opaque meshes, then transparent meshes and edges, then the overlays of the tools.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>True for holders the passes draw: in the scene, visible and not hidden.</summary>
        private static bool IsRenderable(CharacterHolder ch)
        {
            return ch.character != null && ch.IsVisible && !ch.hidden_XXX;
        }

        /// <summary>
        /// The first pass: splines, lattices, cameras (while Edit > Preference's camera rendering
        /// is on) and guide line objects (everything that is not a mesh), then the objects' guide
        /// lines and hierarchy lines.
        /// </summary>
        public void Render()
        {
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (IsRenderable(ch) && !ch.isMeshObject && (!ch.IsCameraObject || AnimationDesignGraphicWindow.CameraRenderingEnabled))
                {
                    ch.Render(false, false);
                }
            }
            RenderGuidLines();
            RenderHierarchyLines();
        }

        /// <summary>
        /// Draws the visible guide lines of the objects in Preference's guide line colour; in the
        /// selected viewport each keeps its screen points, which picking and snapping read.
        /// </summary>
        private void RenderGuidLines()
        {
            AnimationDesignGraphicWindow gw = this.graphicWindow;
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (ch.character == null) continue;
                Matrix world = ch.character.ObjectMatrix;
                foreach (GuidLine g in ch.guidLines)
                {
                    if (!g.Visible) continue;
                    Vector3 a = Vector3.TransformCoordinate(g.vPtA, world), b = Vector3.TransformCoordinate(g.vPtB, world);
                    bool inView = gw.orthographicView || Vector3.TransformCoordinate(a, gw.matView).Z >= gw.nearViewPlanePos
                        || Vector3.TransformCoordinate(b, gw.matView).Z >= gw.nearViewPlanePos;
                    if (gw.IsCurrentPresentTargetSelected)
                    {
                        Vector2 sa = gw.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(a);
                        Vector2 sb = gw.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(b);
                        g.scrPtA = new System.Drawing.PointF(sa.X, sa.Y);
                        g.scrPtB = new System.Drawing.PointF(sb.X, sb.Y);
                        g.inView = inView;
                    }
                    if (inView)
                    {
                        Character.DrawLineFrom2PointsCliping(gw.line_WD1, GuidLineColor, gw, g.vPtA, g.vPtB, world);
                    }
                }
            }
        }

        /// <summary>
        /// With View > Show Hierarch Line, a line from each object's parent in the scene hierarchy
        /// to the object, in Preference's hierarchy line colour and opacity.
        /// </summary>
        private void RenderHierarchyLines()
        {
            if (!this.mainForm.mnuShowHierarchyLine.Checked)
            {
                return;
            }
            int color = System.Drawing.Color.FromArgb(System.Math.Min(255, System.Math.Max(0, HierarchyLineColorAlpha)), System.Drawing.Color.FromArgb(HierarchyLineColor)).ToArgb();
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                CharacterHolder parent = ch.hierarchyNode != null && ch.hierarchyNode.Parent != null ? ch.hierarchyNode.Parent.Tag as CharacterHolder : null;
                if (parent != null && IsRenderable(ch) && IsRenderable(parent))
                {
                    Character.DrawLineFrom2PointsCliping(this.graphicWindow.line_WD1, color, this.graphicWindow, parent.Position, ch.Position, Matrix.Identity);
                }
            }
        }

        /// <summary>The viewport background images, each with its own opacity only.</summary>
        public void RenderBackGroundImage()
        {
            this.backGroundImageManager.DrawBackgroundImages(this.graphicWindow.RenderBGImageInFront, false);
        }

        /// <summary>
        /// Draws the meshes of one pass, when the viewport shows faces: opaque ones when opaquePass, transparent ones otherwise.
        /// shadowHolderOnly draws only the objects flagged as shadow holders, opaque or not.
        /// The current tool draws its own meshes in the opaque pass.
        /// </summary>
        public void RenderMesh(bool opaquePass, bool shadowHolderOnly)
        {
            if (!this.graphicWindow.CurrentPresentTarget.showPolygons)
            {
                return;
            }
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (!IsRenderable(ch) || !ch.isMeshObject) continue;
                if (shadowHolderOnly ? !ch.isShadowHolder : ch.character.drawInTransparent == opaquePass) continue;
                ch.Render(false, false);
            }
            if (opaquePass && this.currentOperation != null)
            {
                this.currentOperation.RenderMesh();
            }
            if (opaquePass && !shadowHolderOnly && (this.isInSilhouetteState || Character.isRenderingBackFaceInBlack))
            {
                RenderFacesFlat(!this.isInSilhouetteState, this.isInSilhouetteState ? AbstractGraphicWindow.modelSilhouetteColor : AnimationDesignGraphicWindow.modelBackFaceColor);
            }
        }

        /// <summary>
        /// View > Silhouette: the meshes' faces drawn flat in Preference's silhouette colour; Back
        /// Face In Gray (backFacesOnly): their back faces, the cull mode reversed, in the back face colour.
        /// </summary>
        private void RenderFacesFlat(bool backFacesOnly, System.Drawing.Color color)
        {
            Device device = this.graphicWindow.device;
            Cull cull = (Cull)device.GetRenderState(RenderState.CullMode);
            bool lighting = device.GetRenderState(RenderState.Lighting) != 0;
            int colorOperation = device.GetTextureStageState(0, TextureStage.ColorOperation), colorArg1 = device.GetTextureStageState(0, TextureStage.ColorArg1);
            device.SetRenderState(RenderState.Lighting, false);
            device.SetRenderState(RenderState.CullMode, backFacesOnly ? Cull.Clockwise : Cull.None);
            device.SetRenderState(RenderState.TextureFactor, color.ToArgb());
            device.SetTextureStageState(0, TextureStage.ColorOperation, TextureOperation.SelectArg1);
            device.SetTextureStageState(0, TextureStage.ColorArg1, TextureArgument.TFactor);
            device.VertexFormat = CustomVertex.PositionColored.Format;
            device.SetTexture(0, null);
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (!IsRenderable(ch) || !ch.isMeshObject) continue;
                foreach (Component comp in ch.components)
                {
                    comp.RenderPolygons();
                }
            }
            device.SetTextureStageState(0, TextureStage.ColorOperation, colorOperation);
            device.SetTextureStageState(0, TextureStage.ColorArg1, colorArg1);
            device.SetRenderState(RenderState.CullMode, cull);
            device.SetRenderState(RenderState.Lighting, lighting);
        }

        /// <summary>The stencil shadow passes: the meshes of one pass, without the tools' own meshes.</summary>
        public void RenderMeshObjects(bool opaquePass, bool shadowHolderOnly, bool shadowCasters, bool firstLight)
        {
            if (shadowHolderOnly)
            {
                return;
            }
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (!IsRenderable(ch) || !ch.isMeshObject) continue;
                if (ch.character.drawInTransparent == opaquePass) continue;
                ch.Render(false, true);
            }
        }

        /// <summary>The edges of the meshes when the viewport shows edges; wireFrameOnly (a wire frame snapshot) draws them all as selected.</summary>
        public void RenderEdges(bool wireFrameOnly)
        {
            if (!wireFrameOnly && !this.graphicWindow.CurrentPresentTarget.showEdges)
            {
                return;
            }
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (IsRenderable(ch) && ch.isMeshObject)
                {
                    ch.RenderEdges(wireFrameOnly || ch.Selected);
                }
            }
        }

        /// <summary>Between the opaque and the transparent meshes: the vertices of the objects edited in vertex mode.</summary>
        public void RenderOneHalf()
        {
            if (this.currentObjectMode != ObjectMode.vertex)
            {
                return;
            }
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                ch.RenderVertices();
            }
        }

        /// <summary>After the edges: the marquee being dragged and the temporary points a tool asked for.</summary>
        public void RenderOneHalf2()
        {
            if (this.selectionOperation != null && this.selectionOperation.Active)
            {
                this.selectionOperation.Render();
            }
            if (renderTemporaryItemPts.Count > 0)
            {
                this.streamLineEngine.RenderPoints(renderTemporaryItemPts);
            }
        }

        /// <summary>The overlay pass: what the selected objects and the current tool draw on top (with no tool, the manipulator).</summary>
        public void RenderTwo()
        {
            foreach (CharacterHolder ch in this.AllSelectedCharacters)
            {
                if (IsRenderable(ch))
                {
                    ch.RenderTwo();
                }
            }
            if (this.currentOperation != null)
            {
                this.currentOperation.RenderTwo();
            }
            else
            {
                this.transformManager.RenderGizmo();
            }
        }
    }
}
