using System;
using System.Collections;
using LanlaNor;
using FaceCutPointHolder = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPointHolder;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Links of h to other holders of the list.</summary>
        static int CountLinksInList(FaceCutPointHolder h, Hashtable inList)
        {
            int n = 0;
            foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
            {
                if (inList.ContainsKey(adj)) n++;
            }
            return n;
        }

        /// <summary>
        /// Checks how far the cut lines through the holders of p divide it. Every link is added
        /// once to cutLines as a two-holder list; isolatedCount counts holders without links
        /// (border holders only with countIsolatedBorderPoints), danglingCount inner holders with
        /// one link and junctionCount holders with more than two. notDivided is set when an
        /// isolated or dangling holder remains or a group of lines touches no border; groups
        /// receives all connection groups.
        /// </summary>
        public static void AnalyzePolygonBooleanCut(bool countIsolatedBorderPoints, Component component, Polygon p, ArrayList faceCutPointHolders, ArrayList cutLines,
            ref int isolatedCount, ref int danglingCount, ref int junctionCount, out bool notDivided, out ArrayList groups)
        {
            Hashtable inList = new Hashtable();
            foreach (FaceCutPointHolder h in faceCutPointHolders)
            {
                inList[h] = true;
            }
            Hashtable lineDone = new Hashtable();
            notDivided = false;
            foreach (FaceCutPointHolder h in faceCutPointHolders)
            {
                bool onBorder = IsFaceCutPointHolderOnPolygonBorder(p, h);
                int links = CountLinksInList(h, inList);
                if (links == 0 && (!onBorder || countIsolatedBorderPoints))
                {
                    isolatedCount++;
                    notDivided |= !onBorder;
                }
                else if (links == 1 && !onBorder)
                {
                    danglingCount++;
                    notDivided = true;
                }
                else if (links > 2)
                {
                    junctionCount++;
                }
                foreach (FaceCutPointHolder adj in h.adjCutPointHolders)
                {
                    if (inList.ContainsKey(adj) && !lineDone.ContainsKey(adj))
                    {
                        ArrayList line = new ArrayList();
                        line.Add(h);
                        line.Add(adj);
                        cutLines.Add(line);
                    }
                }
                lineDone[h] = true;
            }
            groups = RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, true);
            if (RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, false).Count > 0)
            {
                notDivided = true;
            }
        }

        /// <summary>
        /// The cut lines of p hanging from its border with a loose inner end: for each inner
        /// holder with a single link, the chain from it to the first holder on the border or at
        /// a junction (that holder last). Chains of groups that never reach the border are left
        /// out.
        /// </summary>
        static ArrayList RetrieveSideGroup(Polygon p, ArrayList faceCutPointHolders)
        {
            ArrayList sideGroups = new ArrayList();
            Hashtable inList = new Hashtable();
            foreach (FaceCutPointHolder h in faceCutPointHolders)
            {
                inList[h] = true;
            }
            Hashtable floating = new Hashtable();
            foreach (ArrayList g in RetrievePolygonFaceCutConnectionGroups(p, faceCutPointHolders, false))
            {
                foreach (FaceCutPointHolder h in g) floating[h] = true;
            }
            foreach (FaceCutPointHolder end in faceCutPointHolders)
            {
                if (floating.ContainsKey(end) || IsFaceCutPointHolderOnPolygonBorder(p, end) || CountLinksInList(end, inList) != 1)
                {
                    continue;
                }
                ArrayList chain = new ArrayList();
                chain.Add(end);
                FaceCutPointHolder prev = null, cur = end;
                while (true)
                {
                    FaceCutPointHolder next = null;
                    foreach (FaceCutPointHolder adj in cur.adjCutPointHolders)
                    {
                        if (adj != prev && inList.ContainsKey(adj) && !chain.Contains(adj))
                        {
                            next = adj;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        break;
                    }
                    chain.Add(next);
                    if (IsFaceCutPointHolderOnPolygonBorder(p, next) || CountLinksInList(next, inList) > 2)
                    {
                        break;
                    }
                    prev = cur;
                    cur = next;
                }
                sideGroups.Add(chain);
            }
            return sideGroups;
        }
    }
}
