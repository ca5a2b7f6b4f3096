/*
 * Represents a truss joint: its location, an optional support, the equation numbers of its three
 * translations, and its computed displacement. Index starts at -1. CoordNumbers starts empty and
 * must hold X, Y, Z entries before Truss.GetDegreeOfFreedoms reads it.
 */
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;

namespace MELLALOR.ASM
{
    public class TrussNode
    {
        public int Index = -1;
        public Point3D Location;
        public List<int> CoordNumbers = new List<int>();
        public Support Support;
        public Displacement Displacement = new Displacement(0, 0, 0);

        public TrussNode(Point3D location)
        {
            Location = location;
        }

        public bool IsSupported => Support != null;

        public int DOF
        {
            get
            {
                // An unsupported node has all three translations free. A supported node counts
                // only its Free components, from 0 when fully fixed up to 3.
                if (!IsSupported)
                {
                    return 3;
                }
                else
                {
                    int result = 0;
                    if (Support.Ux == Restraint.Free)
                        result++;
                    if (Support.Uy == Restraint.Free)
                        result++;
                    if (Support.Uz == Restraint.Free)
                        result++;
                    return result;
                }
            }
        }
        public override string ToString()
        {
            return $"Node:{Index}, AT:{Location}";
        }
        public TrussNode Clone()
        {
            // The clone shares the same Support object but gets a new, empty CoordNumbers list and
            // a zero Displacement.
            return new TrussNode(Location) { Index = Index, Support = Support };
        }
    }
}
