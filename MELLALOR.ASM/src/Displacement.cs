/*
 * Holds the three translations of a node. It can round them, print them, and compare two values
 * component by component, exactly. The hash combines all three values through HashCodeHelper, so
 * equal values hash alike.
 */
using System;
namespace MELLALOR.ASM
{
    public struct Displacement
    {
        public double Ux;
        public double Uy;
        public double Uz;

        public Displacement(double ux, double uy, double uz)
        {
            Ux = ux;
            Uy = uy;
            Uz = uz;
        }
        public override string ToString()
        {
            // Each component is printed to four decimals, and a carriage return follows each one.
            return $"Ux = {Ux.Rounded(4)} \r, " +
                $"Uy = {Uy.Rounded(4)} \r, " +
                $"Uz = {Uz.Rounded(4)} \r";
        }
        /// <summary>
        /// Returns a new value and leaves this one unchanged.
        /// </summary>
        public Displacement Rounded(int digits)=> new Displacement(Math.Round(Ux, digits), Math.Round(Uy,digits), Math.Round(Uz,digits));
        public static bool operator ==(Displacement left, Displacement right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(Displacement left, Displacement right)
        {
            return !(left == right);
        }
        public bool Equals(Displacement other)
        {
            // The doubles are compared exactly, so values that differ only in the last bits are
            // unequal. Round both values first to compare them within a tolerance.
            return Ux == other.Ux && Uy == other.Uy && Uz == other.Uz;
        }
        public override bool Equals(object obj)
        {
            return obj is Displacement && Equals((Displacement)obj);
        }
        public override int GetHashCode()
        {
            return HashCodeHelper.GetHash(Ux, Uy, Uz);
        }
    }
}
