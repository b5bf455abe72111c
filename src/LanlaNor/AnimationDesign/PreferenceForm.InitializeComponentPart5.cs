/*
 * Lays out preference checkboxes, color swatches and opacity fields, and wires their change
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;


namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : LanlaNor.FrontOperationForm
    {
        /// <summary>
        /// Every control field must already exist, or the first property assignment throws.
        /// </summary>
        private void InitializeComponentPart5() {
            groupBox34.Location = new Point(6, 276);
            groupBox34.Name = "groupBox34";
            groupBox34.Size = new Size(586, 359);
            groupBox34.TabIndex = 16;
            groupBox34.TabStop = false;
            groupBox34.Text = "Modeling";
            // 
            // cbxDisableSnappingBySpace
            // 
            cbxDisableSnappingBySpace.AutoSize = true;
            cbxDisableSnappingBySpace.FlatStyle = FlatStyle.Flat;
            cbxDisableSnappingBySpace.Location = new Point(7, 334);
            cbxDisableSnappingBySpace.Name = "cbxDisableSnappingBySpace";
            cbxDisableSnappingBySpace.Size = new Size(222, 17);
            cbxDisableSnappingBySpace.TabIndex = 213;
            cbxDisableSnappingBySpace.Text = "Snapping disabled if Space key is pressed";
            cbxDisableSnappingBySpace.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType
            // 
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.FlatStyle = FlatStyle.Flat;
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Location = new Point(7, 105);
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Name = "cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType";
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Size = new Size(297, 17);
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.TabIndex = 210;
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.Text = "Allow subobject type hotkey toggle between object type";
            cbxAllowSuobjectTypeHotkeyToggleBetweenObjectType.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects
            // 
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.FlatStyle = FlatStyle.Flat;
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Location = new Point(7, 313);
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Name = "cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects";
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Size = new Size(322, 17);
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.TabIndex = 209;
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.Text = "MatCap dragdrop assignment works only on all selected objects";
            cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxMatCapAssignmentUndoRedoEnabled
            // 
            cbxMatCapAssignmentUndoRedoEnabled.FlatStyle = FlatStyle.Flat;
            cbxMatCapAssignmentUndoRedoEnabled.Location = new Point(7, 292);
            cbxMatCapAssignmentUndoRedoEnabled.Name = "cbxMatCapAssignmentUndoRedoEnabled";
            cbxMatCapAssignmentUndoRedoEnabled.Size = new Size(210, 17);
            cbxMatCapAssignmentUndoRedoEnabled.TabIndex = 208;
            cbxMatCapAssignmentUndoRedoEnabled.Text = "MatCap assignment undo/redo enabled";
            cbxMatCapAssignmentUndoRedoEnabled.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxSnapToFrozenObjectEnabled
            // 
            cbxSnapToFrozenObjectEnabled.FlatStyle = FlatStyle.Flat;
            cbxSnapToFrozenObjectEnabled.Location = new Point(7, 271);
            cbxSnapToFrozenObjectEnabled.Name = "cbxSnapToFrozenObjectEnabled";
            cbxSnapToFrozenObjectEnabled.Size = new Size(165, 17);
            cbxSnapToFrozenObjectEnabled.TabIndex = 207;
            cbxSnapToFrozenObjectEnabled.Text = "Snap to frozen object enabled";
            cbxSnapToFrozenObjectEnabled.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool
            // 
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.FlatStyle = FlatStyle.Flat;
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Location = new Point(7, 251);
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Name = "cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool";
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Size = new Size(332, 17);
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.TabIndex = 201;
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.Text = "Drop streamline tool by key/button will activate last streamline tool";
            cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxTemporarySnappingHotKeyStickyEnabled
            // 
            cbxTemporarySnappingHotKeyStickyEnabled.FlatStyle = FlatStyle.Flat;
            cbxTemporarySnappingHotKeyStickyEnabled.Location = new Point(7, 126);
            cbxTemporarySnappingHotKeyStickyEnabled.Name = "cbxTemporarySnappingHotKeyStickyEnabled";
            cbxTemporarySnappingHotKeyStickyEnabled.Size = new Size(225, 17);
            cbxTemporarySnappingHotKeyStickyEnabled.TabIndex = 206;
            cbxTemporarySnappingHotKeyStickyEnabled.Text = "Temporary snapping hotkey sticky enabled";
            cbxTemporarySnappingHotKeyStickyEnabled.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxOnNoActionMouseUpReversedHotKey
            // 
            cbxOnNoActionMouseUpReversedHotKey.FlatStyle = FlatStyle.Flat;
            cbxOnNoActionMouseUpReversedHotKey.Location = new Point(7, 230);
            cbxOnNoActionMouseUpReversedHotKey.Name = "cbxOnNoActionMouseUpReversedHotKey";
            cbxOnNoActionMouseUpReversedHotKey.Size = new Size(436, 17);
            cbxOnNoActionMouseUpReversedHotKey.TabIndex = 197;
            cbxOnNoActionMouseUpReversedHotKey.Text = "Swap REPEAT LAST STEP with HOTKEY-SELECT AT POINT on basic streamline tool";
            cbxOnNoActionMouseUpReversedHotKey.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxOnNoActionMouseUpReversed
            // 
            cbxOnNoActionMouseUpReversed.FlatStyle = FlatStyle.Flat;
            cbxOnNoActionMouseUpReversed.Location = new Point(7, 209);
            cbxOnNoActionMouseUpReversed.Name = "cbxOnNoActionMouseUpReversed";
            cbxOnNoActionMouseUpReversed.Size = new Size(389, 17);
            cbxOnNoActionMouseUpReversed.TabIndex = 191;
            cbxOnNoActionMouseUpReversed.Text = "Swap REPEAT LAST STEP with SELECT AT POINT on basic streamline tool";
            cbxOnNoActionMouseUpReversed.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxUsingSavedManualTransform
            // 
            cbxUsingSavedManualTransform.FlatStyle = FlatStyle.Flat;
            cbxUsingSavedManualTransform.Location = new Point(7, 63);
            cbxUsingSavedManualTransform.Name = "cbxUsingSavedManualTransform";
            cbxUsingSavedManualTransform.Size = new Size(194, 17);
            cbxUsingSavedManualTransform.TabIndex = 180;
            cbxUsingSavedManualTransform.Text = "Remember manipulator manual pose";
            // 
            // cbxSurfaceAlignIsDefaultCircularize
            // 
            cbxSurfaceAlignIsDefaultCircularize.FlatStyle = FlatStyle.Flat;
            cbxSurfaceAlignIsDefaultCircularize.Location = new Point(7, 188);
            cbxSurfaceAlignIsDefaultCircularize.Name = "cbxSurfaceAlignIsDefaultCircularize";
            cbxSurfaceAlignIsDefaultCircularize.Size = new Size(212, 17);
            cbxSurfaceAlignIsDefaultCircularize.TabIndex = 178;
            cbxSurfaceAlignIsDefaultCircularize.Text = "Surface align is circularize default option";
            cbxSurfaceAlignIsDefaultCircularize.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxEvenEdgeSpacingOnCreaseSubdivision
            // 
            cbxEvenEdgeSpacingOnCreaseSubdivision.FlatStyle = FlatStyle.Flat;
            cbxEvenEdgeSpacingOnCreaseSubdivision.Location = new Point(7, 43);
            cbxEvenEdgeSpacingOnCreaseSubdivision.Name = "cbxEvenEdgeSpacingOnCreaseSubdivision";
            cbxEvenEdgeSpacingOnCreaseSubdivision.Size = new Size(191, 17);
            cbxEvenEdgeSpacingOnCreaseSubdivision.TabIndex = 186;
            cbxEvenEdgeSpacingOnCreaseSubdivision.Text = "Even edge spacing on crease subd";
            cbxEvenEdgeSpacingOnCreaseSubdivision.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxProportionalSubobjectSlide
            // 
            cbxProportionalSubobjectSlide.FlatStyle = FlatStyle.Flat;
            cbxProportionalSubobjectSlide.Location = new Point(7, 168);
            cbxProportionalSubobjectSlide.Name = "cbxProportionalSubobjectSlide";
            cbxProportionalSubobjectSlide.Size = new Size(152, 17);
            cbxProportionalSubobjectSlide.TabIndex = 172;
            cbxProportionalSubobjectSlide.Text = "Proportional subobject slide";
            // 
            // groupBox31
            // 
            groupBox31.Controls.Add(cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects);
            groupBox31.Controls.Add(cbxSwitchSimilarFacingSelectFromMMBToLMB);
            groupBox31.Controls.Add(cbxMultiSelectionTurnedOffOnModeChanged);
            groupBox31.Controls.Add(cbxLassoIsDefaultSelectionStyle);
            groupBox31.Controls.Add(cbxUseKeylessContextualSelectionOperator);
            groupBox31.Controls.Add(cbxSwitchPaintSelectFromMMBToLMB);
            groupBox31.Controls.Add(cbxSynchronizeObjectHierarchyNodeSelection);
            groupBox31.Controls.Add(cbxDoubleLMBClickEdgeForHoleSelection);
            groupBox31.Controls.Add(cbxSwitchObjectCycleSelectionFromMMBToLMB);
            groupBox31.Controls.Add(cbxMultiSelectionDisabledOnModeChanged);
            groupBox31.Controls.Add(cbxAutoSelectUnhiddenObjects);
            groupBox31.Location = new Point(6, 9);
            groupBox31.Name = "groupBox31";
            groupBox31.Size = new Size(586, 256);
            groupBox31.TabIndex = 13;
            groupBox31.TabStop = false;
            groupBox31.Text = "Selection";
            // 
            // cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects
            // 
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.FlatStyle = FlatStyle.Flat;
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Location = new Point(7, 230);
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Name = "cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects";
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Size = new Size(347, 17);
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.TabIndex = 209;
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.Text = "Include retopo reference objects in selection and snapping occlusion";
            cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxSwitchSimilarFacingSelectFromMMBToLMB
            // 
            cbxSwitchSimilarFacingSelectFromMMBToLMB.FlatStyle = FlatStyle.Flat;
            cbxSwitchSimilarFacingSelectFromMMBToLMB.Location = new Point(7, 147);
            cbxSwitchSimilarFacingSelectFromMMBToLMB.Name = "cbxSwitchSimilarFacingSelectFromMMBToLMB";
            cbxSwitchSimilarFacingSelectFromMMBToLMB.Size = new Size(341, 17);
            cbxSwitchSimilarFacingSelectFromMMBToLMB.TabIndex = 207;
            cbxSwitchSimilarFacingSelectFromMMBToLMB.Text = "Switch polygon similar facing double click select from MMB To LMB";
            cbxSwitchSimilarFacingSelectFromMMBToLMB.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxMultiSelectionTurnedOffOnModeChanged
            // 
            cbxMultiSelectionTurnedOffOnModeChanged.FlatStyle = FlatStyle.Flat;
            cbxMultiSelectionTurnedOffOnModeChanged.Location = new Point(7, 126);
            cbxMultiSelectionTurnedOffOnModeChanged.Name = "cbxMultiSelectionTurnedOffOnModeChanged";
            cbxMultiSelectionTurnedOffOnModeChanged.Size = new Size(261, 17);
            cbxMultiSelectionTurnedOffOnModeChanged.TabIndex = 208;
            cbxMultiSelectionTurnedOffOnModeChanged.Text = "Multi-Selection turned off on object mode changed";
            cbxMultiSelectionTurnedOffOnModeChanged.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxUseKeylessContextualSelectionOperator
            // 
            cbxUseKeylessContextualSelectionOperator.FlatStyle = FlatStyle.Flat;
            cbxUseKeylessContextualSelectionOperator.Location = new Point(7, 209);
            cbxUseKeylessContextualSelectionOperator.Name = "cbxUseKeylessContextualSelectionOperator";
            cbxUseKeylessContextualSelectionOperator.Size = new Size(219, 17);
            cbxUseKeylessContextualSelectionOperator.TabIndex = 198;
            cbxUseKeylessContextualSelectionOperator.Text = "Use keyless contextual selection operator";
            cbxUseKeylessContextualSelectionOperator.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxSynchronizeObjectHierarchyNodeSelection
            // 
            cbxSynchronizeObjectHierarchyNodeSelection.FlatStyle = FlatStyle.Flat;
            cbxSynchronizeObjectHierarchyNodeSelection.Location = new Point(7, 63);
            cbxSynchronizeObjectHierarchyNodeSelection.Name = "cbxSynchronizeObjectHierarchyNodeSelection";
            cbxSynchronizeObjectHierarchyNodeSelection.Size = new Size(241, 17);
            cbxSynchronizeObjectHierarchyNodeSelection.TabIndex = 189;
            cbxSynchronizeObjectHierarchyNodeSelection.Text = "Synchronize Object/Hierarchy-Node Selection";
            cbxSynchronizeObjectHierarchyNodeSelection.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxDoubleLMBClickEdgeForHoleSelection
            // 
            cbxDoubleLMBClickEdgeForHoleSelection.FlatStyle = FlatStyle.Flat;
            cbxDoubleLMBClickEdgeForHoleSelection.Location = new Point(7, 188);
            cbxDoubleLMBClickEdgeForHoleSelection.Name = "cbxDoubleLMBClickEdgeForHoleSelection";
            cbxDoubleLMBClickEdgeForHoleSelection.Size = new Size(226, 17);
            cbxDoubleLMBClickEdgeForHoleSelection.TabIndex = 183;
            cbxDoubleLMBClickEdgeForHoleSelection.Text = "Double LMB Edge Click For Hole Selection";
            cbxDoubleLMBClickEdgeForHoleSelection.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxMultiSelectionDisabledOnModeChanged
            // 
            cbxMultiSelectionDisabledOnModeChanged.FlatStyle = FlatStyle.Flat;
            cbxMultiSelectionDisabledOnModeChanged.Location = new Point(7, 105);
            cbxMultiSelectionDisabledOnModeChanged.Name = "cbxMultiSelectionDisabledOnModeChanged";
            cbxMultiSelectionDisabledOnModeChanged.Size = new Size(255, 17);
            cbxMultiSelectionDisabledOnModeChanged.TabIndex = 194;
            cbxMultiSelectionDisabledOnModeChanged.Text = "Multi-Selection disabled on object mode changed";
            cbxMultiSelectionDisabledOnModeChanged.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxAutoSelectUnhiddenObjects
            // 
            cbxAutoSelectUnhiddenObjects.FlatStyle = FlatStyle.Flat;
            cbxAutoSelectUnhiddenObjects.Location = new Point(7, 167);
            cbxAutoSelectUnhiddenObjects.Name = "cbxAutoSelectUnhiddenObjects";
            cbxAutoSelectUnhiddenObjects.Size = new Size(160, 17);
            cbxAutoSelectUnhiddenObjects.TabIndex = 170;
            cbxAutoSelectUnhiddenObjects.Text = "Auto select unhidden objects";
            cbxAutoSelectUnhiddenObjects.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // groupBox30
            // 
            groupBox30.Controls.Add(cbxKeyNMBPanView);
            groupBox30.Controls.Add(cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible);
            groupBox30.Controls.Add(cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView);
            groupBox30.Controls.Add(rdbLeftZoomOut);
            groupBox30.Controls.Add(cbxOrthographicRotationLocked);
            groupBox30.Controls.Add(cbxLMBRMBPanView);
            groupBox30.Controls.Add(rdbUpZoomOut);
            groupBox30.Controls.Add(cbxZoomAtCursor);
            groupBox30.Controls.Add(cbxIndividualViewTypeViewSettingsEnabled);
            groupBox30.Controls.Add(cbxIsTrackBallStyleRotation);
            groupBox30.Location = new Point(6, 648);
            groupBox30.Name = "groupBox30";
            groupBox30.Size = new Size(586, 150);
            groupBox30.TabIndex = 12;
            groupBox30.TabStop = false;
            groupBox30.Text = "Viewport Navigation";
            // 
            // cbxKeyNMBPanView
            // 
            cbxKeyNMBPanView.FlatStyle = FlatStyle.Flat;
            cbxKeyNMBPanView.Location = new Point(218, 84);
            cbxKeyNMBPanView.Name = "cbxKeyNMBPanView";
            cbxKeyNMBPanView.Size = new Size(154, 17);
            cbxKeyNMBPanView.TabIndex = 205;
            cbxKeyNMBPanView.Text = "Use Key+NMB for pan view";
            cbxKeyNMBPanView.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible
            // 
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.FlatStyle = FlatStyle.Flat;
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Location = new Point(7, 126);
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Name = "cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible";
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Size = new Size(381, 17);
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.TabIndex = 204;
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.Text = "Auto set navigation space on \"Snap View\" base on workplane visible status";
            cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView
            // 
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.FlatStyle = FlatStyle.Flat;
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Location = new Point(7, 105);
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Name = "cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView";
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Size = new Size(351, 17);
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.TabIndex = 203;
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.Text = "Ignore \"Directional orthographic view rotation locked\" in \"Snap View\"";
            cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // rdbLeftZoomOut
            // 
            rdbLeftZoomOut.FlatStyle = FlatStyle.Flat;
            rdbLeftZoomOut.Location = new Point(7, 22);
            rdbLeftZoomOut.Name = "rdbLeftZoomOut";
            rdbLeftZoomOut.Size = new Size(87, 17);
            rdbLeftZoomOut.TabIndex = 176;
            rdbLeftZoomOut.Text = "Left zoom out";
            rdbLeftZoomOut.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxLMBRMBPanView
            // 
            cbxLMBRMBPanView.FlatStyle = FlatStyle.Flat;
            cbxLMBRMBPanView.Location = new Point(218, 63);
            cbxLMBRMBPanView.Name = "cbxLMBRMBPanView";
            cbxLMBRMBPanView.Size = new Size(158, 17);
            cbxLMBRMBPanView.TabIndex = 202;
            cbxLMBRMBPanView.Text = "Use LMB+RMB for pan view";
            cbxLMBRMBPanView.CheckedChanged += new EventHandler(checkControl2_CheckedChanged);
            // 
            // rdbUpZoomOut
            // 
            rdbUpZoomOut.FlatStyle = FlatStyle.Flat;
            rdbUpZoomOut.Location = new Point(7, 43);
            rdbUpZoomOut.Name = "rdbUpZoomOut";
            rdbUpZoomOut.Size = new Size(83, 17);
            rdbUpZoomOut.TabIndex = 177;
            rdbUpZoomOut.Text = "Up zoom out";
            rdbUpZoomOut.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxZoomAtCursor
            // 
            cbxZoomAtCursor.FlatStyle = FlatStyle.Flat;
            cbxZoomAtCursor.Location = new Point(7, 63);
            cbxZoomAtCursor.Name = "cbxZoomAtCursor";
            cbxZoomAtCursor.Size = new Size(122, 17);
            cbxZoomAtCursor.TabIndex = 185;
            cbxZoomAtCursor.Text = "WMB zoom at cursor";
            cbxZoomAtCursor.CheckedChanged += new EventHandler(checkControl_CheckedChanged);
            // 
            // cbxIndividualViewTypeViewSettingsEnabled
            // 
            cbxIndividualViewTypeViewSettingsEnabled.FlatStyle = FlatStyle.Flat;
            cbxIndividualViewTypeViewSettingsEnabled.Location = new Point(218, 43);
            cbxIndividualViewTypeViewSettingsEnabled.Name = "cbxIndividualViewTypeViewSettingsEnabled";
            cbxIndividualViewTypeViewSettingsEnabled.Size = new Size(271, 17);
            cbxIndividualViewTypeViewSettingsEnabled.TabIndex = 171;
            cbxIndividualViewTypeViewSettingsEnabled.Text = "Custom/Front/Back... view has own camera settings";
            cbxIndividualViewTypeViewSettingsEnabled.CheckedChanged += new EventHandler(cbxIndividualViewTypeViewSettingsEnabled_CheckedChanged);
            // 
            // cbxIsTrackBallStyleRotation
            // 
            cbxIsTrackBallStyleRotation.FlatStyle = FlatStyle.Flat;
            cbxIsTrackBallStyleRotation.Location = new Point(7, 84);
            cbxIsTrackBallStyleRotation.Name = "cbxIsTrackBallStyleRotation";
            cbxIsTrackBallStyleRotation.Size = new Size(151, 17);
            cbxIsTrackBallStyleRotation.TabIndex = 174;
            cbxIsTrackBallStyleRotation.Text = "Track ball viewport rotation";
            cbxIsTrackBallStyleRotation.CheckedChanged += new EventHandler(cbxIsTrackBallStyleRotation_CheckedChanged);
            // 
            // tpColor
            // 
            tpColor.BackColor = Color.FromArgb(159, 164, 170);
            tpColor.Controls.Add(groupBox28);
            tpColor.Controls.Add(groupBox27);
            tpColor.Controls.Add(groupBox26);
            tpColor.Controls.Add(groupBox25);
            tpColor.Controls.Add(groupBox24);
            tpColor.Controls.Add(groupBox15);
            tpColor.Controls.Add(groupBox2);
            tpColor.Controls.Add(groupBox10);
            tpColor.Controls.Add(groupBox6);
            tpColor.Controls.Add(groupBox3);
            tpColor.Location = new Point(4, 22);
            tpColor.Name = "tpColor";
            tpColor.Padding = new Padding(3);
            tpColor.Size = new Size(600, 809);
            tpColor.TabIndex = 1;
            tpColor.Text = "Colors";
            // 
            // groupBox28
            // 
            groupBox28.Controls.Add(label151);
            groupBox28.Controls.Add(lblFogColor);
            groupBox28.Controls.Add(label134);
            groupBox28.Controls.Add(lblViewportColor1Inactive);
            groupBox28.Controls.Add(lblViewportColor2Inactive);
            groupBox28.Controls.Add(label138);
            groupBox28.Controls.Add(label133);
            groupBox28.Controls.Add(lblViewportColor1Preview);
            groupBox28.Controls.Add(lblViewportColor2Preview);
            groupBox28.Controls.Add(label136);
            groupBox28.Controls.Add(label25);
            groupBox28.Controls.Add(lblViewportColor1);
            groupBox28.Controls.Add(label111);
            groupBox28.Controls.Add(lblViewportColor2);
            groupBox28.Controls.Add(lblViewportBorderHighlightColor);
            groupBox28.Controls.Add(label30);
            groupBox28.Location = new Point(401, 602);
            groupBox28.Name = "groupBox28";
            groupBox28.Size = new Size(173, 198);
            groupBox28.TabIndex = 15;
            groupBox28.TabStop = false;
            groupBox28.Text = "Viewport Colors";
            // 
            // label151
            // 
            label151.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label151.Location = new Point(10, 171);
            label151.Name = "label151";
            label151.Size = new Size(108, 18);
            label151.TabIndex = 82;
            label151.Text = "Fog";
            label151.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblFogColor
            // 
            lblFogColor.AllowDrop = true;
            lblFogColor.BackColor = Color.Green;
            lblFogColor.BorderStyle = BorderStyle.FixedSingle;
            lblFogColor.Location = new Point(125, 171);
            lblFogColor.Name = "lblFogColor";
            lblFogColor.Size = new Size(38, 18);
            lblFogColor.TabIndex = 83;
            lblFogColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label134
            // 
            label134.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label134.Location = new Point(10, 104);
            label134.Name = "label134";
            label134.Size = new Size(108, 18);
            label134.TabIndex = 78;
            label134.Text = "Inactive Color1";
            label134.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblViewportColor1Inactive
            // 
            lblViewportColor1Inactive.AllowDrop = true;
            lblViewportColor1Inactive.BackColor = Color.Green;
            lblViewportColor1Inactive.BorderStyle = BorderStyle.FixedSingle;
            lblViewportColor1Inactive.Location = new Point(125, 104);
            lblViewportColor1Inactive.Name = "lblViewportColor1Inactive";
            lblViewportColor1Inactive.Size = new Size(38, 18);
            lblViewportColor1Inactive.TabIndex = 79;
            lblViewportColor1Inactive.Click += new EventHandler(lblViewportColor_Click);
            // 
            // lblViewportColor2Inactive
            // 
            lblViewportColor2Inactive.AllowDrop = true;
            lblViewportColor2Inactive.BackColor = Color.Green;
            lblViewportColor2Inactive.BorderStyle = BorderStyle.FixedSingle;
            lblViewportColor2Inactive.Location = new Point(125, 122);
            lblViewportColor2Inactive.Name = "lblViewportColor2Inactive";
            lblViewportColor2Inactive.Size = new Size(38, 19);
            lblViewportColor2Inactive.TabIndex = 81;
            lblViewportColor2Inactive.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label138
            // 
            label138.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label138.Location = new Point(10, 122);
            label138.Name = "label138";
            label138.Size = new Size(108, 19);
            label138.TabIndex = 80;
            label138.Text = "Inactive Color2";
            label138.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label133
            // 
            label133.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label133.Location = new Point(10, 62);
            label133.Name = "label133";
            label133.Size = new Size(108, 19);
            label133.TabIndex = 74;
            label133.Text = "Preview Color1";
            label133.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblViewportColor1Preview
            // 
            lblViewportColor1Preview.AllowDrop = true;
            lblViewportColor1Preview.BackColor = Color.Green;
            lblViewportColor1Preview.BorderStyle = BorderStyle.FixedSingle;
            lblViewportColor1Preview.Location = new Point(125, 62);
            lblViewportColor1Preview.Name = "lblViewportColor1Preview";
            lblViewportColor1Preview.Size = new Size(38, 19);
            lblViewportColor1Preview.TabIndex = 75;
            lblViewportColor1Preview.Click += new EventHandler(lblViewportColor_Click);
            // 
            // lblViewportColor2Preview
            // 
            lblViewportColor2Preview.AllowDrop = true;
            lblViewportColor2Preview.BackColor = Color.Green;
            lblViewportColor2Preview.BorderStyle = BorderStyle.FixedSingle;
            lblViewportColor2Preview.Location = new Point(125, 81);
            lblViewportColor2Preview.Name = "lblViewportColor2Preview";
            lblViewportColor2Preview.Size = new Size(38, 18);
            lblViewportColor2Preview.TabIndex = 77;
            lblViewportColor2Preview.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label136
            // 
            label136.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label136.Location = new Point(10, 81);
            label136.Name = "label136";
            label136.Size = new Size(108, 18);
            label136.TabIndex = 76;
            label136.Text = "Preview Color2";
            label136.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupBox27
            // 
            groupBox27.Controls.Add(label145);
            groupBox27.Controls.Add(lblClrBrushCursorColor);
            groupBox27.Controls.Add(label129);
            groupBox27.Controls.Add(lblClrMarqueeSelectionColor);
            groupBox27.Location = new Point(24, 737);
            groupBox27.Name = "groupBox27";
            groupBox27.Size = new Size(173, 63);
            groupBox27.TabIndex = 14;
            groupBox27.TabStop = false;
            groupBox27.Text = "Misc Colors";
            // 
            // label145
            // 
            label145.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label145.Location = new Point(11, 37);
            label145.Name = "label145";
            label145.Size = new Size(34, 13);
            label145.TabIndex = 83;
            label145.Text = "Brush";
            label145.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClrBrushCursorColor
            // 
            lblClrBrushCursorColor.AllowDrop = true;
            lblClrBrushCursorColor.BackColor = Color.Green;
            lblClrBrushCursorColor.BorderStyle = BorderStyle.FixedSingle;
            lblClrBrushCursorColor.Location = new Point(126, 37);
            lblClrBrushCursorColor.Name = "lblClrBrushCursorColor";
            lblClrBrushCursorColor.Size = new Size(38, 18);
            lblClrBrushCursorColor.TabIndex = 82;
            lblClrBrushCursorColor.Click += new EventHandler(lblPrimitiveObjectColor_Click);
            // 
            // label129
            // 
            label129.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label129.Location = new Point(11, 18);
            label129.Name = "label129";
            label129.Size = new Size(49, 13);
            label129.TabIndex = 81;
            label129.Text = "Marquee";
            label129.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClrMarqueeSelectionColor
            // 
            lblClrMarqueeSelectionColor.AllowDrop = true;
            lblClrMarqueeSelectionColor.BackColor = Color.Green;
            lblClrMarqueeSelectionColor.BorderStyle = BorderStyle.FixedSingle;
            lblClrMarqueeSelectionColor.Location = new Point(126, 18);
            lblClrMarqueeSelectionColor.Name = "lblClrMarqueeSelectionColor";
            lblClrMarqueeSelectionColor.Size = new Size(38, 18);
            lblClrMarqueeSelectionColor.TabIndex = 80;
            lblClrMarqueeSelectionColor.Click += new EventHandler(lblPrimitiveObjectColor_Click);
            // 
            // groupBox26
            // 
            groupBox26.Controls.Add(label101);
            groupBox26.Controls.Add(nudHighlightColorAlpha);
            groupBox26.Controls.Add(label106);
            groupBox26.Controls.Add(nudRotationSphereColorAlpha);
            groupBox26.Controls.Add(label105);
            groupBox26.Controls.Add(nudRotationAreaColorAlpha);
            groupBox26.Controls.Add(label103);
            groupBox26.Controls.Add(label108);
            groupBox26.Controls.Add(lblRotationAreaColor);
            groupBox26.Controls.Add(label110);
            groupBox26.Controls.Add(lblRotationSphereColor);
            groupBox26.Controls.Add(label112);
            groupBox26.Controls.Add(lblRotationOuterCircleColor);
            groupBox26.Controls.Add(label114);
            groupBox26.Controls.Add(lblHighlightColor);
            groupBox26.Controls.Add(label100);
            groupBox26.Controls.Add(lblPivotColor);
            groupBox26.Controls.Add(label102);
            groupBox26.Controls.Add(lblZColor);
            groupBox26.Controls.Add(label104);
            groupBox26.Controls.Add(lblYColor);
            groupBox26.Controls.Add(lblXColorLabel);
            groupBox26.Controls.Add(lblXColor);
            groupBox26.Location = new Point(24, 474);
            groupBox26.Name = "groupBox26";
            groupBox26.Size = new Size(173, 246);
            groupBox26.TabIndex = 13;
            groupBox26.TabStop = false;
            groupBox26.Text = "Manipulator Colors";
            // 
            // label101
            // 
            label101.Location = new Point(49, 148);
            label101.Name = "label101";
            label101.Size = new Size(43, 13);
            label101.TabIndex = 172;
            label101.Text = "Opacity";
            label101.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nudHighlightColorAlpha
            // 
            nudHighlightColorAlpha.BorderStyle = BorderStyle.FixedSingle;
            nudHighlightColorAlpha.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            nudHighlightColorAlpha.Location = new Point(103, 168);
            nudHighlightColorAlpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudHighlightColorAlpha.Name = "nudHighlightColorAlpha";
            nudHighlightColorAlpha.Size = new Size(60, 20);
            nudHighlightColorAlpha.TabIndex = 171;
            nudHighlightColorAlpha.Value = new decimal(new int[] { 100, 0, 0, 0 });

            // 
            // label106
            // 
            label106.Location = new Point(10, 171);
            label106.Name = "label106";
            label106.Size = new Size(48, 13);
            label106.TabIndex = 170;
            label106.Text = "Highlight";
            label106.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nudRotationSphereColorAlpha
            // 
            nudRotationSphereColorAlpha.BorderStyle = BorderStyle.FixedSingle;
            nudRotationSphereColorAlpha.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            nudRotationSphereColorAlpha.Location = new Point(103, 192);
            nudRotationSphereColorAlpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudRotationSphereColorAlpha.Name = "nudRotationSphereColorAlpha";

            nudRotationSphereColorAlpha.Size = new Size(60, 20);
            nudRotationSphereColorAlpha.TabIndex = 169;
            nudRotationSphereColorAlpha.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label105
            // 
            label105.Location = new Point(10, 194);
            label105.Name = "label105";
            label105.Size = new Size(69, 13);
            label105.TabIndex = 168;
            label105.Text = "Rotation Sp..";
            label105.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nudRotationAreaColorAlpha
            // 
            nudRotationAreaColorAlpha.BorderStyle = BorderStyle.FixedSingle;
            nudRotationAreaColorAlpha.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            nudRotationAreaColorAlpha.Location = new Point(103, 215);
            nudRotationAreaColorAlpha.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            nudRotationAreaColorAlpha.Name = "nudRotationAreaColorAlpha";

            nudRotationAreaColorAlpha.Size = new Size(60, 20);
            nudRotationAreaColorAlpha.TabIndex = 167;
            nudRotationAreaColorAlpha.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label103
            // 
            label103.Location = new Point(10, 217);
            label103.Name = "label103";
            label103.Size = new Size(47, 13);
            label103.TabIndex = 166;
            label103.Text = "Rotation";
            label103.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label108
            // 
            label108.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label108.Location = new Point(10, 123);
            label108.Name = "label108";
            label108.Size = new Size(47, 13);
            label108.TabIndex = 164;
            label108.Text = "Rotation";
            label108.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblRotationAreaColor
            // 
            lblRotationAreaColor.AllowDrop = true;
            lblRotationAreaColor.BackColor = Color.Green;
            lblRotationAreaColor.BorderStyle = BorderStyle.FixedSingle;
            lblRotationAreaColor.Location = new Point(125, 123);
            lblRotationAreaColor.Name = "lblRotationAreaColor";
            lblRotationAreaColor.Size = new Size(38, 18);
            lblRotationAreaColor.TabIndex = 165;
            lblRotationAreaColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label110
            // 
            label110.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label110.Location = new Point(10, 105);
            label110.Name = "label110";
            label110.Size = new Size(84, 13);
            label110.TabIndex = 162;
            label110.Text = "Rotation Sphere";
            label110.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblRotationSphereColor
            // 
            lblRotationSphereColor.AllowDrop = true;
            lblRotationSphereColor.BackColor = Color.Green;
            lblRotationSphereColor.BorderStyle = BorderStyle.FixedSingle;
            lblRotationSphereColor.Location = new Point(125, 105);
            lblRotationSphereColor.Name = "lblRotationSphereColor";
            lblRotationSphereColor.Size = new Size(38, 18);
            lblRotationSphereColor.TabIndex = 163;
            lblRotationSphereColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label112
            // 
            label112.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label112.Location = new Point(10, 86);
            label112.Name = "label112";
            label112.Size = new Size(76, 13);
            label112.TabIndex = 160;
            label112.Text = "Rotation Outer";
            label112.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblRotationOuterCircleColor
            // 
            lblRotationOuterCircleColor.AllowDrop = true;
            lblRotationOuterCircleColor.BackColor = Color.Green;
            lblRotationOuterCircleColor.BorderStyle = BorderStyle.FixedSingle;
            lblRotationOuterCircleColor.Location = new Point(125, 86);
            lblRotationOuterCircleColor.Name = "lblRotationOuterCircleColor";
            lblRotationOuterCircleColor.Size = new Size(38, 18);
            lblRotationOuterCircleColor.TabIndex = 161;
            lblRotationOuterCircleColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label114
            // 
            label114.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label114.Location = new Point(10, 62);
            label114.Name = "label114";
            label114.Size = new Size(48, 13);
            label114.TabIndex = 158;
            label114.Text = "Highlight";
            label114.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblHighlightColor
            // 
            lblHighlightColor.AllowDrop = true;
            lblHighlightColor.BackColor = Color.Green;
            lblHighlightColor.BorderStyle = BorderStyle.FixedSingle;
            lblHighlightColor.Location = new Point(125, 62);
            lblHighlightColor.Name = "lblHighlightColor";
            lblHighlightColor.Size = new Size(38, 18);
            lblHighlightColor.TabIndex = 159;
            lblHighlightColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label100
            // 
            label100.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label100.Location = new Point(10, 44);
            label100.Name = "label100";
            label100.Size = new Size(31, 13);
            label100.TabIndex = 65;
            label100.Text = "Pivot";
            label100.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPivotColor
            // 
            lblPivotColor.AllowDrop = true;
            lblPivotColor.BackColor = Color.Green;
            lblPivotColor.BorderStyle = BorderStyle.FixedSingle;
            lblPivotColor.Location = new Point(125, 44);
            lblPivotColor.Name = "lblPivotColor";
            lblPivotColor.Size = new Size(38, 18);
            lblPivotColor.TabIndex = 66;
            lblPivotColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label102
            // 
            label102.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label102.Location = new Point(121, 21);
            label102.Name = "label102";
            label102.Size = new Size(14, 13);
            label102.TabIndex = 63;
            label102.Text = "Z";
            label102.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblZColor
            // 
            lblZColor.AllowDrop = true;
            lblZColor.BackColor = Color.Green;
            lblZColor.BorderStyle = BorderStyle.FixedSingle;
            lblZColor.Location = new Point(139, 21);
            lblZColor.Name = "lblZColor";
            lblZColor.Size = new Size(24, 18);
            lblZColor.TabIndex = 64;
            lblZColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // label104
            // 
            label104.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label104.Location = new Point(62, 21);
            label104.Name = "label104";
            label104.Size = new Size(14, 13);
            label104.TabIndex = 59;
            label104.Text = "Y";
            label104.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblYColor
            // 
            lblYColor.AllowDrop = true;
            lblYColor.BackColor = Color.Green;
            lblYColor.BorderStyle = BorderStyle.FixedSingle;
            lblYColor.Location = new Point(83, 21);
            lblYColor.Name = "lblYColor";
            lblYColor.Size = new Size(24, 18);
            lblYColor.TabIndex = 60;
            lblYColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // lblXColorLabel
            // 
            lblXColorLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lblXColorLabel.Location = new Point(10, 21);
            lblXColorLabel.Name = "lblXColorLabel";
            lblXColorLabel.Size = new Size(14, 13);
            lblXColorLabel.TabIndex = 57;
            lblXColorLabel.Text = "X";
            lblXColorLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblXColor
            // 
            lblXColor.AllowDrop = true;
            lblXColor.BackColor = Color.Green;
            lblXColor.BorderStyle = BorderStyle.FixedSingle;
            lblXColor.Location = new Point(28, 21);
            lblXColor.Name = "lblXColor";
            lblXColor.Size = new Size(24, 18);
            lblXColor.TabIndex = 58;
            lblXColor.Click += new EventHandler(lblViewportColor_Click);
            // 
            // groupBox25
            // 
            groupBox25.Controls.Add(label81);
            groupBox25.Controls.Add(lblSmartTipsTextColorHighlight);
            groupBox25.Controls.Add(btnResetSmartTipsColors);
            groupBox25.Controls.Add(label83);
            groupBox25.Controls.Add(lblSmartTipsBackColorHighlight);
            groupBox25.Controls.Add(label87);
            groupBox25.Controls.Add(lblSmartTipsTextColor);
            groupBox25.Controls.Add(label89);
            groupBox25.Controls.Add(lblSmartTipsBackColor2);
            groupBox25.Controls.Add(label93);
            groupBox25.Controls.Add(lblSmartTipsBackColor1);
            groupBox25.Location = new Point(212, 502);
            groupBox25.Name = "groupBox25";
            groupBox25.Size = new Size(173, 159);
            groupBox25.TabIndex = 12;
            groupBox25.TabStop = false;
            groupBox25.Text = "SmartTips Colors";
            // 
            // label81
            // 
            label81.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label81.Location = new Point(10, 98);
            label81.Name = "label81";
            label81.Size = new Size(96, 19);
            label81.TabIndex = 70;
            label81.Text = "Fore Color2";
            label81.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSmartTipsTextColorHighlight
            // 
            lblSmartTipsTextColorHighlight.AllowDrop = true;
            lblSmartTipsTextColorHighlight.BackColor = Color.Green;
            lblSmartTipsTextColorHighlight.BorderStyle = BorderStyle.FixedSingle;
            lblSmartTipsTextColorHighlight.Location = new Point(125, 98);
            lblSmartTipsTextColorHighlight.Name = "lblSmartTipsTextColorHighlight";
            lblSmartTipsTextColorHighlight.Size = new Size(38, 19);
            lblSmartTipsTextColorHighlight.TabIndex = 71;
            lblSmartTipsTextColorHighlight.Click += new EventHandler(lblSmartTipsBackColor1_Click);
            // 
            // btnResetSmartTipsColors
            // 
            btnResetSmartTipsColors.Location = new Point(53, 126);
            btnResetSmartTipsColors.Name = "btnResetSmartTipsColors";
            btnResetSmartTipsColors.Size = new Size(63, 25);
            btnResetSmartTipsColors.TabIndex = 69;
            btnResetSmartTipsColors.Text = "Reset";
            btnResetSmartTipsColors.Click += new EventHandler(btnResetSmartTipsColors_Click);
            // 
            // label83
            // 
            label83.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label83.Location = new Point(10, 57);
            label83.Name = "label83";
            label83.Size = new Size(96, 18);
            label83.TabIndex = 65;
            label83.Text = "Back Color3";
            label83.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSmartTipsBackColorHighlight
            // 
            lblSmartTipsBackColorHighlight.AllowDrop = true;
            lblSmartTipsBackColorHighlight.BackColor = Color.Green;
            lblSmartTipsBackColorHighlight.BorderStyle = BorderStyle.FixedSingle;
            lblSmartTipsBackColorHighlight.Location = new Point(125, 57);
            lblSmartTipsBackColorHighlight.Name = "lblSmartTipsBackColorHighlight";
            lblSmartTipsBackColorHighlight.Size = new Size(38, 18);
            lblSmartTipsBackColorHighlight.TabIndex = 66;
            lblSmartTipsBackColorHighlight.Click += new EventHandler(lblSmartTipsBackColor1_Click);
            // 
            // label87
            // 
            label87.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label87.Location = new Point(10, 80);
            label87.Name = "label87";
            label87.Size = new Size(96, 18);
            label87.TabIndex = 63;
            label87.Text = "Fore Color1";
            label87.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSmartTipsTextColor
            // 
            lblSmartTipsTextColor.AllowDrop = true;
            lblSmartTipsTextColor.BackColor = Color.Green;
            lblSmartTipsTextColor.BorderStyle = BorderStyle.FixedSingle;
            lblSmartTipsTextColor.Location = new Point(125, 80);
            lblSmartTipsTextColor.Name = "lblSmartTipsTextColor";
            lblSmartTipsTextColor.Size = new Size(38, 18);
            lblSmartTipsTextColor.TabIndex = 64;
            lblSmartTipsTextColor.Click += new EventHandler(lblSmartTipsBackColor1_Click);
            // 
            // label89
            // 
            label89.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label89.Location = new Point(10, 38);
            label89.Name = "label89";
            label89.Size = new Size(96, 19);
            label89.TabIndex = 59;
            label89.Text = "Back Color2";
            label89.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSmartTipsBackColor2
            // 
            lblSmartTipsBackColor2.AllowDrop = true;
            lblSmartTipsBackColor2.BackColor = Color.Green;
            lblSmartTipsBackColor2.BorderStyle = BorderStyle.FixedSingle;
            lblSmartTipsBackColor2.Location = new Point(125, 38);
            lblSmartTipsBackColor2.Name = "lblSmartTipsBackColor2";
            lblSmartTipsBackColor2.Size = new Size(38, 19);
            lblSmartTipsBackColor2.TabIndex = 60;
            lblSmartTipsBackColor2.Click += new EventHandler(lblSmartTipsBackColor1_Click);
            // 
            // label93
            // 
            label93.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label93.Location = new Point(10, 20);
            label93.Name = "label93";
            label93.Size = new Size(96, 18);
            label93.TabIndex = 57;
            label93.Text = "Back Color1";
            label93.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSmartTipsBackColor1
            // 
            lblSmartTipsBackColor1.AllowDrop = true;
            lblSmartTipsBackColor1.BackColor = Color.Green;
            lblSmartTipsBackColor1.BorderStyle = BorderStyle.FixedSingle;
            lblSmartTipsBackColor1.Location = new Point(125, 20);
            lblSmartTipsBackColor1.Name = "lblSmartTipsBackColor1";
            lblSmartTipsBackColor1.Size = new Size(38, 18);
            lblSmartTipsBackColor1.TabIndex = 58;
            lblSmartTipsBackColor1.Click += new EventHandler(lblSmartTipsBackColor1_Click);
            // 
            // groupBox24
            // 
            groupBox24.Controls.Add(lblClrCurveLineColorSelected2);
            groupBox24.Controls.Add(label139);
            groupBox24.Controls.Add(lblClrCurveLineColorSelected);
            groupBox24.Controls.Add(label131);
            groupBox24.Controls.Add(label82);
            groupBox24.Controls.Add(lblClrCurveTangentColorY);
            groupBox24.Controls.Add(lblClrCurvePointColorSelected);
            groupBox24.Controls.Add(label85);
            groupBox24.Controls.Add(label86);
            groupBox24.Controls.Add(lblClrCurvePointColorInactive);
            groupBox24.Controls.Add(lblClrCurveTangentColorXZ);
            groupBox24.Controls.Add(label91);
            groupBox24.Controls.Add(label92);
            groupBox24.Controls.Add(lblClrCurvePointColorActive);
            groupBox24.Controls.Add(lblClrCurveLineHighLightColor);
            groupBox24.Controls.Add(label95);
            groupBox24.Controls.Add(label96);
            groupBox24.Controls.Add(lblClrCurveLineColor);
            groupBox24.Location = new Point(401, 9);
            groupBox24.Name = "groupBox24";
            groupBox24.Size = new Size(173, 200);
            groupBox24.TabIndex = 11;
            groupBox24.TabStop = false;
            groupBox24.Text = "Spline Colors";
            // 
            // lblClrCurveLineColorSelected2
            // 
            lblClrCurveLineColorSelected2.AllowDrop = true;
            lblClrCurveLineColorSelected2.BackColor = Color.Green;
            lblClrCurveLineColorSelected2.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurveLineColorSelected2.Location = new Point(126, 74);
            lblClrCurveLineColorSelected2.Name = "lblClrCurveLineColorSelected2";
            lblClrCurveLineColorSelected2.Size = new Size(38, 18);
            lblClrCurveLineColorSelected2.TabIndex = 96;
            lblClrCurveLineColorSelected2.Click += new EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label139
            // 
            label139.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label139.Location = new Point(7, 74);
            label139.Name = "label139";
            label139.Size = new Size(96, 19);
            label139.TabIndex = 95;
            label139.Text = "Selected2";
            label139.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClrCurveLineColorSelected
            // 
            lblClrCurveLineColorSelected.AllowDrop = true;
            lblClrCurveLineColorSelected.BackColor = Color.Green;
            lblClrCurveLineColorSelected.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurveLineColorSelected.Location = new Point(126, 56);
            lblClrCurveLineColorSelected.Name = "lblClrCurveLineColorSelected";
            lblClrCurveLineColorSelected.Size = new Size(38, 18);
            lblClrCurveLineColorSelected.TabIndex = 94;
            lblClrCurveLineColorSelected.Click += new EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label131
            // 
            label131.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label131.Location = new Point(7, 56);
            label131.Name = "label131";
            label131.Size = new Size(96, 18);
            label131.TabIndex = 93;
            label131.Text = "Selected1";
            label131.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label82
            // 
            label82.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label82.Location = new Point(7, 154);
            label82.Name = "label82";
            label82.Size = new Size(113, 19);
            label82.TabIndex = 91;
            label82.Text = "Tangent Flow1";
            label82.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClrCurveTangentColorY
            // 
            lblClrCurveTangentColorY.AllowDrop = true;
            lblClrCurveTangentColorY.BackColor = Color.Green;
            lblClrCurveTangentColorY.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurveTangentColorY.Location = new Point(126, 154);
            lblClrCurveTangentColorY.Name = "lblClrCurveTangentColorY";
            lblClrCurveTangentColorY.Size = new Size(38, 18);
            lblClrCurveTangentColorY.TabIndex = 92;
            lblClrCurveTangentColorY.Click += new EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrCurvePointColorSelected
            // 
            lblClrCurvePointColorSelected.AllowDrop = true;
            lblClrCurvePointColorSelected.BackColor = Color.Green;
            lblClrCurvePointColorSelected.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurvePointColorSelected.Location = new Point(126, 133);
            lblClrCurvePointColorSelected.Name = "lblClrCurvePointColorSelected";
            lblClrCurvePointColorSelected.Size = new Size(38, 18);
            lblClrCurvePointColorSelected.TabIndex = 90;
            lblClrCurvePointColorSelected.Click += new EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // label85
            // 
            label85.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label85.Location = new Point(7, 133);
            label85.Name = "label85";
            label85.Size = new Size(113, 18);
            label85.TabIndex = 89;
            label85.Text = "Point Selected";
            label85.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label86
            // 
            label86.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            label86.Location = new Point(7, 114);
            label86.Name = "label86";
            label86.Size = new Size(113, 19);
            label86.TabIndex = 87;
            label86.Text = "Point Inactive";
            label86.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblClrCurvePointColorInactive
            // 
            lblClrCurvePointColorInactive.AllowDrop = true;
            lblClrCurvePointColorInactive.BackColor = Color.Green;
            lblClrCurvePointColorInactive.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurvePointColorInactive.Location = new Point(126, 114);
            lblClrCurvePointColorInactive.Name = "lblClrCurvePointColorInactive";
            lblClrCurvePointColorInactive.Size = new Size(38, 18);
            lblClrCurvePointColorInactive.TabIndex = 88;
            lblClrCurvePointColorInactive.Click += new EventHandler(lblClrCreaseEdgeThickColor_Click);
            // 
            // lblClrCurveTangentColorXZ
            // 
            lblClrCurveTangentColorXZ.AllowDrop = true;
            lblClrCurveTangentColorXZ.BackColor = Color.Green;
            lblClrCurveTangentColorXZ.BorderStyle = BorderStyle.FixedSingle;
            lblClrCurveTangentColorXZ.Location = new Point(126, 173);
            lblClrCurveTangentColorXZ.Name = "lblClrCurveTangentColorXZ";
            lblClrCurveTangentColorXZ.Size = new Size(38, 18);
            lblClrCurveTangentColorXZ.TabIndex = 84;
        }

    }
}
