/*
 * Models a straight two-node bar of a 3D pin-jointed truss. It provides the axial stiffness EA/L,
 * a 6x6 global stiffness matrix built from the three direction cosines, a 2x2 axial matrix, and a
 * 2x6 rotation from the six end translations to the two axial ones. GetDegreeOfFreedoms reads each
 * node's CoordNumbers, so those must already hold the equation numbers. Line is built once in the
 * constructor, so every geometric member uses those original end points.
 */
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;

namespace MELLALOR.ASM
{
    public class Truss
    {
        public double E;
        public double A;
        /// <summary>
        /// Used only by the buckling methods. The constructor leaves them at zero, so the buckling
        /// strengths are zero until these are set.
        /// </summary>
        public double Iyy;
        public double Izz;

        public double Allowed_σ;
        public Line3D Line;
        public TrussNode Start;
        public TrussNode End;
        public TrussForce Force;

        public Truss(TrussNode start, TrussNode end, double modulus, double area)
        {
            E = modulus;
            A = area;
            Start = start;
            End = end;
            // Line is fixed from the initial node locations. Assigning a new Start or End later
            // does not update it.
            Line = new Line3D(Start.Location, end.Location);
        }
        public double EA
        {
            get
            {
                return E * A;
            }
        }
        public double Length => Line.Length;
        public double Volume
        {
            get
            {
                return A * Length;
            }
        }

        /// <summary>
        /// Count of free translations over both ends, between 0 and 6: the length of
        /// GetDegreeOfFreedoms.
        /// </summary>
        public int DOF
        {
            get
            {
                int result = 0;
                result += Start.DOF;
                result += End.DOF;
                return result;
            }
        }

