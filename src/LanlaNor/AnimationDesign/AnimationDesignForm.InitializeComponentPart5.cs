/*
 * Assigns captions, positions, check and visibility defaults and click handlers to menu items,
 * nesting submenus through AddRange.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using SlimDX.DirectInput;
using LanlaNor.AnimationDesign;
using System.Diagnostics;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        /// <summary>
        /// Every menu field used here must already be constructed, or these assignments throw
        /// NullReferenceException.
        /// </summary>
        private void InitializeComponentPart5() {
        //
        // mnuEdgeSelectionsSeperator3
        //
        this.mnuEdgeSelectionsSeperator3.Index = 48;
        this.mnuEdgeSelectionsSeperator3.Text = "-";
        //
        // mnuEdgeSelectionTools
        //
        this.mnuEdgeSelectionTools.Index = 49;
        this.mnuEdgeSelectionTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuEdgePathSelect,
                this.mnuEdgeSubDSelect});
        this.mnuEdgeSelectionTools.Text = "Edge Selection Tools";
        //
        // mnuEdgePathSelect
        //
        this.mnuEdgePathSelect.Index = 0;
        this.mnuEdgePathSelect.Text = "Path Select";
        //
        // mnuEdgeSubDSelect
        //
        this.mnuEdgeSubDSelect.Index = 1;
        this.mnuEdgeSubDSelect.Text = "Sub_D Select";
        //
        // mnuVertexSelections
        //
        this.mnuVertexSelections.Index = 50;
        this.mnuVertexSelections.Text = "Vertex Selections";
        //
        // mnuAll2EdgeVertices
        //
        this.mnuAll2EdgeVertices.Index = 51;
        this.mnuAll2EdgeVertices.Text = "All 2-Edge Vertices";
        //
        // mnuClosed2EdgeVertices
        //
        this.mnuClosed2EdgeVertices.Index = 52;
        this.mnuClosed2EdgeVertices.Text = "Colsed 2-Edge Vertices";
        //
        // mnuSelectNormalCustomizedVertices
        //
        this.mnuSelectNormalCustomizedVertices.Index = 53;
        this.mnuSelectNormalCustomizedVertices.Text = "Normal-Customized Vertices";
        //
        // mnuSelectSameSpaceVertices
        //
        this.mnuSelectSameSpaceVertices.Index = 54;
        this.mnuSelectSameSpaceVertices.Text = "Same Space Vertices";
        //
        // mnuVertexSelectionsSeperator1
        //
        this.mnuVertexSelectionsSeperator1.Index = 55;
        this.mnuVertexSelectionsSeperator1.Text = "-";
        //
        // mnuVertexSelectionsSeperator2
        //
        this.mnuVertexSelectionsSeperator2.Index = 56;
        this.mnuVertexSelectionsSeperator2.Text = "-";
        //
        // menuItem124
        //
        this.menuItem124.Index = 57;
        this.menuItem124.Text = "-";
        //
        // mnuContextualLoopSelectionGap
        //
        this.mnuContextualLoopSelectionGap.Index = 58;
        this.mnuContextualLoopSelectionGap.Text = "Contextual Loop Selection(Gap)";
        //
        // mnuContextualLoopSelectionRange
        //
        this.mnuContextualLoopSelectionRange.Index = 59;
        this.mnuContextualLoopSelectionRange.Text = "Contextual Loop Selection(Range)";
        //
        // mnuUniversalLoopSelectionGap
        //
        this.mnuUniversalLoopSelectionGap.Index = 60;
        this.mnuUniversalLoopSelectionGap.Text = "Universal Loop Selection(Gap)";
        //
        // mnuUniversalLoopSelectionRange
        //
        this.mnuUniversalLoopSelectionRange.Index = 61;
        this.mnuUniversalLoopSelectionRange.Text = "Universal Loop Selection(Range)";
        //
        // menuItem216
        //
        this.menuItem216.Index = 62;
        this.menuItem216.Text = "-";
        //
        // mnuAdjacentSelection
        //
        this.mnuAdjacentSelection.Index = 63;
        this.mnuAdjacentSelection.Text = "Adjacent Selection";
        //
        // mnuSelectionGrowShrink
        //
        this.mnuSelectionGrowShrink.Index = 64;
        this.mnuSelectionGrowShrink.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuEdgeRingGrowMainNew,
                this.mnuEdgeRingGrowMain,
                this.menuItem66,
                this.mnuGrowSelection,
                this.mnuShrinkSelection,
                this.mnuGrowLoopSelection,
                this.mnuShrinkLoopSelection,
                this.mnuGrowRingSelection,
                this.mnuShrinkRingSelection,
                this.menuItem198,
                this.mnuFullGrowSelection,
                this.menuItem197,
                this.mnuGrowSelectionWithinHardEdgeBoundary,
                this.mnuGrowSelectionWithinSymmetrySide});
        this.mnuSelectionGrowShrink.Text = "Grow/Shrink";
        //
        // mnuEdgeRingGrowMainNew
        //
        this.mnuEdgeRingGrowMainNew.Index = 0;
        this.mnuEdgeRingGrowMainNew.Text = "Ring Grow";
        //
        // mnuEdgeRingGrowMain
        //
        this.mnuEdgeRingGrowMain.Index = 1;
        this.mnuEdgeRingGrowMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuEdgeRingGrow,
                this.mnuEdgeRingGrowFull});
        this.mnuEdgeRingGrowMain.Text = "Ring Grow";
        this.mnuEdgeRingGrowMain.Visible = false;
        //
        // mnuEdgeRingGrow
        //
        this.mnuEdgeRingGrow.Index = 0;
        this.mnuEdgeRingGrow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuRingGrowStride1,
                this.mnuRingGrowStride2,
                this.mnuRingGrowStride3,
                this.mnuRingGrowStride4,
                this.mnuRingGrowStride5,
                this.mnuRingGrowStride6,
                this.mnuRingGrowStride7,
                this.mnuRingGrowStride8,
                this.mnuRingGrowStride9,
                this.mnuRingGrowStride10});
        this.mnuEdgeRingGrow.Text = "Ring Grow";
        this.mnuEdgeRingGrow.Visible = false;
        //
        // mnuRingGrowStride1
        //
        this.mnuRingGrowStride1.Index = 0;
        this.mnuRingGrowStride1.Text = "Stride 1";
        //
        // mnuRingGrowStride2
        //
        this.mnuRingGrowStride2.Index = 1;
        this.mnuRingGrowStride2.Text = "Stride 2";
        //
        // mnuRingGrowStride3
        //
        this.mnuRingGrowStride3.Index = 2;
        this.mnuRingGrowStride3.Text = "Stride 3";
        //
        // mnuRingGrowStride4
        //
        this.mnuRingGrowStride4.Index = 3;
        this.mnuRingGrowStride4.Text = "Stride 4";
        //
        // mnuRingGrowStride5
        //
        this.mnuRingGrowStride5.Index = 4;
        this.mnuRingGrowStride5.Text = "Stride 5";
        //
        // mnuRingGrowStride6
        //
        this.mnuRingGrowStride6.Index = 5;
        this.mnuRingGrowStride6.Text = "Stride 6";
        //
        // mnuRingGrowStride7
        //
        this.mnuRingGrowStride7.Index = 6;
        this.mnuRingGrowStride7.Text = "Stride 7";
        //
        // mnuRingGrowStride8
        //
        this.mnuRingGrowStride8.Index = 7;
        this.mnuRingGrowStride8.Text = "Stride 8";
        //
        // mnuRingGrowStride9
        //
        this.mnuRingGrowStride9.Index = 8;
        this.mnuRingGrowStride9.Text = "Stride 9";
        //
        // mnuRingGrowStride10
        //
        this.mnuRingGrowStride10.Index = 9;
        this.mnuRingGrowStride10.Text = "Stride 10";
        //
        // mnuEdgeRingGrowFull
        //
        this.mnuEdgeRingGrowFull.Index = 1;
        this.mnuEdgeRingGrowFull.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuRingGrowFullStride1,
                this.mnuRingGrowFullStride2,
                this.mnuRingGrowFullStride3,
                this.mnuRingGrowFullStride4,
                this.mnuRingGrowFullStride5,
                this.mnuRingGrowFullStride6,
                this.mnuRingGrowFullStride7,
                this.mnuRingGrowFullStride8,
                this.mnuRingGrowFullStride9,
                this.mnuRingGrowFullStride10});
        this.mnuEdgeRingGrowFull.Text = "Ring Grow Full";
        this.mnuEdgeRingGrowFull.Visible = false;
        //
        // mnuRingGrowFullStride1
        //
        this.mnuRingGrowFullStride1.Index = 0;
        this.mnuRingGrowFullStride1.Text = "Stride 1";
        //
        // mnuRingGrowFullStride2
        //
        this.mnuRingGrowFullStride2.Index = 1;
        this.mnuRingGrowFullStride2.Text = "Stride 2";
        //
        // mnuRingGrowFullStride3
        //
        this.mnuRingGrowFullStride3.Index = 2;
        this.mnuRingGrowFullStride3.Text = "Stride 3";
        //
        // mnuRingGrowFullStride4
        //
        this.mnuRingGrowFullStride4.Index = 3;
        this.mnuRingGrowFullStride4.Text = "Stride 4";
        //
        // mnuRingGrowFullStride5
        //
        this.mnuRingGrowFullStride5.Index = 4;
        this.mnuRingGrowFullStride5.Text = "Stride 5";
        //
        // mnuRingGrowFullStride6
        //
        this.mnuRingGrowFullStride6.Index = 5;
        this.mnuRingGrowFullStride6.Text = "Stride 6";
        //
        // mnuRingGrowFullStride7
        //
        this.mnuRingGrowFullStride7.Index = 6;
        this.mnuRingGrowFullStride7.Text = "Stride 7";
        //
        // mnuRingGrowFullStride8
        //
        this.mnuRingGrowFullStride8.Index = 7;
        this.mnuRingGrowFullStride8.Text = "Stride 8";
        //
        // mnuRingGrowFullStride9
        //
        this.mnuRingGrowFullStride9.Index = 8;
        this.mnuRingGrowFullStride9.Text = "Stride 9";
        //
        // mnuRingGrowFullStride10
        //
        this.mnuRingGrowFullStride10.Index = 9;
        this.mnuRingGrowFullStride10.Text = "Stride 10";
        //
        // menuItem66
        //
        this.menuItem66.Index = 2;
        this.menuItem66.Text = "-";
        //
        // mnuGrowSelection
        //
        this.mnuGrowSelection.Index = 3;
        this.mnuGrowSelection.Text = "Grow Selection";
        //
        // mnuShrinkSelection
        //
        this.mnuShrinkSelection.Index = 4;
        this.mnuShrinkSelection.Text = "Shrink Selection";
        //
        // mnuGrowLoopSelection
        //
        this.mnuGrowLoopSelection.Index = 5;
        this.mnuGrowLoopSelection.Text = "Grow Loop Selection";
        //
        // mnuShrinkLoopSelection
        //
        this.mnuShrinkLoopSelection.Index = 6;
        this.mnuShrinkLoopSelection.Text = "Shrink Loop Selection";
        //
        // mnuGrowRingSelection
        //
        this.mnuGrowRingSelection.Index = 7;
        this.mnuGrowRingSelection.Text = "Grow Ring Selection";
        //
        // mnuShrinkRingSelection
        //
        this.mnuShrinkRingSelection.Index = 8;
        this.mnuShrinkRingSelection.Text = "Shrink Ring Selection";
        //
        // menuItem198
        //
        this.menuItem198.Index = 9;
        this.menuItem198.Text = "-";
        //
        // mnuFullGrowSelection
        //
        this.mnuFullGrowSelection.Index = 10;
        this.mnuFullGrowSelection.Text = "Full Grow Selection";
        //
        // menuItem197
        //
        this.menuItem197.Index = 11;
        this.menuItem197.Text = "-";
        //
        // mnuGrowSelectionWithinHardEdgeBoundary
        //
        this.mnuGrowSelectionWithinHardEdgeBoundary.Index = 12;
        this.mnuGrowSelectionWithinHardEdgeBoundary.Text = "Grow Selection Within hard edge boundary";
        //
        // mnuGrowSelectionWithinSymmetrySide
        //
        this.mnuGrowSelectionWithinSymmetrySide.Index = 13;
        this.mnuGrowSelectionWithinSymmetrySide.Text = "Grow Selection Within Symmetry Side";
        //
        // mnuInverseSelection
        //
        this.mnuInverseSelection.Index = 65;
        this.mnuInverseSelection.Text = "Inverse Selection";
        //
        // mnuLoopSelectSubobjects
        //
        this.mnuLoopSelectSubobjects.Index = 66;
        this.mnuLoopSelectSubobjects.Text = "Loop Select";
        //
        // mnuSelectAll
        //
        this.mnuSelectAll.Index = 67;
        this.mnuSelectAll.Text = "Select All";
        //
        // mnuSimilarSelection
        //
        this.mnuSimilarSelection.Index = 68;
        this.mnuSimilarSelection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuSelectSimilar,
                this.mnuSelectSimilarFacing,
                this.mnuSelectSimilarFacingConnectionOnly});
        this.mnuSimilarSelection.Text = "Similar Selection";
        //
        // mnuSelectSimilar
        //
        this.mnuSelectSimilar.Index = 0;
        this.mnuSelectSimilar.Text = "Select Similar";
        //
        // mnuSelectSimilarFacing
        //
        this.mnuSelectSimilarFacing.Index = 1;
        this.mnuSelectSimilarFacing.Text = "Select Similar Facing";
        //
        // mnuSelectSimilarFacingConnectionOnly
        //
        this.mnuSelectSimilarFacingConnectionOnly.Index = 2;
        this.mnuSelectSimilarFacingConnectionOnly.Text = "Select Similar Facing(Connection Only";
        //
        // menuItem14
        //
        this.menuItem14.Index = 69;
        this.menuItem14.Text = "-";
        //
        // mnuSymmetrySelection
        //
        this.mnuSymmetrySelection.Index = 70;
        this.mnuSymmetrySelection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuGrowAlongSymmetryCenter,
                this.mnuSelectNonsymmetricalSubobjects,
                this.mnuSelectSymmetricalSubobjects,
                this.mnuSymmetrizeSelection});
        this.mnuSymmetrySelection.Text = "Symmetry Selection";
        //
        // mnuGrowAlongSymmetryCenter
        //
        this.mnuGrowAlongSymmetryCenter.Index = 0;
        this.mnuGrowAlongSymmetryCenter.Text = "Select Along Symmetry Center";
        //
        // mnuSelectNonsymmetricalSubobjects
        //
        this.mnuSelectNonsymmetricalSubobjects.Index = 1;
        this.mnuSelectNonsymmetricalSubobjects.Text = "Select Non-symmetrical Subobjects";
        //
        // mnuSelectSymmetricalSubobjects
        //
        this.mnuSelectSymmetricalSubobjects.Index = 2;
        this.mnuSelectSymmetricalSubobjects.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuSelectNegativeSymmetricalSubobjects,
                this.mnuSelectPositiveSymmetricalSubobjects});
        this.mnuSelectSymmetricalSubobjects.Text = "Select Symmetrical Subobjects";
        //
        // mnuSelectNegativeSymmetricalSubobjects
        //
        this.mnuSelectNegativeSymmetricalSubobjects.Index = 0;
        this.mnuSelectNegativeSymmetricalSubobjects.Text = "Negative Side2";
        //
        // mnuSelectPositiveSymmetricalSubobjects
        //
        this.mnuSelectPositiveSymmetricalSubobjects.Index = 1;
        this.mnuSelectPositiveSymmetricalSubobjects.Text = "Positive Side2";
        //
        // mnuSymmetrizeSelection
        //
        this.mnuSymmetrizeSelection.Index = 3;
        this.mnuSymmetrizeSelection.Text = "Symmetrize Selection";
        //
        // menuItem26
        //
        this.menuItem26.Index = 71;
        this.menuItem26.Text = "-";
        //
        // mnuPasteSavedSubobjectSelection
        //
        this.mnuPasteSavedSubobjectSelection.Index = 72;
        this.mnuPasteSavedSubobjectSelection.Text = "Paste Saved Subobject Selection";
        //
        // mnuSaveSubobjectSelection
        //
        this.mnuSaveSubobjectSelection.Index = 73;
        this.mnuSaveSubobjectSelection.Text = "Save Current Subobject Selection";
        //
        // menuItem28
        //
        this.menuItem28.Index = 74;
        this.menuItem28.Text = "-";
        //
        // mnuRestoreLastSubobjectSelection
        //
        this.mnuRestoreLastSubobjectSelection.Index = 75;
        this.mnuRestoreLastSubobjectSelection.Text = "Restore Last Subobject Selection";
        //
        // mnuAutoRestoreLastSubobjectSelection
        //
        this.mnuAutoRestoreLastSubobjectSelection.Index = 76;
        this.mnuAutoRestoreLastSubobjectSelection.Text = "Auto Restore Last Subobject Selection";
        //
        // menuItem71
        //
        this.menuItem71.Index = 77;
        this.menuItem71.Text = "-";
        //
        // mnuIncSoftSelection
        //
        this.mnuIncSoftSelection.Index = 78;
        this.mnuIncSoftSelection.Text = "Increase Soft Selection";
        //
        // mnuDecSoftSelection
        //
        this.mnuDecSoftSelection.Index = 79;
        this.mnuDecSoftSelection.Text = "Decrease Soft Selection";
        //
        // menuItem170
        //
        this.menuItem170.Index = 80;
        this.menuItem170.Text = "-";
        //
        // mnuCycleUpPresetSoftSelectionShape
        //
        this.mnuCycleUpPresetSoftSelectionShape.Index = 81;
        this.mnuCycleUpPresetSoftSelectionShape.Text = "Cycle Up Preset Soft Selection Shape";
        //
        // mnuCycleDownPresetSoftSelectionShape
        //
        this.mnuCycleDownPresetSoftSelectionShape.Index = 82;
        this.mnuCycleDownPresetSoftSelectionShape.Text = "Cycle Down Preset  Soft Selection Shape";
        //
        // menuItem194
        //
        this.menuItem194.Index = 83;
        this.menuItem194.Text = "-";
        //
        // mnuPasteSavedObjectSelection
        //
        this.mnuPasteSavedObjectSelection.Index = 84;
        this.mnuPasteSavedObjectSelection.Text = "Paste Saved Object Selection";
        //
        // mnuSaveCurrentObjectSelection
        //
        this.mnuSaveCurrentObjectSelection.Index = 85;
        this.mnuSaveCurrentObjectSelection.Text = "Save Current Object Selection";
        //
        // mnuSelectObjectsCascadeByMaterial
        //
        this.mnuSelectObjectsCascadeByMaterial.Index = 86;
        this.mnuSelectObjectsCascadeByMaterial.Text = "Select Objects(Cascade By Material)";
        //
        // mnuAction
        //
        this.mnuAction.Index = 5;
        this.mnuAction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItem54,
                this.mnuRefreshAnimation,
                this.mnuRefreshAnimationWithRootBoneAdjustment,
                this.menuItem23,
                this.mnuExtractAnimationFromMeshFile,
                this.menuItem11,
                this.mnuObjectStartUpPose,
                this.menuItem24,
                this.mnuSetBoneSymmetryInfo,
                this.mnuConvertRightHandedToLeftHanded,
                this.menuPersistObjectScale,
                this.mnuCopyObjectBoneNames,
                this.menuItem48,
                this.menuItem18,
                this.mnuCopyScenObjects,
                this.menuItem16,
                this.menuItem51,
                this.mnuSaveScene,
                this.mnuLoadScene});
        this.mnuAction.Text = "Action";
        //
        // menuItem54
        //
        this.menuItem54.Index = 0;
        this.menuItem54.Text = "-";
        //
        // mnuRefreshAnimation
        //
        this.mnuRefreshAnimation.Index = 1;
        this.mnuRefreshAnimation.Text = "Refresh Animation";
        this.mnuRefreshAnimation.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // mnuRefreshAnimationWithRootBoneAdjustment
        //
        this.mnuRefreshAnimationWithRootBoneAdjustment.Index = 2;
        this.mnuRefreshAnimationWithRootBoneAdjustment.Text = "Refresh Animation With Root Bone Auto Adjusting";
        this.mnuRefreshAnimationWithRootBoneAdjustment.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem23
        //
        this.menuItem23.Index = 3;
        this.menuItem23.Text = "-";
        //
        // mnuExtractAnimationFromMeshFile
        //
        this.mnuExtractAnimationFromMeshFile.Index = 4;
        this.mnuExtractAnimationFromMeshFile.Text = "Extract Animation From Mesh File";
        this.mnuExtractAnimationFromMeshFile.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem11
        //
        this.menuItem11.Index = 5;
        this.menuItem11.Text = "-";
        //
        // mnuObjectStartUpPose
        //
        this.mnuObjectStartUpPose.Index = 6;
        this.mnuObjectStartUpPose.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItem29,
                this.menuItem31});
        this.mnuObjectStartUpPose.Text = "Object Start Up Pose";
        //
        // menuItem29
        //
        this.menuItem29.Index = 0;
        this.menuItem29.Text = "Set Selected Object Current Pose As Start Up Pose";
        this.menuItem29.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem31
        //
        this.menuItem31.Index = 1;
        this.menuItem31.Text = "Reset Object Start Up Pose";
        this.menuItem31.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem24
        //
        this.menuItem24.Index = 7;
        this.menuItem24.Text = "-";
        //
        // mnuSetBoneSymmetryInfo
        //
        this.mnuSetBoneSymmetryInfo.Index = 8;
        this.mnuSetBoneSymmetryInfo.Text = "Set Object Bone Symmetry Info";
        this.mnuSetBoneSymmetryInfo.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // mnuConvertRightHandedToLeftHanded
        //
        this.mnuConvertRightHandedToLeftHanded.Enabled = false;
        this.mnuConvertRightHandedToLeftHanded.Index = 9;
        this.mnuConvertRightHandedToLeftHanded.Text = "Convert right-handed bones to left-handed";
        this.mnuConvertRightHandedToLeftHanded.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuPersistObjectScale
        //
        this.menuPersistObjectScale.Enabled = false;
        this.menuPersistObjectScale.Index = 10;
        this.menuPersistObjectScale.Text = "Persist Object Scale";
        this.menuPersistObjectScale.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // mnuCopyObjectBoneNames
        //
        this.mnuCopyObjectBoneNames.Enabled = false;
        this.mnuCopyObjectBoneNames.Index = 11;
        this.mnuCopyObjectBoneNames.Text = "Copy Object Bone Names";
        this.mnuCopyObjectBoneNames.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem48
        //
        this.menuItem48.Index = 12;
        this.menuItem48.Text = "-";
        //
        // menuItem18
        //
        this.menuItem18.Index = 13;
        this.menuItem18.Text = "-";
        //
        // mnuCopyScenObjects
        //
        this.mnuCopyScenObjects.Index = 14;
        this.mnuCopyScenObjects.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItem20,
                this.menuItem21});
        this.mnuCopyScenObjects.Text = "Copy Scene Objects";
        //
        // menuItem20
        //
        this.menuItem20.Index = 0;
        this.menuItem20.Text = "Copy Selected Object";
        this.menuItem20.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem21
        //
        this.menuItem21.Index = 1;
        this.menuItem21.Text = "Copy Selected Object And Attacthing Objects";
        this.menuItem21.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
        //
        // menuItem16
        //
        this.menuItem16.Index = 15;
        this.menuItem16.Text = "-";
        //
        // menuItem51
        //
        this.menuItem51.Index = 16;
        this.menuItem51.Text = "-";
        //
        // mnuSaveScene
        //
        this.mnuSaveScene.Index = 17;
        this.mnuSaveScene.Text = "Save Scene To File";
        this.mnuSaveScene.Click += new System.EventHandler(this.mnuSaveScene_Click);
        //
        // mnuLoadScene
        //
        this.mnuLoadScene.Index = 18;
        this.mnuLoadScene.Text = "Load Scene From File";
        this.mnuLoadScene.Click += new System.EventHandler(this.mnuLoadScene_Click);
        //
        // mnuSound
        //
        this.mnuSound.Index = 6;
        this.mnuSound.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItemEditSound,
                this.menuItem19,
                this.menuItem22,
                this.menuItemSelectSoundCapture});
        this.mnuSound.Text = "Sound";
        //
        // menuItemEditSound
        //
        this.menuItemEditSound.Index = 0;
        this.menuItemEditSound.Text = "Edit Recorded Sounds";
        this.menuItemEditSound.Click += new System.EventHandler(this.SoundControl_Click);
        //
        // menuItem19
        //
        this.menuItem19.Index = 1;
        this.menuItem19.Text = "Set Keys for Sound Recording from Sound Files";
        this.menuItem19.Click += new System.EventHandler(this.SoundControl_Click);
        //
        // menuItem22
        //
        this.menuItem22.Index = 2;
        this.menuItem22.Text = "-";
        //
        // menuItemSelectSoundCapture
        //
        this.menuItemSelectSoundCapture.Index = 3;
        this.menuItemSelectSoundCapture.Text = "Select Sound Capture Device and Format";
        this.menuItemSelectSoundCapture.Click += new System.EventHandler(this.SoundControl_Click);
        //
        // menuItem5
        //
        this.menuItem5.Index = 7;
        this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuDummyRun,
                this.mnuEmptyRun});
        this.menuItem5.Text = "Debug";
        this.menuItem5.Visible = false;
        //
        // mnuDummyRun
        //
        this.mnuDummyRun.Index = 0;
        this.mnuDummyRun.Text = "Dummy Run";
        this.mnuDummyRun.Click += new System.EventHandler(this.mnuDummyRun_Click);
        //
        // mnuEmptyRun
        //
        this.mnuEmptyRun.Index = 1;
        this.mnuEmptyRun.Text = "Empty Run";
        this.mnuEmptyRun.Click += new System.EventHandler(this.mnuEmptyRun_Click);
        //
        // mnuView
        //
        this.mnuView.Index = 8;
        this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuPreview,
                this.mnuSilhouette,
                this.menuItem230,
                this.mnuModelingHideSelection,
                this.mnuModelingHideUnselected,
                this.mnuModelingUnhideSelection,
                this.mnuUnhideLastHiddenObjects,
                this.mnuModelingRefresh,
                this.mnuModelingObjectList,
                this.menuItem160,
                this.menuItem98,
                this.menuItem117,
                this.menuItem91,
                this.menuItem180,
                this.menuItem115,
                this.menuUndoView,
                this.menuRedoView,
                this.menuItem44,
                this.mnuGameModeNavigationEnabled,
                this.mnuKeylessViewNavigationEnabled,
                this.menuItem250,
                this.menuItem217,
                this.mnuPerspectiveOrthographicView,
                this.mnuResetAllViews,
                this.mnuResetView,
                this.mnuResetFOV,
                this.mnuResetCameraUpVector,
                this.mnuRotatSpinViewOn,
                this.mnuSetViewNavigationSpace,
                this.mnuSynchronizeViewZooming,
                this.mnuSynchronizeViewports,
                this.mnuUseWorldSpceNavigation,
                this.mnuUseWorldUpAxisInViewportRotation,
                this.mnuUseWorldUpAxisInViewportRotationSelected,
                this.menuItem147,
                this.mnuWindowZoomViewEnabled,
                this.menuItem114,
                this.mnuMinMaxViewport,
                this.menuItem92,
                this.menuItem171,
                this.menuItem40,
                this.mnuAttachDetachCamera,
                this.menuItem45,
                this.menuItem221,
                this.menuItem32,
                this.menuItem25,
                this.menuItem76,
                this.menuItem36,
                this.mnuSceneBackColor,
                this.menuItem3,
                this.mnuHideToolBarOnFullScreen,
                this.mnuHideTitleNMenuOnFullScreen,
                this.mnuToggleFullScreen,
                this.menuItem46,
                this.menuItem159,
                this.menuItem131,
                this.mnuToggleUnselectedObjectVisibility,
                this.menuItem158,
                this.menuItem200,
                this.menuItem224,
                this.menuItem206});
        this.mnuView.Text = "View";
        //
        // mnuPreview
        //
        this.mnuPreview.Index = 0;
        this.mnuPreview.Text = "Preview";
        //
        // mnuSilhouette
        //
        this.mnuSilhouette.Index = 1;
        this.mnuSilhouette.Text = "Silhouette";
        //
        // menuItem230
        //
        this.menuItem230.Index = 2;
        this.menuItem230.Text = "-";
        //
        // mnuModelingHideSelection
        //
        this.mnuModelingHideSelection.Index = 3;
        this.mnuModelingHideSelection.Text = "Hide";
        //
        // mnuModelingHideUnselected
        //
        this.mnuModelingHideUnselected.Index = 4;
        this.mnuModelingHideUnselected.Text = "Hide Unselected";
        //
        // mnuModelingUnhideSelection
        //
        this.mnuModelingUnhideSelection.Index = 5;
        this.mnuModelingUnhideSelection.Text = "Unhide";
        //
        // mnuUnhideLastHiddenObjects
        //
        this.mnuUnhideLastHiddenObjects.Index = 6;
        this.mnuUnhideLastHiddenObjects.Text = "Unhide Last Hidden Objects";
        //
        // mnuModelingRefresh
        //
        this.mnuModelingRefresh.Index = 7;
        this.mnuModelingRefresh.Text = "Refresh";
        //
        // mnuModelingObjectList
        //
        this.mnuModelingObjectList.Index = 8;
        this.mnuModelingObjectList.Text = "Object List";
        //
        // menuItem160
        //
        this.menuItem160.Index = 9;
        this.menuItem160.Text = "-";
        //
        // menuItem98
        //
        this.menuItem98.Index = 10;
        this.menuItem98.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItem201,

                this.menuItem257,
                this.mnuShowGuidLines,
                this.mnuShowObjectPivotInObjectMeshMode,
                this.mnuShowObjectPivotInSubobjectMode,

                this.mnuRenderUnselectedObjectInTransparent,
                this.menuItem101,
                this.mnuModelingWireFrame,
                this.mnuModelingShaded,
                this.mnuModelingShadedPlusWireFrame,
                this.mnuModelingCycleShading,
                this.menuItem100,
                this.menuItem89,
                this.menuItem99,
                this.mnuModelingCullBackFacing,
                this.mnuModelingCullNone,
                this.mnuModelingCullFrontFacing,
                this.menuItem102,
                this.menuItem184,
                this.menuItem103,
                this.mnuModelingBackFaceInGray,
                this.mnuRenderInstancesInInstanceMaterial,
                this.mnuModelingToggleEdgeColor,
                this.menuItem129,
                this.mnuSolidBone,
                this.mnuWireBone,
                this.menuItem151,
                this.mnuShowSymmetryTemporarily,
                this.mnuUpdateAllViews,
this.mnuFreezeMatCapAngle,
this.menuItem259,this.menuItem260,this.menuItem261});
        this.menuItem98.Text = "Object Shading";
        //
        // menuItem201
        //
        this.menuItem201.Index = 0;
        this.menuItem201.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuPreviewEnabledToggle,
                this.menuItem202,
                this.mnuHideEdgeVertexOnViewportNavigating,
                this.mnuRenderPreviewObjectInSilhouette,
                this.mnuPreviewInInactiveViewportEnabled,
                this.menuItem207,
                                                this.mnuAOEnabledOnPreview,

                this.mnuExceptHardEdgeHidingOnViewportNavigating,

                this.mnuHideGridOnViewportNavigating,
                this.mnuHideGridAxisOnViewportNavigating,
                this.mnuHideHierarchyLineOnViewportNavigating,
                this.mnuHideHUDOnViewportNavigating,
                this.mnuHideManipulatorOnViewportNavigating,
                this.mnuHideSilhouetteOnPreview,
this.mnuHideSplineOnPreview,

                this.mnuHideSymmetryPlaneOnPreview,
                this.mnuHideViewTypeLabelsOnViewportNavigating,
                this.mnuHideWorkplaneOnViewportNavigating,
                this.mnuSharpEdgeStyleRenderingDisabledOnPreview,

                this.mnuShowMeshOnPreview,

                this.mnuUnselectedObjectInTransparentDisabledOnViewNavigating});
        this.menuItem201.Text = " Preview On Viewport Navigating";
        //
        // mnuPreviewEnabledToggle
        //
        this.mnuPreviewEnabledToggle.Index = 0;
        this.mnuPreviewEnabledToggle.Text = "Preview Enabled Toggle";
        //
        // menuItem202
        //
        this.menuItem202.Index = 1;
        this.menuItem202.Text = "-";
        //
        // mnuHideEdgeVertexOnViewportNavigating
        //
        this.mnuHideEdgeVertexOnViewportNavigating.Index = 2;
        this.mnuHideEdgeVertexOnViewportNavigating.Text = "Hide Edges\\Vertices On ViewportNavigating";
        //
        // mnuRenderPreviewObjectInSilhouette
        //
        this.mnuRenderPreviewObjectInSilhouette.Index = 3;
        this.mnuRenderPreviewObjectInSilhouette.Text = "Render Preview In Silhouette";
        this.mnuRenderPreviewObjectInSilhouette.Visible = false;
        //
        // mnuPreviewInInactiveViewportEnabled
        //
        this.mnuPreviewInInactiveViewportEnabled.Index = 4;
        this.mnuPreviewInInactiveViewportEnabled.Text = "Preview In Inactive Viewport Enabled";
        //
        // menuItem207
        //
        this.menuItem207.Index = 5;
        this.menuItem207.Text = "-";
        //
        // mnuAOEnabledOnPreview
        //
        this.mnuAOEnabledOnPreview.Index = 6;
        this.mnuAOEnabledOnPreview.Text = "AO Enabled On Preview";
        //
        // mnuExceptHardEdgeHidingOnViewportNavigating
        //
        this.mnuExceptHardEdgeHidingOnViewportNavigating.Checked = true;
        this.mnuExceptHardEdgeHidingOnViewportNavigating.Index = 7;
        this.mnuExceptHardEdgeHidingOnViewportNavigating.Text = "Except Hard Edge Hiding On Viewprt Navigating";
        //
        // mnuHideGridOnViewportNavigating
        //
        this.mnuHideGridOnViewportNavigating.Checked = true;
        this.mnuHideGridOnViewportNavigating.Index = 8;
        this.mnuHideGridOnViewportNavigating.Text = "Hide Grid On Viewport Navigating";
        //
        // mnuHideGridAxisOnViewportNavigating
        //
        this.mnuHideGridAxisOnViewportNavigating.Checked = true;
        this.mnuHideGridAxisOnViewportNavigating.Index = 9;
        this.mnuHideGridAxisOnViewportNavigating.Text = "Hide Grid Axis On Viewport Navigating";
        //
        // mnuHideHierarchyLineOnViewportNavigating
        //
        this.mnuHideHierarchyLineOnViewportNavigating.Checked = true;
        this.mnuHideHierarchyLineOnViewportNavigating.Index = 10;
        this.mnuHideHierarchyLineOnViewportNavigating.Text = "Hide Hierarchy Line On Viewport Navigating";
        //
        // mnuHideHUDOnViewportNavigating
        //
        this.mnuHideHUDOnViewportNavigating.Checked = true;
        this.mnuHideHUDOnViewportNavigating.Index = 11;
        this.mnuHideHUDOnViewportNavigating.Text = "Hide HUD On Viewport Navigating";
        //
        // mnuHideManipulatorOnViewportNavigating
        //
        this.mnuHideManipulatorOnViewportNavigating.Checked = true;
        this.mnuHideManipulatorOnViewportNavigating.Index = 12;
        this.mnuHideManipulatorOnViewportNavigating.Text = "Hide Manipulator On Viewport Navigating";
        //
        // mnuHideSilhouetteOnPreview
        //
        this.mnuHideSilhouetteOnPreview.Checked = true;
        this.mnuHideSilhouetteOnPreview.Index = 13;
        this.mnuHideSilhouetteOnPreview.Text = "Hide Silhouette On Preview";
        //
        // mnuHideSplineOnPreview
        //
        this.mnuHideSplineOnPreview.Checked = true;
        this.mnuHideSplineOnPreview.Index = 14;
        this.mnuHideSplineOnPreview.Text = "Hide Spline On Preview";
        //
        // mnuHideSymmetryPlaneOnPreview
        //
        this.mnuHideSymmetryPlaneOnPreview.Checked = true;
        this.mnuHideSymmetryPlaneOnPreview.Index = 15;
        this.mnuHideSymmetryPlaneOnPreview.Text = "Hide Symmetry Plane On Preview";
        //
        // mnuHideViewTypeLabelsOnViewportNavigating
        //
        this.mnuHideViewTypeLabelsOnViewportNavigating.Checked = true;
        this.mnuHideViewTypeLabelsOnViewportNavigating.Index = 16;
        this.mnuHideViewTypeLabelsOnViewportNavigating.Text = "Hide View Type Labels On ViewportNavigating";
        //
        // mnuHideWorkplaneOnViewportNavigating
        //
        this.mnuHideWorkplaneOnViewportNavigating.Checked = true;
        this.mnuHideWorkplaneOnViewportNavigating.Index = 17;
        this.mnuHideWorkplaneOnViewportNavigating.Text = "Hide Workplane On Viewport Navigating";
        //
        // mnuSharpEdgeStyleRenderingDisabledOnPreview
        //
        this.mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked = true;
        this.mnuSharpEdgeStyleRenderingDisabledOnPreview.Index = 18;
        this.mnuSharpEdgeStyleRenderingDisabledOnPreview.Text = "Sharp Edge Style Rendering Disabled On Preview";
        //
        // mnuShowMeshOnPreview
        //
        this.mnuShowMeshOnPreview.Checked = true;
        this.mnuShowMeshOnPreview.Index = 19;
        this.mnuShowMeshOnPreview.Text = "Show Mesh On Preview";
        //
        // mnuUnselectedObjectInTransparentDisabledOnViewNavigating
        //
        this.mnuUnselectedObjectInTransparentDisabledOnViewNavigating.Checked = true;
        this.mnuUnselectedObjectInTransparentDisabledOnViewNavigating.Index = 20;
        this.mnuUnselectedObjectInTransparentDisabledOnViewNavigating.Text = "Unselected Object InTransparent Disabled On View Navigating";
        //
        // menuItem257
        //
        this.menuItem257.Index = 1;
        this.menuItem257.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuHideEdgesInObjectMode,
                this.mnuRenderEdgesWithSpecifiedColorInObjectMode,
                this.menuItem258,
                this.mnuShowCreaseEdgeColor,
                this.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh,
                this.mnuShowHardEdgeColor2,
                this.mnuShowEdgesOnFrozen,
                this.mnuShowEdgesOnUnselected,
                this.mnuShowHardEdgeColor,
                this.mnuShowHardEdgesOnUnselected,
                this.mnuShowOpenEdgeColor,
                this.mnuShowSubdEdges,


                this.mnuShowUVSeam
            });
        this.menuItem257.Text = "Edge Render Options";
        //
        // mnuHideEdgesInObjectMode
        //
        this.mnuHideEdgesInObjectMode.Index = 0;
        this.mnuHideEdgesInObjectMode.Text = "Hide Edges In Object Mode";
        //
        // mnuRenderEdgesWithSpecifiedColorInObjectMode
        //
        this.mnuRenderEdgesWithSpecifiedColorInObjectMode.Index = 1;
        this.mnuRenderEdgesWithSpecifiedColorInObjectMode.Text = "Render Edges With Specified Color In Object Mode";
        //
        // menuItem258
        //
        this.menuItem258.Index = 2;
        this.menuItem258.Text = "-";
        //
        // mnuShowCreaseEdgeColor
        //
        this.mnuShowCreaseEdgeColor.Checked = true;
        this.mnuShowCreaseEdgeColor.Index = 3;
        this.mnuShowCreaseEdgeColor.Text = "Show Crease Edge Color";
        //
        // mnuShowCreaseEdgeColorOnUnsubdOrganicMesh
        //
        this.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh.Index = 4;
        this.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh.Text = "Show Crease Edge Colo rOn Unsubd Organic Mesh";
        //
        // mnuShowHardEdgeColor2
        //
        this.mnuShowHardEdgeColor2.Index = 5;
        this.mnuShowHardEdgeColor2.Text = "Show Edge Harden/Soften Color";
        //
        // mnuShowEdgesOnFrozen
        //
        this.mnuShowEdgesOnFrozen.Index = 6;
        this.mnuShowEdgesOnFrozen.Text = "Show Edges On Frozen";
        //
        // mnuShowEdgesOnUnselected
        //
        this.mnuShowEdgesOnUnselected.Checked = true;
        this.mnuShowEdgesOnUnselected.Index = 7;
        this.mnuShowEdgesOnUnselected.Text = "Show Edges On Unselected";
        //
        // mnuShowHardEdgeColor
        //
        this.mnuShowHardEdgeColor.Checked = true;
        this.mnuShowHardEdgeColor.Index = 8;
        this.mnuShowHardEdgeColor.Text = "Show Hard Edge Color";
        //
        // mnuShowHardEdgesOnUnselected
        //
        this.mnuShowHardEdgesOnUnselected.Checked = true;
        this.mnuShowHardEdgesOnUnselected.Index = 9;
        this.mnuShowHardEdgesOnUnselected.Text = "Show Hard Edges On Unselected";
        //
        // mnuShowOpenEdgeColor
        //
        this.mnuShowOpenEdgeColor.Checked = true;
        this.mnuShowOpenEdgeColor.Index = 10;
        this.mnuShowOpenEdgeColor.Text = "Show Open Edge Color";
        //
        // mnuShowSubdEdges
        //
        this.mnuShowSubdEdges.Index = 11;
        this.mnuShowSubdEdges.Text = "Show Subd Edges";
        //
        // mnuShowUVSeam
        //
        this.mnuShowUVSeam.Index = 12;
        this.mnuShowUVSeam.Text = "Show UV Seam";
        //
        // mnuRenderImagePlaneWithSpecialOptions
        //
        this.mnuRenderImagePlaneWithSpecialOptions.Index = 1;
        this.mnuRenderImagePlaneWithSpecialOptions.Text = "Render Image Plane With Special Options";
        //
        // mnuShowGuidLines
        //
        this.mnuShowGuidLines.Checked = true;
        this.mnuShowGuidLines.Index = 2;
        this.mnuShowGuidLines.Text = "Show Guide Lines";
        //
        // mnuShowObjectPivotInObjectMeshMode
        //
        this.mnuShowObjectPivotInObjectMeshMode.Index = 3;
        this.mnuShowObjectPivotInObjectMeshMode.Text = "Show Object Pivot In Object/Mesh Mode";
        //
        // mnuShowObjectPivotInSubobjectMode
        //
        this.mnuShowObjectPivotInSubobjectMode.Index = 4;
        this.mnuShowObjectPivotInSubobjectMode.Text = "Show Object Pivot In Subobject Mode";
        //
        // mnuRenderUnselectedObjectInTransparent
        //
        this.mnuRenderUnselectedObjectInTransparent.Index = 5;
        this.mnuRenderUnselectedObjectInTransparent.Text = "Show Unselected Object In Transparent";
        //
        // menuItem101
        //
        this.menuItem101.Index = 6;
        this.menuItem101.Text = "-";
        //
        // mnuModelingWireFrame
        //
        this.mnuModelingWireFrame.Index = 7;
        this.mnuModelingWireFrame.Text = "Wire Frame";
        //
        // mnuModelingShaded
        //
        this.mnuModelingShaded.Index = 8;
        this.mnuModelingShaded.Text = "Shaded";
        //
        // mnuModelingShadedPlusWireFrame
        //
        this.mnuModelingShadedPlusWireFrame.Index = 9;
        this.mnuModelingShadedPlusWireFrame.Text = "Shaded + Wire Frame";
        //
        // mnuModelingCycleShading
        //
        this.mnuModelingCycleShading.Index = 10;
        this.mnuModelingCycleShading.Text = "Cycle Shading";
        //
        // menuItem100
        //
        this.menuItem100.Index = 11;
        this.menuItem100.Text = "-";
        //
        // menuItem89
        //
        this.menuItem89.Index = 12;
        this.menuItem89.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuModelingToggleTextureVisible,
                this.mnuModelingToggleTextureVisibleAll,
                this.mnuModelingToggleTransparentSolid,
                this.menuItem97,
                this.mnuModelingSolid,
                this.mnuModelingSolidGray,
                this.mnuModelingTransparent,
                this.mnuModelingWireMesh,
                this.menuItem93,
                this.mnuModelingSolidAll,
                this.mnuModelingSolidGrayAll,
                this.mnuModelingTransparentAll,
                this.mnuModelingWireMeshAll,
                this.menuItem94,
                this.mnuModelingSolidUnselected,
                this.mnuModelingSolidGrayUnselected,
                this.mnuModelingTransparentUnselected,
                this.mnuModelingWireMeshUnselected,
                this.menuItem95,
                this.mnuModelingSolidGeneral,
                this.mnuModelingSolidGrayGeneral,
                this.mnuModelingTransparentGeneral,
                this.mnuModelingWireMeshGeneral,
                                this.menuItem96,

                this.mnuCycleIndividualObjectShading,
                this.mnuCycleIndividualObjectShadingAll,
                this.mnuCycleIndividualObjectShadingUnselected,
                this.menuItem181,
                this.mnuShowSubdivisionCage,
                this.mnuShowSubdivisionCageAll,
                this.mnuShowSubdivisionCageUnselected,
                this.mnuShowSubdivisionCageGeneral,
                this.menuItem182,
                this.mnuHideSubdivisionCage,
                this.mnuHideSubdivisionCageAll,
                this.mnuHideSubdivisionCageUnselected,
                this.mnuHideSubdivisionCageGeneral,
                this.menuItem219,
                this.mnuEnableMatCap,
                this.mnuEnableVertexColorRender
            });
        this.menuItem89.Text = "Object Individual Shading";
        //
        // mnuModelingToggleTextureVisible
        //
        this.mnuModelingToggleTextureVisible.Index = 0;
        this.mnuModelingToggleTextureVisible.Text = "Toggle Texture Visible";
        //
        // mnuModelingToggleTextureVisibleAll
        //
        this.mnuModelingToggleTextureVisibleAll.Index = 1;
        this.mnuModelingToggleTextureVisibleAll.Text = "Toggle Texture Visible All";
        //
        // mnuModelingToggleTransparentSolid
        //
        this.mnuModelingToggleTransparentSolid.Index = 2;
        this.mnuModelingToggleTransparentSolid.Text = "Toggle Transparent/Solid";
        //
        // menuItem97
        //
        this.menuItem97.Index = 3;
        this.menuItem97.Text = "-";
        //
        // mnuModelingSolid
        //
        this.mnuModelingSolid.Index = 4;
        this.mnuModelingSolid.Text = "Solid";
        //
        // mnuModelingSolidGray
        //
        this.mnuModelingSolidGray.Index = 5;
        this.mnuModelingSolidGray.Text = "Solid Gray";
        //
        // mnuModelingTransparent
        //
        this.mnuModelingTransparent.Index = 6;
        this.mnuModelingTransparent.Text = "Transparent";
        //
        // mnuModelingWireMesh
        //
        this.mnuModelingWireMesh.Index = 7;
        this.mnuModelingWireMesh.Text = "Wire Mesh";
        //
        // menuItem93
        //
        this.menuItem93.Index = 8;
        this.menuItem93.Text = "-";
        //
        // mnuModelingSolidAll
        //
        this.mnuModelingSolidAll.Index = 9;
        this.mnuModelingSolidAll.Text = "Solid All";
        //
        // mnuModelingSolidGrayAll
        //
        this.mnuModelingSolidGrayAll.Index = 10;
        this.mnuModelingSolidGrayAll.Text = "Solid Gray All";
        //
        // mnuModelingTransparentAll
        //
        this.mnuModelingTransparentAll.Index = 11;
        this.mnuModelingTransparentAll.Text = "Transparent All";
        //
        // mnuModelingWireMeshAll
        //
        this.mnuModelingWireMeshAll.Index = 12;
        this.mnuModelingWireMeshAll.Text = "Wire Mesh All";
        //
        // menuItem94
        //
        this.menuItem94.Index = 13;
        this.menuItem94.Text = "-";
        //
        // mnuModelingSolidUnselected
        //
        this.mnuModelingSolidUnselected.Index = 14;
        this.mnuModelingSolidUnselected.Text = "Solid Unselected";
        //
        // mnuModelingSolidGrayUnselected
        //
        this.mnuModelingSolidGrayUnselected.Index = 15;
        this.mnuModelingSolidGrayUnselected.Text = "Solid Gray Unselected";
        //
        // mnuModelingTransparentUnselected
        //
        this.mnuModelingTransparentUnselected.Index = 16;
        this.mnuModelingTransparentUnselected.Text = "Transparent Unselected";
        //
        // mnuModelingWireMeshUnselected
        //
        this.mnuModelingWireMeshUnselected.Index = 17;
        this.mnuModelingWireMeshUnselected.Text = "Wire Mesh Unselected";
        //
        // menuItem95
        //
        this.menuItem95.Index = 18;
        this.menuItem95.Text = "-";
        //
        // mnuModelingSolidGeneral
        //
        this.mnuModelingSolidGeneral.Index = 19;
        this.mnuModelingSolidGeneral.Text = "Solid General";
        //
        // mnuModelingSolidGrayGeneral
        //
        this.mnuModelingSolidGrayGeneral.Index = 20;
        this.mnuModelingSolidGrayGeneral.Text = "Solid Gray General";
        //
        // mnuModelingTransparentGeneral
        //
        this.mnuModelingTransparentGeneral.Index = 21;
        this.mnuModelingTransparentGeneral.Text = "Transparent General";
        //
        // mnuModelingWireMeshGeneral
        //
        this.mnuModelingWireMeshGeneral.Index = 22;
        this.mnuModelingWireMeshGeneral.Text = "Wire Mesh General";
        //
        // menuItem96
        //
        this.menuItem96.Index = 23;
        this.menuItem96.Text = "-";
        //
        // mnuCycleIndividualObjectShading
        //
        this.mnuCycleIndividualObjectShading.Index = 24;
        this.mnuCycleIndividualObjectShading.Text = "Cycle Individual Object Shading";
        //
        // mnuCycleIndividualObjectShadingAll
        //
        this.mnuCycleIndividualObjectShadingAll.Index = 25;
        this.mnuCycleIndividualObjectShadingAll.Text = "Cycle Individual Object Shading All";
        //
        // mnuCycleIndividualObjectShadingUnselected
        //
        this.mnuCycleIndividualObjectShadingUnselected.Index = 26;
        this.mnuCycleIndividualObjectShadingUnselected.Text = "Cycle Individual Object Shading Unselected";
        //
        // menuItem181
        //
        this.menuItem181.Index = 27;
        this.menuItem181.Text = "-";
        //
        // mnuShowSubdivisionCage
        //
        this.mnuShowSubdivisionCage.Index = 28;
        this.mnuShowSubdivisionCage.Text = "Show Subdivision Cage";
        //
        // mnuShowSubdivisionCageAll
        //
        this.mnuShowSubdivisionCageAll.Index = 29;
        this.mnuShowSubdivisionCageAll.Text = "Show Subdivision Cage All";
        //
        // mnuShowSubdivisionCageUnselected
        //
        this.mnuShowSubdivisionCageUnselected.Index = 30;
        this.mnuShowSubdivisionCageUnselected.Text = "Show Subdivision Cage Unselected";
        //
        // mnuShowSubdivisionCageGeneral
        //
        this.mnuShowSubdivisionCageGeneral.Index = 31;
        this.mnuShowSubdivisionCageGeneral.Text = "Show Subdivision Cage General";
        //
        // menuItem182
        //
        this.menuItem182.Index = 32;
        this.menuItem182.Text = "-";
        //
        // mnuHideSubdivisionCage
        //
        this.mnuHideSubdivisionCage.Index = 33;
        this.mnuHideSubdivisionCage.Text = "Hide Subdivision Cage";
        //
        // mnuHideSubdivisionCageAll
        //
        this.mnuHideSubdivisionCageAll.Index = 34;
        this.mnuHideSubdivisionCageAll.Text = "Hide Subdivision Cage All";
        //
        // mnuHideSubdivisionCageUnselected
        //
        this.mnuHideSubdivisionCageUnselected.Index = 35;
        this.mnuHideSubdivisionCageUnselected.Text = "Hide Subdivision Cage Unselected";
        //
        // mnuHideSubdivisionCageGeneral
        //
        this.mnuHideSubdivisionCageGeneral.Index = 36;
        this.mnuHideSubdivisionCageGeneral.Text = "Hide Subdivision Cage General";
        //
        // menuItem219
        //
        this.menuItem219.Index = 37;
        this.menuItem219.Text = "-";
        //
        // mnuEnableMatCap
        //
        this.mnuEnableMatCap.Index = 38;
        this.mnuEnableMatCap.Text = "Enable MatCap";
        //
        // mnuEnableVertexColorRender
        //
        this.mnuEnableVertexColorRender.Index = 39;
        this.mnuEnableVertexColorRender.Text = "Enable VertexColor Render";
        //
        // menuItem99
        //
        this.menuItem99.Index = 13;
        this.menuItem99.Text = "-";
        //
        // mnuModelingCullBackFacing
        //
        this.mnuModelingCullBackFacing.Index = 14;
        this.mnuModelingCullBackFacing.Text = "Cull BackFacing";
        //
        // mnuModelingCullNone
        //
        this.mnuModelingCullNone.Checked = true;
        this.mnuModelingCullNone.Index = 15;
        this.mnuModelingCullNone.Text = "Cull None";
        //
        // mnuModelingCullFrontFacing
        //
        this.mnuModelingCullFrontFacing.Index = 16;
        this.mnuModelingCullFrontFacing.Text = "Cull FrontFacing";
        //
        // menuItem102
        //
        this.menuItem102.Index = 17;
        this.menuItem102.Text = "-";
        //
        // menuItem184
        //
        this.menuItem184.Index = 18;
        this.menuItem184.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuNormalEdges,
                this.mnuNormalEdgesAll,
                this.mnuSharpEdges,
                this.mnuSharpEdgesAll,
                this.mnuSmoothEdges,
                this.mnuSmoothEdgesAll,
                this.menuItem185,
                this.mnuModelingToggleHardSoftEdges,
                this.mnuModelingToggleHardSoftEdgesAll,
                this.menuItem199,
                this.mnuModelingToggleNormalHardEdges,
                this.mnuModelingToggleNormalHardEdgesAll,
                this.mnuModelingToggleNormalHardEdgesHardSurface,
                this.mnuModelingToggleNormalHardEdgesAllHardSurface,
                this.mnuModelingToggleNormalHardEdgesOrganic,
                this.mnuModelingToggleNormalHardEdgesAllOrganic,
                this.menuItem186,
                this.menuItem120,
                    this.menuItem193,
                this.mnuSharplEdgesOffOnSubdMesh,
                this.mnuSharpEdgesOnOnNewObject,
                this.mnuSharpEdgesOnOnNewOrganicObject,
                this.mnuSharpEdgesOnOpenMergeImport});
        this.menuItem184.Text = "Normal/Sharp/Smooth Edge Options";
        //
        // mnuNormalEdges
        //
        this.mnuNormalEdges.Index = 0;
        this.mnuNormalEdges.Text = "Normal Edges";
        //
        // mnuNormalEdgesAll
        //
        this.mnuNormalEdgesAll.Index = 1;
        this.mnuNormalEdgesAll.Text = "Normal Edges All";
        //
        // mnuSharpEdges
        //
        this.mnuSharpEdges.Index = 2;
        this.mnuSharpEdges.Text = "Sharp Edges";
        //
        // mnuSharpEdgesAll
        //
        this.mnuSharpEdgesAll.Index = 3;
        this.mnuSharpEdgesAll.Text = "Sharp Edges All";
        //
        // mnuSmoothEdges
        //
        this.mnuSmoothEdges.Index = 4;
        this.mnuSmoothEdges.Text = "Smooth Edges";
        //
        // mnuSmoothEdgesAll
        //
        this.mnuSmoothEdgesAll.Index = 5;
        this.mnuSmoothEdgesAll.Text = "Smooth Edges All";
        //
        // menuItem185
        //
        this.menuItem185.Index = 6;
        this.menuItem185.Text = "-";
        this.menuItem185.Visible = false;
        //
        // mnuModelingToggleHardSoftEdges
        //
        this.mnuModelingToggleHardSoftEdges.Index = 7;
        this.mnuModelingToggleHardSoftEdges.Text = "Toggle Hard/Soft Edges";
        this.mnuModelingToggleHardSoftEdges.Visible = false;
        //
        // mnuModelingToggleHardSoftEdgesAll
        //
        this.mnuModelingToggleHardSoftEdgesAll.Index = 8;
        this.mnuModelingToggleHardSoftEdgesAll.Text = "Toggle Hard/Soft Edges All";
        this.mnuModelingToggleHardSoftEdgesAll.Visible = false;
        //
        // menuItem199
        //
        this.menuItem199.Index = 9;
        this.menuItem199.Text = "-";
        //
        // mnuModelingToggleNormalHardEdges
        //
        this.mnuModelingToggleNormalHardEdges.Index = 10;
        this.mnuModelingToggleNormalHardEdges.Text = "Toggle Normal/Hard Edges";
        //
        // mnuModelingToggleNormalHardEdgesAll
        //
        this.mnuModelingToggleNormalHardEdgesAll.Index = 11;
        this.mnuModelingToggleNormalHardEdgesAll.Text = "Toggle Normal/Hard Edges All";
        //
        // mnuModelingToggleNormalHardEdgesHardSurface
        //
        this.mnuModelingToggleNormalHardEdgesHardSurface.Index = 12;
        this.mnuModelingToggleNormalHardEdgesHardSurface.Text = "Toggle Normal/Hard Edges (HardSurface)";
        //
        // mnuModelingToggleNormalHardEdgesAllHardSurface
        //
        this.mnuModelingToggleNormalHardEdgesAllHardSurface.Index = 13;
        this.mnuModelingToggleNormalHardEdgesAllHardSurface.Text = "Toggle Normal/Hard Edges All (HardSurface)";
        //
        // mnuModelingToggleNormalHardEdgesOrganic
        //
        this.mnuModelingToggleNormalHardEdgesOrganic.Index = 14;
        this.mnuModelingToggleNormalHardEdgesOrganic.Text = "Toggle Normal/Hard Edges (Organic)";
        //
        // mnuModelingToggleNormalHardEdgesAllOrganic
        //
        this.mnuModelingToggleNormalHardEdgesAllOrganic.Index = 15;
        this.mnuModelingToggleNormalHardEdgesAllOrganic.Text = "Toggle Normal/Hard Edges All (Organic)";
        //
        // menuItem186
        //
        this.menuItem186.Index = 16;
        this.menuItem186.Text = "-";
        //
        // menuItem120
        //
        this.menuItem120.Index = 17;
        this.menuItem120.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuHardEdgeStylePolygon,
                this.mnuHardEdgeStyleTriangle});
        this.menuItem120.Text = "Sharp Edge Styles";
        //
        // mnuHardEdgeStylePolygon
        //
        this.mnuHardEdgeStylePolygon.Checked = true;
        this.mnuHardEdgeStylePolygon.Index = 0;
        this.mnuHardEdgeStylePolygon.RadioCheck = true;
        this.mnuHardEdgeStylePolygon.Text = "Polygon Base";
        //
        // mnuHardEdgeStyleTriangle
        //
        this.mnuHardEdgeStyleTriangle.Index = 1;
        this.mnuHardEdgeStyleTriangle.RadioCheck = true;
        this.mnuHardEdgeStyleTriangle.Text = "Triangle Base";
        //
        // menuItem193
        //
        this.menuItem193.Index = 18;
        this.menuItem193.Text = "-";
        //
        // mnuSharplEdgesOffOnSubdMesh
        //
        this.mnuSharplEdgesOffOnSubdMesh.Index = 19;
        this.mnuSharplEdgesOffOnSubdMesh.Text = "Sharp Edges Off On Subd Mesh";
        //
        // mnuSharpEdgesOnOnNewObject
        //
        this.mnuSharpEdgesOnOnNewObject.Index = 20;
        this.mnuSharpEdgesOnOnNewObject.Text = "Sharp Edges On On New Object";
        //
        // mnuSharpEdgesOnOnNewOrganicObject
        //
        this.mnuSharpEdgesOnOnNewOrganicObject.Index = 21;
        this.mnuSharpEdgesOnOnNewOrganicObject.Text = "Sharp Edges On On New Organic Object";
        //
        // mnuSharpEdgesOnOpenMergeImport
        //
        this.mnuSharpEdgesOnOpenMergeImport.Index = 22;
        this.mnuSharpEdgesOnOpenMergeImport.Text = "Sharp Edges On Open/Merge/Import";
        //
        // menuItem103
        //
        this.menuItem103.Index = 19;
        this.menuItem103.Text = "-";
        //
        // mnuModelingBackFaceInGray
        //
        this.mnuModelingBackFaceInGray.Index = 20;
        this.mnuModelingBackFaceInGray.Text = "Back Face In Gray";
        //
        // mnuRenderInstancesInInstanceMaterial
        //
        this.mnuRenderInstancesInInstanceMaterial.Index = 21;
        this.mnuRenderInstancesInInstanceMaterial.Text = "Render Instances In Instance Material";
        //
        // mnuModelingToggleEdgeColor
        //
        this.mnuModelingToggleEdgeColor.Index = 22;
        this.mnuModelingToggleEdgeColor.Text = "Toggle Edge Color";
        //
        // menuItem129
        //
        this.menuItem129.Index = 23;
        this.menuItem129.Text = "-";
        //
        // mnuSolidBone
        //
        this.mnuSolidBone.Index = 24;
        this.mnuSolidBone.Text = "Solid Bone";
        //
        // mnuWireBone
        //
        this.mnuWireBone.Index = 25;
        this.mnuWireBone.Text = "Wire Bone";
        //
        // menuItem151
        //
        this.menuItem151.Index = 26;
        this.menuItem151.Text = "-";
        //
        // mnuShowSymmetryTemporarily
        //
        this.mnuShowSymmetryTemporarily.Index = 27;
        this.mnuShowSymmetryTemporarily.Text = "Show Symmetry Temporarily";
        //
        // mnuUpdateAllViews
        //
        this.mnuUpdateAllViews.Index = 28;
        this.mnuUpdateAllViews.Text = "Update All Views";
        //
        // mnuFreezeMatCapAngle
        //
        this.mnuFreezeMatCapAngle.Index = 29;
        this.mnuFreezeMatCapAngle.Text = "Freeze MatCap Angle";
        //
        // menuItem117
        //
        this.menuItem117.Index = 11;
        this.menuItem117.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuBarFile,

                this.mnuBarMiscCommand,
                this.mnuBarRendering,
                this.mnuBarSelection,
                this.mnuBarSnapping,
                this.mnuBarUndoRedo,
                this.mnuBarView,
                this.menuItem118,
                this.mnuBarHideAll,
                this.mnuBarShowAll,
                this.menuItem128,

                this.mnuResetToolBars
            });
        this.menuItem117.Text = "Toolbars";
        //
        // mnuBarFile
        //
        this.mnuBarFile.Index = 0;
        this.mnuBarFile.Text = "File Bar";
        //
        // mnuBarMiscCommand
        //
        this.mnuBarMiscCommand.Index = 1;
        this.mnuBarMiscCommand.Text = "Misc Command Bar";
        //
        // mnuBarRendering
        //
        this.mnuBarRendering.Index = 2;
        this.mnuBarRendering.Text = "Rendering Bar";
        //
        // mnuBarSelection
        //
        this.mnuBarSelection.Index = 3;
        this.mnuBarSelection.Text = "Selection Bar";
        //
        // mnuBarSnapping
        //
        this.mnuBarSnapping.Index = 4;
        this.mnuBarSnapping.Text = "Snapping Bar";
        //
        // mnuBarUndoRedo
        //
        this.mnuBarUndoRedo.Index = 5;
        this.mnuBarUndoRedo.Text = "UndoRedo Bar";
        //
        // mnuBarView
        //
        this.mnuBarView.Index = 6;
        this.mnuBarView.Text = "View Bar";
        //
        // menuItem118
        //
        this.menuItem118.Index = 7;
        this.menuItem118.Text = "-";
        //
        // mnuBarHideAll
        //
        this.mnuBarHideAll.Index = 8;
        this.mnuBarHideAll.Text = "Hide All";
        //
        // mnuBarShowAll
        //
        this.mnuBarShowAll.Index = 9;
        this.mnuBarShowAll.Text = "Show All";
        //
        // menuItem128
        //
        this.menuItem128.Index = 10;
        this.menuItem128.Text = "-";
        this.menuItem128.Visible = false;
        //
        // mnuResetToolBars
        //
        this.mnuResetToolBars.Index = 11;
        this.mnuResetToolBars.Text = "Reset";
        this.mnuResetToolBars.Visible = false;
        //
        // menuItem91
        //
        this.menuItem91.Index = 12;
        this.menuItem91.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuWindowList,
                this.menuItem232,
                this.mnuLightSettingWindow,
                this.mnuManipulationWindow,
                this.mnuManipulationInputWindow,
                this.mnuMatCapWindow,
                this.mnuMaterialLibrary2Window,
                this.mnuMaterialLibraryWindow,
                this.mnuSimpleMaterialWindow,
                this.mnuMathSelectionWindow,
                this.mnuObjectListWindow,
                this.mnuRetopoWindow,
                this.mnuSceneExplorerWindow,
                this.mnuSceneHierarchyWindow,
                this.mnuSceneInfoWindow,
                this.mnuSoftSelectionWindow,
                this.mnuSteppingsWindow,
                this.mnuSubdEdgeCreaseGroupWindow,
                this.mnuToolSearchWindow,
                this.mnuTransformListWindow,
                this.mnuVisualToolWindow,
                this.mnuSplineToolsWindow,
                this.mnuTweakSettingsWindow,
                this.menuItem163,
                this.mnuUserToolsWindow,
                this.menuItem116,
                this.mnuDockPanelAppearance,
                this.menuItem168,
                this.mnuResetDocking});
        this.menuItem91.Text = "Windows";
        //
        // mnuWindowList
        //
        this.mnuWindowList.Index = 0;
        this.mnuWindowList.Text = "Window List";
        //
        // menuItem232
        //
        this.menuItem232.Index = 1;
        this.menuItem232.Text = "-";
        //
        // mnuLightSettingWindow
        //
        this.mnuLightSettingWindow.Index = 2;
        this.mnuLightSettingWindow.Text = "Light Settings Window";
        //
        // mnuManipulationWindow
        //
        this.mnuManipulationWindow.Index = 3;
        this.mnuManipulationWindow.Text = "Manipulation Window";
        //
        // mnuManipulationInputWindow
        //
        this.mnuManipulationInputWindow.Index = 4;
        this.mnuManipulationInputWindow.Text = "Manipulation Input Window";
        //
        // mnuMatCapWindow
        //
        this.mnuMatCapWindow.Index = 5;
        this.mnuMatCapWindow.Text = "MatCap Window";
        //
        // mnuMaterialLibrary2Window
        //
        this.mnuMaterialLibrary2Window.Index = 6;
        this.mnuMaterialLibrary2Window.Text = "Material Library Window";
        //
        // mnuMaterialLibraryWindow
        //
        this.mnuMaterialLibraryWindow.Index = 7;
        this.mnuMaterialLibraryWindow.Text = "Material Window";
        //
        // mnuSimpleMaterialWindow
        //
        this.mnuSimpleMaterialWindow.Index = 8;
        this.mnuSimpleMaterialWindow.Text = "Material(Simple) Window";
        //
        // mnuMathSelectionWindow
        //
        this.mnuMathSelectionWindow.Index = 9;
        this.mnuMathSelectionWindow.Text = "Math Selection Window";
        //
        // mnuObjectListWindow
        //
        this.mnuObjectListWindow.Index = 10;
        this.mnuObjectListWindow.Text = "Object List Window";
        //
        // mnuRetopoWindow
        //
        this.mnuRetopoWindow.Index = 11;
        this.mnuRetopoWindow.Text = "Retopo Reference List Window";
        //
        // mnuSceneExplorerWindow
        //
        this.mnuSceneExplorerWindow.Index = 12;
        this.mnuSceneExplorerWindow.Text = "Scene Explorer Window";
        //
        // mnuSceneHierarchyWindow
        //
        this.mnuSceneHierarchyWindow.Index = 13;
        this.mnuSceneHierarchyWindow.Text = "Scene Hierarchy Window";
        //
        // mnuSceneInfoWindow
        //
        this.mnuSceneInfoWindow.Index = 14;
        this.mnuSceneInfoWindow.Text = "Scene Info Window";
        //
        // mnuSoftSelectionWindow
        //
        this.mnuSoftSelectionWindow.Index = 15;
        this.mnuSoftSelectionWindow.Text = "Soft Selection Window";
        //
        // mnuSteppingsWindow
        //
        this.mnuSteppingsWindow.Index = 16;
        this.mnuSteppingsWindow.Text = "Steppings Window";
        //
        // mnuSubdEdgeCreaseGroupWindow
        //
        this.mnuSubdEdgeCreaseGroupWindow.Index = 17;
        this.mnuSubdEdgeCreaseGroupWindow.Text = "Subd Edge Crease Group Window";
        //
        // mnuToolSearchWindow
        //
        this.mnuToolSearchWindow.Index = 18;
        this.mnuToolSearchWindow.Text = "Tool Search Window";
        //
        // mnuTransformListWindow
        //
        this.mnuTransformListWindow.Index = 19;
        this.mnuTransformListWindow.Text = "Transform List Window";
        //
        // mnuVisualToolWindow
        //
        this.mnuVisualToolWindow.Index = 20;
        this.mnuVisualToolWindow.Text = "Visual Tools Window";
        //
        // mnuSplineToolsWindow
        //
        this.mnuSplineToolsWindow.Index = 21;
        this.mnuSplineToolsWindow.Text = "Splne Tools Window";
        //
        // mnuTweakSettingsWindow
        //
        this.mnuTweakSettingsWindow.Index = 22;
        this.mnuTweakSettingsWindow.Text = "Tweak Settings Window";
        //
        // menuItem163
        //
        this.menuItem163.Index = 23;
        this.menuItem163.Text = "-";
        //
        // mnuUserToolsWindow
        //
        this.mnuUserToolsWindow.Index = 24;
        this.mnuUserToolsWindow.Text = "User Tools Window";
        //
        // menuItem116
        //
        this.menuItem116.Index = 25;
        this.menuItem116.Text = "-";
        //
        // mnuDockPanelAppearance
        //
        this.mnuDockPanelAppearance.Index = 26;
        this.mnuDockPanelAppearance.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuDockPanelCaptionFont,
                this.mnuDockPanelCaptionFontReset,
                this.menuItem169,
                this.mnuAutoHideButtonForeColor,
                this.mnuResetAutoHideButtonForeColor,
                this.menuItem187,
                this.mnuToggleAllDockPanelCaptionVisible,
                this.mnuToggleActiveDockPanelCaptionVisible});
        this.mnuDockPanelAppearance.Text = "Appearance";
        //
        // mnuDockPanelCaptionFont
        //
        this.mnuDockPanelCaptionFont.Index = 0;
        this.mnuDockPanelCaptionFont.Text = "Caption Font";
        //
        // mnuDockPanelCaptionFontReset
        //
        this.mnuDockPanelCaptionFontReset.Index = 1;
        this.mnuDockPanelCaptionFontReset.Text = "Reset Caption Font";
        //
        // menuItem169
        //
        this.menuItem169.Index = 2;
        this.menuItem169.Text = "-";
        //
        // mnuAutoHideButtonForeColor
        //
        this.mnuAutoHideButtonForeColor.Index = 3;
        this.mnuAutoHideButtonForeColor.Text = "Auto Hide Button Fore Color";
        //
        // mnuResetAutoHideButtonForeColor
        //
        this.mnuResetAutoHideButtonForeColor.Index = 4;
        this.mnuResetAutoHideButtonForeColor.Text = "Reset Auto Hide Button Fore Color";
        //
        // menuItem187
        //
        this.menuItem187.Index = 5;
        this.menuItem187.Text = "-";
        //
        // mnuToggleAllDockPanelCaptionVisible
        //
        this.mnuToggleAllDockPanelCaptionVisible.Index = 6;
        this.mnuToggleAllDockPanelCaptionVisible.Text = "Toggle All Windows Caption Visible";
        //
        // mnuToggleActiveDockPanelCaptionVisible
        //
        this.mnuToggleActiveDockPanelCaptionVisible.Index = 7;
        this.mnuToggleActiveDockPanelCaptionVisible.Text = "Toggle Active Window Caption Visible";
        //
        // menuItem168
        //
        this.menuItem168.Index = 27;
        this.menuItem168.Text = "-";
        this.menuItem168.Visible = false;
        //
        // mnuResetDocking
        //
        this.mnuResetDocking.Index = 28;
        this.mnuResetDocking.Text = "Reset";
        this.mnuResetDocking.Visible = false;
        //
        // menuItem180
        //
        this.menuItem180.Index = 13;
        this.menuItem180.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.menuItem60,

                this.mnuShowInstantHelp,
                this.menuItem59});
        this.menuItem180.Text = "Tool Helper Options";
        //
        // menuItem60
        //
        this.menuItem60.Index = 0;
        this.menuItem60.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuRadialMenuQuickStyle,
                this.mnuRadialMenuSafeStyle,
                this.menuItem64,
                this.menuItem127,
                this.menuItem126,
                this.mnuRadialMenuEnabled,
                this.mnuRadialMenuShowHotKeys,
                this.mnuRadialMenuRightClickToStay,
                this.menuItem72,
                this.mnuRevertToDefaultRadialMenuInEmptySpace});
        this.menuItem60.Text = "Radial Menu Options";
        //
        // mnuRadialMenuQuickStyle
        //
        this.mnuRadialMenuQuickStyle.Index = 0;
        this.mnuRadialMenuQuickStyle.RadioCheck = true;
        this.mnuRadialMenuQuickStyle.Text = "Quick Style";
        //
        // mnuRadialMenuSafeStyle
        //
        this.mnuRadialMenuSafeStyle.Checked = true;
        this.mnuRadialMenuSafeStyle.Index = 1;
        this.mnuRadialMenuSafeStyle.RadioCheck = true;
        this.mnuRadialMenuSafeStyle.Text = "Safe Style";
        //
        // menuItem64
        //
        this.menuItem64.Index = 2;
        this.menuItem64.Text = "-";
        //
        // menuItem127
        //
        this.menuItem127.Index = 3;
        this.menuItem127.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuRadialMenuCenterOnCursorPosition,
                this.mnuRadialMenuPositioningDefault,
                this.mnuShowRadialMenuCenterScr});
        this.menuItem127.Text = "Positioning Style";
        //
        // mnuRadialMenuCenterOnCursorPosition
        //
        this.mnuRadialMenuCenterOnCursorPosition.Checked = true;
        this.mnuRadialMenuCenterOnCursorPosition.Index = 0;
        this.mnuRadialMenuCenterOnCursorPosition.RadioCheck = true;
        this.mnuRadialMenuCenterOnCursorPosition.Text = "Center on Cursor Position";
        //
        // mnuRadialMenuPositioningDefault
        //
        this.mnuRadialMenuPositioningDefault.Index = 1;
        this.mnuRadialMenuPositioningDefault.RadioCheck = true;
        this.mnuRadialMenuPositioningDefault.Text = "Default";
        //
        // mnuShowRadialMenuCenterScr
        //
        this.mnuShowRadialMenuCenterScr.Index = 2;
        this.mnuShowRadialMenuCenterScr.RadioCheck = true;
        this.mnuShowRadialMenuCenterScr.Text = "Show in Screen Center";
        //
        // menuItem126
        //
        this.menuItem126.Index = 4;
        this.menuItem126.Text = "-";
        //
        // mnuRadialMenuEnabled
        //
        this.mnuRadialMenuEnabled.Index = 5;
        this.mnuRadialMenuEnabled.Text = "Default RMB Activation Enabled";
        //
        // mnuRadialMenuShowHotKeys
        //
        this.mnuRadialMenuShowHotKeys.Checked = true;
        this.mnuRadialMenuShowHotKeys.Index = 6;
        this.mnuRadialMenuShowHotKeys.Text = "Show Hot Keys";
        //
        // mnuRadialMenuRightClickToStay
        //
        this.mnuRadialMenuRightClickToStay.Checked = true;
        this.mnuRadialMenuRightClickToStay.Index = 7;
        this.mnuRadialMenuRightClickToStay.Text = "Sticky Enabled";
        //
        // menuItem72
        //
        this.menuItem72.Index = 8;
        this.menuItem72.Text = "-";
        //
        // mnuRevertToDefaultRadialMenuInEmptySpace
        //
        this.mnuRevertToDefaultRadialMenuInEmptySpace.Index = 9;
        this.mnuRevertToDefaultRadialMenuInEmptySpace.Text = "Revert Custom Menu To Default Menu In Empty Space";
        //
        // mnuShowInstantHelp
        //
        this.mnuShowInstantHelp.Index = 1;
        this.mnuShowInstantHelp.Text = "Show Instant Help";
        //
        // menuItem59
        //
        this.menuItem59.Index = 2;
        this.menuItem59.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuSmartTipsHalfSecond,
                this.mnuSmartTips1Second,
                this.mnuSmartTips2Second,
                this.mnuSmartTips3Second,
                this.mnuSmartTips4Second,
                this.mnuSmartTipsNeverShow,
                this.mnuSmartTipsVisibleAllTime,
                this.menuItem125,
                this.mnuSmartTipDockable});
        this.menuItem59.Text = "SmartTips Options";
        //
        // mnuSmartTipsHalfSecond
        //
        this.mnuSmartTipsHalfSecond.Index = 0;
        this.mnuSmartTipsHalfSecond.RadioCheck = true;
        this.mnuSmartTipsHalfSecond.Text = "0.1 Second";
        //
        // mnuSmartTips1Second
        //
        this.mnuSmartTips1Second.Index = 1;
        this.mnuSmartTips1Second.RadioCheck = true;
        this.mnuSmartTips1Second.Text = "0.2 second";
        //
        // mnuSmartTips2Second
        //
        this.mnuSmartTips2Second.Checked = true;
        this.mnuSmartTips2Second.Index = 2;
        this.mnuSmartTips2Second.RadioCheck = true;
        this.mnuSmartTips2Second.Text = "0.5 second";
        //
        // mnuSmartTips3Second
        //
        this.mnuSmartTips3Second.Index = 3;
        this.mnuSmartTips3Second.RadioCheck = true;
        this.mnuSmartTips3Second.Text = "1 second";
        //
        // mnuSmartTips4Second
        //
        this.mnuSmartTips4Second.Index = 4;
        this.mnuSmartTips4Second.RadioCheck = true;
        this.mnuSmartTips4Second.Text = "2 second";
        //
        // mnuSmartTipsNeverShow
        //
        this.mnuSmartTipsNeverShow.Index = 5;
        this.mnuSmartTipsNeverShow.RadioCheck = true;
        this.mnuSmartTipsNeverShow.Text = "Never Show";
        //
        // mnuSmartTipsVisibleAllTime
        //
        this.mnuSmartTipsVisibleAllTime.Index = 6;
        this.mnuSmartTipsVisibleAllTime.RadioCheck = true;
        this.mnuSmartTipsVisibleAllTime.Text = "Visible All Time";
        //
        // menuItem125
        //
        this.menuItem125.Index = 7;
        this.menuItem125.Text = "-";
        //
        // mnuSmartTipDockable
        //
        this.mnuSmartTipDockable.Index = 8;
        this.mnuSmartTipDockable.Text = "Dockable";
        //
        // menuItem115
        //
        this.menuItem115.Index = 14;
        this.menuItem115.Text = "-";
        //
        // menuUndoView
        //
        this.menuUndoView.Enabled = false;
        this.menuUndoView.Index = 15;
        this.menuUndoView.Text = "Undo View Change   Shift+Z";
        //
        // menuRedoView
        //
        this.menuRedoView.Enabled = false;
        this.menuRedoView.Index = 16;
        this.menuRedoView.Text = "Redo View Change   Shift+Y";
        //
        // menuItem44
        //
        this.menuItem44.Index = 17;
        this.menuItem44.Text = "-";
        //
        // mnuGameModeNavigationEnabled
        //
        this.mnuGameModeNavigationEnabled.Index = 18;
        this.mnuGameModeNavigationEnabled.Text = "Game Mode Navigation Enabled";
        //
        // mnuKeylessViewNavigationEnabled
        //
        this.mnuKeylessViewNavigationEnabled.Index = 19;
        this.mnuKeylessViewNavigationEnabled.Text = "Keyless View Navigation Enabled";
        //
        // menuItem250
        //
        this.menuItem250.Index = 20;
        this.menuItem250.Text = "-";
        //
        // menuItem217
        //
        this.menuItem217.Index = 21;
        this.menuItem217.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuAdvanceLookAtPointOnZoomingInOrthographicView,
                this.mnuCameraPositionFixedOnOrthoViewZooming,
                this.mnuCameraFocusPointBothFixedOnOrthoViewZooming});
        this.menuItem217.Text = "Orthographic View Zoom Options";
        //
        // mnuAdvanceLookAtPointOnZoomingInOrthographicView
        //
        this.mnuAdvanceLookAtPointOnZoomingInOrthographicView.Index = 0;
        this.mnuAdvanceLookAtPointOnZoomingInOrthographicView.Text = "Move Both Camera And Focus Point";
        //
        // mnuCameraPositionFixedOnOrthoViewZooming
        //
        this.mnuCameraPositionFixedOnOrthoViewZooming.Index = 1;
        this.mnuCameraPositionFixedOnOrthoViewZooming.Text = "Camera Position Fixed";
        this.mnuCameraPositionFixedOnOrthoViewZooming.Visible = false;
        //
        // mnuCameraFocusPointBothFixedOnOrthoViewZooming
        //
        this.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Checked = true;
        this.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Index = 2;
        this.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Text = "Fous Point Fixed";
        //
        // mnuPerspectiveOrthographicView
        //
        this.mnuPerspectiveOrthographicView.Index = 22;
        this.mnuPerspectiveOrthographicView.Text = "Perspective/Orthographic View";
        //
        // mnuResetAllViews
        //
        this.mnuResetAllViews.Index = 23;
        this.mnuResetAllViews.Text = "Reset All Views";
        //
        // mnuResetView
        //
        this.mnuResetView.Index = 24;
        this.mnuResetView.Text = "Reset View";
        //
        // mnuResetFOV
        //
        this.mnuResetFOV.Index = 25;
        this.mnuResetFOV.Text = "Reset FOV";
        //
        // mnuResetCameraUpVector
        //
        this.mnuResetCameraUpVector.Index = 26;
        this.mnuResetCameraUpVector.Text = "Reset Camera Up-Vector";
        //
        // mnuRotatSpinViewOn
        //
        this.mnuRotatSpinViewOn.Index = 27;
        this.mnuRotatSpinViewOn.Text = "Rotate/Spin Tool On";
        //
        // mnuSetViewNavigationSpace
        //
        this.mnuSetViewNavigationSpace.Index = 28;
        this.mnuSetViewNavigationSpace.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuSetViewNavigationSpaceToWorkplane,
                this.mnuSetViewNavigationSpaceToWorld});
        this.mnuSetViewNavigationSpace.Text = "Set View Navigation Space";
        //
        // mnuSetViewNavigationSpaceToWorkplane
        //
        this.mnuSetViewNavigationSpaceToWorkplane.Index = 0;
        this.mnuSetViewNavigationSpaceToWorkplane.Text = "Set To Workplane Space";
        //
        // mnuSetViewNavigationSpaceToWorld
        //
        this.mnuSetViewNavigationSpaceToWorld.Index = 1;
        this.mnuSetViewNavigationSpaceToWorld.Text = "Set To World Space";
        //
        // mnuSynchronizeViewZooming
        //
        this.mnuSynchronizeViewZooming.Index = 29;
        this.mnuSynchronizeViewZooming.Text = "Synchronize View Zooming";
        //
        // mnuSynchronizeViewports
        //
        this.mnuSynchronizeViewports.Index = 30;
        this.mnuSynchronizeViewports.Text = "Synchronize Viewports";
        //
        // mnuUseWorldSpceNavigation
        //
        this.mnuUseWorldSpceNavigation.Index = 31;
        this.mnuUseWorldSpceNavigation.Text = "Use World Space Navigation (Selected)";
        //
        // mnuUseWorldUpAxisInViewportRotation
        //
        this.mnuUseWorldUpAxisInViewportRotation.Index = 32;
        this.mnuUseWorldUpAxisInViewportRotation.Text = "Use World Up-Axis In Viewport Rotation";
        //
        // mnuUseWorldUpAxisInViewportRotationSelected
        //
        this.mnuUseWorldUpAxisInViewportRotationSelected.Index = 33;
        this.mnuUseWorldUpAxisInViewportRotationSelected.Text = "Use World Up-Axis In Viewport Rotation (Selected)";
        this.mnuUseWorldUpAxisInViewportRotationSelected.Visible = false;
        //
        // menuItem147
        //
        this.menuItem147.Index = 34;
        this.menuItem147.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {

                this.mnuViewRotatePivotWithSelectionCameraFocusPoint,
                this.mnuViewRotatePivotWithSelectionObjectPivot,
                this.mnuViewRotatePivotWithSelectionPointOfInterest,
                this.mnuViewRotatePivotWithSelectionSelectionCenter,
                this.mnuViewRotatePivotWithSelectionWorkplaneOrigin,
                this.mnuViewRotatePivotWithSelectionWorldOrigin,
                this.menuItem85,
                this.mnuViewRotatePivotNoSelectionCameraFocusPoint,
                this.mnuViewRotatePivotNoSelectionLastSelectionCenter,
                this.mnuViewRotatePivotNoSelectionObjectPivot,
                this.mnuViewRotatePivotNoSelectionWorkplaneOrigin,
                this.mnuViewRotatePivotNoSelectionWorldOrigin});
        this.menuItem147.Text = "View Rotation Pivot Style";
        //
        // mnuViewRotatePivotWithSelectionCameraFocusPoint
        //
        this.mnuViewRotatePivotWithSelectionCameraFocusPoint.Index = 0;
        this.mnuViewRotatePivotWithSelectionCameraFocusPoint.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionCameraFocusPoint.Text = "Camera Focus Point (With Selection)";
        //
        // mnuViewRotatePivotWithSelectionObjectPivot
        //
        this.mnuViewRotatePivotWithSelectionObjectPivot.Index = 1;
        this.mnuViewRotatePivotWithSelectionObjectPivot.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionObjectPivot.Text = "Object Pivot (With Selection)";
        //
        // mnuViewRotatePivotWithSelectionPointOfInterest
        //
        this.mnuViewRotatePivotWithSelectionPointOfInterest.Index = 2;
        this.mnuViewRotatePivotWithSelectionPointOfInterest.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionPointOfInterest.Text = "Point of Interest (With Selection)";
        //
        // mnuViewRotatePivotWithSelectionSelectionCenter
        //
        this.mnuViewRotatePivotWithSelectionSelectionCenter.Index = 3;
        this.mnuViewRotatePivotWithSelectionSelectionCenter.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionSelectionCenter.Text = "Selection Center (With Selection)";
        //
        // mnuViewRotatePivotWithSelectionWorkplaneOrigin
        //
        this.mnuViewRotatePivotWithSelectionWorkplaneOrigin.Index = 4;
        this.mnuViewRotatePivotWithSelectionWorkplaneOrigin.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionWorkplaneOrigin.Text = "Workplane Origin (With Selection)";
        //
        // mnuViewRotatePivotWithSelectionWorldOrigin
        //
        this.mnuViewRotatePivotWithSelectionWorldOrigin.Index = 5;
        this.mnuViewRotatePivotWithSelectionWorldOrigin.RadioCheck = true;
        this.mnuViewRotatePivotWithSelectionWorldOrigin.Text = "World Origin (With Selection)";
        //
        // menuItem85
        //
        this.menuItem85.Index = 6;
        this.menuItem85.Text = "-";
        //
        // mnuViewRotatePivotNoSelectionCameraFocusPoint
        //
        this.mnuViewRotatePivotNoSelectionCameraFocusPoint.Index = 7;
        this.mnuViewRotatePivotNoSelectionCameraFocusPoint.RadioCheck = true;
        this.mnuViewRotatePivotNoSelectionCameraFocusPoint.Text = "Camera Focus Point (No Selection)";
        //
        // mnuViewRotatePivotNoSelectionLastSelectionCenter
        //
        this.mnuViewRotatePivotNoSelectionLastSelectionCenter.Index = 8;
        this.mnuViewRotatePivotNoSelectionLastSelectionCenter.RadioCheck = true;
        this.mnuViewRotatePivotNoSelectionLastSelectionCenter.Text = "Last Selection Cente (No Selection)";
        //
        // mnuViewRotatePivotNoSelectionObjectPivot
        //
        this.mnuViewRotatePivotNoSelectionObjectPivot.Index = 9;
        this.mnuViewRotatePivotNoSelectionObjectPivot.RadioCheck = true;
        this.mnuViewRotatePivotNoSelectionObjectPivot.Text = "Object Pivot (No Selection)";
        //
        // mnuViewRotatePivotNoSelectionWorkplaneOrigin
        //
        this.mnuViewRotatePivotNoSelectionWorkplaneOrigin.Index = 10;
        this.mnuViewRotatePivotNoSelectionWorkplaneOrigin.RadioCheck = true;
        this.mnuViewRotatePivotNoSelectionWorkplaneOrigin.Text = "Workplane Origin (No Selection)";
        //
        // mnuViewRotatePivotNoSelectionWorldOrigin
        //
        this.mnuViewRotatePivotNoSelectionWorldOrigin.Index = 11;
        this.mnuViewRotatePivotNoSelectionWorldOrigin.RadioCheck = true;
        this.mnuViewRotatePivotNoSelectionWorldOrigin.Text = "World Origin (No Selection)";
        //
        // mnuWindowZoomViewEnabled
        //
        this.mnuWindowZoomViewEnabled.Index = 35;
        this.mnuWindowZoomViewEnabled.Text = "Window Zoom View Enabled";
        //
        // menuItem114
        //
        this.menuItem114.Index = 36;
        this.menuItem114.Text = "-";
        //
        // mnuMinMaxViewport
        //
        this.mnuMinMaxViewport.Index = 37;
        this.mnuMinMaxViewport.Text = "Mini/Maximize Viewport";
        //
        // menuItem92
        //
        this.menuItem92.Index = 38;
        this.menuItem92.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuBestFit,
                this.mnuBestFitAllViews,
                this.menuItem119,
                this.mnuBestFitAll,
                this.mnuBestFitAllAllViews});
        this.menuItem92.Text = "Viewport Framing";
        //
        // mnuBestFit
        //
        this.mnuBestFit.Index = 0;
        this.mnuBestFit.Text = "Best Fit";
        //
        // mnuBestFitAllViews
        //
        this.mnuBestFitAllViews.Index = 1;
        this.mnuBestFitAllViews.Text = "Best Fit (All Views)";
        //
        // menuItem119
        //
        this.menuItem119.Index = 2;
        this.menuItem119.Text = "-";
        //
        // mnuBestFitAll
        //
        this.mnuBestFitAll.Index = 3;
        this.mnuBestFitAll.Text = "Best Fit All";
        //
        // mnuBestFitAllAllViews
        //
        this.mnuBestFitAllAllViews.Index = 4;
        this.mnuBestFitAllAllViews.Text = "Best Fit All (All Views)";
        //
        // menuItem171
        //
        this.menuItem171.Index = 39;
        this.menuItem171.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
this.mnuFourViews,

                this.mnuThreeViewsTop,
                this.mnuThreeViewsBottom,
                this.mnuThreeViewsLeft,
                this.mnuThreeViewsRight,
                this.mnuTwoViewsHorizontal,
                this.mnuTwoViewsVertical,
                this.mnuOneView,

                this.menuItem172,
                this.mnuStepViewForward,
                this.mnuStepViewBackward,
                this.menuItem173,
                this.mnuClearLayoutHistry});
this.menuItem171.Text = "Viewport Layout";
//
// mnuFourViews
//
this.mnuFourViews.Index = 0;
        }
    }
}
