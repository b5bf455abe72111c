/*
 * Lets the user give a bone (frame) a new parent in a character's frame hierarchy with the mouse,
 * in two operation classes that differ in how they find the selected frame, which button commits
 * and which character holder they work on. While no button is held, OnMouseMove takes the frame
 * under the cursor as the candidate parent when a frame is selected, highlights it, and stores the
 * pair in frameToRelink and prevSelectedParentFrame. A click then calls RelinkFrames only when
 * both fields are set. RelinkFrames marks the frame selected by name and calls RelinkFramesStatic,
 * which records an undo key, clones the character with the link fields set, gives the cloned frame
 * a new local matrix and installs the clone's root frame. RenderTwo draws every parent-child link,
 * then the selected frame's current link and candidate link.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.Management;

namespace LanlaNor.AnimationDesign {
	/// <summary>
	/// Works only on modelDesigner.characterCurrent: the frame to move is whichever of its frames
	/// carries the selected flag, and a left click commits the hovered candidate parent.
	/// </summary>
	public class BoneRelinkOp : BaseModelingOperation {
		private Line line {
			get {
                return modelDesigner.graphicWindow.line_Stipple_WD2;
			}
		}
		private Line lineBlk {
			get {
				return modelDesigner.graphicWindow.line_WD2;
			}
		}
		/// <summary>
		/// Returns the first frame of the current character whose selected flag is set, in
		/// allFrames order; null when there is no current character or no frame is selected.
		/// </summary>
		private FrameDerived targetFrame {
			get {
				if (modelDesigner.characterCurrent != null) {
					foreach (FrameDerived fr in modelDesigner.characterCurrent.CharacterObject.allFrames) {
						if (fr.designPurposeProperties.selected)
							return fr;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// Set together with prevSelectedParentFrame only when a hover finds a valid candidate, and
		/// cleared together with it otherwise, so a click relinks only after a successful hover.
		/// </summary>
		private FrameDerived frameToRelink;
		private FrameDerived prevSelectedFrameInternal;
		/// <summary>
		/// Replacing the stored frame with a different one clears the scaling highlight on the old
		/// frame, so assigning null here also removes its highlight.
		/// </summary>
		private FrameDerived prevSelectedFrame {
			get {
				return prevSelectedFrameInternal;
			}
			set {
				if (value != prevSelectedFrameInternal && prevSelectedFrameInternal != null) {
					prevSelectedFrameInternal.designPurposeProperties.isSelectedForScalingHighlight = false;
                }
				prevSelectedFrameInternal = value;
            }
        }
        private FrameDerived prevSelectedParentFrame;
		private FrameDerived frameUnderCursorInternal;
		/// <summary>
		/// Like prevSelectedFrame, but replacing the value clears isSelectedForScaling, the other
		/// per-frame flag, on the previous frame.
		/// </summary>
		private FrameDerived frameUnderCursor {
			get {
				return frameUnderCursorInternal;
			}
			set {
				if (value != frameUnderCursorInternal && frameUnderCursorInternal != null) {
					frameUnderCursorInternal.designPurposeProperties.isSelectedForScaling = false;
				}
				frameUnderCursorInternal = value;
			}
		}

		public BoneRelinkOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxRelink, null) {
			helpKeyString = "Topics\\Modeling\\Bone Section\\Relink Bone.htm";
			gbxSettings = null;
		}
		/// <summary>
		/// Unlike ClearInnerInfo, also drops the pending relink and the hovered frame. Both
		/// highlight flags are then reset on every frame of the current character, so nothing stays
		/// marked after the operation ends.
		/// </summary>
		public override void Exit() {
			frameToRelink = null;
			prevSelectedParentFrame = null;
			prevSelectedFrame = null;
			frameUnderCursor = null;
			if (modelDesigner.characterCurrent != null) {
				foreach (FrameDerived fr in modelDesigner.characterCurrent.CharacterObject.allFrames) {
					fr.designPurposeProperties.isSelectedForScalingHighlight = false;
					fr.designPurposeProperties.isSelectedForScaling = false;
				}
			}
			base.Exit();
		}
		/// <summary>
		/// Leaves frameToRelink and frameUnderCursor as they are, so a pending relink stays
		/// pending. It resets only the parent candidate and both highlight flags.
		/// </summary>
		public override void ClearInnerInfo() {
			prevSelectedParentFrame = null;
			prevSelectedFrame = null;
			if (modelDesigner.characterCurrent != null) {
				foreach (FrameDerived fr in modelDesigner.characterCurrent.CharacterObject.allFrames) {
					fr.designPurposeProperties.isSelectedForScalingHighlight = false;
					fr.designPurposeProperties.isSelectedForScaling = false;
				}
			}
			base.ClearInnerInfo();
        }
        public override void OnMouseDown(object sender, MouseEventArgs e) {
            // Left button commits. If the last hover found no valid candidate, one of the two
            // fields is null and the click does nothing.
            if (e.Button == MouseButtons.Left) {
                FrameDerived linkFrame = frameToRelink;
                if (linkFrame != null && prevSelectedParentFrame != null) {
                    RelinkFrames(linkFrame, prevSelectedParentFrame);
                }
            } else if (e.Button == MouseButtons.Right) {
                // Right button cancels instead, clearing the frame selection in every mesh and
                // spline holder and raising selectionChanged so the selection display is
                // refreshed.
                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters) {
                    ch.SelectFrame(null); // Clear frame selection
                }
                modelDesigner.changeFlags.selectionChanged = true;
            }
        }
        public override void OnMouseMove(object sender, MouseEventArgs e) {
            // Hover only. Moves made while dragging with a button held do not change the
            // candidate.
            if (e.Button == MouseButtons.None && modelDesigner.characterCurrent != null) {
				// The old candidate's highlight is removed first, so after this move at most the
				// newly chosen candidate stays highlighted.
				if (prevSelectedParentFrame != null) {
					prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
				}
				FrameDerived target = targetFrame;
				if (target != null) {
					frameUnderCursor = null;
					// With a frame selected, only the current character is searched. The hit is
					// rejected if FrameDerived.Contains reports it inside the selected frame, if
					// it belongs to another character, or if it is already the selected frame's
					// parent, because relinking there would change nothing.
					modelDesigner.FindUnderCursorFrame(false, true, modelDesigner.characterCurrent, out CharacterHolder chUnder, out FrameDerived frUnder);
					if (frUnder != null && !FrameDerived.Contains(targetFrame, frUnder) && frUnder.character == targetFrame.character
						&& frUnder != targetFrame.parentFrame
					) {
						frameToRelink = target;
						prevSelectedParentFrame = frUnder;
						prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = true;
					} else {
						frameToRelink = null;
						prevSelectedParentFrame = null;
					}
				} else {
					// Without a selected frame nothing can be relinked, so the frame under the
					// cursor is only tracked for hover feedback. The base handler then runs, which
					// it does not do while a frame is selected.
					frameToRelink = null;
					frameUnderCursor = null;
					modelDesigner.FindUnderCursorFrame(true, modelDesigner.characterCurrent, out CharacterHolder chUnder, out FrameDerived frUnder);
					frameUnderCursor = frUnder;
					if (frameUnderCursor != null) {
						prevSelectedFrame = frameUnderCursor;
					} else {
						prevSelectedFrame = null;
					}
					base.OnMouseMove(sender, e);
				}
			}
		}
		public override void OnMouseLeave(object sender, EventArgs e) {
			base.OnMouseLeave(sender, e);
		}
		/// <summary>
		/// Returns true only when a selected frame existed and was deselected along with the
		/// pending candidate and bone colour indication. It returns false, changing nothing, when
		/// no frame is selected.
		/// </summary>
		public override bool ClearHoldingData() {
			FrameDerived target = targetFrame;
			if (target != null) {
				target.designPurposeProperties.selected = false;
				frameToRelink = null;
				if (prevSelectedParentFrame != null) {
					prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
					prevSelectedParentFrame = null;
				}
				prevSelectedFrame = null;

				modelDesigner.ClearCharacterBoneColorIndication(modelDesigner.characterCurrent);

                modelDesigner.changeFlags.selectionChanged = true;
                return true;
			} else
				return false;
		}
		/// <summary>
		/// Clears the candidate highlight on the frames of every holder, not just the current one,
		/// because the current character may have just changed.
		/// </summary>
		public override void OnCharacterChanged() {
			foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters) {
				foreach (FrameDerived fr in ch.CharacterObject.allFrames) {
					fr.designPurposeProperties.isSelectedForScalingHighlight = false;
				}
			}
			base.OnCharacterChanged();
		}
		/// <summary>
		/// Selects linkFrame by name before the relink; RelinkFramesStatic reads its selection and
		/// matrices while those frames are still the current ones. The match compares Name, so
		/// every frame sharing that name is selected.
		/// </summary>
		private void RelinkFrames(FrameDerived linkFrame, FrameDerived linkParentFrame) {
            foreach (FrameDerived fr in modelDesigner.characterCurrent.CharacterObject.allFrames) {
                if (fr.Name == frameToRelink.Name) {
                    fr.designPurposeProperties.selected = true;
                } else {
                    fr.designPurposeProperties.selected = false;
                }
            }

            RelinkFramesStatic(modelDesigner, linkFrame, linkParentFrame);

            // Repeated after the relink because AssignNewRootFrame has replaced the hierarchy. The
            // flags are set on whatever frames the current character's allFrames holds at this
            // point, again matched by name.
            foreach (FrameDerived fr in modelDesigner.characterCurrent.CharacterObject.allFrames) {
                if (fr.Name == frameToRelink.Name) {
                    fr.designPurposeProperties.selected = true;
                } else {
                    fr.designPurposeProperties.selected = false;
                }
            }

            // Clearing the pair means another hover must find a candidate before the next click
            // can relink again.
            frameToRelink = null;
			prevSelectedParentFrame = null;
			prevSelectedFrame = null;
		}
		/// <summary>
		/// Looks up the first frame named frameName and needs it to have a following sibling. It
		/// returns false, with no undo entry, when the name or holder is null, no frame matches or
		/// the frame is last among its siblings.
		/// </summary>
		public static bool SwapFrameSiblingOrder(ModelDesigner modelDesigner, CharacterHolder characterHolder, string frameName) {
			if (frameName != null && characterHolder != null) {
				FrameDerived swappingFrame = null;
				foreach (FrameDerived fr in characterHolder.CharacterObject.allFrames) {
                    if (fr.Name == frameName) {
						swappingFrame = fr;
						break;
					}
				}
				if (swappingFrame != null && swappingFrame.Sibling != null) {
					// The undo key is taken from the current root before the root is replaced
					// below, so undo can return to the old sibling order.
					modelDesigner.undoRedoManager.CreateFrameSetKey("Change bone sibling order", characterHolder, characterHolder.CharacterObject.frameRoot);
                    Character character1 = characterHolder.CharacterObject;
                    // The swap flags are set on the live character before Clone is called, so they
                    // are in place on the character being cloned. The holder then receives the
                    // clone's root frame.
                    character1.swapingFrames = true;
                    character1.swapFrameName = frameName;
                    Character tempCharacter = character1.Clone();
                    tempCharacter.IsInDesignMode = true;
                    tempCharacter.isInModifying = true;
                    characterHolder.AssignNewRootFrame(tempCharacter.frameRoot);
                    return true;
				}
			}
			return false;
		}
        /// <summary>
        /// Refuses to make a frame its own parent, or to link it under any frame in the list
        /// GetContainingFrames returns for it. It returns true only when the hierarchy was
        /// replaced.
        /// </summary>
        public static bool RelinkFramesStatic(ModelDesigner modelDesigner, FrameDerived linkFrame, FrameDerived linkParentFrame) {
            if (linkFrame != linkParentFrame
				&& !FrameDerived.GetContainingFrames(linkFrame, false).Contains(linkParentFrame)
			) {
                // The undo key is always recorded against characterCurrent, whichever character
                // linkFrame belongs to.
                modelDesigner.undoRedoManager.CreateFrameSetKey("Relink bone", modelDesigner.characterCurrent, modelDesigner.characterCurrent.CharacterObject.frameRoot);
                
                // linkFrame and linkParentFrame are stored on the source character before Clone is
                // called, so they are in place on the character being cloned.
                Character character1 = linkFrame.character;
                character1.linkFrame = linkFrame;
                character1.linkParentFrame = linkParentFrame;
                Character character2 = character1.Clone();
                character2.IsInDesignMode = true;
                character2.isInModifying = true;

                // The new local matrix is computed from the frame's current combined matrix and
                // the new parent's combined matrix, both read from the original frames, because
                // the cloned frames have no combined matrices set yet.
                Matrix matrix = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(
                    linkFrame, linkFrame.CombinedTransformationMatrix, linkParentFrame.CombinedTransformationMatrix);

                FrameDerived frameInClonedChar = character2.GetFrame(linkFrame.Name);
                // The frame is looked up in the clone by name, so the relinked frame's name must
                // be unique in the character.
                frameInClonedChar.TransformationMatrix = matrix;
                // TransformMatrixPrev is set to the same new matrix, so both stored matrices agree
                // on the new parent.
                frameInClonedChar.TransformMatrixPrev = frameInClonedChar.TransformationMatrix;

                modelDesigner.characterCurrent.AssignNewRootFrame(character2.frameRoot);
                
                return true;
            }
            return false;
		}

        /// <summary>
        /// Draws one link between two bone centres, each mapped to world space by its frame's
        /// combined matrix. It returns without drawing if either frame is null, so a missing parent
        /// or candidate is skipped quietly.
        /// </summary>
        private void DrawLinkLine(FrameDerived frChild, FrameDerived frParent, bool isGeneralDisplaly, bool isCurrentLink) {
			if (frChild == null || frParent == null) {
				return;
			}
			Vector3 boneStartPt = Vector3.TransformCoordinate(frChild.designPurposeProperties.boneCenterPt, frChild.CombinedTransformationMatrix);
			Vector3 boneEndPt = Vector3.TransformCoordinate(frParent.designPurposeProperties.boneCenterPt, frParent.CombinedTransformationMatrix);
			Line lineBlk = modelDesigner.graphicWindow.line_WD2;
			// A black solid line is drawn first and a stippled coloured line over the same points,
			// so the colour shows as dashes over black.
			if (isGeneralDisplaly) {
				lineBlk = modelDesigner.graphicWindow.line_WD1;
            }
			int colBlack = System.Drawing.Color.Black.ToArgb();
			lineBlk.Begin();
			Character.DrawLineFrom2PointsCliping(lineBlk, colBlack, modelDesigner.graphicWindow,
				boneStartPt, boneEndPt, Matrix.Identity);
			lineBlk.End();
			Line line = modelDesigner.graphicWindow.line_Stipple_WD2;
			if (isGeneralDisplaly) {
				line = modelDesigner.graphicWindow.line_Stipple_WD1;
			}
			// Colour choice: (general=false, current=true) gives white on the width-2 lines;
			// (false, false) gives red; general display overrides both with orange on the width-1
			// lines.
			int colWhite = System.Drawing.Color.White.ToArgb();
			if (!isCurrentLink) {
				colWhite = System.Drawing.Color.Red.ToArgb();
			}
			if (isGeneralDisplaly) {
				colWhite = System.Drawing.Color.Orange.ToArgb();
			}
			line.Begin();
			Character.DrawLineFrom2PointsCliping(line, colWhite, modelDesigner.graphicWindow,
				boneStartPt, boneEndPt, Matrix.Identity);
			line.End();
		}

		/// <summary>
		/// Clears the depth buffer first so the links drawn next are not hidden behind the model.
		/// Only selected mesh holders get the full hierarchy.
		/// </summary>
		public override void RenderTwo() {
			graphicWindow.ClearZBuffer();
			foreach (CharacterHolder characterHolder in modelDesigner.meshSplineCharacters) {
				if (characterHolder.Selected && characterHolder.isMeshObject) {
					Character character = characterHolder.character;
					ArrayList frameRowCurrent = new ArrayList();
					frameRowCurrent.Add(character.frameRoot);
					// Walks the tree one level at a time through FirstChild and Sibling chains.
					// For example, root with children A and B, where A has child C: the first
					// level draws root-A and root-B, the second draws A-C, the third has no
					// children, and the loop stops on the empty fourth level.
					do {
						ArrayList frameRowNext = new ArrayList();
						foreach (Frame frtArr2 in frameRowCurrent) {
							if (frtArr2.FirstChild != null) {
								Frame frChild = frtArr2.FirstChild;
								do {
									frameRowNext.Add(frChild);
									DrawLinkLine((FrameDerived)frChild, (FrameDerived)frtArr2, true, true);
									frChild = frChild.Sibling;
								} while (frChild != null);
							}
						}
						frameRowCurrent = frameRowNext;
					} while (frameRowCurrent.Count != 0);
				}
			}
			// After the general lines, the selected frame's present link is drawn in white and its
			// candidate link in red. The red line is skipped while there is no candidate.
			FrameDerived target = targetFrame;
			if (target != null) {
				DrawLinkLine(target, target.parentFrame, false, true);
				DrawLinkLine(target, prevSelectedParentFrame, false, false);
			}
			base.Render();
		}
	}

    /// <summary>
    /// Variant that takes the selected frame from modelDesigner.SelectedFrame. It works on
    /// whichever holder owns that frame, not just characterCurrent, and commits with the right
    /// button.
    /// </summary>
    public class BoneRelinkOp2 : BaseModelingOperation {
        private Line line {
            get {
                return modelDesigner.graphicWindow.line_Stipple_WD2;
            }
        }
        private Line lineBlk {
            get {
                return modelDesigner.graphicWindow.line_WD2;
            }
        }
        private FrameDerived targetFrame {
            get {
                return modelDesigner.SelectedFrame;
            }
        }
        private FrameDerived frameToRelink;
        /// <summary>
        /// Plain field, unlike BoneRelinkOp, so replacing it does not clear any highlight flag.
        /// </summary>
        private FrameDerived prevSelectedFrame;
        private FrameDerived prevSelectedParentFrame;

        public BoneRelinkOp2(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxRelink, null) {
            helpKeyString = "Topics\\Modeling\\Bone Section\\Relink Bone.htm";
            gbxSettings = null;
            // Sets itemTransformOpLocked, which BoneRelinkOp does not.
            itemTransformOpLocked = true;
        }
        /// <summary>
        /// Each cue string holds an action and its mouse buttons, separated by "&lt;&gt;".
        /// </summary>
        public override ArrayList GetOperationCueStrs() {
            ArrayList resStrs = new ArrayList {
            "Pick bone<>LMB/MMB",
            "Confirm new link<>RMB"
            };
            return resStrs;
        }
        /// <summary>
        /// Clears both flags first on the holder owning the last hovered frame, then on every mesh
        /// and spline holder, before dropping the stored frames.
        /// </summary>
        public override void Exit() {
            if (prevSelectedFrame != null) {
                CharacterHolder ch1 = modelDesigner.FrameCharacterHolder(prevSelectedFrame);
                foreach (FrameDerived fr in ch1.CharacterObject.allFrames) {
                    fr.designPurposeProperties.isSelectedForScalingHighlight = false;
                    fr.designPurposeProperties.isSelectedForScaling = false;
                }
            }
            foreach (CharacterHolder ch2 in modelDesigner.meshSplineCharacters) {
                foreach (FrameDerived fr in ch2.CharacterObject.allFrames) {
                    fr.designPurposeProperties.isSelectedForScalingHighlight = false;
                    fr.designPurposeProperties.isSelectedForScaling = false;
                }
            }
            frameToRelink = null;
            prevSelectedParentFrame = null;
            prevSelectedFrame = null;
            base.Exit();
        }
        public override void ClearInnerInfo() {
            if (prevSelectedFrame != null) {
                CharacterHolder ch = modelDesigner.FrameCharacterHolder(prevSelectedFrame);
                foreach (FrameDerived fr in ch.CharacterObject.allFrames) {
                    fr.designPurposeProperties.isSelectedForScalingHighlight = false;
                    fr.designPurposeProperties.isSelectedForScaling = false;
                }
            }

            prevSelectedParentFrame = null;
            prevSelectedFrame = null;
            base.ClearInnerInfo();
        }
        /// <summary>
        /// Right button commits; unlike BoneRelinkOp, no button clears the selection here.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                FrameDerived linkFrame = frameToRelink;
                if (linkFrame != null && prevSelectedParentFrame != null) {
                    RelinkFrames(linkFrame, prevSelectedParentFrame);
                }
            }
        }
        public override void OnMouseMove(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.None) {
                if (prevSelectedParentFrame != null) {
                    prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                }
                FrameDerived target = targetFrame;
                if (target != null) {
                    // Candidates are searched only in the holder that owns the selected frame; the
                    // rules for accepting one match BoneRelinkOp.
                    CharacterHolder chS = modelDesigner.FrameCharacterHolder(target);
                    modelDesigner.FindUnderCursorFrame(false, true, chS, out CharacterHolder chUnder, out FrameDerived frUnder);
                    if (frUnder != null && !FrameDerived.Contains(targetFrame, frUnder) && frUnder.character == targetFrame.character
                        && frUnder != targetFrame.parentFrame
                    ) {
                        frameToRelink = target;
                        prevSelectedParentFrame = frUnder;
                        prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = true;
                    } else {
                        frameToRelink = null;
                        prevSelectedParentFrame = null;
                    }
                } else {
                    frameToRelink = null;
                    prevSelectedParentFrame = null;
                    CharacterHolder chUnder = null;
                    FrameDerived frUnder = null;
                    // With no selected frame, selected mesh holders are searched in list order,
                    // and the first one with a frame under the cursor wins.
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters) {
                        if (ch.Selected && ch.isMeshObject) {
                            modelDesigner.FindUnderCursorFrame(true, ch, out chUnder, out frUnder);
                            if (frUnder != null) {
                                break;
                            }
                        }
                    }
                    if (frUnder != null) {
                        prevSelectedFrame = frUnder;
                    } else
                        prevSelectedFrame = null;
                    base.OnMouseMove(sender, e);
                }
            }
        }
        public override void OnMouseLeave(object sender, EventArgs e) {
            base.OnMouseLeave(sender, e);
        }
        /// <summary>
        /// Same as BoneRelinkOp.ClearHoldingData, but clears the bone colour indication on the
        /// holder owning the selected frame.
        /// </summary>
        public override bool ClearHoldingData() {
            FrameDerived target = targetFrame;
            if (target != null) {
                CharacterHolder chS = modelDesigner.FrameCharacterHolder(target);
                target.designPurposeProperties.selected = false;
                frameToRelink = null;
                if (prevSelectedParentFrame != null) {
                    prevSelectedParentFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
                    prevSelectedParentFrame = null;
                }
                prevSelectedFrame = null;

                modelDesigner.ClearCharacterBoneColorIndication(chS);

                modelDesigner.changeFlags.selectionChanged = true;
                return true;
            } else
                return false;
        }
        public override void OnCharacterChanged() {
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters) {
                foreach (FrameDerived fr in ch.CharacterObject.allFrames) {
                    fr.designPurposeProperties.isSelectedForScalingHighlight = false;
                }
            }
            base.OnCharacterChanged();
        }
        /// <summary>
        /// Selection by name is scoped to the holder that owns linkFrame, both before and after the
        /// relink.
        /// </summary>
        private void RelinkFrames(FrameDerived linkFrame, FrameDerived linkParentFrame) {
            CharacterHolder ch = modelDesigner.FrameCharacterHolder(linkFrame);
            foreach (FrameDerived fr in ch.CharacterObject.allFrames) {
                if (fr.Name == frameToRelink.Name) {
                    fr.designPurposeProperties.selected = true;
                } else {
                    fr.designPurposeProperties.selected = false;
                }
            }

            RelinkFramesStatic(modelDesigner, linkFrame, linkParentFrame);

            foreach (FrameDerived fr in ch.CharacterObject.allFrames) {
                if (fr.Name == frameToRelink.Name) {
                    fr.designPurposeProperties.selected = true;
                } else {
                    fr.designPurposeProperties.selected = false;
                }
            }

            frameToRelink = null;
            prevSelectedParentFrame = null;
            prevSelectedFrame = null;
        }
        /// <summary>
        /// Same lookup, undo entry and clone-based swap as BoneRelinkOp.SwapFrameSiblingOrder.
        /// </summary>
        public static bool SwapFrameSiblingOrder(ModelDesigner modelDesigner, CharacterHolder characterHolder, string frameName) {
            if (frameName != null && characterHolder != null) {
                FrameDerived swappingFrame = null;
                foreach (FrameDerived fr in characterHolder.CharacterObject.allFrames) {
                    if (fr.Name == frameName) {
                        swappingFrame = fr;
                        break;
                    }
                }
                if (swappingFrame != null && swappingFrame.Sibling != null) {
                    modelDesigner.undoRedoManager.CreateFrameSetKey("Change bone sibling order", characterHolder, characterHolder.CharacterObject.frameRoot);
                    Character character1 = characterHolder.CharacterObject;
                    character1.swapingFrames = true;
                    character1.swapFrameName = frameName;
                    Character tempCharacter = character1.Clone();
                    tempCharacter.IsInDesignMode = true;
                    tempCharacter.isInModifying = true;
                    characterHolder.AssignNewRootFrame(tempCharacter.frameRoot);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Also requires both frames to belong to the same character, and records undo and replaces
        /// the root on the holder owning linkFrame, not characterCurrent.
        /// </summary>
        public static bool RelinkFramesStatic(ModelDesigner modelDesigner, FrameDerived linkFrame, FrameDerived linkParentFrame) {
            if (linkFrame != linkParentFrame
                && linkFrame.character == linkParentFrame.character
            ) {
                CharacterHolder ch = modelDesigner.FrameCharacterHolder(linkFrame);
                // Same rule as BoneRelinkOp: the new parent must not be in the list returned by
                // GetContainingFrames for linkFrame. It returns false when the parent is found
                // there.
                if (!FrameDerived.GetContainingFrames(linkFrame, false).Contains(linkParentFrame)) {
                    modelDesigner.undoRedoManager.CreateFrameSetKey("Relink bone", ch, ch.CharacterObject.frameRoot);

                    Character character1 = linkFrame.character;
                    character1.linkFrame = linkFrame;
                    character1.linkParentFrame = linkParentFrame;
                    Character character2 = character1.Clone();
                    character2.IsInDesignMode = true;
                    character2.isInModifying = true;

                    // As in BoneRelinkOp, both combined matrices are read from the original frames
                    // before the clone's root replaces them.
                    Matrix matrix = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(
                        linkFrame, linkFrame.CombinedTransformationMatrix, linkParentFrame.CombinedTransformationMatrix);

                    FrameDerived frameInClonedChar = character2.GetFrame(linkFrame.Name);
                    frameInClonedChar.TransformationMatrix = matrix;
                    frameInClonedChar.TransformMatrixPrev = frameInClonedChar.TransformationMatrix;

                    ch.AssignNewRootFrame(character2.frameRoot);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same drawing as BoneRelinkOp.DrawLinkLine: black under-stroke, then a white, red or
        /// orange stippled stroke.
        /// </summary>
        private void DrawLinkLine(FrameDerived frChild, FrameDerived frParent, bool isGeneralDisplaly, bool isCurrentLink) {
            if (frChild == null || frParent == null) {
                return;
            }
            Vector3 boneStartPt = Vector3.TransformCoordinate(frChild.designPurposeProperties.boneCenterPt, frChild.CombinedTransformationMatrix);
            Vector3 boneEndPt = Vector3.TransformCoordinate(frParent.designPurposeProperties.boneCenterPt, frParent.CombinedTransformationMatrix);
            Line lineBlk = modelDesigner.graphicWindow.line_WD2;
            if (isGeneralDisplaly) {
                lineBlk = modelDesigner.graphicWindow.line_WD1;
            }
            int colBlack = System.Drawing.Color.Black.ToArgb();
            lineBlk.Begin();
            Character.DrawLineFrom2PointsCliping(lineBlk, colBlack, modelDesigner.graphicWindow,
                boneStartPt, boneEndPt, Matrix.Identity);
            lineBlk.End();
            Line line = modelDesigner.graphicWindow.line_Stipple_WD2;
            if (isGeneralDisplaly) {
                line = modelDesigner.graphicWindow.line_Stipple_WD1;
            }
            int colWhite = System.Drawing.Color.White.ToArgb();
            if (!isCurrentLink) {
                colWhite = System.Drawing.Color.Red.ToArgb();
            }
            if (isGeneralDisplaly) {
                colWhite = System.Drawing.Color.Orange.ToArgb();
            }
            line.Begin();
            Character.DrawLineFrom2PointsCliping(line, colWhite, modelDesigner.graphicWindow,
                boneStartPt, boneEndPt, Matrix.Identity);
            line.End();
        }
        /// <summary>
        /// Same level-by-level link drawing as BoneRelinkOp.RenderTwo, followed by the selected
        /// frame's current (white) and candidate (red) links.
        /// </summary>
        public override void RenderTwo() {
            graphicWindow.ClearZBuffer();
            foreach (CharacterHolder characterHolder in modelDesigner.meshSplineCharacters) {
                if (characterHolder.Selected && characterHolder.isMeshObject) {
                    Character character = characterHolder.character;
                    ArrayList frameRowCurrent = new ArrayList();
                    frameRowCurrent.Add(character.frameRoot);
                    do {
                        ArrayList frameRowNext = new ArrayList();
                        foreach (Frame frtArr2 in frameRowCurrent) {
                            if (frtArr2.FirstChild != null) {
                                Frame frChild = frtArr2.FirstChild;
                                do {
                                    frameRowNext.Add(frChild);
                                    DrawLinkLine((FrameDerived)frChild, (FrameDerived)frtArr2, true, true);
                                    frChild = frChild.Sibling;
                                } while (frChild != null);
                            }
                        }
                        frameRowCurrent = frameRowNext;
                    } while (frameRowCurrent.Count != 0);
                }
            }
            FrameDerived target = targetFrame;
            if (target != null) {
                DrawLinkLine(target, target.parentFrame, false, true);
                DrawLinkLine(target, prevSelectedParentFrame, false, false);
            }
            base.Render();
        }
    }
}
