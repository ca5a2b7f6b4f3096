/*
 * Grasshopper component that checks one truss against Euler buckling and an allowed-stress limit.
 * It reads the normal force N held in the truss's Force, the same value TrussSolverComponent
 * outputs after solving. It outputs the two critical loads, three design ratios and the largest of
 * those ratios.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public class TrussDesignComponent : GH_Component
    {
        public TrussDesignComponent() : base("TrussDesign", "TD", "Simple Design calculation for truss.", "MELLALOR", "TrussFem") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Truss", "T", "Truss for design calculation.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Pcr,yy[N]", "Pcr,yy[N]", "Euler's critical buckling load about y-axis", GH_ParamAccess.item);
            pManager.AddNumberParameter("Pcr,zz[N]", "Pcr,zz[N]", "Euler's critical buckling load about z-axis", GH_ParamAccess.item);
            pManager.AddNumberParameter("DR:Buckling-yy", "Nx/Pcr,yy", "Buckling design ratio about y-axis. Nx / Pcr,yy", GH_ParamAccess.item);
            pManager.AddNumberParameter("DR:Buckling-zz", "Nx/Pcr,zz", "Buckling design ratio about z-axis. Nx / Pcr,zz", GH_ParamAccess.item);
            pManager.AddNumberParameter("DR:Stress", "σ / σa", "Allowed stress design ration. σ / σ_allowed", GH_ParamAccess.item);
            pManager.AddNumberParameter("MaxDR", "MaxDR", "Max design ratio.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Truss t = null;
            DA.GetData(0, ref t);

            double pcrYY = t.CalculateBucklingStrengthIyy(1);
            double pcrZZ = t.CalculateBucklingStrengthIzz(1);

            // The ratios use the force's magnitude. For example, N = -5000 and Pcr,yy = 20000 give
            // 5000 / 20000 = 0.25.
            double bucklingRatioYY = Math.Abs(t.Force.N) / pcrYY;
            double bucklingRatioZZ = Math.Abs(t.Force.N) / pcrZZ;

            // Buckling ratios count only when N ≤ 0. A positive N zeroes both of them, but the
            // critical loads are still output.
            if (t.Force.N > 0) 
            { 
                bucklingRatioYY = 0;
                bucklingRatioZZ = 0;
            }
            // The stress is taken as |N| / A and then divided by the allowed stress. For example,
            // N = -5000, A = 0.001 and σa = 1e7 give 5e6 / 1e7 = 0.5.
            double stressRatio = Math.Abs(t.Force.N) / t.A / t.Allowed_σ;
            double[] designArray = new double[] { bucklingRatioYY, bucklingRatioZZ, stressRatio };

            DA.SetData(0, pcrYY);
            DA.SetData(1, pcrZZ);
            DA.SetData(2, bucklingRatioYY);
            DA.SetData(3, bucklingRatioZZ);
            DA.SetData(4, stressRatio);
            // MaxDR is the largest of the three ratios. With the numbers above and the other
            // buckling ratio below 0.5, it is 0.5.
            DA.SetData(5, designArray.Max());
        }

        protected override Bitmap Icon => MELLALOR.ASM.GH.Resources.TrussDesign;

        public override Guid ComponentGuid => new Guid("7100b561-b912-42a8-b9b6-74ef31232bcc");
    }
}
