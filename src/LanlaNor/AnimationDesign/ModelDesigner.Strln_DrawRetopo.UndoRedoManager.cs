/*
 * Keeps an undo and redo history for the retopology tool's line and guide-line lists and the
 * points of each line's first curve. Each Record holds a copy of both lists and cloned points, and
 * Apply swaps them with the live state, so one record serves for both undo and redo. The manager
 * keeps the records in a list with a position index. A new push drops any redo steps. A temporary
 * record joins the history only when it is confirmed.
 */
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>
            /// The retopology tool's own history of its lines and guide lines. A record holds the
            /// two lists and the points of every line as they were; applying it swaps them with the
            /// live ones, so applying it again goes back. Mesh changes are recorded by the
            /// designer's manager next to it.
            /// </summary>
            class UndoRedoManager
            {
                public class Record
                {
                    public string description;
                    public bool noLinesRemoved;
                    public ArrayList materialsRecord = new ArrayList();

                    Strln_DrawRetopo tool;
                    ArrayList lines;
                    ArrayList guides;
                    /// <summary>
                    /// Keyed by holder. Each value is a new list of cloned points, so later edits
                    /// to the live points leave the record unchanged.
                    /// </summary>
                    Hashtable points = new Hashtable();
                    Hashtable enclosed = new Hashtable();

                    public Record(Strln_DrawRetopo tool, string description)
                    {
                        this.tool = tool;
                        this.description = description;
                        // Copies of the lists, so later adds and removes on the live lists do not
                        // reach the record. The holders themselves are shared.
                        this.lines = new ArrayList(tool.chCurves);
                        this.guides = new ArrayList(tool.guideLines);
                        foreach (ArrayList list in new ArrayList[] { this.lines, this.guides })
                        {
                            foreach (CharacterHolder ch in list)
                            {
                                // Only the first curve of each holder is recorded. The cast
                                // requires every holder to carry a CurveCharacter with at least
                                // one curve.
                                Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];
                                ArrayList pts = new ArrayList();
                                foreach (CubicPoint p in curve.points) pts.Add(p.Clone());
                                // A holder found in both lists keeps one entry, and the guides
                                // pass writes it last.
                                this.points[ch] = pts;
                                this.enclosed[ch] = curve.isEnclosed;
                            }
                        }
                    }

                    /// <summary>
                    /// A line added after the record was taken is not part of its state, so undo
                    /// takes it out.
                    /// </summary>
                    public void ExcludeLine(CharacterHolder line)
                    {
                        // Removing a holder that is not in a list does nothing. Its entry in
                        // points stays, so Apply still swaps that curve's points.
                        this.lines.Remove(line);
                        this.guides.Remove(line);
                    }

                    public void AppendMaterialsRecord(ArrayList list)
                    {
                        if (list != null) this.materialsRecord.AddRange(list);
                    }

                    public void Apply()
                    {
                        // The live lists are saved before they are overwritten and become the
                        // record's state, so the next Apply restores them. Example: live [A,B] and
                        // record [A] after B was excluded. Undo leaves live [A] and record [A,B],
                        // and redo gives [A,B] again.
                        ArrayList lines = new ArrayList(this.tool.chCurves);
                        ArrayList guides = new ArrayList(this.tool.guideLines);
                        this.tool.chCurves.Clear();
                        this.tool.chCurves.AddRange(this.lines);
                        this.tool.guideLines.Clear();
                        this.tool.guideLines.AddRange(this.guides);
                        this.lines = lines;
                        this.guides = guides;

                        // The keys are copied first because the loop writes into the same
                        // Hashtable, and that would break a direct enumeration.
                        foreach (CharacterHolder ch in new ArrayList(this.points.Keys))
                        {
                            CurveCharacter curveChar = (CurveCharacter)ch.character;
                            Curve curve = (Curve)curveChar.curves[0];
                            ArrayList pts = curve.points;
                            bool isEnclosed = curve.isEnclosed;
                            curve.points = (ArrayList)this.points[ch];
                            curve.isEnclosed = (bool)this.enclosed[ch];
                            this.points[ch] = pts;
                            this.enclosed[ch] = isEnclosed;
                            // The segment is rebuilt from the swapped-in points and closure flag.
                            CurveCharacter.SetupCurveSegment(curveChar, 0);
                        }
                    }
                }

                Strln_DrawRetopo tool;
                ArrayList records = new ArrayList();
                /// <summary>
                /// Index of the last applied record. -1 means there is nothing to undo, and records
                /// after it are redo steps.
                /// </summary>
                int position = -1;
                Record temporaryRecord;
                bool temporaryRecordConfirmed;

                public UndoRedoManager(Strln_DrawRetopo tool)
                {
                    this.tool = tool;
                }

                void Push(Record record)
                {
                    // Pushing after an undo drops the redo tail. Example: with 3 records and
                    // position 0, indexes 1 and 2 are removed and the new record lands at 1.
                    if (this.position < this.records.Count - 1)
                        this.records.RemoveRange(this.position + 1, this.records.Count - this.position - 1);
                    this.records.Add(record);
                    this.position = this.records.Count - 1;
                }

                /// <summary>
                /// Records the lines as they are now, as one step.
                /// </summary>
                public Record CreateRecord(string description)
                {
                    Record record = new Record(this.tool, description);
                    this.Push(record);
                    return record;
                }

                /// <summary>
                /// Records the lines before the new ones join them, as one step.
                /// </summary>
                public Record AddLines(ArrayList newLines, string description)
                {
                    Record record = this.CreateRecord(description);
                    // The snapshot may already contain the new lines, so excluding them lets undo
                    // take them out and redo bring them back.
                    foreach (CharacterHolder line in newLines) record.ExcludeLine(line);
                    return record;
                }

                public void InsertAddLineRecord(Record record, CharacterHolder line)
                {
                    record.ExcludeLine(line);
                }

                public void InsertAddGuideLineRecord(Record record, CharacterHolder guideLine)
                {
                    record.ExcludeLine(guideLine);
                }

                /// <summary>
                /// Records the lines before a mesh is made of them; the record joins the history
                /// only when confirmed.
                /// </summary>
                public Record CreateTemporaryMeshCreationRecord(string description, bool noLinesRemoved)
                {
                    // Replaces any earlier unconfirmed temporary record, which is dropped without
                    // ever joining the history.
                    this.temporaryRecord = new Record(this.tool, description);
                    this.temporaryRecord.noLinesRemoved = noLinesRemoved;
                    this.temporaryRecordConfirmed = false;
                    return this.temporaryRecord;
                }

                /// <summary>
                /// Puts the temporary record into the history and keeps it as the temporary one.
                /// </summary>
                public void ConfirmTemporaryRecordOnly()
                {
                    // The flag stops the same record from being pushed twice.
                    if (this.temporaryRecord == null || this.temporaryRecordConfirmed) return;
                    this.Push(this.temporaryRecord);
                    this.temporaryRecordConfirmed = true;
                }

                public void ConfirmTemporaryRecord()
                {
                    this.ConfirmTemporaryRecordOnly();
                    // Dropping the reference makes later confirm calls do nothing until a new
                    // temporary record is created.
                    this.temporaryRecord = null;
                }

                public void Undo()
                {
                    // Undo applies the record at the position and then steps back. Redo steps
                    // forward and applies that same record, which swaps the state back again.
                    if (this.position < 0) return;
                    ((Record)this.records[this.position--]).Apply();
                }

                public void Redo()
                {
                    if (this.position >= this.records.Count - 1) return;
                    ((Record)this.records[++this.position]).Apply();
                }
            }
        }
    }
}
