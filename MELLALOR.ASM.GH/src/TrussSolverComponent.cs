/*
 * Grasshopper component that runs the truss FEM steps. TrussAssembler builds the node list from
 * the trusses and supports. TrussSolver.Solve then receives those nodes with the trusses and node
 * loads. Results are read back from each Truss into six parallel lists in Trusses input order, so
 * index i of every output describes trusses[i].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public class TrussSolverComponent : GH_Component
    {
        public TrussSolverComponent() : base("TrussSolver", "TS", "Simple FEM-solver for truss members.", "MELLALOR", "TrussFem") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Trusses", "Ts", "Trusses for FEM-calculation.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Supports", "Ss", "Pinned support locations.", GH_ParamAccess.list);
            pManager.AddGenericParameter("NodeLoads", "NLs", "Node loads for FEM-calculation.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("TrussesNormalForces N", "N", "Normal forces for the trusses.", GH_ParamAccess.list);
            pManager.AddNumberParameter("TrussesStresses σ", "σ", "Stresses for the trusses.", GH_ParamAccess.list);

            pManager.AddPointParameter("Locations", "Ls", "Locations for forces (trusses)", GH_ParamAccess.list);
            pManager.AddLineParameter("TrussLines", "TLs", "Anchors for node displacements  (nodes)", GH_ParamAccess.list);
            pManager.AddVectorParameter("Displacements1", "D1s", "Truss node displacements (truss starts)", GH_ParamAccess.list);
            pManager.AddVectorParameter("Displacements2", "D2s", "Truss node displacements (truss ends)", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Truss> trusses = new List<Truss>();
            List<Support> supports = new List<Support>();
            List<NodeLoad> nodeLoads = new List<NodeLoad>();

            DA.GetDataList(0, trusses);
            DA.GetDataList(1, supports);
            DA.GetDataList(2, nodeLoads);

            TrussAssembler assembler = new TrussAssembler();
            // Assemble has to run before Solve, because the node list it returns is what the
            // solver is given.
            List<TrussNode> allNodes = assembler.Assemble(trusses, supports);

            TrussSolver solver = new TrussSolver();
            // Results are not taken from a return value. The loop below reads them from each
            // truss's Force, Start and End.
            solver.Solve(allNodes, trusses, nodeLoads);

            List<Line> lines = new List<Line>(trusses.Count);
            List<Vector3d> displacements0 = new List<Vector3d>(trusses.Count);
            List<Vector3d> displacements1 = new List<Vector3d>(trusses.Count);
            List<double> normalForces = new List<double>(trusses.Count);
            List<double> stresses = new List<double>(trusses.Count);
            List<Point3d> forceLocations = new List<Point3d>(trusses.Count);

            foreach (var t in trusses)
            {
                normalForces.Add(t.Force.N.Rounded(3));
                stresses.Add(t.Force.Stress.Rounded(3)); 
                // The force label sits at the midpoint of the truss's Line. For example, (0,0,0)
                // and (2,0,4) give (1,0,2).
                forceLocations.Add((t.Line.StartPoint.ToPoint3d() + t.Line.EndPoint.ToPoint3d()) / 2);
                // The line is drawn from the node locations rather than from Line. Each line
                // therefore runs from where displacements0[i] is anchored to where
                // displacements1[i] is anchored.
                lines.Add(new Line(t.Start.Location.ToPoint3d(), t.End.Location.ToPoint3d()));
                // Each node's Displacement components Ux, Uy and Uz become a Rhino vector through
                // ToVector3d.
                displacements0.Add(t.Start.Displacement.ToVector3d());
                displacements1.Add(t.End.Displacement.ToVector3d());
            }

            DA.SetDataList(0, normalForces);
            DA.SetDataList(1, stresses);
            DA.SetDataList(2, forceLocations);
            DA.SetDataList(3, lines);
            DA.SetDataList(4, displacements0);
            DA.SetDataList(5, displacements1);
        }

        protected override Bitmap Icon => MELLALOR.ASM.GH.Resources.TrussSolver;

        public override Guid ComponentGuid => new Guid("E754196A-52DD-463D-BF45-2398F89B20CC");
    }
}
