/*
 * Grasshopper component that wraps a single point in a Support for TrussSolverComponent's Supports
 * input. That input describes its items as pinned support locations.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public class SupportComponent : GH_Component
    {
        public SupportComponent() : base("Support", "S", "Constructor for Support.", "MELLALOR", "TrussFem") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "L", "Support location (node location).", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Support", "S", "Returns constructed 3d-fem support.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The result of GetData is not checked, so this stays at the origin if the Location
            // input supplies nothing.
            Point3d location = new Point3d();
            DA.GetData(0, ref location);
            // Support is built from MathNet's Point3D, so the Rhino Point3d is converted first.
            Support support = new Support(location.ToPoint3D());
            DA.SetData(0, support);
        }

        protected override Bitmap Icon => MELLALOR.ASM.GH.Resources.Support;

        public override Guid ComponentGuid => new Guid("53c316ba-6700-4acc-b2f5-b666307b7b2e");
    }
}
