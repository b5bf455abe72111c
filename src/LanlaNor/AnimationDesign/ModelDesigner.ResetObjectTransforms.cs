/*
 * Resets the placement of the selected objects by rewriting each one's base matrix. Each reset
 * command passes a delegate to ResetSelectedCharacters. That method collects the selected holders
 * that have a character and are not frozen. It opens a temporary undo key over them, applies the
 * delegate, and flags and updates each changed holder. It then confirms the key and redraws.
 * TransformCharacterPivots sets a base matrix directly, with no undo key.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Commands that reset the placement of the selected objects.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Changes the base matrix of each selected object with reset, as one undoable step.</summary>
        private void ResetSelectedCharacters(string description, System.Func<CharacterHolder, bool> reset)
        {
            if (UIProcessBlocked) return;
            ArrayList chs = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch.character != null && !ch.freezed) chs.Add(ch);
            }
            // Returning before the undo key is created means an empty or fully frozen selection
            // leaves no empty undo step.
            if (chs.Count == 0) return;
            // The key must be created before any delegate changes BaseMatrix so undo can restore
            // the earlier matrices.
            undoRedoManager.CreateTemperaryCharacterManipulationKey(description, chs);
            foreach (CharacterHolder ch in chs)
            {
                // Only holders whose delegate returns true are flagged and updated; every delegate
                // here returns true.
                if (reset(ch))
                {
                    ch.changeFlags.transformed = true;
                    ch.modified = true;
                    UpdateCharacter(ch);
                }
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The scale of each axis row of a base matrix.</summary>
        private static Vector3 RowScales(Matrix m)
        {
            // Each scale is the length of one row of the upper 3x3 part; for example, a row (0, 3,
            // 4) gives 5.
            return new Vector3(new Vector3(m.M11, m.M12, m.M13).Length(), new Vector3(m.M21, m.M22, m.M23).Length(), new Vector3(m.M31, m.M32, m.M33).Length());
        }

        private void ResetObjectPosition()
        {
            ResetSelectedCharacters("Reset object position", delegate (CharacterHolder ch)
            {
                Matrix m = ch.character.BaseMatrix;
                // The translation is held in M41 to M43, so clearing them keeps rotation and
                // scale.
                m.M41 = 0f; m.M42 = 0f; m.M43 = 0f;
                ch.character.BaseMatrix = m;
                return true;
            });
        }

        private void ResetObjectOrientation()
        {
            ResetSelectedCharacters("Reset object orientation", delegate (CharacterHolder ch)
            {
                Matrix m = ch.character.BaseMatrix;
                // Rebuilding from row scales and the old translation drops rotation and any shear.
                ch.character.BaseMatrix = Matrix.Scaling(RowScales(m)) * Matrix.Translation(m.M41, m.M42, m.M43);
                return true;
            });
        }

        private void ResetObjectScale()
        {
            ResetSelectedCharacters("Reset object scale", delegate (CharacterHolder ch)
            {
                Matrix m = ch.character.BaseMatrix;
                Vector3 s = RowScales(m);
                // Dividing a row by its length makes it unit length, so (0, 3, 4) becomes (0, 0.6,
                // 0.8). Rows shorter than 1e-6 are left as they are rather than divided by nearly
                // zero.
                if (s.X > 1e-6f) { m.M11 /= s.X; m.M12 /= s.X; m.M13 /= s.X; }
                if (s.Y > 1e-6f) { m.M21 /= s.Y; m.M22 /= s.Y; m.M23 /= s.Y; }
                if (s.Z > 1e-6f) { m.M31 /= s.Z; m.M32 /= s.Z; m.M33 /= s.Z; }
                ch.character.BaseMatrix = m;
                ch.character.VScale = new Vector3(1f, 1f, 1f);
                return true;
            });
        }

        private void ResetSelectedCharacterBaseMatrix()
        {
            ResetSelectedCharacters("Reset object transform", delegate (CharacterHolder ch)
            {
                // The identity matrix clears position, orientation and scale at once.
                ch.character.BaseMatrix = Matrix.Identity;
                return true;
            });
        }

        /// <summary>
        /// Moves the pivot of an object: its base matrix becomes matrix and its frames follow. The
        /// pivot tool puts the vertices back at their world positions afterwards.
        /// </summary>
        public void TransformCharacterPivots(CharacterHolder character, Matrix matrix)
        {
            if (character == null || character.CharacterObject == null) return;
            // After the base matrix changes, UpdateFrameRenderingData refreshes the frames.
            character.CharacterObject.BaseMatrix = matrix;
            character.UpdateFrameRenderingData();
            character.changeFlags.transformed = true;
            character.modified = true;
        }
    }
}
