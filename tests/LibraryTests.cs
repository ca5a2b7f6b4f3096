/*
 * Exercises the analysis library without the host. TrussAssembler turns members and supports into
 * shared nodes, then TrussSolver writes forces into each Truss and displacements into its nodes,
 * so Solve must get the node list that Assemble returned. Later tests pin member stiffness and
 * buckling values, equality and rounding of the result types, their display strings, and node
 * cloning.
 */
using System.Collections.Generic;
using MathNet.Spatial.Euclidean;
using Xunit;

namespace MELLALOR.ASM.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Every helper member has E = 200e9 and A = 0.001, so EA = 2e8, and the displacements
        /// asserted below follow from N·L/EA.
        /// </summary>
        private static Truss Member(double x1, double y1, double z1, double x2, double y2, double z2) =>
            new Truss(new Point3D(x1, y1, z1).ToNode(), new Point3D(x2, y2, z2).ToNode(), 200e9, 0.001);

        private static List<TrussNode> Solve(List<Truss> trusses, List<Support> supports, params NodeLoad[] loads)
        {
            var nodes = new TrussAssembler().Assemble(trusses, supports);
            new TrussSolver().Solve(nodes, trusses, new List<NodeLoad>(loads));
            return nodes;
        }

        [Fact]
        public void AssembleMergesCloseEndsAndAttachesSupports()
        {
            var left = Member(0, 0, 0, 2, 2, 0);
            // This end lies 0.0005 from the left member's end, inside IsCloseEnough's 0.001
            // tolerance, so the two ends merge into one node and three nodes remain instead of
            // four.
            var right = Member(4, 0, 0, 2.0005, 2, 0);
            var supports = new List<Support> { new Support(new Point3D(0, 0, 0)), new Support(new Point3D(4, 0, 0)) };

            var nodes = new TrussAssembler().Assemble(new List<Truss> { left, right }, supports);

            Assert.Equal(3, nodes.Count);
            Assert.Same(left.End, right.End);
            Assert.Same(supports[0], left.Start.Support);
            Assert.Same(supports[1], right.Start.Support);
            Assert.False(left.End.IsSupported);
        }

        [Fact]
        public void SolvePlaneTrussSumsLoadsAndFallsBackToQR()
        {
            // Both members lie in the XY plane, so neither stiffens the apex in Z. The two loads
            // at one point add up to Fy = -1000.
            var trusses = new List<Truss> { Member(0, 0, 0, 2, 2, 0), Member(4, 0, 0, 2, 2, 0) };
            var supports = new List<Support> { new Support(new Point3D(0, 0, 0)), new Support(new Point3D(4, 0, 0)) };

            Solve(trusses, supports, new NodeLoad(new Point3D(2, 2, 0), 0, -600, 0), new NodeLoad(new Point3D(2, 2, 0), 0, -400, 0));

            foreach (var t in trusses)
            {
                // Vertical equilibrium at the 45° apex gives 2·N·sin45° = -1000, so N = -707.107
                // in compression, and stress = N/A = -707.107/0.001.
                Assert.Equal(-707.107, t.Force.N.Rounded(3));
                Assert.Equal(-707106.781, t.Force.Stress.Rounded(3));
            }
            // Each member shortens by 707.107·2.828/2e8 = 1e-5, which at 45° moves the apex
            // 1e-5/sin45° = 1.414e-5 down.
            Assert.Equal(new Displacement(0, -1.414e-5, 0), trusses[0].End.Displacement.Rounded(8));
        }

        [Fact]
        public void SolveSpaceTrussWithCholesky()
        {
            // Three members along the axes meet at the origin with their far ends supported, so
            // each direction of the origin is stiffened by exactly one member.
            var trusses = new List<Truss> { Member(1, 0, 0, 0, 0, 0), Member(0, 1, 0, 0, 0, 0), Member(0, 0, 1, 0, 0, 0) };
            var supports = new List<Support> { new Support(new Point3D(1, 0, 0)), new Support(new Point3D(0, 1, 0)), new Support(new Point3D(0, 0, 1)) };

            Solve(trusses, supports, new NodeLoad(new Point3D(0, 0, 0), 1000, 0, 0));

            // The load pushes the origin toward (1,0,0): member 0 takes all 1000 in compression,
            // the perpendicular members take nothing, and Ux = 1000·1/2e8 = 5e-6.
            Assert.Equal(-1000, trusses[0].Force.N.Rounded(6));
            Assert.Equal(-1e6, trusses[0].Force.Stress.Rounded(3));
            Assert.Equal(0, trusses[1].Force.N.Rounded(6));
            Assert.Equal(new Displacement(5e-6, 0, 0), trusses[0].End.Displacement.Rounded(10));
        }

        [Fact]
        public void SolveWithPartlyRestrainedSupports()
        {
            var column = new List<Truss> { Member(0, 0, 0, 0, 2, 0) };
            // Only Uy is free at the column top, so the upward 1000 N stretches the column by
            // 1000·2/2e8 = 1e-5.
            var yFree = new Support(new Point3D(0, 2, 0), Restraint.NotFree, Restraint.Free, Restraint.NotFree);
            Solve(column, new List<Support> { new Support(new Point3D(0, 0, 0)), yFree }, new NodeLoad(new Point3D(0, 2, 0), 0, 1000, 0));
            Assert.Equal(1000, column[0].Force.N.Rounded(6));
            Assert.Equal(new Displacement(0, 1e-5, 0), column[0].End.Displacement.Rounded(10));

            var trusses = new List<Truss> { Member(0, 0, 0, 2, 2, 0), Member(4, 0, 0, 2, 2, 0), Member(0, 0, 0, 4, 0, 0) };
            // The roller is free in X, so the bottom tie takes the horizontal thrust
            // 707.107·cos45° = 500 in tension and lengthens by 500·4/2e8 = 1e-5, the roller's Ux.
            var roller = new Support(new Point3D(4, 0, 0), Restraint.Free, Restraint.NotFree, Restraint.NotFree);
            Solve(trusses, new List<Support> { new Support(new Point3D(0, 0, 0)), roller }, new NodeLoad(new Point3D(2, 2, 0), 0, -1000, 0));
            Assert.Equal(-707.107, trusses[0].Force.N.Rounded(3));
            Assert.Equal(-707.107, trusses[1].Force.N.Rounded(3));
            Assert.Equal(500, trusses[2].Force.N.Rounded(3));
            Assert.Equal(1e-5, trusses[1].Start.Displacement.Ux, 10);
        }

        [Fact]
        public void MemberValues()
        {
            // E = 100, A = 2 and length 2 give EA = 200, volume A·L = 4 and axial stiffness EA/L =
            // 100.
            var t = new Truss(new Point3D(0, 0, 0).ToNode(), new Point3D(2, 0, 0).ToNode(), 100, 2);

            Assert.Equal(200, t.EA);
            Assert.Equal(2, t.Length);
            Assert.Equal(4, t.Volume);
            var global = t.GetGlobalStiffnessMatrix();
            // Along X only the Ux entries of both nodes (indices 0 and 3) are nonzero, and the
            // rotation matrix puts the cosines (1,0,0) in each node's block.
            Assert.Equal(100, global[0, 0]);
            Assert.Equal(100, global[3, 3]);
            Assert.Equal(-100, global[0, 3]);
            Assert.Equal(-100, global[3, 0]);
            Assert.Equal(0, global[1, 1]);
            Assert.Equal(new double[,] { { 100, -100 }, { -100, 100 } }, t.GetLocalStiffnessMatrix());
            Assert.Equal(new double[,] { { 1, 0, 0, 0, 0, 0 }, { 0, 0, 0, 1, 0, 0 } }, t.GetRotationMatrix());

            var column = new Truss(new Point3D(0, 0, 0).ToNode(), new Point3D(0, 0, 2000).ToNode(), 200000, 1) { Iyy = 1e6, Izz = 2e6 };
            Assert.Equal(493480.2, column.CalculateBucklingStrengthIyy(1), 1);
            Assert.Equal(986960.4, column.CalculateBucklingStrengthIzz(1), 1);
            Assert.Equal(123370.1, column.CalculateBucklingStrengthIyy(2), 1);
            Assert.Equal(3947841.8, column.CalculateBucklingStrengthIzz(0.5), 1);
        }

        [Fact]
        public void ResultValuesCompareExactlyAndRound()
        {
            var d = new Displacement(1.23456, 0, -2);
            // Equality is exact, so only the copy rounded to four places equals 1.2346. Rounded
            // leaves d unchanged.
            Assert.NotEqual(new Displacement(1.2346, 0, -2), d);
            Assert.True(new Displacement(1.2346, 0, -2) == d.Rounded(4));
            Assert.Equal(1.23456, d.Ux);
            Assert.True(new TrussForce(1, 2) != new TrussForce(2, 1));
            Assert.Equal(new TrussForce(1, 2).GetHashCode(), new TrussForce(1, 2).GetHashCode());
            // A distance of exactly 0.001 still counts as close.
            Assert.True(new Point3D(0, 0, 0).IsCloseEnough(new Point3D(0.001, 0, 0)));
            Assert.False(new Point3D(0, 0, 0).IsCloseEnough(new Point3D(0.0011, 0, 0)));
        }

        [Fact]
        public void ToStringShowsWhatAPanelShows()
        {
            var p = new Point3D(1, 2.346, 0);
            // Displacement prints four decimals, and TrussForce prints stress first with two.
            // Loads and supports round their point to two decimals, and an unassembled member
            // shows index -1.
            Assert.Equal("Ux = 1.2346 \r, Uy = 0 \r, Uz = -2 \r", new Displacement(1.23456, 0, -2).ToString());
            Assert.Equal("Stress = 12.35 \r,N = -3.2 \r", new TrussForce(12.345678, -3.2).ToString());
            Assert.Equal("Fx=0, Fy=-1000, Fz=0, AT: [1, 2.35, 0]", new NodeLoad(p, 0, -1000, 0).ToString());
            Assert.Equal("Ux:Free, Uy:NotFree, Uz:NotFree, AT:[1, 2.35, 0]", new Support(p, Restraint.Free, Restraint.NotFree, Restraint.NotFree).ToString());
            Assert.Equal("Truss:[-1 -1], E=200000000000, A=0.001, L=2.83", Member(0, 0, 0, 2, 2, 0).ToString());
            Assert.Equal($"Node:-1, AT:{p}", p.ToNode().ToString());
        }

        [Fact]
        public void NodeDofAndClone()
        {
            var node = new Point3D(1, 2, 3).ToNode();
            // DOF counts free directions: three without a support, two once one direction is
            // restrained.
            Assert.Equal(3, node.DOF);
            node.Support = new Support(node.Location, Restraint.Free, Restraint.NotFree, Restraint.Free);
            Assert.Equal(2, node.DOF);
            node.Index = 4;
            node.CoordNumbers.Add(7);
            node.Displacement = new Displacement(1, 1, 1);

            // The clone keeps Index and shares the same Support, but starts with no coordinate
            // numbers and zero displacement.
            var clone = node.Clone();

            Assert.Equal(4, clone.Index);
            Assert.Same(node.Support, clone.Support);
            Assert.Empty(clone.CoordNumbers);
            Assert.Equal(new Displacement(0, 0, 0), clone.Displacement);
        }
    }
}
