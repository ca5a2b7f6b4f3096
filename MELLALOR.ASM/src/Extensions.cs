/*
 * Small helpers that wrap a point in a new node, round a double, and test whether two points lie
 * within a distance tolerance.
 */
using MathNet.Spatial.Euclidean;
using System;

namespace MELLALOR.ASM
{
    public static class Extensions
    {
        public static TrussNode ToNode(this Point3D point)=> new TrussNode(point);
        public static double Rounded(this double value, int digits) => Math.Round(value, digits);
        public static bool IsCloseEnough(this Point3D point, Point3D other, double tolerance=0.001)
        {
            // The bound is inclusive, so points exactly 0.001 apart count as the same point.
            return point.DistanceTo(other) <= tolerance;
        }
    }
}
