/*
 * Describes a support at a point and which of its three translations are held. A Free component
 * stays an unknown, as TrussNode.DOF and Truss.GetDegreeOfFreedoms count it.
 */
using MathNet.Spatial.Euclidean;
namespace MELLALOR.ASM
{
    public enum Restraint
    {
        Free,
        NotFree
    }

    public class Support
    {
        public Point3D Location;
        /// <summary>
        /// Every translation defaults to NotFree, so the one-argument constructor gives a support
        /// fixed in all three directions.
        /// </summary>
        public Restraint Ux = Restraint.NotFree;
        public Restraint Uy = Restraint.NotFree;
        public Restraint Uz = Restraint.NotFree;

        public Support(Point3D location)
        {
            Location = location;
        }
        public Support(Point3D location, Restraint ux, Restraint uy, Restraint uz)
        {
            Location = location;
            Ux = ux;
            Uy = uy;
            Uz = uz;
        }
        public override string ToString()
        {
            return $"Ux:{Ux}, Uy:{Uy}, Uz:{Uz}, " +
                $"AT:[{Location.X.Rounded(2)}, {Location.Y.Rounded(2)}, {Location.Z.Rounded(2)}]";
        }
    }
}
