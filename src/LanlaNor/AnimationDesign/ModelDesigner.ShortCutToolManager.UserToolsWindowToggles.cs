/*
 * Defines shortcut commands, nested in ModelDesigner.ShortCutToolManager and derived from
 * ShortCutWindows, that show, hide, enable or re-caption the docked user tool windows on the
 * designer's main form. Each numbered toggle command ties one user tools slot to three main-form
 * members: its menu item, its dock panel and its visibility toggle method, all reached through the
 * shared modelDesigner.mainForm reference. A constructor sets the tool's name and builds a
 * radial-menu check control. Execute calls the form's toggle and then the base Execute.
 * OnHotKeyChanged rewrites the menu label from the panel caption and the hotkey text, then hands
 * on to the base. The parameterized commands only record an input format and sample, and forward
 * Execute to ModelDesigner methods called without arguments.
 */
using System.Windows.Forms;
using System.Collections;
using System.Resources;

//for custom DirectX rendering
using SlimDX;
using SlimDX.Direct3D9;
using System.Runtime.CompilerServices;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner: IVertexSelector
	{
		#region ShortCutToolManager

		public partial class ShortCutToolManager
		{
			#region ShortCut Class.Toggle UserWindow Visibility
			partial class ShortCutToggleUserTools11WindowVisibility : ShortCutWindows
			{
				/// <summary>
				/// Relabels slot 11's menu item whenever its hotkey changes, taking the name from
				/// the dock panel caption rather than from a fixed string, and then lets the base
				/// override run.
				/// </summary>
				override protected void OnHotKeyChanged()
				{
					// toolNameInternalSet follows the dock panel's current Text, so renaming the
					// panel changes the name recorded here the next time the hotkey changes.
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools11.Text;
					// The menu caption is the panel text, four spaces, then the hotkey string. For
					// a panel titled "Rigging" and a hotkey string "Ctrl+1", the menu reads
					// "Rigging    Ctrl+1".
					modelDesigner.mainForm.mnuUserTools11.Text = modelDesigner.mainForm.dockPanelUserTools11.Text + "    " + GetHotKeyString(true);
					// A fresh list replaces any earlier one, so repeated hotkey changes leave
					// exactly one menu in relatedMenus instead of piling up copies of the same
					// item.
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools11);


					// The base call comes last, so it runs with the new internal name, menu
					// caption and related-menu list already in place.
					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 12 shows the full pattern that slots 13 through 30 repeat. Only the slot number
			/// in the label and in the main-form member names differs between them.
			/// </summary>
			class ShortCutToggleUserTools12WindowVisibility : ShortCutWindows
			{
				/// <summary>
				/// The order of steps matters here: toolName must already hold "User Tools 12" when
				/// it is handed to the radial menu control below, or the control would receive the
				/// earlier value.
				/// </summary>
				public ShortCutToggleUserTools12WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					// toolName is a fixed label, unlike toolNameInternalSet, which OnHotKeyChanged
					// later takes from the dock panel caption.
					toolName = "User Tools 12";
					// canbeUserDisable is set to true in every constructor in this file.
					canbeUserDisable = true;

					// The control receives this command, its name, the slot's menu item, a true
					// flag and a delegate to the same form method that Execute calls. The radial
					// menu and the shortcut therefore flip the same window.
					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools12,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools12WindowVisible));
				}

				/// <summary>
				/// The base Execute runs only after the window's visibility has already been
				/// flipped by the form method.
				/// </summary>
				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools12WindowVisible();
					base.Execute();
				}

				/// <summary>
				/// This is the same relabel as slot 11, but wired to dockPanelUserTools12 and
				/// mnuUserTools12. If the panel and menu here came from different slots, one
				/// window's caption would show up on another window's menu.
				/// </summary>
				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools12.Text;
					modelDesigner.mainForm.mnuUserTools12.Text = modelDesigner.mainForm.dockPanelUserTools12.Text + "    " + GetHotKeyString(true);
					// The list is rebuilt rather than cleared, so anything that still holds the
					// previous ArrayList keeps the old single entry.
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools12);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// In slot 13, the constructor, Execute and OnHotKeyChanged all point at mainForm's *13
			/// members. When copying this block for another slot, the menu item, dock panel and
			/// toggle method references must all change together.
			/// </summary>
			class ShortCutToggleUserTools13WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools13WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 13";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools13,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools13WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools13WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools13.Text;
					modelDesigner.mainForm.mnuUserTools13.Text = modelDesigner.mainForm.dockPanelUserTools13.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools13);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// In slot 14, the radial control delegate and Execute call the same
			/// ToggleUserTools14WindowVisible, so either path flips the same window.
			/// </summary>
			class ShortCutToggleUserTools14WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools14WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 14";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools14,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools14WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools14WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools14.Text;
					modelDesigner.mainForm.mnuUserTools14.Text = modelDesigner.mainForm.dockPanelUserTools14.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools14);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 15: rmc is created once in the constructor, while relatedMenus is recreated on
			/// every hotkey change.
			/// </summary>
			class ShortCutToggleUserTools15WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools15WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 15";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools15,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools15WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools15WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools15.Text;
					modelDesigner.mainForm.mnuUserTools15.Text = modelDesigner.mainForm.dockPanelUserTools15.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools15);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 16: "User Tools 16" is the label given to the radial control. The menu item's
			/// visible text is overwritten from the dock panel caption once OnHotKeyChanged runs.
			/// </summary>
			class ShortCutToggleUserTools16WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools16WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 16";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools16,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools16WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools16WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools16.Text;
					modelDesigner.mainForm.mnuUserTools16.Text = modelDesigner.mainForm.dockPanelUserTools16.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools16);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 17 follows the slot 12 pattern with the *17 members. Its menu label depends on
			/// dockPanelUserTools17.Text at the time of the hotkey change, not at construction.
			/// </summary>
			class ShortCutToggleUserTools17WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools17WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 17";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools17,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools17WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools17WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools17.Text;
					modelDesigner.mainForm.mnuUserTools17.Text = modelDesigner.mainForm.dockPanelUserTools17.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools17);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 18: Execute has no guard or state of its own; each call flips the window again,
			/// so two calls in a row return it to where it started.
			/// </summary>
			class ShortCutToggleUserTools18WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools18WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 18";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools18,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools18WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools18WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools18.Text;
					modelDesigner.mainForm.mnuUserTools18.Text = modelDesigner.mainForm.dockPanelUserTools18.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools18);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 19 keeps no per-slot fields beyond those set in the constructor and
			/// OnHotKeyChanged; its state lives on mainForm.
			/// </summary>
			class ShortCutToggleUserTools19WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools19WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 19";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools19,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools19WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools19WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools19.Text;
					modelDesigner.mainForm.mnuUserTools19.Text = modelDesigner.mainForm.dockPanelUserTools19.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools19);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 20 is built the same way as slot 12 and is tied to mnuUserTools20,
			/// dockPanelUserTools20 and ToggleUserTools20WindowVisible.
			/// </summary>
			class ShortCutToggleUserTools20WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools20WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 20";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools20,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools20WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools20WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools20.Text;
					modelDesigner.mainForm.mnuUserTools20.Text = modelDesigner.mainForm.dockPanelUserTools20.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools20);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 21: the related-menu list holds only mnuUserTools21, so no other menu is tied
			/// to this command through relatedMenus.
			/// </summary>
			class ShortCutToggleUserTools21WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools21WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 21";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools21,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools21WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools21WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools21.Text;
					modelDesigner.mainForm.mnuUserTools21.Text = modelDesigner.mainForm.dockPanelUserTools21.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools21);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 22 uses the same four-space separator between panel caption and hotkey string
			/// as every other numbered slot.
			/// </summary>
			class ShortCutToggleUserTools22WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools22WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 22";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools22,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools22WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools22WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools22.Text;
					modelDesigner.mainForm.mnuUserTools22.Text = modelDesigner.mainForm.dockPanelUserTools22.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools22);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 23: toolName and toolNameInternalSet can differ, since the first is fixed to
			/// "User Tools 23" and the second follows the panel caption.
			/// </summary>
			class ShortCutToggleUserTools23WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools23WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 23";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools23,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools23WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools23WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools23.Text;
					modelDesigner.mainForm.mnuUserTools23.Text = modelDesigner.mainForm.dockPanelUserTools23.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools23);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 24 is wired to the *24 members in the constructor, Execute and OnHotKeyChanged
			/// alike.
			/// </summary>
			class ShortCutToggleUserTools24WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools24WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 24";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools24,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools24WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools24WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools24.Text;
					modelDesigner.mainForm.mnuUserTools24.Text = modelDesigner.mainForm.dockPanelUserTools24.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools24);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 25: as in the others, the radial control is created with the delegate to
			/// ToggleUserTools25WindowVisible before any hotkey change has relabelled the menu.
			/// </summary>
			class ShortCutToggleUserTools25WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools25WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 25";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools25,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools25WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools25WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools25.Text;
					modelDesigner.mainForm.mnuUserTools25.Text = modelDesigner.mainForm.dockPanelUserTools25.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools25);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 26 repeats the slot 12 pattern; its base.Execute and base.OnHotKeyChanged calls
			/// both come after the slot-specific work.
			/// </summary>
			class ShortCutToggleUserTools26WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools26WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 26";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools26,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools26WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools26WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools26.Text;
					modelDesigner.mainForm.mnuUserTools26.Text = modelDesigner.mainForm.dockPanelUserTools26.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools26);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 27: the menu item passed to the radial control is the same mnuUserTools27 whose
			/// Text OnHotKeyChanged rewrites.
			/// </summary>
			class ShortCutToggleUserTools27WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools27WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 27";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools27,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools27WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools27WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools27.Text;
					modelDesigner.mainForm.mnuUserTools27.Text = modelDesigner.mainForm.dockPanelUserTools27.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools27);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 28 is tied to dockPanelUserTools28 for its caption and
			/// ToggleUserTools28WindowVisible for its toggle.
			/// </summary>
			class ShortCutToggleUserTools28WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools28WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 28";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools28,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools28WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools28WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools28.Text;
					modelDesigner.mainForm.mnuUserTools28.Text = modelDesigner.mainForm.dockPanelUserTools28.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools28);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 29 follows the same construction order, with toolName set before the radial
			/// control that receives it.
			/// </summary>
			class ShortCutToggleUserTools29WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools29WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 29";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools29,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools29WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools29WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools29.Text;
					modelDesigner.mainForm.mnuUserTools29.Text = modelDesigner.mainForm.dockPanelUserTools29.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools29);


					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// Slot 30 is the last numbered toggle in this file and is wired to the *30 members of
			/// mainForm.
			/// </summary>
			class ShortCutToggleUserTools30WindowVisibility : ShortCutWindows
			{
				public ShortCutToggleUserTools30WindowVisibility(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "User Tools 30";
					canbeUserDisable = true;

					rmc = new RadialMenuUnit.RadialMenuCheckControl(
								this,
								toolName,
								modelDesigner.mainForm.mnuUserTools30,
								true,
								new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(modelDesigner.mainForm.ToggleUserTools30WindowVisible));
				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleUserTools30WindowVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools30.Text;
					modelDesigner.mainForm.mnuUserTools30.Text = modelDesigner.mainForm.dockPanelUserTools30.Text + "    " + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuUserTools30);


					base.OnHotKeyChanged();
				}
			}
			#endregion

			#region ShortCut Call Scripts(Parameter)
			/// <summary>
			/// The format names a bool and a string separated by a semicolon, and the sample gives
			/// false and UserWindow in that order. The sample's whitespace between the two values
			/// is part of the stored string.
			/// </summary>
			class ShortCutOpShowHideUserWindows_Params : ShortCutWindows
			{
				public ShortCutOpShowHideUserWindows_Params(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "P_Show/Hide User Windows";
					canbeUserDisable = true;
					strInputParamFormat = "Show(bool); Word(string)";
					strInputParamSample = "false;          UserWindow";

				}

				override public void Execute()
				{
					// No arguments are passed to ShowHideUserWindows_Params; this object itself
					// only records the format and sample strings.
					modelDesigner.ShowHideUserWindows_Params();
					base.Execute();
				}
			}

			/// <summary>
			/// This has the same shape as the show/hide command, with the bool named Enable instead
			/// of Show. It also defines no OnHotKeyChanged override, so it updates no menu text.
			/// </summary>
			class ShortCutOpEnableDisableUserWindows_Params : ShortCutWindows
			{
				public ShortCutOpEnableDisableUserWindows_Params(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "P_Enable/Disable User Windows";
					canbeUserDisable = true;
					strInputParamFormat = "Enable(bool); Word(string)";
					strInputParamSample = "false;             UserWindow";
				}

				override public void Execute()
				{
					// The call to EnableDisableUserWindows_Params takes no arguments, like the
					// other parameterized commands here.
					modelDesigner.EnableDisableUserWindows_Params();
					base.Execute();
				}
			}

			/// <summary>
			/// Unlike the parameterized commands, this one sets no input format and calls a
			/// mainForm method directly rather than a ModelDesigner one.
			/// </summary>
			class ShortCutOpEnableAllUserWindows : ShortCutWindows
			{
				public ShortCutOpEnableAllUserWindows(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "Enable All User Windows";
					canbeUserDisable = true;

				}

				override public void Execute()
				{
					modelDesigner.mainForm.EnableAllUserWindows();
					base.Execute();
				}
			}

			class ShortCutOpShowHideUserWindowGroup_Params : ShortCutWindows
			{
				public ShortCutOpShowHideUserWindowGroup_Params(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "P_Show/Hide User Group";
					canbeUserDisable = true;
					// In the sample, the group IDs are separated by a space ("groupID1 groupID2"),
					// while the bool and the ID list are separated by a semicolon.
					strInputParamFormat = "Show(bool); GroupIDs(string)";
					strInputParamSample = "false;          groupID1 groupID2";
				}

				override public void Execute()
				{
					modelDesigner.ShowHideUserWindowGroup_Params();
					base.Execute();
				}
			}

			class ShortCutOpShowHideUserWindowButton_Params : ShortCutWindows
			{
				public ShortCutOpShowHideUserWindowButton_Params(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "P_Show/Hide User Button";
					canbeUserDisable = true;
					strInputParamFormat = "Show(bool); ButtonIDs(string)";
					// The button variant mirrors the group variant, with the sample listing button
					// IDs separated by a space after the bool.
					strInputParamSample = "false;            buttonID1 buttonID2";
				}

				override public void Execute()
				{
					modelDesigner.ShowHideUserWindowButton_Params();
					base.Execute();
				}
			}
			#endregion
			
			/// <summary>
			/// The caption toggles act on dock panels in general rather than a numbered slot, and
			/// they label their menu from toolName instead of a panel caption.
			/// </summary>
			class ShortCutToggleAllDockPanelsCaptionVisible : ShortCutWindows
			{
				public ShortCutToggleAllDockPanelsCaptionVisible(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "Toggle All DockPanels Caption Visible";
					canbeUserDisable = true;

				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleAllDockPanelsCaptionVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					// The hotkey string is appended straight onto toolName with no spacing added
					// here, unlike the four spaces used in the numbered user tools slots.
					modelDesigner.mainForm.mnuToggleAllDockPanelCaptionVisible.Text = toolName + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					// As in the numbered slots, a new single-item list replaces the previous one
					// before the base override runs.
					relatedMenus.Add(modelDesigner.mainForm.mnuToggleAllDockPanelCaptionVisible);

					base.OnHotKeyChanged();
				}
			}

			/// <summary>
			/// This is the same shape as the all-panels command, but Execute calls
			/// ToggleActiveDockPanelCaptionVisible and the menu is
			/// mnuToggleActiveDockPanelCaptionVisible.
			/// </summary>
			class ShortCutToggleActiveDockPanelCaptionVisible : ShortCutWindows
			{
				public ShortCutToggleActiveDockPanelCaptionVisible(ModelDesigner modelDesigner)
					: base(modelDesigner)
				{
					toolName = "Toggle Active DockPanel Caption Visible";
					canbeUserDisable = true;

				}

				override public void Execute()
				{
					modelDesigner.mainForm.ToggleActiveDockPanelCaptionVisible();
					base.Execute();
				}

				override protected void OnHotKeyChanged()
				{
					// The label is toolName followed directly by the hotkey string, so the menu
					// text stays "Toggle Active DockPanel Caption Visible" plus that string,
					// whatever the panel is called.
					modelDesigner.mainForm.mnuToggleActiveDockPanelCaptionVisible.Text = toolName + GetHotKeyString(true);
					relatedMenus = new ArrayList();
					relatedMenus.Add(modelDesigner.mainForm.mnuToggleActiveDockPanelCaptionVisible);

					base.OnHotKeyChanged();
				}
			}		
		}

				
		#endregion
	}
}