        public double[,] GetGlobalStiffnessMatrix()
        {
            // A zero length (coincident ends) gives infinite or NaN entries, not an exception.
            double length = Length;
            double axialStiffness = EA / length;
            // l, m and n are direction cosines. For a bar from (0,0,0) to (3,4,0), L=5 gives
            // l=0.6, m=0.8 and n=0.
            double l = (Line.EndPoint.X - Line.StartPoint.X) / length;
            double m = (Line.EndPoint.Y - Line.StartPoint.Y) / length;
            double n = (Line.EndPoint.Z - Line.StartPoint.Z) / length;
            // With the example above and EA/L=20000, v1=7200, v2=12800, v4=9600, and v3, v5 and v6
            // are 0.
            var v1 = l * l * axialStiffness;
            var v2 = m * m * axialStiffness;
            var v3 = n * n * axialStiffness;
            var v4 = l * m * axialStiffness;
            var v5 = l * n * axialStiffness;
            var v6 = m * n * axialStiffness;
            double[,] mat = new double[6, 6];

            // Indices 0-2 are the start node's X,Y,Z and 3-5 the end node's. The same-node blocks
            // are +T and the cross blocks -T, so the matrix is symmetric. Each row sums to zero,
            // so moving both ends by the same amount gives no force.
            mat[0, 0] = v1; mat[0, 1] = v4; mat[0, 2] = v5;
            mat[1, 0] = v4; mat[1, 1] = v2; mat[1, 2] = v6;
            mat[2, 0] = v5; mat[2, 1] = v6; mat[2, 2] = v3;

            mat[0, 3] = -v1; mat[0, 4] = -v4; mat[0, 5] = -v5;
            mat[1, 3] = -v4; mat[1, 4] = -v2; mat[1, 5] = -v6;
            mat[2, 3] = -v5; mat[2, 4] = -v6; mat[2, 5] = -v3;

            mat[3, 0] = -v1; mat[3, 1] = -v4; mat[3, 2] = -v5;
            mat[4, 0] = -v4; mat[4, 1] = -v2; mat[4, 2] = -v6;
            mat[5, 0] = -v5; mat[5, 1] = -v6; mat[5, 2] = -v3;

            mat[3, 3] = v1; mat[3, 4] = v4; mat[3, 5] = v5;
            mat[4, 3] = v4; mat[4, 4] = v2; mat[4, 5] = v6;
            mat[5, 3] = v5; mat[5, 4] = v6; mat[5, 5] = v3;
            return mat;
        }
        /// <summary>
        /// Stiffness along the bar axis only, for the two axial end displacements. With R from
        /// GetRotationMatrix, R^T k R equals GetGlobalStiffnessMatrix.
        /// </summary>
        public double[,] GetLocalStiffnessMatrix()
        {
            double length = Length;
            double axialStiffness = EA / length;
            var v1 = axialStiffness;
            var v2 = -axialStiffness;
            return new double[,]
            {
                {  v1, v2 },
                {  v2, v1 }
            };
        }
        /// <summary>
        /// Returns equation numbers of the free translations only, in start-then-end and X,Y,Z
        /// order.
        /// </summary>
        public List<int> GetDegreeOfFreedoms()
        {
            var element = new List<int>();
            // An unsupported node contributes all three numbers, and a supported node only its
            // Free components. Example: a start held in all directions and a free end give
            // End.CoordNumbers[0..2] only.
            if(!Start.IsSupported)
            {
                element.Add(Start.CoordNumbers[0]);
                element.Add(Start.CoordNumbers[1]);
                element.Add(Start.CoordNumbers[2]);
            }
            else
            {
                if (Start.Support.Ux == Restraint.Free)
                    element.Add(Start.CoordNumbers[0]);
                if (Start.Support.Uy == Restraint.Free)
                    element.Add(Start.CoordNumbers[1]);
                if (Start.Support.Uz == Restraint.Free)
                    element.Add(Start.CoordNumbers[2]);
            }
            if (!End.IsSupported)
            {
                element.Add(End.CoordNumbers[0]);
                element.Add(End.CoordNumbers[1]);
                element.Add(End.CoordNumbers[2]);
            }
            else
            {
                if (End.Support.Ux == Restraint.Free)
                    element.Add(End.CoordNumbers[0]);
                if (End.Support.Uy == Restraint.Free)
                    element.Add(End.CoordNumbers[1]);
                if (End.Support.Uz == Restraint.Free)
                    element.Add(End.CoordNumbers[2]);
            }
            return element;
        }
        public double[,] GetRotationMatrix()
        {
            double length = Length;
            // c, s and d are the same direction cosines as l, m and n in GetGlobalStiffnessMatrix.
            double c = (Line.EndPoint.X - Line.StartPoint.X) / length;
            double s = (Line.EndPoint.Y - Line.StartPoint.Y) / length;
            double d = (Line.EndPoint.Z - Line.StartPoint.Z) / length;
            // Row 0 projects the start translation onto the bar axis, and row 1 projects the end
            // translation.
            return new double[,]
            {
                {c , s, d, 0, 0, 0 },
                {0 , 0, 0, c, s , d },
            };
        }

        public override string ToString()
        {
            return $"Truss:[{Start.Index} {End.Index}], E={E}, A={A}, L={Math.Round(Length, 2)}";
        }

        /// <summary>
        /// Euler buckling load pi^2*E*I/(k*L)^2, with k the effective length factor. Example:
        /// E=200000, Iyy=1e6, L=2000, k=1 gives about 493480.
        /// </summary>
        public double CalculateBucklingStrengthIyy(double k)
        {
            double numerator = Math.PI * Math.PI * E * Iyy;
            double denominator = k * k * Length * Length;
            return (numerator / denominator);
        }
        public double CalculateBucklingStrengthIzz(double k)
        {
            // Same formula as the Iyy variant, using Izz. A k of zero or a zero length gives
            // infinity or NaN, not an exception.
            double numerator = Math.PI * Math.PI * E * Izz;
            double denominator = k * k * Length * Length;
            return (numerator / denominator);
        }
    }
}
