/*
 * Expands three export lists (stream line tools, composite tools and radial menu units) so that
 * each also holds the operations its items reference. Each Find method walks only its own kind
 * breadth-first and follows its references transitively. References of the other two kinds are
 * appended to the matching lists and raise the matching ref flag, but they are not expanded here.
 * The name properties pick table and group names, adding an "R3F" suffix when
 * AbstractGraphicWindow.IsRocket3D is set.
 */
using System;
using System.Collections;
using System.Reflection.Emit;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using static LanlaNor.AnimationDesign.ModelDesigner;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : UserControl
    {
        //finds all the stream line tools that need to be exported
        //including the composite tools and radial menus they refer to
        private static void FindStreamLineToolsToExport(ArrayList streamLineTools,
            ref bool streamLineToolsChanged, ArrayList compositeTools,
            ref bool compositeToolsChanged, ArrayList radialMenuUnits,
            ref bool radialMenuUnitsChanged)
        {
            // Collects every stream line tool reached so far, with no reference repeated: the
            // inputs first in their given order, then each later layer in discovery order.
            ArrayList finalProcessed = new ArrayList();

            // Holds the current breadth-first layer; it starts as a copy of the input so the input
            // list is not changed while it is being walked.
            ArrayList toProcess = new ArrayList();

            // The foreach casts each element, so an element that is not a StreamLineTool throws
            // InvalidCastException here.
            foreach (StreamLineTool tool in streamLineTools)
            {
                toProcess.Add(tool);
            }

            // Each pass handles one layer; the loop ends when a layer finds no idName that is not
            // already known.
            while (toProcess.Count > 0)
            {
                // The layer is recorded before its references are scanned, so a tool that
                // references itself is matched by idName below and never queued again.
                foreach (StreamLineTool tool in toProcess)
                {
                    if (!finalProcessed.Contains(tool))
                        finalProcessed.Add(tool);
                }

                // Collects the next layer; it is also searched below so that two tools in one
                // layer referring to the same tool queue it only once.
                ArrayList newToProcess = new ArrayList();

                foreach (StreamLineTool startTool in toProcess)
                {
                    ArrayList currentSLTs = new ArrayList();

                    // A tool with a non-empty representingOperations list is not scanned itself;
                    // its represented tools are scanned in its place.
                    if (startTool.representingOperations != null &&
                        startTool.representingOperations.Count > 0)
                    {

                        // This aliases the tool's own list rather than copying it; the loop below
                        // only reads it, so the tool is left unchanged.
                        currentSLTs = startTool.representingOperations;

                    }
                    else
                        currentSLTs.Add(startTool);

                    foreach (StreamLineTool sLTool in currentSLTs)
                    {
                        ArrayList userTools = new ArrayList();

                        // Null slots in userTools are skipped so the flag checks below never
                        // dereference null.
                        foreach (ShortCutOperation tou in sLTool.userTools)
                        {
                            if (tou != null)
                            {
                                userTools.Add(tou);
                            }
                        }

                        // The flags are tested in a fixed order (composite, stream line, radial),
                        // so an operation with more than one flag set goes only to the first
                        // branch that matches.
                        foreach (ShortCutOperation u in userTools)
                        {
                            //handle another step of added items
                            if (u.isCompositeTool)
                            {
                                // Contains uses Equals, so this check works on object identity
                                // unless the type overrides Equals, whereas the stream line branch
                                // below compares idName.
                                if (compositeTools.Contains(u) == false)
                                {
                                    // Tells the caller that the composite list grew and may now
                                    // have references of its own that still need expanding.
                                    compositeToolsChanged = true;
                                    compositeTools.Add(u);
                                }
                            }
                            else if (u.isStreamLineTool)
                            {
                                //have to ignore those that would create topological loops

                                bool found = false;

                                //search for the tool in finalProcessed, or newToProcess lists
                                for (int sf = 0; sf < 2; sf++)
                                {
                                    // Looks in finalProcessed first (sf == 0) and then in
                                    // newToProcess (sf == 1), and stops at the first idName match.
                                    // For example, if A references B and B references A, then B is
                                    // queued from A, and when B is scanned A is found in
                                    // finalProcessed, so the walk stops.
                                    foreach (StreamLineTool fs in sf == 0 ? finalProcessed : newToProcess)
                                    {
                                        if (fs.idName == u.idName)
                                        {
                                            found = true;

                                            break;
                                        }
                                    }

                                    if (found)
                                        break;
                                }

                                //the item needs to be found and exported
                                if (found == false)
                                {
                                    // The operation is queued as it is, and the next pass casts it
                                    // to StreamLineTool, so it has to be a StreamLineTool
                                    // instance.
                                    newToProcess.Add(u);
                                }
                            }
                            else if (u.isRadialMenuUnit)
                            {
                                // Radial menu units found here are only added by reference; any
                                // references they hold are followed only by
                                // FindRadialMenuUnitsToExport.
                                if (radialMenuUnits.Contains(u) == false)
                                {
                                    radialMenuUnitsChanged = true;
                                    radialMenuUnits.Add(u);
                                }
                            }
                        }
                    }
                }

                // The new layer replaces the old one; since only unseen idNames are queued, each
                // idName is processed at most once.
                toProcess = newToProcess;
            }

            //if different, then modify original
            if (streamLineTools.Count != finalProcessed.Count)
            {
                streamLineToolsChanged = true;

                // The caller's list object is cleared and refilled rather than replaced, so any
                // other holder of the same reference sees the expanded contents.
                streamLineTools.Clear();

                foreach (StreamLineTool u in finalProcessed)
                {
                    streamLineTools.Add(u);
                }
            }

        }

        private static void FindCompositeToolsToExport(ArrayList streamLineTools,
            ref bool streamLineToolsChanged, ArrayList compositeTools, 
            ref bool compositeToolsChanged, ArrayList radialMenuUnits,
            ref bool radialMenuUnitsChanged)
        {
            // Same breadth-first scheme as the stream line walk, applied to composite operations
            // and keyed on idName.
            ArrayList finalProcessed = new ArrayList();

            ArrayList toProcess = new ArrayList();

            // Each element is cast to ShortCutToolManager.CompositeOperation; any other type
            // throws here.
            foreach (ShortCutToolManager.CompositeOperation tool in compositeTools)
            {
                toProcess.Add(tool);
            }

            while (toProcess.Count > 0)
            {
                foreach (ShortCutToolManager.CompositeOperation tool in toProcess)
                {
                    if (!finalProcessed.Contains(tool))
                        finalProcessed.Add(tool);
                }

                ArrayList newToProcess = new ArrayList();

                foreach (ShortCutToolManager.CompositeOperation cTool in toProcess)
                {
                    // Both operation lists of a composite, tools1 (x == 0) and then tools2 (x ==
                    // 1), are scanned for references.
                    for (int x = 0; x < 2; x++)
                    {
                        foreach (ShortCutOperation u in x == 0 ? cTool.tools1 : cTool.tools2)
                        {
                            if (u.isCompositeTool)
                            {
                                //have to ignore those that would create topological loops

                                bool found = false;

                                //search for the tool in finalProcessed, or newToProcess lists
                                for (int sf = 0; sf < 2; sf++)
                                {
                                    // Composite-to-composite references are deduplicated by idName
                                    // across the processed set and the pending layer, which stops
                                    // cycles such as C1 → C2 → C1.
                                    foreach (ShortCutToolManager.CompositeOperation fcT in sf == 0 ? finalProcessed : newToProcess)
                                    {
                                        if (fcT.idName == u.idName)
                                        {
                                            found = true;

                                            break;
                                        }
                                    }

                                    if (found)
                                        break;
                                }

                                //the item needs to be found and exported
                                if (found == false)
                                {
                                    // Queued for the next pass, which casts it to
                                    // CompositeOperation.
                                    newToProcess.Add(u);
                                }
                            }
                            else if (u.isStreamLineTool)
                            {
                                // Stream line tools reached from a composite are appended to the
                                // caller's list but not expanded; the raised flag reports the
                                // growth.
                                if (streamLineTools.Contains(u) == false)
                                {
                                    streamLineToolsChanged = true;
                                    streamLineTools.Add(u);
                                }
                            }
                            else if (u.isRadialMenuUnit)
                            {
                                // Radial menu units referenced by a composite are recorded in the
                                // same way, by Equals-based Contains.
                                if (radialMenuUnits.Contains(u) == false)
                                {
                                    radialMenuUnitsChanged = true;
                                    radialMenuUnits.Add(u);
                                }
                            }
                        }
                    }
                }

                toProcess = newToProcess;
            }

            //if different, then modify original
            if (compositeTools.Count != finalProcessed.Count)
            {
                compositeToolsChanged = true;

                compositeTools.Clear();

                foreach (ShortCutToolManager.CompositeOperation u in finalProcessed)
                {
                    compositeTools.Add(u);
                }
            }
        }


        private static void FindRadialMenuUnitsToExport(ArrayList streamLineTools,
            ref bool streamLineToolsChanged, ArrayList compositeTools,
            ref bool compositeToolsChanged, ArrayList radialMenuUnits,
            ref bool radialMenuUnitsChanged)
        {
            // Same breadth-first scheme again, this time following radial-menu-to-radial-menu
            // references by idName.
            ArrayList finalProcessed = new ArrayList();

            ArrayList toProcess = new ArrayList();

            foreach (RadialMenuUnit tool in radialMenuUnits)
            {
                toProcess.Add(tool);
            }

            while (toProcess.Count > 0)
            {
                foreach (RadialMenuUnit tool in toProcess)
                {
                    if (!finalProcessed.Contains(tool))
                        finalProcessed.Add(tool);
                }

                ArrayList newToProcess = new ArrayList();

                foreach (RadialMenuUnit sTool in toProcess)
                {
                    ArrayList currentSLTs = new ArrayList();                    
                    
                    // As with stream line tools, a non-empty representingOperations list stands in
                    // for the unit itself, and its entries must be RadialMenuUnit instances.
                    if (sTool.representingOperations != null && 
                        sTool.representingOperations.Count > 0)
                    {
                        currentSLTs = sTool.representingOperations;
                        
                    }
                    else
                        currentSLTs.Add(sTool);

                    foreach (RadialMenuUnit sLTool in currentSLTs)
                    {
                        // Whatever GetAllRelatedShortcutOperations returns is sorted by the same
                        // flag order: composite, stream line, radial.
                        foreach (ShortCutOperation u in sLTool.GetAllRelatedShortcutOperations())
                        {
                            if (u.isCompositeTool)
                            {
                                // References of the other two kinds are only appended and flagged,
                                // not expanded.
                                if (compositeTools.Contains(u) == false)
                                {
                                    compositeToolsChanged = true;
                                    compositeTools.Add(u);
                                }
                            }
                            else if (u.isStreamLineTool)
                            {
                                if (streamLineTools.Contains(u) == false)
                                {
                                    streamLineToolsChanged = true;
                                    streamLineTools.Add(u);
                                }
                            }
                            else if (u.isRadialMenuUnit)
                            {
                                //have to ignore those that would create topological loops

                                bool found = false;

                                //search for the tool in finalProcessed, or newToProcess lists
                                for (int sf = 0; sf < 2; sf++)
                                {
                                    // Nested radial menu references are checked by idName against
                                    // the processed units and the pending layer, so a menu that
                                    // links back to an ancestor stops the walk.
                                    foreach (RadialMenuUnit fu in sf == 0 ? finalProcessed : newToProcess)
                                    {
                                        if (fu.idName == u.idName)
                                        {
                                            found = true;

                                            break;
                                        }
                                    }

                                    if (found)
                                        break;
                                }

                                //the item needs to be found and exported
                                if (found == false)
                                {
                                    // The next pass casts this to RadialMenuUnit and scans its
                                    // related operations in turn.
                                    newToProcess.Add(u);
                                }
                            }
                        }
                    }
                }

                toProcess = newToProcess;
            }

            //if different, then modify original
            if (radialMenuUnits.Count != finalProcessed.Count)
            {
                radialMenuUnitsChanged = true;

                radialMenuUnits.Clear();

                foreach (RadialMenuUnit u in finalProcessed)
                {
                    radialMenuUnits.Add(u);
                }
            }
        }

        /// <summary>
        /// Each name property below returns one of two fixed strings based on
        /// AbstractGraphicWindow.IsRocket3D; the Rocket3D variant is the same name with "R3F"
        /// appended.
        /// </summary>
        private static string WindowTableExportName
        {
            get
            {
                // The flag is read on every get, so the name follows the current value of
                // IsRocket3D rather than the value it had when first read.
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "WindowTableExportR3F";
                }
                else
                {
                    return "WindowTableExport";
                }
            }
        }

        private static string GroupTableExportName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "GroupTableExportR3F";
                }
                else
                {
                    return "GroupTableExport";
                }
            }
        }

        private static string ButtonTableExportName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "ButtonTableExportR3F";
                }
                else
                {
                    return "ButtonTableExport";
                }
            }
        }

        /// <summary>
        /// Same two-way choice for the stream line tool group name.
        /// </summary>
        private static string StreamLineToolGroupName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "StreamLineToolGroupR3F";
                }
                else
                {
                    return "StreamLineToolGroup";
                }
            }
        }

        /// <summary>
        /// The spelling "Cutomize" is part of the returned string, so any table looked up by this
        /// name has to use the same spelling.
        /// </summary>
        private static string StreamLineToolCutomizeInfoTableName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "StreamLineToolCutomizeInfoTableR3F";
                }
                else
                {
                    return "StreamLineToolCutomizeInfoTable";
                }
            }
        }

        private static string StreamLineToolUserToolsTableName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "StreamLineToolUserToolsTableR3F";
                }
                else
                {
                    return "StreamLineToolUserToolsTable";
                }
            }
        }

        /// <summary>
        /// The composite tool names below follow the same pattern, with and without the "R3F"
        /// suffix.
        /// </summary>
        private static string CompositeToolGroupName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "CompositeToolGroupR3F";
                }
                else
                {
                    return "CompositeToolGroup";
                }
            }
        }

        private static string CompositeToolsName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "CompositeToolsR3F";
                }
                else
                {
                    return "CompositeTools";
                }
            }
        }

        private static string CompositeToolSettingsName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "CompositeToolSettingsR3F";
                }
                else
                {
                    return "CompositeToolSettings";
                }
            }
        }

        /// <summary>
        /// The "2" is part of both returned strings, which keeps this name apart from
        /// CompositeToolSettingsName.
        /// </summary>
        private static string CompositeToolSettings2Name
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "CompositeToolSettings2R3F";
                }
                else
                {
                    return "CompositeToolSettings2";
                }
            }
        }

        /// <summary>
        /// The radial menu group and menu info names also follow the same IsRocket3D pattern.
        /// </summary>
        private static string RadialMenuGroupName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "RadialMenuGroupR3F";
                }
                else
                {
                    return "RadialMenuGroup";
                }
            }
        }

        private static string MenuInfoName
        {
            get
            {
                if (AbstractGraphicWindow.IsRocket3D)
                {
                    return "MenuInfoR3F";
                }
                else
                {
                    return "MenuInfo";
                }
            }
        }

    }
}
