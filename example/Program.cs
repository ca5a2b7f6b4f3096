// Plays Grasshopper's part through the stand-in in stubs/: shows the plug-in's info, then wires one
// small structure through the components as a user would on the canvas and prints their outputs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using MELLALOR.ASM.GH;
using Rhino.Geometry;

namespace MELLALOR.ASM.Example
{
    internal static class Program
    {
        private static Dictionary<int, object> Run(GH_Component component, params object[] inputs)
        {
            var data = new GH_DataAccess(inputs);
            if (!component.Run(data))
                Console.WriteLine($"{component.Name} error: {component.Error}");
            return data.Outputs;
        }

        private static void Main()
        {
            var info = new MELLALOR_ASM_GHInfo();
            Console.WriteLine($"{info.Name}: {info.Description}");
            Console.WriteLine($"Author: {info.AuthorName} ({info.AuthorContact}), Id: {info.Id}");

            // Two members from pinned supports meeting at the apex, which carries Fy = -1000 N.
            var apex = new Point3d(2, 2, 0);
            Point3d[] supportPoints = { new Point3d(0, 0, 0), new Point3d(4, 0, 0) };
            var trusses = supportPoints.Select(p => Run(new TrussComponent(), new Line(p, apex), 200e9, 0.001, 1e-6, 1e-6, 250e6)[0]).ToList();
            var supports = supportPoints.Select(p => Run(new SupportComponent(), p)[0]).ToList();
            var loads = new List<object> { Run(new NodeLoadComponent(), apex, null, -1000.0)[0] };

            var solver = new TrussSolverComponent();
            var results = Run(solver, trusses, supports, loads);
            if (solver.Error != null)
                return;
            for (int i = 0; i < trusses.Count; i++)
            {
                Console.WriteLine($"Member {i}:");
                for (int o = 0; o < solver.OutputParams.Count; o++)
                    Console.WriteLine($"  {solver.OutputParams[o].Name} = {((IList)results[o])[i]}");
                var design = new TrussDesignComponent();
                var ratios = Run(design, trusses[i]);
                for (int o = 0; o < design.OutputParams.Count; o++)
                    Console.WriteLine($"  {design.OutputParams[o].Name} = {ratios[o]}");
            }
        }
    }
}
