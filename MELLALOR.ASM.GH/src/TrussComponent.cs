/*
 * Grasshopper component that builds one Truss from a Rhino line and section and material values.
 * The line's endpoints become two new TrussNodes, and E and A go to the constructor. Iyy, Izz and
 * the allowed stress are set as properties afterwards. The Truss feeds TrussSolverComponent and
 * TrussDesignComponent.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public class TrussComponent : GH_Component
    {        
        public TrussComponent() : base("Truss", "T", "Constructor for truss member.", "MELLALOR", "TrussFem") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line geometry for the truss.", GH_ParamAccess.item);
            pManager.AddNumberParameter("E[N/m^2]", "E[N/m^2]", "E  is the Young's modulus [N/m^2]", GH_ParamAccess.item);
            pManager.AddNumberParameter("A[m^2]", "A[m^2]", "A is the cross-sectional area of the element [m^2].", GH_ParamAccess.item);
            pManager.AddNumberParameter("Iyy[m^4]", "Iyy[m^4]", "Iyy area moment of inertia about y-axis [m^4].", GH_ParamAccess.item);
            pManager.AddNumberParameter("Izz[m^4]", "Izz[m^4]", "Izz area moment of inertia about z-axis [m^4].", GH_ParamAccess.item);
            pManager.AddNumberParameter("σ Allowed[N/m^2]", "σa[N/m^2]", "Allowed cross-section stress [N/m^2].", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Truss", "T", "Returns constructed 3d-fem truss.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line l = new Line();
            double e = 0;
            double a = 0;
            double iyy = 0;
            double izz = 0;
            double allowedStress = 0;

            DA.GetData(0, ref l);
            DA.GetData(1, ref e);
            DA.GetData(2, ref a);
            DA.GetData(3, ref iyy);
            DA.GetData(4, ref izz);
            DA.GetData(5, ref allowedStress);

            // Each run creates its own pair of nodes. Two trusses sharing an endpoint therefore
            // reach the solver component with separate TrussNode objects at equal locations, and
            // that component passes all trusses through TrussAssembler before solving.
            TrussNode tn1 = new TrussNode(l.From.ToPoint3D());
            TrussNode tn2 = new TrussNode(l.To.ToPoint3D());

            Truss t = new Truss(tn1, tn2, e, a);
            t.Iyy = iyy;
            t.Izz = izz;
            // TrussDesignComponent divides by Allowed_σ. A zero here gives an infinite stress
            // ratio there, or NaN when the force is also zero.
            t.Allowed_σ = allowedStress;                                                

            DA.SetData(0, t);
        }

        protected override Bitmap Icon => MELLALOR.ASM.GH.Resources.Truss;

        public override Guid ComponentGuid => new Guid("0d230f2f-666f-4f19-bf24-00a4c7d3e9db");
    }
}
