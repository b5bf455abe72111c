/*
 * Lets the user add a vertex to a spline by clicking on it. While no mouse button is held,
 * OnMouseMove tests the cursor against the splines in AllSelectedEditableSplineCharacters that are
 * neither CB curves nor have break points. It highlights the first one hit and stores it and the
 * hit position in curveCharacterUnderCursor and selectedCurveLength. OnMouseDown reads that shared
 * state and passes it to InsertPoint, which wraps the change in a temporary undo key. Exit clears
 * the highlight and the stored state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class InsertCurvePointOp : BaseModelingOperation
    {
        public override bool ShowSplineVertex
        {
            get
            {
                return true;
            }
        }

        private CharacterHolder curveCharacterUnderCursor = null;
        /// <summary>
        /// Holds -1 when there is no usable hit, otherwise the position from FindMouseOverPosition;
        /// a click inserts only for values strictly between 0 and 1, so 0.5 passes while 0 or 1 do
        /// not.
        /// </summary>
        private float selectedCurveLength = -1;

        public InsertCurvePointOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxInsertCurvePoint, null)
        {
            helpKeyString = @"Topics\Modeling\Vertex Section\Spline Vertex\Insert Spline Vertex.htm";
            gbxSettings = null;
            itemSelectionOpLocked = true;
        }

        public override void Begin()
        {
            // Clearing here stops a curve left from an earlier run of this operation being used by
            // a click made before the first mouse move.
            curveCharacterUnderCursor = null;
            base.Begin();
        }

        public override void Exit()
        {
            // turn off selected curve hightlight
            if (curveCharacterUnderCursor != null)
            {
                selectedCurveLength = -1;
                LanlaNor.CurveCharacter.SetCurveHighlightStatus((CurveCharacter)curveCharacterUnderCursor.CharacterObject, 0, false);
                // always remember to do this
                curveCharacterUnderCursor = null;
            }

            base.Exit();
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // only when dragging action is not in process
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                // highlight curve character if mouse is over curve
                CharacterHolder thisCurveCharacterUnderCursor = null;
                // Reset on every hover pass so that a position from an earlier pass is not reused.
                selectedCurveLength = -1;
                foreach (CharacterHolder thisSelectedCharacter in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                    // These spline kinds are skipped here and rejected again in InsertPoint, so
                    // they are never highlighted or edited by this operation.
                    if (!thisSelectedCharacter.IsCBCurve && !thisSelectedCharacter.HasCurveBreakPoints)
                    {
                        CurveCharacter thisSelectedCurvecharacter = (CurveCharacter)thisSelectedCharacter.CharacterObject;
                        // turn off curve highlight
                        LanlaNor.CurveCharacter.SetCurveHighlightStatus(thisSelectedCurvecharacter, 0, false);

                        // see if mouse over position corresponds to a position on a curve
                        if (thisCurveCharacterUnderCursor == null && LanlaNor.CurveCharacter.FindMouseOverPosition(thisSelectedCurvecharacter, 0, new System.Drawing.Point(e.X, e.Y), out selectedCurveLength))
                        {
                            // turn curve highlight on
                            LanlaNor.CurveCharacter.SetCurveHighlightStatus(thisSelectedCurvecharacter, 0, true);
                            thisCurveCharacterUnderCursor = thisSelectedCharacter;
                            // Only the first curve hit is taken, so only one curve stays highlighted
                            // and selectedCurveLength belongs to that curve.
                        }
                    }
                }
                // Assigned only after the loop, so a pass that hits no curve sets the stored curve
                // to null and a following click does nothing.
                curveCharacterUnderCursor = thisCurveCharacterUnderCursor;
            }

            base.OnMouseMove(sender, e);
        }
        
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // check you are over a curve that can be inserted
            if (e.Button == MouseButtons.Left)
            {
                CharacterHolder capturedCurveCharacter = curveCharacterUnderCursor;
                // selectedCurveLength holds position on curve
                if (capturedCurveCharacter != null && selectedCurveLength > 0 && selectedCurveLength < 1)
                {
                    // insert point on existing curve at postion selected by user
                    InsertPoint(capturedCurveCharacter, selectedCurveLength);
                    // Reset so a second click without moving the mouse does not insert another
                    // vertex at the same position.
                    selectedCurveLength = -1;
                }
            }
            base.OnMouseDown(sender, e);
        }

        public void InsertPoint(CharacterHolder capturedCurveCharacter, float insertPos)
        {
            if (capturedCurveCharacter != null
                && insertPos > 0 && insertPos < 1)
            {
                // InsertPoint is public and can be called without OnMouseDown, so it repeats the
                // range and curve-kind checks itself.
                if (capturedCurveCharacter.IsCBCurve || capturedCurveCharacter.HasCurveBreakPoints)
                    return;
            
                // The undo key is opened before the curve changes; it is confirmed only if the
                // insertion succeeds and unconfirmed otherwise, so a failed insert leaves no undo
                // step.
                modelDesigner.undoRedoManager.CreateTemperarySplineKey("Insert spline vertex", capturedCurveCharacter, false);
                int vertNumber;
                if (CurveCharacter.InsertPoint((CurveCharacter)capturedCurveCharacter.CharacterObject, 0, insertPos, out vertNumber))
                {
                    // simplify visual
                    LanlaNor.CurveCharacter.SetCurveHighlightStatus((CurveCharacter)capturedCurveCharacter.CharacterObject, 0, false);
                    CurveCharacter.SetupCurveSegment((CurveCharacter)capturedCurveCharacter.CharacterObject, 0);
                    // redraw
                    graphicWindow.UpdateAllViews();

                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    // Profile data is recomputed on characterCurrent, which is not necessarily the
                    // curve that was just edited.
                    modelDesigner.characterCurrent.ComputeProfileData();
                    modelDesigner.OnCurveModified(capturedCurveCharacter);
                }
                else
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
            }
        }

    }
}
