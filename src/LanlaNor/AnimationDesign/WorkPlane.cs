/*
 * Holds a work plane's transform and scale. Its visible and lock flags live on the main form:
 * visible reads and writes mnuWorkPlaneVisible, and lockedInternal writes mnuUnlockWorkPlane.
 * While the plane is visible and unlocked, Update picks the world axis the view direction points
 * along most, measured in the frame of an offset matrix or the view's directional matrix. It
 * rebuilds the plane matrix only when that axis changes. The locked setter keeps the pre-unlock
 * matrix in refMatBeforeUnlocked so it can be restored. matrixChanged is raised by many changes
 * and cleared by Update2, and SaveCurrentSettings with ApplySavedSettings gives a one-shot
 * snapshot and restore.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class WorkPlane
    {
        public AnimationDesignGraphicWindow graphicWindow;
        public Matrix matrix = Matrix.Identity;
        public Vector3 vScale = new Vector3(1, 1, 1);
        public bool lockedInternalCore = false;

        /// <summary>
        /// True only when the plane is both shown and locked.
        /// </summary>
        public bool VisibleAndLocked
        {
            get { return (visible && locked); }
        }
        /// <summary>
        /// Stored in the menu item, not in this object; the setter also flags the matrix as changed
        /// and refreshes the work-plane control.
        /// </summary>
        public bool visible
        {
            get
            {
                return ((AnimationDesignForm)graphicWindow.mainForm).mnuWorkPlaneVisible.Checked;
            }
            set
            {
                ((AnimationDesignForm)graphicWindow.mainForm).mnuWorkPlaneVisible.Checked = value;
                matrixChanged = true;
                graphicWindow.modelDesigner.mainForm.workplaneCtrl.Update();
            }
        }
        /// <summary>
        /// Backing flag for locked; setting it mirrors the value into mnuUnlockWorkPlane and
        /// refreshes the control, but does not touch refMatBeforeUnlocked.
        /// </summary>
        public bool lockedInternal
        {
            get
            {
                return lockedInternalCore;
            }
            set
            {
                this.lockedInternalCore = value;
                ((AnimationDesignForm)graphicWindow.mainForm).mnuUnlockWorkPlane.Checked = value;
                graphicWindow.modelDesigner.mainForm.workplaneCtrl.Update();
            }
        }

        /// <summary>
        /// Does nothing while the plane is hidden. Setting false on a locked plane saves the matrix
        /// and unlocks; setting false on an already unlocked plane restores the saved matrix and
        /// locks again. Setting true locks and restores any saved matrix.
        /// </summary>
        public bool locked
        {
            get
            {
                return lockedInternal;
            }
            set
            {
                if (visible)
                {
                    if (!value)
                    {
                        // unlocking
                        if (lockedInternal)
                        {
                            refMatBeforeUnlocked = new ReferenceMatrix(this.matrix);
                            lockedInternal = false;
                        }
                        else
                        {
                            if (refMatBeforeUnlocked != null)
                            {
                                this.matrix = refMatBeforeUnlocked.matrix;
                            }
                            refMatBeforeUnlocked = null;
                            lockedInternal = true;
                        }
                        worldAxisIndex = -1;
                    }
                    else
                    {
                        // locking
                        lockedInternal = value;
                        if (refMatBeforeUnlocked != null)
                        {
                            this.matrix = refMatBeforeUnlocked.matrix;
                        }
                        refMatBeforeUnlocked = null;
                    }
                    matrixChanged = true;
                }
            }
        }

        /// <summary>
        /// The matrix the plane had when it was locked: the saved pre-unlock matrix while one
        /// exists, otherwise the current matrix.
        /// </summary>
        public Matrix matLocked
        {
            get
            {
                if (this.refMatBeforeUnlocked != null)
                {
                    return refMatBeforeUnlocked.matrix;
                }
                return this.matrix;
            }
        }

      

        /// <summary>
        /// Dominant axis chosen by the last Update (0 X, 1 Y, 2 Z); -1 forces the next Update to
        /// rebuild the matrix.
        /// </summary>
        public int worldAxisIndex = -1;
        public ReferenceMatrix refMatBeforeUnlocked = new ReferenceMatrix (Matrix.Identity);
        public ReferenceMatrix refOffsetMatrix = null;
        private ReferenceMatrix matrixSaved = null;
        private ReferenceVector3 vScaleSaved = null;
        /// <summary>
        /// Raised when the plane moves or changes visibility; only Update2 clears it.
        /// </summary>
        public bool matrixChanged = false;        

        public WorkPlane(AnimationDesignGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
        }

        /// <summary>
        /// Planes built this way have no graphicWindow, so visible, locked and Update would throw
        /// NullReferenceException on them.
        /// </summary>
        public WorkPlane(Matrix matrix)
        {
            this.matrix = matrix;
        }

        /// <summary>
        /// Hides and unlocks the plane and returns transform, scale, offset and axis to their
        /// defaults.
        /// </summary>
        public void ResetAll()
        {
            visible = false;
            lockedInternal = false;
            matrix = Matrix.Identity;
            this.refMatBeforeUnlocked = new ReferenceMatrix(Matrix.Identity);
            vScale = new Vector3(1, 1, 1);
            refOffsetMatrix = null;
            worldAxisIndex = -1;
            matrixChanged = true;
        }

        /// <summary>
        /// With no offset matrix, the view's directional matrix is the reference frame; the look
        /// direction is taken into that frame with the inverse matrix.
        /// </summary>
        public void Update()
        {
            if (this.visible && !this.locked)
            {
                ReferenceMatrix refMat = this.refOffsetMatrix;
                if (refMat == null)
                    refMat = new ReferenceMatrix(this.graphicWindow.selectedPresentTarget.directionalViewDefinitionMatrix);
                int idx;
                
                Matrix rot = Matrix.Identity;
                Matrix r = rot;
                Vector3 ptD = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
                if (refMat != null)
                {
                    ptD = Vector3.TransformNormal(ptD, Matrix.Invert(refMat.matrix));
                }

                // Ties favour X, then Y: a direction of (0.2, -0.9, 0.3) gives Y, so r stays
                // identity.
                if (Math.Abs(ptD.X) >= Math.Abs(ptD.Y) && Math.Abs(ptD.X) >= Math.Abs(ptD.Z))
                {
                    // Because Matrix is a struct, rot keeps identity values; for X, r's rows
                    // become (0,-1,0), (1,0,0), (0,0,1).
                    idx = 0;
                    r.M21 = rot.M11;
                    r.M22 = rot.M12;
                    r.M23 = rot.M13;
                    r.M11 = -rot.M21;
                    r.M12 = -rot.M22;
                    r.M13 = -rot.M23;
                }
                else if (Math.Abs(ptD.Y) >= Math.Abs(ptD.Z))
                    idx = 1;
                else
                {
                    // For Z, r's rows become (1,0,0), (0,0,1), (0,-1,0).
                    idx = 2;
                    r.M21 = rot.M31;
                    r.M22 = rot.M32;
                    r.M23 = rot.M33;
                    r.M31 = -rot.M21;
                    r.M32 = -rot.M22;
                    r.M33 = -rot.M23;
                }
                // Rebuilding only on an axis change keeps per-frame calls from overwriting the
                // matrix.
                if (idx != worldAxisIndex)
                {
                    worldAxisIndex = idx;
                    matrixChanged = true;
                    if (refMat == null)
                    {
                        matrix = r;
                    }
                    else
                    {
                        matrix = r * refMat.matrix;
                    }                    
                }                              
            }
        }

        public void Update2()
        {
            matrixChanged = false;
        }      

        public void AssignMatrix(Matrix matrix)
        {
            AssignMatrix(matrix, null);
        }

        /// <summary>
        /// Forces the plane visible and locked before taking the matrix, so the locked setter's
        /// restore cannot overwrite it. Scale is multiplied on X and Z only, e.g. (2,1,2) with
        /// (3,5,0.5) gives (6,1,1).
        /// </summary>
        public void AssignMatrix(Matrix matrix, ReferenceVector3 refVScale)
        {
            this.visible = true;
            this.locked = true;
            this.matrix = matrix;
            worldAxisIndex = -1;
            if (refVScale != null)
            {
                this.vScale.X *= refVScale.v.X;
                this.vScale.Z *= refVScale.v.Z;
            }            
        }

        /// <summary>
        /// Ignored while hidden. With positionOnly, the translation row comes from matrixIn and the
        /// rest is kept from the existing offset or identity. With orientationOnly, only the 3×3
        /// rotation part is taken. When both flags are set, positionOnly wins.
        /// </summary>
        public void AssignOffsetMatrix(Matrix matrixIn, bool positionOnly, bool orientationOnly)
        {
            if (!visible)
                return;
            Matrix m = matrixIn;
            if (positionOnly)
            {
                m = Matrix.Identity;
                if (this.refOffsetMatrix != null)
                {
                    m = refOffsetMatrix.matrix;
                }
                m.M41 = matrixIn.M41;
                m.M42 = matrixIn.M42;
                m.M43 = matrixIn.M43;
            }
            else if (orientationOnly)
            {
                m = Matrix.Identity;
                if (this.refOffsetMatrix != null)
                {
                    m = refOffsetMatrix.matrix;
                }
                m.M11 = matrixIn.M11;
                m.M12 = matrixIn.M12;
                m.M13 = matrixIn.M13;
                m.M21 = matrixIn.M21;
                m.M22 = matrixIn.M22;
                m.M23 = matrixIn.M23;
                m.M31 = matrixIn.M31;
                m.M32 = matrixIn.M32;
                m.M33 = matrixIn.M33;
            }
            this.refOffsetMatrix = new ReferenceMatrix(m);
            if (locked)
            {
                // Unlocks through lockedInternal so refMatBeforeUnlocked is kept; resetting the
                // axis makes the next Update rebuild in the new frame.
                this.lockedInternal = false;
            }
            this.worldAxisIndex = -1;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Drops the offset so Update falls back to the view's directional matrix, unlocking the
        /// plane in the same way.
        /// </summary>
        public void ResetOffsetMatrix()
        {
            if (!visible)
                return;
            this.refOffsetMatrix = null;
            if (locked)
            {
                this.lockedInternal = false;
            }
            this.worldAxisIndex = -1;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// The snapshot holds matrix and scale together; ApplySavedSettings relies on both being
        /// set or both null.
        /// </summary>
        public void SaveCurrentSettings()
        {
            this.matrixSaved = new ReferenceMatrix(matrix);
            this.vScaleSaved = new ReferenceVector3(vScale);
        }

        public void ClearSaveSettings()
        {
            this.matrixSaved = null;
            this.vScaleSaved = null;
        }

        /// <summary>
        /// Restores once and then discards the snapshot; with no snapshot it does nothing.
        /// </summary>
        public void ApplySavedSettings()
        {
            if (matrixSaved != null)
            {
                this.matrix = matrixSaved.matrix;
                this.vScale = vScaleSaved.v;
                matrixChanged = true;
                worldAxisIndex = -1;
                ClearSaveSettings();
            }
        }
    }
}
