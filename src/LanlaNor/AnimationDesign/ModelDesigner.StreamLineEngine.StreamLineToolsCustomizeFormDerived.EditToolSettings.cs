/*
 * Drives a dialog for customizing streamline tools: the handlers edit the "InHold" copy of the
 * selected tool's settings (mouse-button remaps, flags, options, basic-function slots and
 * event-action slots), and the tool's live values are left alone until SaveSettings applies them.
 * UpdateContentsFromSelectedTool writes the in-hold state into the controls. While it runs it
 * raises updateToolSettingsFromUIDisabled, so checkbox events do not write half-loaded values back
 * through UpdateToolSettingsFromUI. Nearly every edit sets modified, calls
 * SetUserToolFromSettings(true, false) and refreshes the view. Copy and paste pass settings
 * between tools through the streamLineTool_Settings snapshot. The tree helpers sort nodes so that
 * pure group nodes come first and rebuild the group hierarchy by name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using SlimDX;
using System.IO.Compression;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

            
        public partial class StreamLineEngine
        {



            private partial class StreamLineToolsCustomizeFormDerived : StreamLineToolsCustomizeForm
            {



                /// <summary>
                /// Handles dropping one mouse-button label onto another. It swaps the two captions,
                /// then rebuilds the selected tool's in-hold button mapping from the label
                /// captions. The captions, not the drag source, are what decide the new mapping.
                /// </summary>
                protected override void lblMB_DragDrop(Object sender, DragEventArgs e)
                {
                    
                    // The drop target is always one of the lblMBs labels, because this handler is
                    // wired to them.
                    Label l = (Label)sender;
                    // Only a dragged Label is accepted, so drops of other data types are ignored.
                    if (e.Data.GetDataPresent(typeof(System.Windows.Forms.Label)))
                    {
                        Label l1 = (Label)e.Data.GetData(typeof(System.Windows.Forms.Label));
                        // Swapping the captions is what records the change. For example, dropping
                        // the "RMB" label on the slot showing "LMB" leaves "RMB" in slot 0 and
                        // "LMB" in slot 2.
                        String tmp = l.Text;
                        l.Text = l1.Text;
                        l1.Text = tmp;
                       
                        // The captions have already been swapped at this point, but the mapping
                        // array is only rebuilt when a tool is selected.
                        if (selectedTool != null)
                        {
                            // Each slot i gets the button code of its caption: LMB 0, MMB 1, RMB
                            // 2, X1 3, X2 4. Continuing the example, the mapping [0,1,2,3,4]
                            // becomes [2,1,0,3,4]. A caption that matches none of the five names
                            // leaves its slot unchanged.
                            for (int i = 0; i < selectedTool.mouseMappingsInHold.Length; i++)
                            {
                                // The caption is trimmed before comparing, so padding around the
                                // label text does not stop it from matching.
                                String label = lblMBs[i].Text.Trim();
                                if (label == "LMB")
                                {
                                    selectedTool.mouseMappingsInHold[i] = 0;
                                }
                                else if (label == "MMB")
                                {
                                    selectedTool.mouseMappingsInHold[i] = 1;
                                }
                                else if (label == "RMB")
                                {
                                    selectedTool.mouseMappingsInHold[i] = 2;
                                }
                                else if (label == "X1")
                                {
                                    selectedTool.mouseMappingsInHold[i] = 3;
                                }
                                else if (label == "X2")
                                {
                                    selectedTool.mouseMappingsInHold[i] = 4;
                                }
                            }
                            // The refresh redraws the labels from the new mapping. It also writes
                            // txtToolDescription, so the description set two lines below replaces
                            // the one the refresh wrote.
                            UpdateContentsFromSelectedTool();
                            modified = true;
                            txtToolDescription.Text = selectedTool.GetFixedFunctionHelpStringFromInHoldData();
                            selectedTool.SetUserToolFromSettings(true, false);
                        }
                        
                    }
                }

                /// <summary>
                /// Handles dropping one event-action text box onto another. The action assignments
                /// behind the two slots trade places in the selected tool.
                /// </summary>
                protected override void txtEvent_DragDrop(Object sender, DragEventArgs e)
                {

                    if (selectedTool != null)
                    {
                        TextBox t = (TextBox)sender;
                        // Only a dragged TextBox is accepted, and IsEventTextBox further limits
                        // the source to the event-action column, so a basic-function box cannot be
                        // dropped here.
                        if (e.Data.GetDataPresent(typeof(System.Windows.Forms.TextBox)))
                        {
                            TextBox tb = (TextBox)e.Data.GetData(typeof(System.Windows.Forms.TextBox));
                            if (IsEventTextBox(tb))
                            {
                                int index1 = -1;
                                int index2 = -1;
                                // Finds the slot indexes of the drop target (index1) and the drag
                                // source (index2) by comparing references against txtTools.
                                for (int i = 0; i < txtTools.Length; i++)
                                {
                                    if (txtTools[i] == t)
                                    {
                                        index1 = i;
                                    }
                                    if (txtTools[i] == tb)
                                    {
                                        index2 = i;
                                    }
                                }
                                // Both boxes must belong to txtTools. If a box is dropped on
                                // itself, both indexes are equal and the swap changes nothing.
                                if (index1 != -1 && index2 != -1)
                                {

                                    // The group name and the ID name are swapped as a pair, so
                                    // each slot keeps a matching group and ID.
                                    String tmp4 = selectedTool.userActionToolGroupNames[index2];
                                    String tmp5 = selectedTool.userActionToolIDNames[index2];

                                    String tmp6 = selectedTool.userActionToolGroupNames[index1];
                                    String tmp7 = selectedTool.userActionToolIDNames[index1];


                                    selectedTool.userActionToolGroupNames[index2] = tmp6;
                                    selectedTool.userActionToolIDNames[index2] = tmp7;

                                    selectedTool.userActionToolGroupNames[index1] = tmp4;
                                    selectedTool.userActionToolIDNames[index1] = tmp5;
                                    modified = true;
                                    // The tool is rebuilt from the swapped names first, and the
                                    // controls are refreshed afterwards so they show the result.
                                    selectedTool.SetUserToolFromSettings(true, false);
                                    UpdateContentsFromSelectedTool();                                

                                }

                            }
                        }

                    }
                }

                /// <summary>
                /// The basic-function counterpart of txtEvent_DragDrop: the group name and tool
                /// name behind two txtMBFunctions slots are swapped.
                /// </summary>
                protected override void txtMBFunction_DragDrop(Object sender, DragEventArgs e)
                {

                    if (selectedTool != null)
                    {
                        TextBox t = (TextBox)sender;
                        if (e.Data.GetDataPresent(typeof(System.Windows.Forms.TextBox)))
                        {
                            TextBox tb = (TextBox)e.Data.GetData(typeof(System.Windows.Forms.TextBox));
                            // IsMBFunctionTextBox limits the drag source to the basic-function
                            // column, so event-action boxes dropped here are ignored.
                            if (IsMBFunctionTextBox(tb))
                            {
                                int index1 = -1;
                                int index2 = -1;
                                // index1 is the drop target and index2 the drag source. Both are
                                // located by reference within txtMBFunctions.
                                for (int i = 0; i < txtMBFunctions.Length; i++)
                                {
                                    if (txtMBFunctions[i] == t)
                                    {
                                        index1 = i;
                                    }
                                    if (txtMBFunctions[i] == tb)
                                    {
                                        index2 = i;
                                    }
                                }
                                if (index1 != -1 && index2 != -1)
                                {

                                    // Both names of each slot are read before any are written, so
                                    // neither pair is overwritten partway through the swap.
                                    String tmp4 = selectedTool.basicToolGroupNames[index2];
                                    String tmp5 = selectedTool.basicToolNames[index2];

                                    String tmp6 = selectedTool.basicToolGroupNames[index1];
                                    String tmp7 = selectedTool.basicToolNames[index1];


                                    selectedTool.basicToolGroupNames[index2] = tmp6;
                                    selectedTool.basicToolNames[index2] = tmp7;

                                    selectedTool.basicToolGroupNames[index1] = tmp4;
                                    selectedTool.basicToolNames[index1] = tmp5;
                                    modified = true;
                                    selectedTool.SetUserToolFromSettings(true, false);
                                    UpdateContentsFromSelectedTool();

                                }

                            }
                        }
                    }
                }

                /// <summary>
                /// Makes the selected tool the static StreamLineTool.ViewPortStreamLineTool, then
                /// asks every view to update.
                /// </summary>
                protected override void btnSetAsViewportTool_Click(Object sender, EventArgs e)
                {

                    StreamLineTool set = selectedTool;
                    // The tool is accepted only if it is generic: its element type is AllModes,
                    // representingOperation is null, and representingOperations is null or empty.
                    // A tool tied to any operation, or no selection at all, gets the error box
                    // instead.
                    if (set != null && set.elementType == StreamLineTool.ElementType.AllModes && set.representingOperation == null
                        && (set.representingOperations == null || set.representingOperations.Count==0))
                    {

                        StreamLineTool.ViewPortStreamLineTool = set;
                        modelDesigner.graphicWindow.UpdateAllViews();
                    }
                    else
                    {
                        MessageBox.Show("Default streamline tool must be a generic tool.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                }

                /// <summary>
                /// Removes the viewport streamline tool by setting the static field to null, then
                /// redraws all views so the change takes effect.
                /// </summary>
                protected override void btnClearViewportTool_Click(Object sender, EventArgs e)
                {

                    StreamLineTool.ViewPortStreamLineTool = null;
                    modelDesigner.graphicWindow.UpdateAllViews();

                }

                /// <summary>
                /// Commits the dialog's edits. With persist set, it first warns about tools whose
                /// in-hold mapping sends two slots to the same button. The save still goes ahead
                /// after the warning. Then it calls ApplyCutomSettings on every tool, and it writes
                /// through the saveStreamlineToolSettings callback only when persist and saveToFile
                /// are both set and the callback exists. After all that, modified is cleared.
                /// </summary>
                private void SaveSettings(bool persist, bool saveToFile)
                {

                    if (persist)
                    {
                        ArrayList repeatMappings = new ArrayList();
                        foreach (StreamLineTool setting in tools)
                        {

                            // A tool counts as repeated when any two slots hold the same code. For
                            // example, a mapping of [0,0,2,3,4] has slots 0 and 1 both mapped to
                            // LMB.
                            bool containsRepeat = false;

                            for (int i = 0; i < setting.mouseMappings.Length; i++)
                            {
                                for (int j = i + 1; j < setting.mouseMappings.Length; j++)
                                {
                                    if (setting.mouseMappingsInHold[i] == setting.mouseMappingsInHold[j])
                                    {
                                        containsRepeat = true;
                                        break;
                                    }

                                }

                            }


                            if(containsRepeat)
                            {
                                repeatMappings.Add(setting);
                            }

                        }

                        // All the offending tool names are collected into one warning message, one
                        // name per line, rather than one message box per tool.
                        if(repeatMappings.Count>0)
                        {
                            string message = "The following tools has repeated mouse mappings: \r\n\r\n";
                            foreach(StreamLineTool tool in repeatMappings)
                            {
                                message += tool.toolName + "\r\n";
                            }

                            MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                    }

                    



                    // Every tool gets ApplyCutomSettings, not just the selected one, and the
                    // persist flag is passed through.
                    foreach (object o in tools)
                    {
                        ((StreamLineTool)o).ApplyCutomSettings(persist);

                    }


              
                  
                    if (persist & saveToFile
                        && saveStreamlineToolSettings != null)
                    {
                        saveStreamlineToolSettings(null, false, false);
                    }

             

                    modified = false;
                }

                /// <summary>
                /// Resets a tool's in-hold settings. Four flags (nmbActionUserEnabled,
                /// userActionEnabled and allowEventActionOnHighlighted set to true,
                /// activateNMBActionOnActivated set to false) get fixed values. The other flags,
                /// the options and the slot names get their "Original" values back. The mouse
                /// mapping returns to the identity order.
                /// </summary>
                private void ResetTool(StreamLineTool tool)
                {

                    tool.nmbActionUserEnabledInHold = true;
                    tool.userActionEnabledInHold = true;
                    tool.activateNMBActionOnActivatedInHold = false;
                    tool.allowEventActionOnHighlightedInHold = true;
                    tool.canOpenWhenVisualToolOnInHold = tool.canOpenWhenVisualToolOnOriginal;
                    tool.canOpenOnlyWhenRetopoToolOnInHold = tool.canOpenOnlyWhenRetopoToolOnOriginal;
                    tool.allowTappedToStayLiveInHold = tool.allowTappedToStayLiveOriginal;
                    tool.allowDynamicTappedToStayLiveInHold = tool.allowDynamicTappedToStayLiveOriginal;

                    // The identity mapping [0,1,2,3,4] sends each slot to its own button, from LMB
                    // through X2.
                    tool.mouseMappingsInHold = new int[] { 0, 1, 2, 3, 4 };
                    for (int i = 0; i < tool.options.Length; i++)
                    {

                        tool.optionsInHold[i] = tool.optionsOriginal[i];
                    }
                    for (int i = 0; i < tool.basicTools.Length; i++)
                    {


                        tool.basicToolNames[i] = tool.basicToolNamesOriginal[i];
                        tool.basicToolGroupNames[i] = tool.basicToolGroupNamesOriginal[i];
                    }

                    // The loop bound here comes from the Original array. The basic-tool loop above
                    // uses basicTools.Length instead.
                    for (int i = 0; i < tool.userActionToolNamesOriginal.Length; i++)
                    {

                        tool.userActionToolIDNames[i] = tool.userActionToolNamesOriginal[i];
                        tool.userActionToolGroupNames[i] = tool.userActionToolGroupNamesOriginal[i];
                    }



                }



                /// <summary>
                /// Takes a snapshot of the selected tool into streamLineTool_Settings so
                /// PasteToolSettings can apply it to another tool. It reads the live fields, not
                /// the in-hold ones, so edits made but not yet applied are not copied.
                /// </summary>
                protected override void CopyToolSettings()
                {
                    if (selectedTool != null)
                    {
                        streamLineTool_Settings = new StreamLineTool.StreamLineStates();
                        streamLineTool_Settings.nmbActionUserEnabled = selectedTool.nmbActionUserEnabled;
                        streamLineTool_Settings.userActionEnabled = selectedTool.userActionEnabled;
                        streamLineTool_Settings.activateNMBActionOnActivated = selectedTool.activateNMBActionOnActivated;
                        streamLineTool_Settings.canOpenWhenVisualToolOn = selectedTool.canOpenWhenVisualToolOn;
                        streamLineTool_Settings.canOpenOnlyWhenRetopoToolOn = selectedTool.canOpenOnlyWhenRetopoToolOn;
                        streamLineTool_Settings.allowTappedToStayLive = selectedTool.allowTappedToStayLive;
                        streamLineTool_Settings.allowDynamicTappedToStayLive = selectedTool.allowDynamicTappedToStayLive;
                        streamLineTool_Settings.allowEventActionOnHighlighted = selectedTool.allowEventActionOnHighlighted;


                        // The mapping is copied into a new array, so later changes to the tool's
                        // array do not reach the snapshot.
                        streamLineTool_Settings.mouseMappings = new int[selectedTool.mouseMappings.Length];
                        selectedTool.mouseMappings.CopyTo(streamLineTool_Settings.mouseMappings, 0);





                        // The slot names are taken from the resolved basicTools objects, not from
                        // the name arrays. A slot with no resolved tool is stored as null.
                        streamLineTool_Settings.basicToolGroupNames = new string[selectedTool.basicTools.Length];
                        streamLineTool_Settings.basicToolNames = new string[selectedTool.basicTools.Length];
                        for (int i = 0; i < selectedTool.basicTools.Length; i++)
                        {
                            streamLineTool_Settings.basicToolGroupNames[i] = null;
                            streamLineTool_Settings.basicToolNames[i] = null;
                            if (selectedTool.basicTools[i] != null)
                            {
                                streamLineTool_Settings.basicToolGroupNames[i] = selectedTool.basicTools[i].groupName;
                                streamLineTool_Settings.basicToolNames[i] = selectedTool.basicTools[i].idName;
                            }

                        }

                        // The user slots work the same way. The ID comes from GetToolIDName(),
                        // which is also the value that btnSet_Click stores in
                        // userActionToolIDNames.
                        streamLineTool_Settings.userActionToolGroupNames = new string[selectedTool.userTools.Length];
                        streamLineTool_Settings.userActionToolIDNames = new string[selectedTool.userTools.Length];
                        for (int i = 0; i < selectedTool.userTools.Length; i++)
                        {
                            streamLineTool_Settings.userActionToolGroupNames[i] = null;
                            streamLineTool_Settings.userActionToolIDNames[i] = null;
                            if (selectedTool.userTools[i] != null)
                            {
                                streamLineTool_Settings.userActionToolGroupNames[i] = selectedTool.userTools[i].groupName;
                                streamLineTool_Settings.userActionToolIDNames[i] = selectedTool.userTools[i].GetToolIDName();
                            }

                        }
                    }
                }

                /// <summary>
                /// Applies the copied snapshot to the selected tool's in-hold settings. Nothing
                /// happens if nothing was copied yet or no tool is selected.
                /// </summary>
                protected override void PasteToolSettings()
                {

                    if (streamLineTool_Settings != null)
                    {
                        if (selectedTool != null)
                        {
                            modified = true;
                            selectedTool.nmbActionUserEnabledInHold = streamLineTool_Settings.nmbActionUserEnabled;
                            selectedTool.userActionEnabledInHold = streamLineTool_Settings.userActionEnabled;
                            selectedTool.activateNMBActionOnActivatedInHold = streamLineTool_Settings.activateNMBActionOnActivated;
                            selectedTool.canOpenWhenVisualToolOnInHold = streamLineTool_Settings.canOpenWhenVisualToolOn;
                            selectedTool.canOpenOnlyWhenRetopoToolOnInHold = streamLineTool_Settings.canOpenOnlyWhenRetopoToolOn;
                            selectedTool.allowTappedToStayLiveInHold = streamLineTool_Settings.allowTappedToStayLive;
                            selectedTool.allowDynamicTappedToStayLiveInHold = streamLineTool_Settings.allowDynamicTappedToStayLive;
                            selectedTool.allowEventActionOnHighlightedInHold = streamLineTool_Settings.allowEventActionOnHighlighted;
                            // A tool with remapping disabled keeps its own mouse mapping. This
                            // matches the remap box being disabled for such tools.
                            if (!selectedTool.mouseRemapDisabled)
                            {
                                selectedTool.mouseMappingsInHold = new int[streamLineTool_Settings.mouseMappings.Length];
                                streamLineTool_Settings.mouseMappings.CopyTo(selectedTool.mouseMappingsInHold, 0);
                            }
                            // Slots marked uncustomizable keep their current names. This loop
                            // indexes the snapshot arrays with the target tool's slot count, so it
                            // relies on both tools having at least that many slots.
                            for (int i = 0; i < selectedTool.basicTools.Length; i++)
                            {
                                if (!selectedTool.basicToolUncustomizables[i])
                                {
                                    selectedTool.basicToolGroupNames[i] = streamLineTool_Settings.basicToolGroupNames[i];
                                    selectedTool.basicToolNames[i] = streamLineTool_Settings.basicToolNames[i];
                                }

                            }

                            for (int i = 0; i < selectedTool.userTools.Length; i++)
                            {
                                if (!selectedTool.userToolUncustomizables[i])
                                {
                                    selectedTool.userActionToolGroupNames[i] = streamLineTool_Settings.userActionToolGroupNames[i];
                                    selectedTool.userActionToolIDNames[i] = streamLineTool_Settings.userActionToolIDNames[i];
                                }

                            }




                            // The tool is rebuilt from the pasted names first, so the refresh
                            // afterwards shows the resolved tools.
                            selectedTool.SetUserToolFromSettings(true, false);
                            UpdateContentsFromSelectedTool();
                        }

                    }

                }

                /// <summary>
                /// Opens the basic-tool picker for the slot whose Set button was clicked. The
                /// picker starts on the slot's current tool. If the user confirms with OK and picks
                /// a tool, that tool's names are stored in the slot.
                /// </summary>
                private void btnSetMBFunction_Click(Object sender, EventArgs e)
                {

                    if (selectedTool != null)
                    {
                        int indexToSet = -1;
                        // The sender is matched by reference against btnSetMBFunctions to find the
                        // slot index.
                        for (int i = 0; i < btnSetMBFunctions.Length; i++)
                        {
                            if (btnSetMBFunctions[i] == sender)
                            {
                                indexToSet = i;
                                break;
                            }
                        }

                        if (indexToSet != -1)
                        {

                            String selectedIDName = null;
                            String selectedGroup = null;

                            // An empty slot passes null group and ID names, so the picker opens
                            // with nothing preselected.
                            if (selectedTool.basicTools[indexToSet] != null)
                            {
                                selectedIDName = selectedTool.basicTools[indexToSet].idName;
                                selectedGroup = selectedTool.basicTools[indexToSet].groupName;

                            }

                            ModelingStreamLineBasicToolFormDerived ff = new ModelingStreamLineBasicToolFormDerived(modelDesigner, selectedGroup,
                                                                                                           selectedIDName, graphicWindow, null);
                            // This form and the picker both have TopMost cleared while the modal
                            // dialog is up. SetFormTopMost afterwards restores this form's state,
                            // whatever the dialog result was.
                            ff.TopMost = false;
                            this.TopMost = false;
                            DialogResult result = graphicWindow.ShowDialog(ff);

                            if (result == DialogResult.OK)
                            {
                                StreamLineBasicTool set = ff.SelectedTool;
                                if (set != null)
                                {
                                    modified = true;
                                    selectedTool.basicToolNames[indexToSet] = set.idName;
                                    selectedTool.basicToolGroupNames[indexToSet] = set.groupName;
                                    selectedTool.SetUserToolFromSettings(true, false);
                                    UpdateContentsFromSelectedTool();

                                }

                            }
                            GraphicWindow.SetFormTopMost(this);
                        }


                    }

                }

                /// <summary>
                /// Clears one basic-function slot: both names are set to null and the text box is
                /// emptied. The whole view is not refreshed.
                /// </summary>
                private void btnRemoveMBFunction_Click(Object sender, EventArgs e)
                {

                    if (selectedTool != null)
                    {
                        for (int i = 0; i < btnRemoveMBFunctions.Length; i++)
                        {

                            // This cast of sender runs on every pass of the loop. The match itself
                            // compares sender by reference.
                            Button btn = (Button)sender;
                            if (btnRemoveMBFunctions[i] == sender)
                            {
                                modified = true;
                                selectedTool.basicToolGroupNames[i] = null;
                                selectedTool.basicToolNames[i] = null;
                                txtMBFunctions[i].Text = string.Empty;
                                selectedTool.SetUserToolFromSettings(true, false);
                                break;
                            }
                        }
                    }

                }

                /// <summary>
                /// Opens the operation picker for one event-action slot. The picker's lists are
                /// built from the graphic window's executable tools, then the shortcut manager's,
                /// then a final list of radial menus.
                /// </summary>
                private void btnSet_Click(Object sender, EventArgs e)
                {

                    if (selectedTool != null)
                    {
                        int indexToSet = -1;
                        for (int i = 0; i < btnSets.Length; i++)
                        {
                            if (btnSets[i] == sender)
                            {
                                indexToSet = i;
                                break;
                            }
                        }

                        if (indexToSet != -1)
                        {
                            ArrayList lists = new ArrayList();

                            // Each entry of ArExecutableTools must be an ArrayList, since the
                            // foreach casts every element to that type.
                            foreach (ArrayList tmp1 in modelDesigner.graphicWindow.ArExecutableTools)
                            {
                                lists.Add(tmp1);
                            }

                            foreach (ArrayList tmp2 in modelDesigner.shortCutToolManager.ArExecutableTools)
                            {

                                lists.Add(tmp2);
                            }

                            // tmp3 is added to lists before it is filled. RetrieveRadialMenus then
                            // fills the same list object that the picker receives.
                            ArrayList tmp3 = new ArrayList();
                            lists.Add(tmp3);
                            modelDesigner.radialMenuManager.RetrieveRadialMenus(tmp3, false);

                            OperationCustomizeFormDerived ff = new OperationCustomizeFormDerived(lists, true, selectedTool.userActionToolGroupNames[indexToSet], 
                                selectedTool.userActionToolIDNames[indexToSet], this, graphicWindow, null);
                            ff.TopMost = false;
                            this.TopMost = false;

                            if (DialogResult.OK == graphicWindow.ShowDialog(ff))
                            {
                                if (ff.SelectedTool != null)
                                {
                                    modified = true;
                                    // The group name and ID name come from the chosen tool's
                                    // accessors. The slot text is written directly as well as
                                    // through the full refresh that follows.
                                    selectedTool.userActionToolGroupNames[indexToSet] = ff.SelectedTool.GetGroupName();
                                    selectedTool.userActionToolIDNames[indexToSet] = ff.SelectedTool.GetToolIDName();
                                    txtTools[indexToSet].Text = GetEventActionString(selectedTool, indexToSet);
                                    selectedTool.SetUserToolFromSettings(true, false);
                                    UpdateContentsFromSelectedTool();
                                }
                            }
                            GraphicWindow.SetFormTopMost(this);


                        }


                    }



                }

                /// <summary>
                /// Clears one event-action slot's group and ID names and empties its text box. The
                /// matching Remove button is found by reference.
                /// </summary>
                private void btnRemove_Click(Object sender, EventArgs e)
                {

                    if (selectedTool != null)
                    {
                        for (int i = 0; i < btnRemoves.Length; i++)
                        {

                            if (btnRemoves[i] == sender)
                            {
                                modified = true;
                                selectedTool.userActionToolGroupNames[i] = null;
                                selectedTool.userActionToolIDNames[i] = null;
                                txtTools[i].Text = string.Empty;
                                selectedTool.SetUserToolFromSettings(true, false);
                                break;
                            }
                        }
                    }

                }

                /// <summary>
                /// Tracks the selected tree node. Only a tool node sets selectedTool. Group nodes
                /// and an empty selection set it to null, which makes the refresh blank the editor.
                /// </summary>
                private void treeView1_AfterSelect(Object sender, TreeViewEventArgs e)
                {
                    if (treeView1.SelectedNode != null)
                    {
                        treeView1.SelectedNode.Text = treeView1.SelectedNode.Text;
                        
                    }




                    // The cast assumes every node in treeView1 is a ToolTreeNode. A null
                    // SelectedNode casts to null, which the next check handles.
                    ToolTreeNode selectedNode = (ToolTreeNode)treeView1.SelectedNode;



                    if (selectedNode != null && selectedNode.IsToolNode)
                    {
                        selectedTool = selectedNode.tool;
                    }
                    else
                    {

                        selectedTool = null;
                    }

                    UpdateContentsFromSelectedTool();

                    // The refresh above blanked txtToolName when no tool is selected. For a child
                    // group node, the internal name of that node's tool is written afterwards, so
                    // it is not wiped.
                    if (selectedNode != null && selectedNode.IsChildGroupNode)
                    {
                        txtToolName.Text = selectedNode.tool.toolNameInternal;
                    }

                }

                private void listViewTools_SelectedIndexChanged(Object sender, EventArgs e)
                {
                }

                /// <summary>
                /// Shared handler for the settings checkboxes. The guard flag stops it from writing
                /// back while UpdateContentsFromSelectedTool is setting the Checked values.
                /// </summary>
                private void cbxUserActionEnabled_CheckedChanged(Object sender, EventArgs e)
                {

                    if (selectedTool != null)
                    {
                        if (!updateToolSettingsFromUIDisabled)
                        {
                            modified = true;
                            UpdateToolSettingsFromUI();
                            txtToolDescription.Text = selectedTool.GetFixedFunctionHelpStringFromInHoldData();
                            selectedTool.SetUserToolFromSettings(true, false);

                        }


                    }


                }

                /// <summary>
                /// Loads the selected tool's in-hold state into the controls. It first resets every
                /// control to blank and enabled, then fills it in and disables whatever the tool
                /// does not allow. With no tool selected, only the reset happens.
                /// </summary>
                private void UpdateContentsFromSelectedTool()
                {
                    // Setting Checked below raises CheckedChanged. This flag makes those events
                    // skip UpdateToolSettingsFromUI until loading is complete.
                    updateToolSettingsFromUIDisabled = true;

                    txtToolName.Text = string.Empty;
                    txtToolDescription.Text = string.Empty;


                    // All option checkboxes start hidden. Only options with a non-empty label are
                    // shown again further down.
                    foreach (CheckBox c in cbxOptions)
                    {
                        c.Visible = false;
                    }
                    btnDelete.Enabled = false;
                    gbxMouseRemap.Enabled = true;

                    lblMB0.Enabled = true;
                    lblMB1.Enabled = true;
                    lblMB2.Enabled = true;
                    lblMB3.Enabled = true;
                    lblMB4.Enabled = true;

                    for (int i = 0; i < txtMBFunctions.Length; i++)
                    {
                        lblMBFunctions[i].Enabled = true;
                        txtMBFunctions[i].Text = string.Empty;
                        txtMBFunctions[i].Enabled = true;
                        btnSetMBFunctions[i].Enabled = true;
                        btnRemoveMBFunctions[i].Enabled = true;
                    }

                    for (int i = 0; i < txtTools.Length; i++)
                    {
                        lblEvents[i].Enabled = true;
                        txtTools[i].Text = string.Empty;
                        txtTools[i].Enabled = true;
                        btnSets[i].Enabled = true;
                        btnRemoves[i].Enabled = true;
                    }

                
                    // The blank, enabled state set above is what stays on screen when no tool is
                    // selected.
                    if(selectedTool != null)
                    {
                        StreamLineTool tool1 = selectedTool;
                        txtToolName.Text = tool1.toolNameInHold;


                        txtToolDescription.Text = tool1.GetFixedFunctionHelpStringFromInHoldData();




                        btnDelete.Enabled = selectedTool.isUserAddedStreamLineTool;



                        if (selectedTool.mouseRemapDisabled)
                        {
                            gbxMouseRemap.Enabled = false;

                            lblMB0.Enabled = false;
                            lblMB1.Enabled = false;
                            lblMB2.Enabled = false;
                            lblMB3.Enabled = false;
                            lblMB4.Enabled = false;


                        }



                        cbxNMBActionEnabled.Checked = tool1.nmbActionUserEnabledInHold;
                        cbxUserActionEnabled.Checked = tool1.userActionEnabledInHold;
                        cbxActivateNMBActionOnActivated.Checked = tool1.activateNMBActionOnActivatedInHold;
                        cbxCanOpenWhenVisualTooOn.Checked = tool1.canOpenWhenVisualToolOnInHold;
                        cbxCanOpenOnlyWhenRetopoToolOn.Checked = tool1.canOpenOnlyWhenRetopoToolOnInHold;
                        cbxAllowTappedToStayLive.Checked = tool1.allowTappedToStayLiveInHold;
                        cbxAllowDynamicTappedToStayLive.Checked = tool1.allowDynamicTappedToStayLiveInHold;
                        cbxAllowEventActionOnHighlighted.Checked = tool1.allowEventActionOnHighlightedInHold;

                        // This reverses the codes used in lblMB_DragDrop: 0 LMB, 1 MMB, 2 RMB, 3
                        // X1, 4 X2. A code outside 0 to 4 leaves the label's previous caption in
                        // place.
                        for (int i = 0; i < selectedTool.mouseMappings.Length; i++)
                        {
                            int mapping = selectedTool.mouseMappingsInHold[i];

                            if (mapping == 0)
                            {
                                lblMBs[i].Text = "LMB";
                            }
                            else if (mapping == 1)
                            {
                                lblMBs[i].Text = "MMB";
                            }
                            else if (mapping == 2)
                            {
                                lblMBs[i].Text = "RMB";
                            }
                            else if (mapping == 3)
                            {
                                lblMBs[i].Text = "X1";
                            }
                            else if (mapping == 4)
                            {
                                lblMBs[i].Text = "X2";
                            }
                        }

                        // Option i is shown and filled only when its label string is non-null and
                        // non-empty. The same test in UpdateToolSettingsFromUI decides which
                        // options are read back.
                        for (int i = 0; i < selectedTool.options.Length; i++)
                        {


                            if (selectedTool.optionStrings[i] != null && selectedTool.optionStrings[i] != String.Empty)
                            {
                                cbxOptions[i].Visible = true;

                                cbxOptions[i].Text = selectedTool.optionStrings[i];

                                cbxOptions[i].Checked = selectedTool.optionsInHold[i];
                            }
                        }










                        // A slot whose basic tool is unresolved keeps the empty text set earlier.
                        // Uncustomizable slots are disabled whether or not they have a tool.
                        for (int i = 0; i < tool1.basicTools.Length; i++)
                        {
                            if (tool1.basicTools[i] != null)
                            {
                                txtMBFunctions[i].Text = GetBasicFunctionString(tool1, i);
                            }

                            if (tool1.basicToolUncustomizables[i])
                            {
                                lblMBFunctions[i].Enabled = false;
                                txtMBFunctions[i].Enabled = false;
                                btnSetMBFunctions[i].Enabled = false;
                                btnRemoveMBFunctions[i].Enabled = false;
                            }
                        }



                        for (int i = 0; i < tool1.userTools.Length; i++)
                        {

                            if (tool1.userTools[i] != null)
                            {
                                txtTools[i].Text = GetEventActionString(tool1, i);
                            }

                            if (tool1.userToolUncustomizables[i])
                            {
                                lblEvents[i].Enabled = false;
                                txtTools[i].Enabled = false;
                                btnSets[i].Enabled = false;
                                btnRemoves[i].Enabled = false;
                            }
                        }



                    }

                    // The guard is cleared only at the end, so checkbox edits made by the user
                    // after loading are saved again.
                    updateToolSettingsFromUIDisabled = false;

    

                    
                }
                


                /// <summary>
                /// Copies the checkbox states into the selected tool's in-hold fields. It does
                /// nothing while the guard flag is set or no tool is selected.
                /// </summary>
                private void UpdateToolSettingsFromUI()
                {
                    if (selectedTool != null && !updateToolSettingsFromUIDisabled)
                    {

                        selectedTool.nmbActionUserEnabledInHold = cbxNMBActionEnabled.Checked;
                        selectedTool.userActionEnabledInHold = cbxUserActionEnabled.Checked;
                        selectedTool.activateNMBActionOnActivatedInHold = cbxActivateNMBActionOnActivated.Checked;
                        selectedTool.canOpenWhenVisualToolOnInHold = cbxCanOpenWhenVisualTooOn.Checked;
                        selectedTool.canOpenOnlyWhenRetopoToolOnInHold = cbxCanOpenOnlyWhenRetopoToolOn.Checked;
                        selectedTool.allowTappedToStayLiveInHold = cbxAllowTappedToStayLive.Checked;
                        selectedTool.allowDynamicTappedToStayLiveInHold = cbxAllowDynamicTappedToStayLive.Checked;
                        selectedTool.allowEventActionOnHighlightedInHold = cbxAllowEventActionOnHighlighted.Checked;

                        // Hidden options, those without a label string, are skipped, so their
                        // in-hold values are left unchanged.
                        for (int i = 0; i < selectedTool.options.Length; i++)
                        {
                            if (selectedTool.optionStrings[i] != null && selectedTool.optionStrings[i] != String.Empty)
                            {

                                selectedTool.optionsInHold[i] = cbxOptions[i].Checked;
                            }
                        }




                    }
                }

                /// <summary>
                /// Builds the display text "group  &gt;&gt;  option name" for a basic-function
                /// slot. Callers only use it for slots whose basicTools entry is non-null, because
                /// the option name is read from that entry.
                /// </summary>
                private String GetBasicFunctionString(StreamLineTool tool, int functionIndex)
                {
                    if (tool != null)
                    {
                        return tool.basicToolGroupNames[functionIndex] + "  >>  " + tool.basicTools[functionIndex].OptionName;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }

                /// <summary>
                /// Builds "group &gt;&gt; tool name" for an event slot from the resolved user tool.
                /// It returns an empty string for a null tool, an index past the end, or an empty
                /// slot.
                /// </summary>
                private String GetEventActionString(StreamLineTool tool, int eventIndex)
                {

                    if (tool != null && eventIndex < tool.userTools.Length && tool.userTools[eventIndex] != null)
                    {

                        return tool.userTools[eventIndex].groupName + " >> " + tool.userTools[eventIndex].GetToolName();
                    }
                    else
                    {
                        return String.Empty;
                    }

                }


                /// <summary>
                /// Turns the tree's pure group nodes into StreamLineToolGroup objects. The first
                /// pass creates one group per node, in the same order. The second pass links each
                /// group to its parent by matching the parent node's text against the group names.
                /// </summary>
                private ArrayList CollectGroupSettings()
                {
                    ArrayList groups = new ArrayList();

                    ArrayList groupNodes = GetAllGroupNodes();

                    foreach (ToolTreeNode node in groupNodes)
                    {
                        StreamLineToolGroup group = new StreamLineToolGroup(node.Text);
                        groups.Add(group);
                    }


                    for (int i = 0; i < groupNodes.Count; i++)
                    {
                        ToolTreeNode node = (ToolTreeNode)groupNodes[i];
                        StreamLineToolGroup groupToConfigure = (StreamLineToolGroup)groups[i];

                        // Top-level nodes have no Parent and keep a null parent group. When
                        // several groups share a name, the first match other than the group itself
                        // is used.
                        if (node.Parent != null)
                        {
                            foreach (StreamLineToolGroup group1 in groups)
                            {
                                if (group1 != groupToConfigure && group1.name == node.Parent.Text)
                                {
                                    groupToConfigure.parent = group1;

                                    break;
                                }
                            }
                        }



                    }



                    return groups;



                }






                /// <summary>
                /// Searches the subtree under parentNode depth-first for childNode by reference.
                /// parentNode itself is not tested.
                /// </summary>
                private bool Contains(TreeNode parentNode, TreeNode childNode)
                {
                    foreach (TreeNode child in parentNode.Nodes)
                    {
                        if (child == childNode)
                        {
                            return true;
                        }

                        if (Contains(child, childNode))
                        {
                            return true;
                        }

                    }

                    return false;


                }

                /// <summary>
                /// Sorts the top level first (the null argument), then sorts every subtree
                /// recursively.
                /// </summary>
                private void SortNodes()
                {

                    SortNodesOnePass(null);
                    foreach (TreeNode node in treeView1.Nodes)
                    {
                        SortNodes(node);
                    }

                }

                /// <summary>
                /// Sorts this node's children, then recurses into each child, so the whole subtree
                /// ends up ordered.
                /// </summary>
                private void SortNodes(TreeNode node)
                {



                    SortNodesOnePass(node);

                    foreach (TreeNode child in node.Nodes)
                    {
                        SortNodes(child);
                    }

                }

                /// <summary>
                /// Reorders one level of the tree so that pure group nodes come first and all other
                /// nodes follow, with each part ordered by ToolTreeNodeSortClass. Children of a
                /// child group node are never reordered.
                /// </summary>
                private void SortNodesOnePass(TreeNode node)
                {

                    if (node != null)
                    {
                        if (((ToolTreeNode)node).IsChildGroupNode)
                        {
                            return;
                        }
                    }



                    // The selection is saved because clearing and re-adding the nodes below would
                    // lose it.
                    TreeNode pinnedNode = treeView1.SelectedNode;
                   



                    ArrayList pureGroupNodes = new ArrayList();
                    ArrayList impureGroupNodes = new ArrayList();



                    TreeNodeCollection nodes;

                    if (node != null)
                    {

                        nodes = node.Nodes;

                    }
                    else
                    {
                        nodes = treeView1.Nodes;
                    }

                    if (nodes.Count > 1)
                    {

                        // Two checks decide whether a re-sort is needed: neighbouring texts out of
                        // order under a case-sensitive compare, or a non-pure node directly before
                        // a pure one. If neither holds, the level is left alone.
                        bool requiresSorting = false;
                        for (int i = 0; i < nodes.Count - 1; i++)
                        {

                            if (String.Compare(nodes[i].Text, nodes[i + 1].Text, false) > 0)
                            {

                                requiresSorting = true;
                                break;
                            }
                        }

                        for (int i = 0; i < nodes.Count - 1; i++)
                        {

                            ToolTreeNode node1 = (ToolTreeNode)nodes[i];
                            ToolTreeNode node2 = (ToolTreeNode)nodes[i + 1];
                            if (!node1.IsPureGroupNode && node2.IsPureGroupNode)
                            {
                                requiresSorting = true;

                                break;
                            }

                        }


                        if (requiresSorting)
                        {
                            foreach (TreeNode childNode in nodes)
                            {
                                if (!((ToolTreeNode)childNode).IsPureGroupNode)
                                {
                                    impureGroupNodes.Add(childNode);
                                }
                                else
                                {
                                    pureGroupNodes.Add(childNode);
                                }

                            }

                            pureGroupNodes.Sort(new ToolTreeNodeSortClass());
                            impureGroupNodes.Sort(new ToolTreeNodeSortClass());


                            // The nodes are removed and added back in the new order, not moved in
                            // place. This is why the saved selection has to be restored below.
                            nodes.Clear();

                            foreach (TreeNode child in pureGroupNodes)
                            {
                                nodes.Add(child);
                            }

                            foreach (TreeNode child in impureGroupNodes)
                            {
                                nodes.Add(child);
                            }

                     
                            treeView1.SelectedNode = pinnedNode;

                            if (treeView1.SelectedNode != null)
                            {
                                treeView1.SelectedNode.EnsureVisible(); 
                            }
                        }





                    }





                }


                /// <summary>
                /// Collects every pure group node in the tree in pre-order, starting from each root
                /// node.
                /// </summary>
                private ArrayList GetAllGroupNodes()
                {
                    ArrayList ret = new ArrayList();
                    foreach (ToolTreeNode node in treeView1.Nodes)
                    {

                        GetGroupNodes(node, ret);

                    }

                    return ret;
                }

                /// <summary>
                /// Adds node and recurses only when it is a pure group node, so tool nodes, and
                /// anything beneath them, are never collected.
                /// </summary>
                private void GetGroupNodes(ToolTreeNode node, ArrayList nodes)
                {
                    if (node.IsPureGroupNode)
                    {
                        nodes.Add(node);

                        foreach (ToolTreeNode treeNode in node.Nodes)
                        {

                            GetGroupNodes(treeNode, nodes);
                        }
                    }



                }




            }






        }






    }
}
