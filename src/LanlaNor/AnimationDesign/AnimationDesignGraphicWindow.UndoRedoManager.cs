using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow
	{
		/// <summary>
		/// The undo/redo history of the animation window. A record holds either a character's
		/// keys (a copy of its action) or the window's list of characters; applying it swaps the
		/// held state with the live one, so applying it again goes back: undo and redo use the
		/// same record.
		/// </summary>
		public class UndoRedoManager : IUndoRedo
		{
			public class Record
			{
				public string description;
				AnimationDesignGraphicWindow graphicWindow;
				Character character;
				BoneAction boneAction;
				ArrayList characters;

				/// <summary>A copy of the character's keys as they are now.</summary>
				public Record(AnimationDesignGraphicWindow graphicWindow, Character character, string description)
				{
					this.graphicWindow = graphicWindow;
					this.character = character;
					this.description = description;
					if (character.boneAction != null)
						this.boneAction = character.boneAction.Clone();
				}

				/// <summary>The window's characters as they were before a change.</summary>
				public Record(AnimationDesignGraphicWindow graphicWindow, ArrayList characters, string description)
				{
					this.graphicWindow = graphicWindow;
					this.characters = characters;
					this.description = description;
				}

				public void Apply()
				{
					if (this.characters != null)
					{
						ArrayList contained = this.graphicWindow.containedCharacters;
						ArrayList current = new ArrayList(contained);
						contained.Clear();
						contained.AddRange(this.characters);
						this.characters = current;
					}
					else if (this.character != null)
					{
						BoneAction current = this.character.boneAction;
						this.character.boneAction = this.boneAction;
						this.boneAction = current;
						if (this.character.boneAction != null)
							this.character.boneAction.SortTime();
					}
				}
			}

			AnimationDesignGraphicWindow graphicWindow;
			ArrayList records = new ArrayList();
			int position = -1;
			Record temporaryRecord;

			public UndoRedoManager(AnimationDesignGraphicWindow graphicWindow)
			{
				this.graphicWindow = graphicWindow;
			}

			/// <summary>Records kept at most, the window's undo levels; the oldest go first.</summary>
			int MaxRecords
			{
				get { return Math.Max(1, this.graphicWindow.undoLevels); }
			}

			public void Clear()
			{
				this.records.Clear();
				this.position = -1;
				this.temporaryRecord = null;
			}

			public void ClearTemporaryKey()
			{
				this.temporaryRecord = null;
			}

			void Push(Record record)
			{
				if (this.position < this.records.Count - 1)
					this.records.RemoveRange(this.position + 1, this.records.Count - this.position - 1);
				this.records.Add(record);
				if (this.records.Count > this.MaxRecords)
					this.records.RemoveRange(0, this.records.Count - this.MaxRecords);
				this.position = this.records.Count - 1;
			}

			public void RecordTemporaryKeyForUndo(Character character, string description)
			{
				this.temporaryRecord = character != null ? new Record(this.graphicWindow, character, description) : null;
			}

			public void ConfirmTemporaryKeyRecordForUndo()
			{
				if (this.temporaryRecord == null) return;
				this.Push(this.temporaryRecord);
				this.temporaryRecord = null;
			}

			/// <summary>
			/// Records that the characters were just added (or, with added false, just removed), so
			/// undo takes them out again (or puts them back).
			/// </summary>
			public void CreateAddCharacterRecordForUndo(ArrayList characters, bool added)
			{
				ArrayList before = new ArrayList(this.graphicWindow.containedCharacters);
				foreach (object character in characters)
				{
					if (added) before.Remove(character);
					else if (!before.Contains(character)) before.Add(character);
				}
				this.Push(new Record(this.graphicWindow, before, added ? "Add object" : "Remove object"));
			}

			public void Undo()
			{
				this.DoAction(1, true);
			}

			public void Redo()
			{
				this.DoAction(1, false);
			}

			public ArrayList GetActionDiscriptions(bool forUndo)
			{
				ArrayList descriptions = new ArrayList();
				if (forUndo)
					for (int i = this.position; i > -1; i--) descriptions.Add(((Record)this.records[i]).description);
				else
					for (int i = this.position + 1; i < this.records.Count; i++) descriptions.Add(((Record)this.records[i]).description);
				return descriptions;
			}

			public void DoAction(int passes, bool forUndo)
			{
				for (int i = 0; i < passes; i++)
				{
					Record record;
					if (forUndo)
					{
						if (this.position < 0) break;
						record = (Record)this.records[this.position--];
					}
					else
					{
						if (this.position >= this.records.Count - 1) break;
						record = (Record)this.records[++this.position];
					}

					try
					{
						record.Apply();
					}
					catch (Exception e)
					{
						if (AbstractGraphicWindow.DebugingStatic)
							MessageBox.Show(e.ToString());
					}
				}
				this.graphicWindow.UpdateAllViews();
			}
		}
	}
}
