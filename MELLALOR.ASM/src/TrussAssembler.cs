/*
 * Merges the end nodes of a set of bars into one shared node list. A bar end within 0.001 of a
 * node already collected reuses that node; otherwise the bar's own end node object joins the list.
 * Supports are then attached to every node at their location. Each bar's Start and End are then
 * replaced by the collected nodes found at those positions, so bars meeting at a point share one
 * TrussNode. Node order follows first appearance, start before end.
 */
using System;
using System.Collections.Generic;

namespace MELLALOR.ASM
{
    public class TrussAssembler
    {
        public List<TrussNode> Assemble(List<Truss> trusses, List<Support> supports)
        {
            List<TrussNode> nodes = new List<TrussNode>();
            foreach (var t in trusses)
            {
                bool startFound = false;
                bool endFound = false;
                foreach (var node in nodes)
                {
                    // Matching is by distance, not by reference, so separate node objects at the
                    // same point merge.
                    if (node.Location.IsCloseEnough(t.Start.Location))
                        startFound = true;
                    if (node.Location.IsCloseEnough(t.End.Location))
                        endFound = true;
                    if (startFound && endFound)
                        break;
                }
                if (!startFound)
                    nodes.Add(t.Start);
                if (!endFound)
                    nodes.Add(t.End);
            }

            int founds = 0;
            foreach (var node in nodes)
            {
                foreach (var support in supports)
                {
                    if(support.Location.IsCloseEnough(node.Location))
                    {
                        // If several supports match one node, the last one is kept, but every
                        // match still counts.
                        node.Support = support;
                        founds++;
                    }
                }
            }
            // founds counts matches, not supports, so one support matching two nodes counts twice.
            if (founds < supports.Count)
                throw new Exception("NotAllSupportsFound");

            for (int i = 0; i < trusses.Count; i++)
            {
                Truss t = trusses[i];
                TrussNode startNode = null;
                TrussNode endNode = null;

                foreach (var node in nodes)
                {
                    if (node.Location.IsCloseEnough(t.Start.Location))
                        startNode = node;
                    if (node.Location.IsCloseEnough(t.End.Location))
                        endNode = node;
                    // Both ends are rebound together, and only once each end has a match.
                    if (startNode != null && endNode != null)
                    {
                        t.Start = startNode;
                        t.End = endNode;
                        break;
                    }
                }
                if (startNode == null || endNode == null)
                    throw new Exception("Node Not Found.");
            }
            return nodes;
        }


    }
}
