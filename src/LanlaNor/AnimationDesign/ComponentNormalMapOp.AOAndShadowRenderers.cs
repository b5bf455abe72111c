using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        /// <summary>
        /// Sets up the ambient occlusion views and their renderer. The views are the geosphere
        /// directions (icosahedron, aoGeoSphereSegment) within the angle of cosFOV from the
        /// surface normal, so their cones together cover the hemisphere; with UseOneAORay only the
        /// normal itself. Views are stored in the normal frame (X along the normal). components are
        /// the occluders; null takes the high model.
        /// </summary>
        private AORenderer CreateAORays(ArrayList components)
        {
            this.aoRays = new ArrayList();
            this.aoEyePts = new ArrayList();
            this.aoEyeLookAtPts = new ArrayList();
            this.aoEyeUps = new ArrayList();
            AORenderer renderer = this.CreateOcclusionRenderer(components);
            float eyeOffset = 2f * renderer.NearPlane;
            if (UseOneAORay)
            {
                this.AddAOView(new Vector3(1f, 0f, 0f), eyeOffset);
            }
            else
            {
                Vector3[] axes;
                ushort[] triIndices;
                My3DUtil.BuildGeoSphereMeshData(2, this.aoGeoSphereSegment, out axes, out triIndices);
                foreach (Vector3 axis in axes)
                {
                    Vector3 dir = My3DUtil.NormalizeVector3(axis);
                    if (dir.X >= this.cosFOV)
                    {
                        this.AddAOView(dir, eyeOffset);
                    }
                }
            }
            return renderer;
        }

        private void AddAOView(Vector3 dir, float eyeOffset)
        {
            Vector3 eye = new Vector3(eyeOffset, 0f, 0f);
            Vector3 up = Vector3.Cross(dir, new Vector3(0f, 1f, 0f));
            up = My3DUtil.NormalizeVector3(Vector3.Cross(up, dir));
            if (up == Vector3.Zero)
            {
                up = new Vector3(0f, 0f, 1f);
            }
            this.aoRays.Add(dir);
            this.aoEyePts.Add(eye);
            this.aoEyeLookAtPts.Add(eye + dir);
            this.aoEyeUps.Add(up);
        }

        /// <summary>
        /// Collects the shadow casting lights (those whose diffuse colour is not black) into
        /// lightDirs (direction towards the light) and lightWeights (diffuse brightness), and makes
        /// the renderer that tests them. With allSceneObjects every visible mesh object casts
        /// shadows, otherwise only the high model.
        /// </summary>
        private AORenderer CreateShadowRenderer(bool allSceneObjects)
        {
            this.lightDirs = new ArrayList();
            this.lightWeights = new ArrayList();
            this.totalLightWeight = 0f;
            AbstractGraphicWindow window = (AbstractGraphicWindow)this.modelDesigner.graphicWindow;
            if (window.lights != null)
            {
                foreach (AbstractGraphicWindow.LightObject light in window.lights)
                {
                    if (light == null)
                    {
                        continue;
                    }
                    float weight = (light.Diffuse.R + light.Diffuse.G + light.Diffuse.B) / 765f;
                    Vector3 toLight = My3DUtil.NormalizeVector3(-light.Direction);
                    if (weight > 0f && toLight != Vector3.Zero)
                    {
                        this.lightDirs.Add(toLight);
                        this.lightWeights.Add(weight);
                        this.totalLightWeight += weight;
                    }
                }
            }
            ArrayList casters = null;
            if (allSceneObjects)
            {
                casters = new ArrayList();
                foreach (CharacterHolder ch in this.modelDesigner.AllModelCharacters)
                {
                    if (ch.isMeshObject && !ch.hidden_XXX)
                    {
                        foreach (Component c in ch.components)
                        {
                            if (!c.Disabled)
                            {
                                casters.Add(c);
                            }
                        }
                    }
                }
            }
            return this.CreateOcclusionRenderer(casters);
        }

        /// <summary>
        /// A renderer of aoRenderSize pixels over the given components (null: the high model),
        /// sized by their world bounds; its near plane is a thousandth of their diagonal.
        /// </summary>
        private AORenderer CreateOcclusionRenderer(ArrayList components)
        {
            if (components == null)
            {
                components = new ArrayList();
                components.Add(this.ComponentB);
            }
            Vector3 min = new Vector3(float.MaxValue);
            Vector3 max = new Vector3(float.MinValue);
            foreach (Component c in components)
            {
                Matrix m = c.frame.CombinedTransformationMatrix;
                for (int i = 0; i < c.ar_Vertexs.Length; i++)
                {
                    if (c.ar_Vertexs[i] == null)
                    {
                        continue;
                    }
                    Vector3 p = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[i].vPos_XXX, m);
                    min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                    max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
                }
            }
            if (min.X > max.X)
            {
                min = max = Vector3.Zero;
            }
            Vector3 half = 0.5f * (max - min);
            float diagonal = Math.Max(2f * half.Length(), My3DUtil.VolumeScaleSnapRange);
            return new AORenderer(this, components, this.aoRenderSize, half.X, half.Y, half.Z, 0.5f * (min + max), 0.001f * diagonal);
        }

        /// <summary>
        /// Ambient occlusion at a high-model hit (interceptPos and normal in high-model space):
        /// the mean unoccluded share of the AO views around the normal, as a grey level. Runs in
        /// the AO render scene opened by the caller.
        /// </summary>
        private Color ComputeAmbientColor(Component.PixelPoint pixelPoint, Hashtable faceMatrixTable, Component.FaceNormalInfo[] faceNormalInfos, Vector3 interceptPos,
            Vector3 normal, Component.FaceNormalInfo faceNormalInfo)
        {
            Matrix matB = this.ComponentB.frame.CombinedTransformationMatrix;
            Vector3 pt = Vector3.TransformCoordinate(interceptPos, matB);
            Vector3 n = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, matB));
            if (n == Vector3.Zero || this.aoRays == null || this.aoRays.Count == 0)
            {
                return Color.White;
            }
            Matrix matBaseFrame = My3DUtil.BuildMatrixFromXAxis(n);
            matBaseFrame.M41 = pt.X;
            matBaseFrame.M42 = pt.Y;
            matBaseFrame.M43 = pt.Z;
            float r = 0f;
            for (int k = 0; k < this.aoRays.Count; k++)
            {
                Vector3 eye = Vector3.TransformCoordinate((Vector3)this.aoEyePts[k], matBaseFrame);
                Vector3 lookAt = Vector3.TransformCoordinate((Vector3)this.aoEyeLookAtPts[k], matBaseFrame);
                Vector3 up = Vector3.TransformNormal((Vector3)this.aoEyeUps[k], matBaseFrame);
                r += this.aoRenderer.Render_Ambient(Matrix.LookAtLH(eye, lookAt, up));
            }
            r = Math.Min(1f, Math.Max(0f, r / this.aoRays.Count));
            int level = (int)(255f * r);
            return Color.FromArgb(0xff, level, level, level);
        }

        /// <summary>
        /// Shadow at a high-model hit: each light facing the surface and blocked from the point
        /// takes its share (by weight) of removableLight off white.
        /// </summary>
        private Color ComputeShadowColor(Vector3 interceptPos, Vector3 faceNormal)
        {
            if (this.lightDirs == null || this.lightDirs.Count == 0 || this.totalLightWeight <= 0f)
            {
                return Color.White;
            }
            Matrix matB = this.ComponentB.frame.CombinedTransformationMatrix;
            Vector3 pt = Vector3.TransformCoordinate(interceptPos, matB);
            Vector3 n = My3DUtil.NormalizeVector3(Vector3.TransformNormal(faceNormal, matB));
            float shadowed = 0f;
            lock (this.aoRenderer)
            {
                for (int k = 0; k < this.lightDirs.Count; k++)
                {
                    Vector3 toLight = (Vector3)this.lightDirs[k];
                    float weight = (float)this.lightWeights[k];
                    if (Vector3.Dot(n, toLight) <= 0f)
                    {
                        // Faces turned away from the light are in its shadow.
                        shadowed += weight;
                        continue;
                    }
                    Vector3 eye = pt + 2f * this.aoRenderer.NearPlane * n;
                    Vector3 up = My3DUtil.NormalizeVector3(Vector3.Cross(toLight, Vector3.Cross(new Vector3(0f, 1f, 0f), toLight)));
                    if (up == Vector3.Zero)
                    {
                        up = new Vector3(0f, 0f, 1f);
                    }
                    if (this.aoRenderer.Render_Shadow(Matrix.LookAtLH(eye, eye + toLight, up)) < 1f)
                    {
                        shadowed += weight;
                    }
                }
            }
            float light = 1f - this.removableLight * shadowed / this.totalLightWeight;
            int level = (int)(255f * Math.Min(1f, Math.Max(0f, light)));
            return Color.FromArgb(0xff, level, level, level);
        }
    }
}
