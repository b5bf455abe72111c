/*
 * Builds one FrameDerived per row of a frame DataTable and returns them as an array in row order.
 * Each row supplies the frame's name, flags, scales, a 4x4 transform and follow-parent rates.
 * Parents are attached while rows are read, by matching ParentFrameID against the IDs of frames
 * already created, so a parent whose row comes later is never attached. Symmetry counterparts are
 * resolved by name in a second pass, once every frame exists.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using System.Web;
using System.Windows.Interop;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {

        public static FrameDerived[] BuildFramesFromeFrameTable(System.Data.DataTable frameTable, Character character)
        {
            // These three lists run in parallel: index i in each refers to row i. Despite its
            // name, parentIDs holds symmetry counterpart names, not parent IDs.
            ArrayList tosses = new ArrayList();
            ArrayList ids = new ArrayList();
            ArrayList parentIDs = new ArrayList();

            foreach (System.Data.DataRow row in frameTable.Rows)
            {
                FrameDerived toss = new FrameDerived();
                tosses.Add(toss);
                ids.Add((int)row["ID"]);
                // A DBNull cell becomes null, so the second pass can skip rows that have no
                // counterpart.
                object symmetryCounterPartName = (row["SymmetryCounterPartFrameName"] != System.DBNull.Value) ? (string)row["SymmetryCounterPartFrameName"] : null;
                parentIDs.Add(symmetryCounterPartName);
                
                toss.character = character;
                toss.Name = (string)row["Name"];
                toss.isIKEndBone = (bool)row["IsIKEndBone"];
                toss.freshScale = (float)row["Scale"];
                toss.freshScaleLength = (float)row["ScaleLength"];
                // Starting from Identity doesn't matter here, because all sixteen entries are
                // overwritten from the row.
                SlimDX.Matrix matrix = SlimDX.Matrix.Identity;
                matrix.M11 = (float)row["MatM11"];
                matrix.M12 = (float)row["MatM12"];
                matrix.M13 = (float)row["MatM13"];
                matrix.M14 = (float)row["MatM14"];
                matrix.M21 = (float)row["MatM21"];
                matrix.M22 = (float)row["MatM22"];
                matrix.M23 = (float)row["MatM23"];
                matrix.M24 = (float)row["MatM24"];
                matrix.M31 = (float)row["MatM31"];
                matrix.M32 = (float)row["MatM32"];
                matrix.M33 = (float)row["MatM33"];
                matrix.M34 = (float)row["MatM34"];
                matrix.M41 = (float)row["MatM41"];
                matrix.M42 = (float)row["MatM42"];
                matrix.M43 = (float)row["MatM43"];
                matrix.M44 = (float)row["MatM44"];
                // The same matrix goes into both the previous and the current transform.
                toss.TransformMatrixPrev = matrix;
                toss.TransformationMatrix = matrix;
                // The properties object must exist before the rate and symmetry fields below are
                // written into it.
                toss.designPurposeProperties = new FrameDerived.DesignPurposeProperties(toss);
                
                toss.designPurposeProperties.followParentRotateRate.X = (float)row["FPRRX"];
                toss.designPurposeProperties.followParentRotateRate.Y = (float)row["FPRRY"];
                toss.designPurposeProperties.followParentRotateRate.Z = (float)row["FPRRZ"];
                toss.designPurposeProperties.followParentMoveRate.X = (float)row["FPMRX"];
                toss.designPurposeProperties.followParentMoveRate.Y = (float)row["FPMRY"];
                toss.designPurposeProperties.followParentMoveRate.Z = (float)row["FPMRZ"];
                toss.designPurposeProperties.isSymmetryCenterFrame = (bool)row["IsSymmetryCenterFrame"];
                toss.designPurposeProperties.mirrorAxisIsZ = (bool)row["MirrorAxisIsZ"];
                toss.designPurposeProperties.isLeftSide = (bool)row["IsLeftSide"];
                
                int parentFrameID = (int)row["ParentFrameID"];

                // Only frames created so far are searched. If two earlier rows share the matching
                // ID, the new frame is appended under each of them.
                for (int j = 0; j < tosses.Count; j++) //find parent frame
                {
                    if ((int)ids[j] == parentFrameID)
                    {
                        FrameDerived.AppendChild(tosses[j] as Frame, toss);
                    }
                }
            }       

            // have to do SymmetryCounterPartFrames last
            for (int i = 0; i < parentIDs.Count; i++) //find symmetry frame
            {
                // Rows whose counterpart name was DBNull are skipped, and their counterpart stays
                // as the constructor left it.
                if (parentIDs[i] != null)
                {
                    FrameDerived toss = (FrameDerived)tosses[i];
                    string symmetryCounterPartFrameName = (string)parentIDs[i];
                    // The first frame in row order with the matching name wins. If no frame
                    // matches, nothing is assigned.
                    foreach (FrameDerived toss2 in tosses)
                    {
                        if (toss2.Name == symmetryCounterPartFrameName)
                        {
                            // A frame never becomes its own counterpart: a name matching only
                            // itself leaves the field unset.
                            if (toss2 != toss)
                            {
                                toss.designPurposeProperties.symmetryCounterPartFrame = toss2;
                                break;
                            }
                        }
                    }
                }
            }

            // this is last but most important step
            FrameDerived[] frames = new FrameDerived[tosses.Count];
            // The frames are copied into a typed array in row order, so frames[i] corresponds to
            // row i of the table.
            for (int i = 0; i < frames.Length; i++)
                frames[i] = (FrameDerived)tosses[i];


            return frames;

        }


    }
}
