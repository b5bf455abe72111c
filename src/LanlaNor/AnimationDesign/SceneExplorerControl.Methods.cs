/*
 * Routes many short overloads of a ray query down to one virtual full form, which throws
 * NotSupportedException in this class, so every overload needs a subclass override to work. The
 * file also keeps the retopo reference list and each object's isRetopoReference flag in step,
 * collects the distinct vertex, edge or polygon groups of an object, checks group names against
 * the current object, and renames objects without clashing names.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        // The ray search itself lives in ModelDesigner.SceneExplorerControlDerived, which overrides this.
        public virtual void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, bool canChangeProjInfo, ArrayList characters, CharacterHolder hintCharacterHolder, Component hintComponent,
            ArrayList excludedPolys, Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt, ArrayList interceptedPolys, ArrayList interceptedPoints, bool bothDirPtsNeeded, out ReferenceVector3 interceptedPt_L, out ReferenceVector3 interceptedPt_R, out float minLength_L, out float minLength_R, bool isInMultiThreading,
            bool usingRetopoReferenceChs)
        {
            // Reached by every overload below unless overridden, so any call on a plain instance
            // ends here.
            throw new NotSupportedException("The ray search is done by ModelDesigner.SceneExplorerControlDerived.");
        }

        // Short forms: no characters given means the retopo reference objects; one search, no side points.
        public void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, bool canChangeProjInfo, ArrayList characters, CharacterHolder hintCharacterHolder, Component hintComponent,
            ArrayList excludedPolys, Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt, ArrayList interceptedPolys, ArrayList interceptedPoints)
        {
            // The side-point outputs are discarded, and bothDirPtsNeeded, isInMultiThreading and
            // usingRetopoReferenceChs are all passed as false, even when the reference list is
            // substituted.
            this.GetNonScreenIntersectPoint(ignoreCharacterRetopoOffset, checkViewportClippingPlane, porjDirectionOnly, canChangeProjInfo, characters ?? this.retopoReferenceObjects, hintCharacterHolder, hintComponent,
                excludedPolys, projPt, projDir, out interceptedPoly, out interceptedPt, interceptedPolys, interceptedPoints, false, out _, out _, out _, out _, false, false);
        }

        public void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, bool canChangeProjInfo, ArrayList characters,
            Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt, ArrayList interceptedPolys, ArrayList interceptedPoints)
        {
            // No hint holder, hint component or excluded polygons, so the search starts with
            // nothing narrowed or skipped.
            this.GetNonScreenIntersectPoint(ignoreCharacterRetopoOffset, checkViewportClippingPlane, porjDirectionOnly, canChangeProjInfo, characters, null, null, null, projPt, projDir, out interceptedPoly, out interceptedPt, interceptedPolys, interceptedPoints);
        }

        public void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, ArrayList characters,
            Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt, ArrayList interceptedPolys, ArrayList interceptedPoints)
        {
            // canChangeProjInfo is fixed to true here and in every shorter form below.
            this.GetNonScreenIntersectPoint(ignoreCharacterRetopoOffset, checkViewportClippingPlane, porjDirectionOnly, true, characters, null, null, null, projPt, projDir, out interceptedPoly, out interceptedPt, interceptedPolys, interceptedPoints);
        }

        public void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, ArrayList characters, CharacterHolder hintCharacterHolder, Component hintComponent,
            Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt)
        {
            // Both result lists are null, so only the single nearest hit is reported through the
            // out values.
            this.GetNonScreenIntersectPoint(ignoreCharacterRetopoOffset, checkViewportClippingPlane, porjDirectionOnly, true, characters, hintCharacterHolder, hintComponent, null, projPt, projDir, out interceptedPoly, out interceptedPt, null, null);
        }

        public void GetNonScreenIntersectPoint(ArrayList characters, Component hintComponent, ArrayList excludedPolys, Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt)
        {
            // All three leading flags are false; this is the only short form that passes
            // excludedPolys through.
            this.GetNonScreenIntersectPoint(false, false, false, true, characters, null, hintComponent, excludedPolys, projPt, projDir, out interceptedPoly, out interceptedPt, null, null);
        }

        public void GetNonScreenIntersectPoint(CharacterHolder hintCharacterHolder, Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt)
        {
            // characters is null, so the search falls back to the retopo reference objects in the
            // form above.
            this.GetNonScreenIntersectPoint(false, false, false, true, null, hintCharacterHolder, null, null, projPt, projDir, out interceptedPoly, out interceptedPt, null, null);
        }

        public void GetNonScreenIntersectPoint(Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt)
        {
            // Same as the hint-holder form with no hint: all three leading flags false, the
            // reference objects as targets.
            this.GetNonScreenIntersectPoint((CharacterHolder)null, projPt, projDir, out interceptedPoly, out interceptedPt);
        }

        // True when the ray met a polygon; interceptedPt is the hit point.
        public bool GetNonScreenIntersectPoint(Vector3 projPt, Vector3 projDir, out Vector3 interceptedPt)
        {
            // The hit polygon is kept only to test it, so callers get just the point.
            this.GetNonScreenIntersectPoint(projPt, projDir, out Polygon interceptedPoly, out interceptedPt);
            // A miss is reported only through the null polygon, so interceptedPt should be read
            // only when this is true.
            return interceptedPoly != null;
        }

        /// <summary>The object the morph tweak copies vertex positions from.</summary>
        public CharacterHolder targetMorph;

        // Adds the objects that are not yet retopo references and lets each rebuild for its new state;
        // the Retopo page's list then shows them.
        public void AddRetopoRefernceObjects(ArrayList characters)
        {
            foreach (CharacterHolder ch in characters)
            {
                // The Contains check keeps the list free of duplicates, and an object already in
                // it is not flagged or refreshed again.
                if (!this.retopoReferenceObjects.Contains(ch))
                {
                    this.retopoReferenceObjects.Add(ch);
                    ch.CharacterObject.isRetopoReference = true;
                    // The flag is set first so the refresh sees the new state.
                    ch.RefereshOnReferenceStateChanged();
                }
            }
            // Runs once after the loop, even when every object was already present.
            this.RefreshRetopo();
        }

        public void RemoveRetopoRefernceObjects(ArrayList characters)
        {
            foreach (CharacterHolder ch in characters)
            {
                // Objects not in the list are skipped, so their flag is left as it is.
                if (this.retopoReferenceObjects.Contains(ch))
                {
                    this.retopoReferenceObjects.Remove(ch);
                    ch.CharacterObject.isRetopoReference = false;
                    ch.RefereshOnReferenceStateChanged();
                }
            }
            // One refresh for the whole batch, as in the add method.
            this.RefreshRetopo();
        }

        // Every distinct group used by the vertices (kind 0), edges (1) or polygons (2) of the object.
        private static ArrayList RetrieveAllGroups(CharacterHolder ch, int kind)
        {
            ArrayList groups = new ArrayList();
            // A null object gives an empty list rather than an exception.
            if (ch == null)
                return groups;
            foreach (Component component in ch.components)
            {
                // Any kind other than 0 or 1 reads the polygons, so kind 2 is not checked
                // strictly.
                IEnumerable elements = kind == 0 ? (IEnumerable)component.ar_Vertexs : kind == 1 ? (IEnumerable)component.ar_Edges : component.ar_Polys;
                foreach (object element in elements)
                {
                    // Elements of other types, and elements with no group holder, are skipped by
                    // the null check below.
                    GeneralGroupHolder holder = element is BaseVertex ? ((BaseVertex)element).vertexGroupHolder
                        : element is BaseEdge ? ((BaseEdge)element).edgeGroupHolder
                        : element is BasePolygon ? ((BasePolygon)element).polygonGroupHolder : null;
                    if (holder == null)
                        continue;
                    foreach (GeneralGroup group in holder.groups)
                    {
                        // Keeps first-seen order and drops repeats; two vertices in group A and
                        // one in group B give [A, B].
                        if (!groups.Contains(group))
                            groups.Add(group);
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Returns names in the same order as the groups, including repeated names if two distinct
        /// groups share one.
        /// </summary>
        private static ArrayList GetGroupNames(ArrayList groups)
        {
            ArrayList names = new ArrayList();
            foreach (GeneralGroup group in groups)
                names.Add(group.name);
            return names;
        }

        // A new name is valid when it is not empty and no other group of the current object has it.
        private bool IsNewGroupNameValid(string newName, GeneralGroup group, int kind)
        {
            // Only null and "" are refused here; a name of spaces is not empty and goes on to the
            // clash check.
            if (string.IsNullOrEmpty(newName))
                return false;
            // Checks against the current object of the model designer, whichever object the group
            // belongs to.
            foreach (GeneralGroup g in RetrieveAllGroups(this.graphicWindow.modelDesigner.characterCurrent, kind))
            {
                // Skipping the group itself means keeping its own name counts as valid. The
                // comparison is exact and case-sensitive, so "Arm" and "arm" do not clash.
                if (g != group && g.name == newName)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Kind codes: 0 vertices, 1 edges, 2 polygons, as used by RetrieveAllGroups.
        /// </summary>
        public ArrayList RetrieveAllVertexGroup(CharacterHolder ch) { return RetrieveAllGroups(ch, 0); }
        public ArrayList RetrieveAllEdgeGroup(CharacterHolder ch) { return RetrieveAllGroups(ch, 1); }
        public ArrayList RetrieveAllPolygonGroup(CharacterHolder ch) { return RetrieveAllGroups(ch, 2); }
        public ArrayList GetExistingVertexGroupNames(CharacterHolder ch) { return GetGroupNames(RetrieveAllGroups(ch, 0)); }
        public ArrayList GetExistingEdgeGroupNames(CharacterHolder ch) { return GetGroupNames(RetrieveAllGroups(ch, 1)); }
        public ArrayList GetExistingPolygonGroupNames(CharacterHolder ch) { return GetGroupNames(RetrieveAllGroups(ch, 2)); }
        /// <summary>
        /// Pass the group being renamed, or null for a new group, so that every existing name
        /// counts as a clash.
        /// </summary>
        public bool IsNewVertexGroupNameValid(string newName, GeneralGroup group) { return IsNewGroupNameValid(newName, group, 0); }
        public bool IsNewEdgeGroupNameValid(string newName, GeneralGroup group) { return IsNewGroupNameValid(newName, group, 1); }
        public bool IsNewPolygonGroupNameValid(string newName, GeneralGroup group) { return IsNewGroupNameValid(newName, group, 2); }

        // Renames the object as the object list does: names with invalid characters are refused,
        // a name taken by another object is made unique, and the rename goes through the undo key.
        public void ChangeObjectName(CharacterHolder ch, string newName)
        {
            // Checks run on the untrimmed text, and the name is trimmed only afterwards.
            if (ch == null || string.IsNullOrWhiteSpace(newName) || AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(newName, true))
                return;
            newName = newName.Trim();
            ArrayList names = new ArrayList();
            bool clash = false;
            // Every object's name, this one's included, goes into the list given to GetUniqueName.
            foreach (CharacterHolder other in this.graphicWindow.modelDesigner.AllCharacters)
            {
                names.Add(other.name);
                // Other names are trimmed before comparing. Renaming "Sphere" to " Box " clashes
                // with an object named "Box ".
                if (other != ch && other.name.Trim() == newName)
                    clash = true;
            }
            if (clash)
                newName = My3DUtil.GetUniqueName(names, newName);
            // Renaming "Box" to "Box " trims to its own name, finds no clash and makes no call, so
            // an unchanged name is a no-op.
            if (newName != ch.name)
                ch.Rename(newName, true);
        }
    }
}
