/*
 * Pairs a bar's axial stress with its axial force and gives the pair value equality and hashing
 * through HashCodeHelper. The solver creates one for each bar after a solve.
 */
using System;

namespace MELLALOR.ASM
{
    /// <summary>
    /// Axial result of a bar; positive stress is elongation, as computed by the solver.
    /// </summary>
    public struct TrussForce 
    {
        public double Stress;
        /// <summary>
        /// Axial force: the solver sets it to Stress times the bar's area, so its sign always
        /// follows Stress.
        /// </summary>
        public double N;

        public TrussForce(double stress, double N)
        {
            Stress = stress;
            this.N = N;
        }
        public override string ToString()
        {
            return $"Stress = {Stress.Rounded(2)} \r," +
                   $"N = {N.Rounded(2)} \r";
        }
        public static bool operator ==(TrussForce left, TrussForce right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(TrussForce left, TrussForce right)
        {
            return !(left == right);
        }
        public bool Equals(TrussForce other)
        {
            // Exact floating-point equality, with no tolerance.
            return Stress == other.Stress && N == other.N;
        }
        public override bool Equals(object obj)
        {
            return obj is TrussForce && Equals((TrussForce)obj);
        }
        public override int GetHashCode()
        {
            // Hashes both fields, so two results that are equal under Equals get equal hash codes.
            return HashCodeHelper.GetHash(Stress, N);
        }
    }
}
