/*
 * Conversion helpers that move geometry between Rhino types and the MathNet.Spatial types used by
 * the FEM classes. Results are turned back into Rhino points and vectors for Grasshopper output.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM.GH
{
    public static class Extensions
    {
        /// <summary>
        /// Builds a new list in input order, so index i of the result matches lines[i]; an empty
        /// input gives an empty list.
        /// </summary>
        public static List<Line3D> ToLine3Ds(this List<Rhino.Geometry.Line> lines)
        {
            List<Line3D> line3Ds = new List<Line3D>();
            foreach (var line in lines) line3Ds.Add(line.ToLine3D());  
            return line3Ds;
        }

        public static List<Point3D> ToPoint3Ds(this List<Rhino.Geometry.Point3d> points)
        {
            List<Point3D> p3ds = new List<Point3D>();
            foreach (var p in points) p3ds.Add(p.ToPoint3D());
            return p3ds;
        }

        public static Line3D ToLine3D(this Rhino.Geometry.Line line) => new Line3D(line.From.ToPoint3D(), line.To.ToPoint3D());
        public static Point3D ToPoint3D(this Rhino.Geometry.Point3d point) => new Point3D(point.X, point.Y, point.Z);
        public static bool HasSameLocation(this Rhino.Geometry.Point3d point, MathNet.Spatial.Euclidean.Point3D other)
        {
            // Uses exact floating-point equality with no tolerance, so points that differ only by
            // rounding count as different locations.
            return point.X == other.X && point.Y == other.Y && point.Z == other.Z;
        }
        public static Point3d ToPoint3d(this MathNet.Spatial.Euclidean.Point3D point) => new Point3d(point.X, point.Y, point.Z);
        public static Vector3d ToVector3d(this Displacement d) => new Vector3d(d.Ux, d.Uy, d.Uz);
    }
}
