/*
 * Holds a point force as three components plus the location it acts at. The location is a
 * position, not a node reference.
 */
using MathNet.Spatial.Euclidean;

namespace MELLALOR.ASM
{
    public class NodeLoad
    {
        public double Fx;
        public double Fy;
        public double Fz;
        public Point3D NodeLocation;

        public NodeLoad(Point3D nodeLocation, double fx, double fy, double fz)
        {
            NodeLocation = nodeLocation;
            Fx = fx;
            Fy = fy;
            Fz = fz;
        }
        public override string ToString()
        {
            // The force components print unrounded, while the location is rounded to two decimals.
            return $"Fx={Fx}, Fy={Fy}, Fz={Fz}, " +
                $"AT: [{NodeLocation.X.Rounded(2)}, {NodeLocation.Y.Rounded(2)}, {NodeLocation.Z.Rounded(2)}]";
        }
    }
}
