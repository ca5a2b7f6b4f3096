/*
 * Grasshopper component that turns a point and three force components into a NodeLoad.
 * TrussSolverComponent takes these as items of its NodeLoads list. The Rhino point is converted to
 * a MathNet Point3D before the NodeLoad is built.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public class NodeLoadComponent : GH_Component
    {
        public NodeLoadComponent() : base("NodeLoad", "NL", "Constructor for node load.", "MELLALOR", "TrussFem") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "L", "Support location (node location).", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fx", "Fx", "Force x-axis component.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fy", "Fy", "Force y-axis component.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Fz", "Fz", "Force z-axis component.", GH_ParamAccess.item);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("NodeLoad", "NL", "Returns constructed 3d-fem node load.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The results of the GetData calls below are not checked. An input that supplies
            // nothing therefore leaves these starting values in place: the origin and zero force.
            Point3d location = new Point3d();
            double fx = 0;
            double fy = 0;
            double fz = 0;

            DA.GetData(0, ref location);
            DA.GetData(1, ref fx);
            DA.GetData(2, ref fy);
            DA.GetData(3, ref fz); 
            
            NodeLoad nodeLoad = new NodeLoad(location.ToPoint3D(), fx, fy, fz);
         
            // The output is a generic parameter, so the NodeLoad object itself travels down the
            // wire.
            DA.SetData(0, nodeLoad);
        }

        protected override Bitmap Icon => MELLALOR.ASM.GH.Resources.NodeLoad;

        public override Guid ComponentGuid => new Guid("5fb9683c-b577-45e9-bab3-bd7bb4242e50");
    }
}
