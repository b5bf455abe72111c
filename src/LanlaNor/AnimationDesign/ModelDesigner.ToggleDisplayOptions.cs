/*
 * Menu toggle handlers for the model designer: most flip one display, modeling, selection or
 * transform option and then redraw. An option stored in a menu check goes through
 * ToggleMenuOption, and one stored in a property is flipped and then passed to OnOptionToggled;
 * both helpers call OnRenderOptionChanged before UpdateAllViews. Several toggles keep a panel
 * control and its menu check in step, with the control's state flipped first and the menu copying
 * it. The handlers that act on holders (edge style, texture, vertex color, organic flag) take the
 * selected or all holders, send an instance to its source holder where noted, and do nothing while
 * UIProcessBlocked is set. Edge style changes mark the holder and its components as skin-modified
 * and then call UpdateCharacter to rebuild it.
 */
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option toggles of the menus: each flips its option (the menu check, or the setting the
    /// check stands for) and redraws.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region helpers

        /// <summary>Flips the check of a menu item that holds an option, and redraws.</summary>
        private void ToggleMenuOption(MenuItem item)
        {
            // The check itself is the stored option, so flipping it is the whole change;
            // OnRenderOptionChanged runs before the redraw, the same order OnOptionToggled keeps.
            item.Checked = !item.Checked;
            OnRenderOptionChanged();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Redraws after an option that a property holds was flipped.</summary>
        private void OnOptionToggled()
        {
            // Called after a property has already been flipped; it does not touch any menu check,
            // so a handler that needs its check updated sets it itself.
            OnRenderOptionChanged();
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region edge and color visibility

        private void ToggleUnselectedEdgeVisibility() { ToggleMenuOption(mainForm.mnuShowEdgesOnUnselected); }
        private void ToggleFrozenEdgeVisibility() { ToggleMenuOption(mainForm.mnuShowEdgesOnFrozen); }
        private void ToggleBackFaceColor() { Character.isRenderingBackFaceInBlack = !mainForm.mnuModelingBackFaceInGray.Checked; ToggleMenuOption(mainForm.mnuModelingBackFaceInGray); }
        private void ToggleUsingInstanceMaterial() { ToggleMenuOption(mainForm.mnuRenderInstancesInInstanceMaterial); }
        /// <summary>
        /// From here to the end of the group, each property is flipped in place and OnOptionToggled
        /// redraws; no menu check is written by these handlers.
        /// </summary>
        private void ToggleCreaseEdgeColorVisibility() { ShowCreaseEdgeColor = !ShowCreaseEdgeColor; OnOptionToggled(); }
        private void ToggleCreaseEdgeColorVisibility2() { ShowCreaseEdgeColorOnUnsubdOrganicMesh = !ShowCreaseEdgeColorOnUnsubdOrganicMesh; OnOptionToggled(); }
        private void ToggleUVSeamShowHide() { ShowUVSeamEdgeColor = !ShowUVSeamEdgeColor; OnOptionToggled(); }
        private void ToggleSubdEdgesVisible() { ShowSubdEdges = !ShowSubdEdges; OnOptionToggled(); }
        private void ToggleOpenEdgeColorVisibility() { ShowOpenEdgeColor = !ShowOpenEdgeColor; OnOptionToggled(); }
        private void ToggleHardEdgeColorVisibility() { ShowHardEdgeColor = !ShowHardEdgeColor; OnOptionToggled(); }
        private void ToggleHardEdgeColorVisibility2() { ShowHardEdgeColor2 = !ShowHardEdgeColor2; OnOptionToggled(); }
        private void ToggleHardEdgeColorVisibilityOnUnselected() { ShowHardEdgeColorOnUnSelected = !ShowHardEdgeColorOnUnSelected; OnOptionToggled(); }
        private void ToggleHideEdgesInObjectMode() { HideEdgesInObjectMode = !HideEdgesInObjectMode; OnOptionToggled(); }
        private void ToggleRenderEdgesWithSpecifiedColorInObjectMode() { RenderEdgesWithSpecifiedColorInObjectMode = !RenderEdgesWithSpecifiedColorInObjectMode; OnOptionToggled(); }
        private void ToggleSplineTangentVisible() { ToggleMenuOption(mainForm.mnuShowSplineTangents); }

        /// <summary>Switches edges between the normal and the alternative edge color.</summary>
        private void ToggleEdgeColor()
        {
            // The property is flipped first and the menu check then copies it, so the check shows
            // the new state rather than being flipped on its own.
            EdgeColorSwitched = !EdgeColorSwitched;
            mainForm.mnuModelingToggleEdgeColor.Checked = EdgeColorSwitched;
            OnOptionToggled();
        }

        #endregion

        #region viewport rendering

        private void ToggleAntiAliasEnabled()
        {
            // After the flag flips, the window is told about the multisample change, every present
            // target's device is changed, and only then are the views redrawn.
            graphicWindow.AntiAliasEnabled = !graphicWindow.AntiAliasEnabled;
            mainForm.mnuAntiAliasEnabled.Checked = graphicWindow.AntiAliasEnabled;
            graphicWindow.OnMultisampleSettingChanged();
            foreach (AbstractGraphicWindow.PresentTarget presentTarget in graphicWindow.presentTargets) presentTarget.ChangeDevice();
            graphicWindow.UpdateAllViews();
        }

        private void ToggleFogEnabled()
        {
            // The menu check is set from the flag after the flip, so it follows the window's state
            // even if the two were out of step before.
            graphicWindow.FogEnabled = !graphicWindow.FogEnabled;
            mainForm.mnuFogEnabled.Checked = graphicWindow.FogEnabled;
            graphicWindow.UpdateAllViews();
        }

        private void ToggleEnvMapFrozen()
        {
            // Same pattern as fog: flip the window flag, copy it into the menu check, redraw.
            graphicWindow.EnvMapFrozen = !graphicWindow.EnvMapFrozen;
            mainForm.mnuFreezeMatCapAngle.Checked = graphicWindow.EnvMapFrozen;
            graphicWindow.UpdateAllViews();
        }

        private void ToggleAOEnabled() { ToggleMenuOption(mainForm.mnuAOEnabled); }
        private void ToggleApplyDefaultTexture() { ApplyDefaultTexture = !ApplyDefaultTexture; OnOptionToggled(); }
        private void ToggleSortObjectRenderOrderEnabled() { SortObjectRenderOrderEnabled = !SortObjectRenderOrderEnabled; OnOptionToggled(); }

        /// <summary>Shows or hides the background image of the current viewport.</summary>
        private void ToggleBGImageVisible()
        {
            // The image is looked up for the current present target only. When that viewport has
            // no image, the visibility and the menu check stay as they are, but the views are
            // still redrawn.
            ViewPortBackgroundImage img = backGroundImageManager.viewPortBackgroundImageSet[graphicWindow.CurrentPresentTarget];
            if (img != null)
            {
                img.visible = !img.visible;
                mainForm.mnuToggleBGImgVisible.Checked = img.visible;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region modeling options

        private void ToggleObjectPoseOffsetEnabled() { ObjectPoseOffsetEnabled = !ObjectPoseOffsetEnabled; OnOptionToggled(); }
        /// <summary>
        /// This handler and the four after it flip their setting without calling OnOptionToggled,
        /// so no views are redrawn and no menu check is set here.
        /// </summary>
        private void ToggleObjectSurfaceSlideEnabled() { ObjectSurfaceSlideEnabled = !ObjectSurfaceSlideEnabled; }
        private void ToggleSubobjectRotationSlideEnabled() { SubobjectRotationSlideEnabled = !SubobjectRotationSlideEnabled; }
        private void ToggleSubobjectRotationSlideEnabledEdgeDir() { SubobjectRotationSlideEnabled_EdgeDir = !SubobjectRotationSlideEnabled_EdgeDir; }
        private void ToggleUpdateMirrorInstancesInRealTime() { UpdateMirrorInstancesInRealTime = !UpdateMirrorInstancesInRealTime; }
        public void ToggleAutoSubdCreaseEnabled() { AutoSubdCreaseEnabled = !AutoSubdCreaseEnabled; OnOptionToggled(); }
        private void ToggleAutoSceneScale() { AutoSetSceneScaleEnabled = !AutoSetSceneScaleEnabled; }
        /// <summary>
        /// These options are stored only in their menu checks; flipping the check is the change,
        /// and nothing is redrawn.
        /// </summary>
        private void TogglePreserveUVsEnabled() { mainForm.mnuPreserveUVsEnabled.Checked = !mainForm.mnuPreserveUVsEnabled.Checked; }
        private void ToggleLoopSlideAlowThroughNGonsOption() { mainForm.mnuAllowLoopSlideInMixedNPolygons.Checked = !mainForm.mnuAllowLoopSlideInMixedNPolygons.Checked; }
        private void ToggleVertexTransformEdgeConstraintOption() { mainForm.mnuVertexTransformAlongEdges.Checked = !mainForm.mnuVertexTransformAlongEdges.Checked; }
        private void ToggleVertexTransformEdgeDirConstraintOption() { mainForm.mnuVertexTransformAlongEdgesEdgeDir.Checked = !mainForm.mnuVertexTransformAlongEdgesEdgeDir.Checked; }

        /// <summary>Retopology mode on or off; the graphic window's toolbar calls it too.</summary>
        public void ToggleRetopoModeEnabled()
        {
            RetopoModeEnabled = !RetopoModeEnabled;
            OnOptionToggled();
        }

        /// <summary>Switches edge extrusion between the shoulder and the flat style of the extrude panel.</summary>
        private void ToggleEdgeExtrusionStyle()
        {
            // The style is switched by checking the opposite radio button on the extrude panel
            // rather than by writing extrudeEdgeOp directly. Example: shoulder style on leads to
            // the flat button being checked. The menu check is then read back from extrudeEdgeOp.
            if (extrudeEdgeOp.shoulderStyleExtusion)
            {
                mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Checked = true;
            }
            else
            {
                mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Checked = true;
            }
            mainForm.mnuUsingShoulderStyleEdgeExtrusion.Checked = extrudeEdgeOp.shoulderStyleExtusion;
        }

        private void ToggleSymmetryEnabled()
        {
            // The bottom-bar check box holds the symmetry option; the menu check copies it after
            // the flip.
            CheckBox cbx = mainForm.modellingControlBottomBar.cbxSymmetry;
            cbx.Checked = !cbx.Checked;
            mainForm.mnuSymmetryEnabled.Checked = cbx.Checked;
            graphicWindow.UpdateAllViews();
        }

        private void ToggleSelectionMode()
        {
            // The same pattern as symmetry, but without a redraw.
            CheckBox cbx = mainForm.modellingControlBottomBar.cbxSelectionMode;
            cbx.Checked = !cbx.Checked;
            mainForm.mnuSelectionMode.Checked = cbx.Checked;
        }

        /// <summary>Window or crossing marquee selection: flips the style, which the toolbar check item and the menu checks show.</summary>
        private void ToggleSelectionBorderStyle()
        {
            // Goes through SetCrossingSelection so the field, the toolbar check item and both menu
            // checks change together.
            SetCrossingSelection(!crossingSelection);
        }

        /// <summary>Crossing (elements touched by the marquee) or window (elements inside it) selection.</summary>
        private void SetCrossingSelection(bool crossing)
        {
            // The field is the stored state. The toolbar check item is written only when it
            // differs from the new value. The two menu checks are set as opposites, so exactly one
            // of window or crossing is checked.
            crossingSelection = crossing;
            if (mainForm.barcbxSelectionBorderStyle.Checked != crossing)
            {
                mainForm.barcbxSelectionBorderStyle.Checked = crossing;
            }
            mainForm.mnuCrossingSelection.Checked = crossing;
            mainForm.mnuWindowSelection.Checked = !crossing;
        }

        #endregion

        #region transform options

        private void ToggleMaintainObjectPositionOnRotation() { ToggleMenuOption(mainForm.mnuMaintainObjectPositionOnRotation); }
        private void ToggleObjectSpaceRotation() { ToggleMenuOption(mainForm.mnuObjectSpaceRotation); }
        private void ToggleObjectSpaceMove() { ToggleMenuOption(mainForm.mnuObjectSpaceMove); }
        private void ToggleObjectPositionMaitainStyleOnScaling() { ToggleMenuOption(mainForm.mnuMaintainObjectPositionOnScaling); }
        private void ToggleObjectScaleMaitainStyleOnScaling() { ToggleMenuOption(mainForm.mnuMaintainObjectScaleOnScaling); }
        private void ToggleManipulatorSpaceObjectScalingDisabled() { ToggleMenuOption(mainForm.mnuManipulatorSpaceObjectScalingDisabled); }
        private void ToggleGroupPivotGoesWithObjectsStyle() { ToggleMenuOption(mainForm.mnuGroupPivotGoesWithObjects); }

        #endregion

        #region soft selection crossing

        private ModelingSoftSelectionControl SoftSelectionPanel
        {
            // A hard cast: if the control is of another type, reading this property throws
            // InvalidCastException.
            get { return (ModelingSoftSelectionControl)mainForm.modellingSoftSelectionControl; }
        }

        /// <summary>Flips a crossing box of the soft selection panel and keeps its menu check in step.</summary>
        private void ToggleSoftSelectionCrossing(CheckBox cbx, MenuItem item)
        {
            // The panel box is the stored state and the menu check copies it, so the two cannot
            // drift apart through this path.
            cbx.Checked = !cbx.Checked;
            item.Checked = cbx.Checked;
            graphicWindow.UpdateAllViews();
        }

        private void ToggleSoftSelectionObjectConstraint() { ToggleSoftSelectionCrossing(SoftSelectionPanel.cbxAllowCrossingObjects, mainForm.mnuSoftSelectionAllowCrossingObjects); }
        private void ToggleSoftSelectionMeshConstraint() { ToggleSoftSelectionCrossing(SoftSelectionPanel.cbxAllowCrossingMeshes, mainForm.mnuSoftSelectionAllowCrossingMeshes); }
        private void ToggleSoftSelectionShellConstraint() { ToggleSoftSelectionCrossing(SoftSelectionPanel.cbxAllowCrossingShells, mainForm.mnuSoftSelectionAllowCrossingShells); }

        #endregion

        #region object edge styles and textures

        /// <summary>
        /// The three styles are stored as two holder flags: sharp, smooth, or neither (normal).
        /// </summary>
        private enum EdgeStyle { normal, sharp, smooth }

        private static EdgeStyle EdgeStyleOf(CharacterHolder ct)
        {
            // Sharp is tested before smooth, so a holder with both flags set counts as sharp.
            if (ct.renderInSharpEdges) return EdgeStyle.sharp;
            if (ct.renderInSoftEdges) return EdgeStyle.smooth;
            return EdgeStyle.normal;
        }

        /// <summary>
        /// Sets the edge style of a mesh holder (of its source for an instance), as the object
        /// list does: the skinning is rebuilt so the new edges show.
        /// </summary>
        private void SetEdgeStyle(CharacterHolder ch, EdgeStyle style)
        {
            // An instance is redirected to its source, so the style lives on the source holder. A
            // missing source, a non-mesh holder, or a holder already in the requested style
            // returns without a rebuild.
            CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
            if (ct == null || !ct.isMeshObject || EdgeStyleOf(ct) == style) return;
            // Both flags are written, so at most one is set afterwards. Example: normal sets both
            // to false, and sharp sets only RenderInSharpEdges.
            ct.RenderInSharpEdges = style == EdgeStyle.sharp;
            ct.RenderInSoftEdges = style == EdgeStyle.smooth;
            // The holder and every component are flagged as skin-modified before UpdateCharacter,
            // which runs once per changed holder.
            ct.changeFlags.boneTransformed = true;
            ct.changeFlags.skinModified = true;
            foreach (Component component in ct.components)
            {
                component.changeFlags.skinModified = true;
            }
            UpdateCharacter(ct);
        }

        private void SetEdgeStyle(IEnumerable holders, EdgeStyle style)
        {
            // While the UI is blocked, nothing changes and nothing is redrawn; otherwise the views
            // are redrawn once, after all holders have been set.
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in holders)
            {
                SetEdgeStyle(ch, style);
            }
            graphicWindow.UpdateAllViews();
        }

        private void SetSharpEdgeStyle() { SetEdgeStyle(AllSelectedCharacters, EdgeStyle.sharp); }
        private void SetSharpEdgeStyleAll() { SetEdgeStyle(AllCharacters, EdgeStyle.sharp); }
        private void SetSmoothEdgeStyle() { SetEdgeStyle(AllSelectedCharacters, EdgeStyle.smooth); }
        private void SetSmoothEdgeStyleAll() { SetEdgeStyle(AllCharacters, EdgeStyle.smooth); }
        private void SetNormalEdgeStyle() { SetEdgeStyle(AllSelectedCharacters, EdgeStyle.normal); }
        private void SetNormalEdgeStyleAll() { SetEdgeStyle(AllCharacters, EdgeStyle.normal); }

        /// <summary>
        /// Each holder goes from style a to style b, and from any other style to a. organic: null
        /// takes every holder, true only organic ones, false only hard surface ones.
        /// </summary>
        private void ToggleEdgeStyle(IEnumerable holders, EdgeStyle a, EdgeStyle b, bool? organic)
        {
            // A blocked UI returns before any holder is touched.
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in holders)
            {
                // Resolved here so the organic filter reads the source's flag rather than the
                // instance's.
                CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
                if (ct == null) continue;
                // With organic null, no holder is skipped. True keeps only holders whose source is
                // organic, and false keeps only hard surface ones.
                if (organic.HasValue && ct.isOrganicType != organic.Value) continue;
                // Example with a = sharp and b = normal: sharp becomes normal, normal becomes
                // sharp, and smooth also becomes sharp. If the holders include a source and its
                // instance, or two instances of one source, that source is toggled once per entry.
                SetEdgeStyle(ct, EdgeStyleOf(ct) == a ? b : a);
            }
            graphicWindow.UpdateAllViews();
        }

        private void ToggleSharpSmoothRendering() { ToggleEdgeStyle(AllSelectedCharacters, EdgeStyle.sharp, EdgeStyle.smooth, null); }
        private void ToggleSharpSmoothRenderingAllObjects() { ToggleEdgeStyle(AllCharacters, EdgeStyle.sharp, EdgeStyle.smooth, null); }
        private void ToggleNormalSharpEdgeStyle() { ToggleEdgeStyle(AllSelectedCharacters, EdgeStyle.sharp, EdgeStyle.normal, null); }
        private void ToggleNormalSharpEdgeStyleAll() { ToggleEdgeStyle(AllCharacters, EdgeStyle.sharp, EdgeStyle.normal, null); }
        private void ToggleNormalSharpEdgeStyle_HardSurfaceObjectOnly() { ToggleEdgeStyle(AllSelectedCharacters, EdgeStyle.sharp, EdgeStyle.normal, false); }
        private void ToggleNormalSharpEdgeStyleAll_HardSurfaceObjectOnly() { ToggleEdgeStyle(AllCharacters, EdgeStyle.sharp, EdgeStyle.normal, false); }
        private void ToggleNormalSharpEdgeStyle_OrganicObjectOnly() { ToggleEdgeStyle(AllSelectedCharacters, EdgeStyle.sharp, EdgeStyle.normal, true); }
        private void ToggleNormalSharpEdgeStyleAll_OrganicObjectOnly() { ToggleEdgeStyle(AllCharacters, EdgeStyle.sharp, EdgeStyle.normal, true); }

        /// <summary>Shows or hides the textures of the holders.</summary>
        private void ToggleShowHideTexture(IEnumerable holders)
        {
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in holders)
            {
                // Each holder flips its own state, so a mix of shown and hidden textures stays
                // mixed, only inverted.
                ch.ShowTexture = !ch.ShowTexture;
            }
            graphicWindow.UpdateAllViews();
        }

        private void ToggleShowHideTexture() { ToggleShowHideTexture(AllSelectedCharacters); }
        private void ToggleShowHideTextureAllObjects() { ToggleShowHideTexture(AllCharacters); }

        /// <summary>Vertex color rendering on or off for the selected holders; the menu check shows the last state.</summary>
        private void ToggleVertexColorRenderOption()
        {
            if (UIProcessBlocked) return;
            // Stays false when nothing is selected, so the menu check is then cleared.
            bool enabled = false;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                ch.VertexColorRenderEnabled = !ch.VertexColorRenderEnabled;
                // Overwritten on every pass, so the menu check ends up showing only the last
                // holder in enumeration order.
                enabled = ch.VertexColorRenderEnabled;
            }
            mainForm.mnuEnableVertexColorRender.Checked = enabled;
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region hard edge style

        /// <summary>
        /// Hard edges are worked out per polygon (polygon) or per triangle (false); objects shown
        /// with hard edges rebuild their skin to show the new style.
        /// </summary>
        private void SetHardEdgeStyle(bool polygon)
        {
            // The two menu checks are set as opposites, and the static flag on BaseCharacterHolder
            // changes the style for every holder at once.
            mainForm.mnuHardEdgeStylePolygon.Checked = polygon;
            mainForm.mnuHardEdgeStyleTriangle.Checked = !polygon;
            BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle = polygon;
            foreach (CharacterHolder ch in AllModelCharacters)
            {
                // Instances and holders not drawn with sharp edges are skipped. Only sharp-edged
                // holders are flagged as skin-modified and rebuilt through UpdateCharacter.
                if (ch.isInstance || !ch.renderInSharpEdges) continue;
                ch.changeFlags.boneTransformed = true;
                ch.changeFlags.skinModified = true;
                foreach (Component component in ch.components)
                {
                    component.changeFlags.skinModified = true;
                }
                UpdateCharacter(ch);
            }
            graphicWindow.UpdateAllViews();
        }

        private void SetHardEdgeStylePolygon() { SetHardEdgeStyle(true); }
        private void SetHardEdgeStyleTriangle() { SetHardEdgeStyle(false); }

        #endregion

        #region organic flag

        /// <summary>Marks the selected mesh holders as organic (their sources for instances).</summary>
        private void SetCharacterOrganicFlag()
        {
            // Sets the flag to true on every eligible holder; the toggle argument is false, so the
            // value is used.
            SetCharacterOrganicFlag(true, false);
        }

        private void ToggleCharacterOrganicFlag()
        {
            // Passes toggle = true, so the value argument is ignored and each holder's flag is
            // inverted.
            SetCharacterOrganicFlag(false, true);
        }

        private void SetCharacterOrganicFlag(bool value, bool toggle)
        {
            // A blocked UI returns before any holder changes.
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                // Only mesh holders are changed, and an instance's source takes the flag. As with
                // edge styles, a source reached through several selected entries is toggled once
                // per entry.
                CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
                if (ct == null || !ct.isMeshObject) continue;
                // Each holder is marked as modified; unlike the edge style handlers, no skin is
                // rebuilt, and only the views are redrawn.
                ct.isOrganicType = toggle ? !ct.isOrganicType : value;
                ct.modified = true;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
