/*
 * Drives each component as the host would: inputs go in by index through GH_DataAccess, Run turns
 * any exception into Error, and outputs are read back by index. Members built by TrussComponent
 * feed the solver and the design component, so several tests share the structure from
 * SolveTwoBars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using MathNet.Spatial.Euclidean;
using MELLALOR.ASM.GH;
using Rhino.Geometry;
using Xunit;

namespace MELLALOR.ASM.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// Fails the test with the component's Error message whenever Run caught an exception.
        /// </summary>
        private static Dictionary<int, object> Run(GH_Component component, params object[] inputs)
        {
            var data = new GH_DataAccess(inputs);
            Assert.True(component.Run(data), component.Error);
            return data.Outputs;
        }

        /// <summary>
        /// Inputs by index are the line, E, A, Iyy, Izz and allowed stress, as
        /// TrussComponentBuildsMember checks.
        /// </summary>
        private static Truss Member(Point3d from, Point3d to) =>
            (Truss)Run(new TrussComponent(), new Line(from, to), 200e9, 0.001, 1e-6, 1e-6, 250e6)[0];

        private static readonly Point3d Apex = new Point3d(2, 2, 0);

        // Two members from pinned supports at (0,0,0) and (4,0,0) meeting at the loaded apex.
        private static Dictionary<int, object> SolveTwoBars(out List<Truss> trusses)
        {
            var supportPoints = new[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0) };
            trusses = supportPoints.Select(p => Member(p, Apex)).ToList();
            var supports = supportPoints.Select(p => Run(new SupportComponent(), p)[0]).ToList();
            var loads = new List<object> { Run(new NodeLoadComponent(), Apex, 0.0, -1000.0, 0.0)[0] };
            return Run(new TrussSolverComponent(), trusses, supports, loads);
        }

        [Fact]
        public void PluginInfo()
        {
            var info = new MELLALOR_ASM_GHInfo();
            Assert.Equal("MELLALOR ASM", info.Name);
            Assert.Equal(new Guid("20D9ED71-8A30-41CA-9588-9C3169F9548B"), info.Id);
            Assert.Equal("Example Author", info.AuthorName);
            Assert.Contains("algorithm-assisted modeling", info.Description);
            Assert.Contains("author@university.example", info.AuthorContact);
        }

        [Fact]
        public void TrussComponentBuildsMember()
        {
            // A 3-4-5 line gives a member of length 5 whose end node sits at the line's end point.
            var t = Member(new Point3d(0, 0, 0), new Point3d(3, 4, 0));
            Assert.Equal(new Point3D(3, 4, 0), t.End.Location);
            Assert.Equal(5, t.Length);
            Assert.Equal(200e9, t.E);
            Assert.Equal(0.001, t.A);
            Assert.Equal(1e-6, t.Iyy);
            Assert.Equal(1e-6, t.Izz);
            Assert.Equal(250e6, t.Allowed_σ);
        }

        [Fact]
        public void SupportComponentPinsPointOrOrigin()
        {
            var support = (Support)Run(new SupportComponent(), new Point3d(4, 0, 0))[0];
            Assert.Equal(new Point3D(4, 0, 0), support.Location);
            Assert.Equal(Restraint.NotFree, support.Ux);
            Assert.Equal(Restraint.NotFree, support.Uy);
            Assert.Equal(Restraint.NotFree, support.Uz);
            // With no input the support sits at the origin, and every direction is restrained.
            Assert.Equal(new Point3D(0, 0, 0), ((Support)Run(new SupportComponent())[0]).Location);
        }

        [Fact]
        public void NodeLoadComponentKeepsEmptyForcesZero()
        {
            // Fx is null and Fz lies past the given inputs. GetData returns false for both, so
            // both stay 0.
            var load = (NodeLoad)Run(new NodeLoadComponent(), Apex, null, -1000.0)[0];
            Assert.Equal(new Point3D(2, 2, 0), load.NodeLocation);
            Assert.Equal(0, load.Fx);
            Assert.Equal(-1000, load.Fy);
            Assert.Equal(0, load.Fz);
        }

        [Fact]
        public void TrussSolverComponentGivesResultsPerMember()
        {
            var results = SolveTwoBars(out _);

            // Each output is a list with one entry per member. Forces and stresses are rounded to
            // three decimals, output 2 holds midpoints such as ((0+2)/2, (0+2)/2) = (1,1), and
            // output 4 is zero because both start nodes are pinned.
            Assert.Equal(new object[] { -707.107, -707.107 }, results[0]);
            Assert.Equal(new object[] { -707106.781, -707106.781 }, results[1]);
            Assert.Equal(new object[] { new Point3d(1, 1, 0), new Point3d(3, 1, 0) }, results[2]);
            Assert.Equal(new object[] { new Line(new Point3d(0, 0, 0), Apex), new Line(new Point3d(4, 0, 0), Apex) }, results[3]);
            Assert.Equal(new object[] { Vector3d.Zero, Vector3d.Zero }, results[4]);
            // Index 1 is the second member, whose end is the shared apex, moved 1.414e-5 down.
            var apex = (Vector3d)((List<object>)results[5])[1];
            Assert.Equal(-1.414e-5, apex.Y, 8);
            Assert.Equal(0, apex.X, 10);
        }

        [Fact]
        public void TrussSolverComponentReportsSupportOffStructure()
        {
            // Run is called directly because the helper would fail on this expected error. The
            // support at (9,9,9) matches no node.
            var solver = new TrussSolverComponent();
            var trusses = new List<object> { Member(new Point3d(0, 0, 0), Apex) };
            var supports = new List<object> { new Support(new Point3D(9, 9, 9)) };

            Assert.False(solver.Run(new GH_DataAccess(trusses, supports, new List<object>())));
            Assert.Equal("NotAllSupportsFound", solver.Error);
        }

        [Fact]
        public void TrussDesignComponentRatios()
        {
            SolveTwoBars(out var trusses);
            var design = Run(new TrussDesignComponent(), trusses[0]);
            // Capacity is π²·200e9·1e-6/(2√2)² = 246740.11 about both axes. Outputs 2 and 3 divide
            // |N| by it, output 4 divides |stress| by 250e6, and output 5 here equals the largest
            // (0.002866 over 0.002828).
            Assert.Equal(246740.11, (double)design[0], 2);
            Assert.Equal(246740.11, (double)design[1], 2);
            Assert.Equal(707.107 / 246740.11, (double)design[2], 6);
            Assert.Equal(707.107 / 246740.11, (double)design[3], 6);
            Assert.Equal(707106.781 / 250e6, (double)design[4], 9);
            Assert.Equal((double)design[2], (double)design[5]);

            // TrussForce takes stress first. In tension both buckling ratios drop to zero, leaving
            // output 5 at 5e5/250e6 = 0.002.
            trusses[0].Force = new TrussForce(5e5, 500);
            var tension = Run(new TrussDesignComponent(), trusses[0]);
            Assert.Equal(0.0, tension[2]);
            Assert.Equal(0.0, tension[3]);
            Assert.Equal(0.002, (double)tension[5], 12);
        }

        [Fact]
        public void IconsLoad()
        {
            // The plug-in icon and each of the five component icons measure 24 pixels.
            Assert.Equal(24, new MELLALOR_ASM_GHInfo().Icon.Width);
            var components = new GH_Component[] { new TrussComponent(), new SupportComponent(), new NodeLoadComponent(), new TrussSolverComponent(), new TrussDesignComponent() };
            foreach (var component in components)
                Assert.Equal(24, component.Icon_24x24.Height);
        }

        [Fact]
        public void GeometryConversions()
        {
            var from = new Point3d(1, 2, 3);
            var to = new Point3d(4, 5, 6);
            var line3Ds = new List<Line> { new Line(from, to) }.ToLine3Ds();
            Assert.Equal(new Line3D(new Point3D(1, 2, 3), new Point3D(4, 5, 6)), line3Ds.Single());
            Assert.Equal(new[] { new Point3D(1, 2, 3), new Point3D(4, 5, 6) }, new List<Point3d> { from, to }.ToPoint3Ds());
            Assert.Equal(to, new Point3D(4, 5, 6).ToPoint3d());
            // HasSameLocation compares exactly, unlike IsCloseEnough, so a 1e-7 offset already
            // fails.
            Assert.True(from.HasSameLocation(new Point3D(1, 2, 3)));
            Assert.False(from.HasSameLocation(new Point3D(1, 2, 3.0000001)));
            Assert.Equal(new Vector3d(1, -2, 3), new Displacement(1, -2, 3).ToVector3d());
        }
    }
}
