namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using LanlaNor.FileManagerTwoPointThree;
    using SlimDX;
    using System.Collections;
    using System.Data;
    using System.Drawing;

    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Builds the holder's character from a library model: the name, the source and media
        /// files and the frame table that AnimationStorer.RetrieveModelCreationInfo gives.
        /// </summary>
        public void Initialize(string characterName, CharacterSourceFile sf, CharacterMediaFile mf, DataTable frameTable, int characterID)
        {
            sf.ConvertFileToModelInfo();
            this.InitializeAsStandardModel(characterName, characterName, sf, mf, frameTable, characterID);
        }

        /// <summary>Whether the object's screen bounding rectangle, as last projected, holds the point.</summary>
        public bool BoundingRectContainsPoint(float x, float y)
        {
            return this.scrBoundingRect.Contains(x, y);
        }

        /// <summary>
        /// Puts the eight local corners of the bounding box into boundingPoints, in the order the
        /// bounding box rendering uses: the -z face (-,-), (-,+), (+,+), (+,-) in x and y, then the +z face.
        /// </summary>
        public void ComputeBoundingPoints()
        {
            BaseCharacterHolder src = this.isInstance && this.instanceSourceCharacterHolder != null ? (BaseCharacterHolder)this.instanceSourceCharacterHolder : this;
            Vector3 center = this.isInstance && this.instanceSourceCharacterHolder != null ? this.instanceSourceCharacterHolder.boundingBoxCenterPoint : this.boundingBoxCenterPoint;
            float offSet = 1.001f;
            float[] sx = { -1, -1, 1, 1 };
            float[] sy = { -1, 1, 1, -1 };
            for (int i = 0; i < 8; i++)
            {
                float sz = i < 4 ? -1 : 1;
                this.boundingPoints[i] = center + new Vector3(sx[i % 4] * offSet * src.boundingBoxWidth / 2, sy[i % 4] * offSet * src.boundingBoxHeight / 2, sz * offSet * src.boundingBoxLength / 2);
            }
        }

        /// <summary>Marks each screen bounding point of the object with a cross.</summary>
        public void RenderBoundingPoints()
        {
            foreach (Vector3 vector in this.boundingPointsSCR)
            {
                this.modelDesigner.RenderScreenPointInCross(new Vector2(vector.X, vector.Y));
            }
        }

        /// <summary>Brings the character's frame matrices up to date before world positions are read.</summary>
        public void UpdateFrameRenderingData()
        {
            if (this.character != null)
            {
                this.character.UpdateFrameMatrices();
            }
        }

        /// <summary>Drops the polygon cubic cell containers of every component.</summary>
        public void ClearPolygonCubicCellContainer()
        {
            foreach (Component comp in this.components)
            {
                comp.ClearPolygonCubicCellContainer();
            }
        }

        /// <summary>Unselects every vertex, edge and polygon of the components, and every curve point.</summary>
        public void ClearItemSelection()
        {
            foreach (Component comp in this.components)
            {
                comp.ClearItemSelection();
            }
            CurveCharacter curveCharacter = this.character as CurveCharacter;
            if (curveCharacter != null)
            {
                foreach (Curve curve in curveCharacter.curves)
                {
                    curve.ClearItemSelectionStates();
                }
            }
            this.selectionChanged = true;
        }

        /// <summary>Applies op with the given curve points (CubicPoint or CBCurvePoint) to the point selection of every curve.</summary>
        public void MergeCurvePointsSelection(ArrayList points, ModelDesigner.SelectionOperator op)
        {
            CurveCharacter curveCharacter = this.character as CurveCharacter;
            if (curveCharacter == null)
            {
                return;
            }
            Hashtable inList = new Hashtable();
            if (points != null) foreach (object o in points) if (o != null) inList[o] = true;
            foreach (Curve curve in curveCharacter.curves)
            {
                foreach (CubicPoint cp in curve.points)
                {
                    cp.selected = Component.ApplySelectionOperator(cp.selected, inList.ContainsKey(cp), op);
                }
                if (curve.curveCBPts != null)
                {
                    foreach (CBCurvePoint cp in curve.curveCBPts)
                    {
                        cp.selected = Component.ApplySelectionOperator(cp.selected, inList.ContainsKey(cp), op);
                    }
                }
            }
            this.selectionChanged = true;
        }

        /// <summary>Applies op with the given components to the component selection of this object.</summary>
        public void MergeComponentSelection(ArrayList comps, ModelDesigner.SelectionOperator op)
        {
            Hashtable inList = new Hashtable();
            if (comps != null) foreach (object o in comps) if (o != null) inList[o] = true;
            foreach (Component comp in this.components)
            {
                comp.selected = Component.ApplySelectionOperator(comp.selected, inList.ContainsKey(comp), op);
            }
            this.selectionChanged = true;
        }

        /// <summary>Each enabled component adds what lies under the point for the current sub-object mode.</summary>
        public void SelectItemAtPoint(Point pt, ArrayList objects)
        {
            if (this.isMeshObject)
            {
                foreach (Component comp in this.components)
                {
                    comp.SelectItemAtPoint(pt, objects);
                }
            }
        }

        /// <summary>
        /// Sets rayIntersetPoint to the front-most polygon hit under the screen point among the
        /// components; it stays null when none is hit.
        /// </summary>
        public void FindShortestScrRayIntersectPoint(int x, int y)
        {
            this.rayIntersetPoint = null;
            ArrayList hitComps = this.GetComponentsUnderPoint(x, y);
            if (hitComps.Count > 1)
            {
                hitComps.Sort(new ComponentSortByRayIntersectPointClass(this.modelDesigner.graphicWindow));
            }
            if (hitComps.Count > 0)
            {
                this.rayIntersetPoint = ((Component)hitComps[hitComps.Count - 1]).rayIntersetPoint;
            }
        }

        /// <summary>Adds the enabled components with a polygon under the point.</summary>
        public void SelectComponentAtPoint(Point pt, ArrayList comps)
        {
            comps.AddRange(this.GetComponentsUnderPoint(pt.X, pt.Y));
        }

        /// <summary>Whether an enabled component has a polygon under the point.</summary>
        public bool HasComponentUnderPoint(int x, int y)
        {
            return this.GetComponentsUnderPoint(x, y).Count > 0;
        }

        private ArrayList GetComponentsUnderPoint(int x, int y)
        {
            ArrayList hitComps = new ArrayList();
            if (this.isMeshObject && this.BoundingRectContainsPoint(x, y))
            {
                foreach (Component comp in this.components)
                {
                    if (!comp.Disabled)
                    {
                        comp.FindShortestScrRayIntersectPoint(x, y);
                        if (comp.rayIntersetPoint != null)
                        {
                            hitComps.Add(comp);
                        }
                    }
                }
            }
            return hitComps;
        }

        /// <summary>
        /// This copy of source (made with its own materials, by Clone or Deinstance) uses source's own
        /// materials instead of the clones made of them, which stand in its list in the same order: its
        /// list, each polygon, and each component's used list at every subdivision level.
        /// </summary>
        public void UseMaterialsOf(CharacterHolder source)
        {
            Hashtable own = new Hashtable();
            for (int i = 0; i < this.GetMaterialList().Count; i++) own[this.GetMaterialList()[i]] = source.GetMaterialList()[i];
            this.SetMaterialList(new ArrayList(source.GetMaterialList()));
            foreach (Component top in this.components)
                for (BaseComponent c = top.baseMeshComponent; c != null; c = c.subdivisionComponent)
                {
                    foreach (BasePolygon p in c.ar_Polys) if (p != null && p.skinMaterial != null && own.ContainsKey(p.skinMaterial)) p.skinMaterial = (SkinMaterial)own[p.skinMaterial];
                    for (int i = 0; i < c.skinMaterialsUsed.Count; i++) if (own.ContainsKey(c.skinMaterialsUsed[i])) c.skinMaterialsUsed[i] = own[c.skinMaterialsUsed[i]];
                }
        }
    }
}
