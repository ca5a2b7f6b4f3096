/*
 * Solves the linear static problem for a pin-jointed truss and writes the results back into the
 * node and bar objects it is given. NumberNodes runs first. It gives every node an Index and three
 * equation numbers: free directions get 0 to F-1, and restrained ones get F and up. Solve then
 * adds each bar's global stiffness into an F by F matrix and sums the loads into a force vector.
 * It factors the matrix with sparse Cholesky, or with QR when Cholesky rejects it. Finally it maps
 * the solution to node displacements and uses them to compute each bar's TrussForce.
 */
using CSparse;
using CSparse.Double.Factorization;
using CSparse.Factorization;
using CSparse.Storage;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELLALOR.ASM
{
    /// <summary>
    /// Assembles free equations only, solves K*u = F and then writes node displacements and bar
    /// forces in place.
    /// </summary>
    public class TrussSolver
    {
        /// <summary>
        /// Every bar's Start and End must be objects in nodes, such as the list TrussAssembler
        /// returns. Only those objects receive CoordNumbers, and the matrix assembly reads them.
        /// </summary>
        public void Solve(List<TrussNode> nodes, List<Truss> trusses, List<NodeLoad> loads)
        {
            // Numbering must run before assembly because assembly reads CoordNumbers.
            var numbering = NumberNodes(nodes);
            List<TrussNode> sortedNodes = numbering.sorted;
            var numberOfNotFixedCoordinates = numbering.numberOfNotFixedCoordinates;
            // Only free equations get a row and column, so the matrix is F by F no matter how many
            // directions are restrained.
            CSparse.Double.DenseMatrix stiffMatrix = new CSparse.Double.DenseMatrix(numberOfNotFixedCoordinates, numberOfNotFixedCoordinates);
            foreach (var truss in trusses)
            {
                var matrix = truss.GetGlobalStiffnessMatrix();
                // Equation numbers in the 6x6 layout: start X, Y, Z then end X, Y, Z.
                var ids = truss.Start.CoordNumbers.Concat(truss.End.CoordNumbers).ToList();
                var numOfDOF = ids.Count;
                // Example: with F = 6, take a bar whose start has numbers 0,1,2 and whose end has
                // 6,7,8. Only the start-by-start 3x3 block is added, into rows and columns 0 to 2.
                for (int i = 0; i < numOfDOF; i++)
                {
                    int id_i = ids[i];
                    // Restrained equations are numbered at or beyond the free count, so this skips
                    // them and drops fixed rows and columns.
                    if (id_i >= numberOfNotFixedCoordinates)
                        continue;
                    for (int j = 0; j < numOfDOF; j++)
                    {
                        int id_j = ids[j];
                        if (id_j >= numberOfNotFixedCoordinates)
                            continue;
                        var val = matrix[i, j];
                        // Zero terms add nothing and are skipped, for example the Y and Z
                        // couplings of a bar along X.
                        if (val == 0)
                            continue;
                        stiffMatrix[id_i, id_j] += val;
                    }
                }
            }

            var forces = new double[numberOfNotFixedCoordinates];

            int I = 0;
            foreach (var node in sortedNodes)
            {
                var nodeLoads = new List<NodeLoad>();
                // Loads are matched by location tolerance. Several loads at one node are summed,
                // and a load near no node is ignored.
                foreach (var load in loads)
                {
                    if (load.NodeLocation.IsCloseEnough(node.Location))
                    {
                        nodeLoads.Add(load);
                    }
                }
                // Loads on restrained directions are discarded, since those become reactions.
                if (!node.IsSupported)
                {
                    var Fx = nodeLoads.Sum(l => l.Fx);
                    var Fy = nodeLoads.Sum(l => l.Fy);
                    var Fz = nodeLoads.Sum(l => l.Fz);
                    forces[I] = Fx;
                    forces[I + 1] = Fy;
                    forces[I + 2] = Fz;

                    I += 3;
                }
                else
                {
                    var Fx = nodeLoads.Sum(l => l.Fx);
                    var Fy = nodeLoads.Sum(l => l.Fy);
                    var Fz = nodeLoads.Sum(l => l.Fz);
                    if (node.Support.Ux == Restraint.Free)
                    {
                        forces[I] = Fx;
                        I++;
                    }
                    if (node.Support.Uy == Restraint.Free)
                    {
                        forces[I] = Fy;
                        I++;
                    }
                    if (node.Support.Uz == Restraint.Free)
                    {
                        forces[I] = Fz;
                        I++;
                    }


                }
            }
            ISparseFactorization<double> factorization = null;
            var mat = CSparse.Storage.CompressedColumnStorage<double>.OfMatrix(stiffMatrix);
            try
            {
                // Cholesky needs a symmetric positive definite matrix; a mechanism or an
                // unconnected node breaks that.
                factorization = SparseCholesky.Create(mat, ColumnOrdering.MinimumDegreeAtPlusA);
            }
            catch (Exception e)
            {
                // Fallback depends on the exception text. Any other failure leaves factorization
                // null, so Solve throws.
                if (e.Message.Contains("Matrix must be symmetric positive definite."))
                {
                    // QR is tried on the same compressed matrix, but only when the Cholesky error
                    // text matches this message.
                    factorization = SparseQR.Create(mat, ColumnOrdering.Natural);
                }
            }
            // The solution holds only free displacements, indexed by free equation number.
            var result = new double[numberOfNotFixedCoordinates];

            factorization.Solve(forces, result);
            foreach (var node in sortedNodes)
                node.Displacement = GetDisplacement(node, result);

            foreach(var truss in trusses)
            {
                var start = truss.Start.Displacement;
                var end = truss.End.Displacement;

                // The order must match GetRotationMatrix's columns: start X, Y, Z, then end X, Y,
                // Z.
                var actualDisplacement = new DenseVector(6);
                actualDisplacement[0] = start.Ux;
                actualDisplacement[1] = start.Uy;
                actualDisplacement[2] = start.Uz;
                actualDisplacement[3] = end.Ux;
                actualDisplacement[4] = end.Uy;
                actualDisplacement[5] = end.Uz;

                DenseMatrix matrix = DenseMatrix.OfArray(truss.GetRotationMatrix());
                // distances[0] and distances[1] are the start and end movements along the bar
                // axis.
                var distances = matrix * actualDisplacement;
                // Elongation divided by length gives strain. Example: E=200000, axial movements 0
                // and 0.5, L=1000 gives stress 100.
                var stress = truss.E * (distances[1] - distances[0])/ truss.Length;
                var N = stress*truss.A;
                truss.Force = new TrussForce(stress, N);
            }
        }
        //Reorganizes the UD's in the order they're cared about
        private (int numberOfNotFixedCoordinates, List<TrussNode> sorted) NumberNodes(List<TrussNode> nodes)
        {
            // F counts free translations over all nodes, summed from each node's DOF.
            int numberOfNotFixedCoordinates = 0;
            // Sorting by ascending DOF puts fully fixed nodes first and unsupported nodes last,
            // and Index follows this sorted order rather than input order. Example: nodes A (DOF
            // 3), B (DOF 0), C (DOF 2) become B = 0, C = 1, A = 2.
            var sortedNodes = nodes.OrderBy(i => i.DOF).ToList();
            var index = 0;
            foreach (var node in sortedNodes)
            {
                node.Index = index;
                numberOfNotFixedCoordinates += node.DOF;
                index++;
            }
            // Continuing that example, F = 5 and the restrained numbers are 5 to 8. B gets 5,6,7,
            // C with only Uz fixed gets 0,1,8, and A gets 2,3,4. A node's DOF must equal its count
            // of Free restraints, or a queue runs empty and Dequeue throws.
            Queue<int> FreeDOF = new Queue<int>(Enumerable.Range(0, numberOfNotFixedCoordinates));
            // Restrained slots total 3 per node minus the free count, so every node gets exactly
            // three numbers.
            Queue<int> SupportedDOF = new Queue<int>(Enumerable.Range(numberOfNotFixedCoordinates, sortedNodes.Count*3 - numberOfNotFixedCoordinates));
            foreach (var node in sortedNodes)
            {
                node.CoordNumbers.Clear();
                if (!node.IsSupported)
                {
                    node.CoordNumbers.Add(FreeDOF.Dequeue());
                    node.CoordNumbers.Add(FreeDOF.Dequeue());
                    node.CoordNumbers.Add(FreeDOF.Dequeue());
                }
                else
                {
                    if (node.Support.Ux == Restraint.Free)
                        node.CoordNumbers.Add(FreeDOF.Dequeue());
                    else
                        node.CoordNumbers.Add(SupportedDOF.Dequeue());


                    if (node.Support.Uy == Restraint.Free)
                        node.CoordNumbers.Add(FreeDOF.Dequeue());
                    else
                        node.CoordNumbers.Add(SupportedDOF.Dequeue());


                    if (node.Support.Uz == Restraint.Free)
                        node.CoordNumbers.Add(FreeDOF.Dequeue());
                    else
                        node.CoordNumbers.Add(SupportedDOF.Dequeue());
                }
            }
            return (numberOfNotFixedCoordinates, sortedNodes);
        }



        /// <summary>
        /// Restrained equation numbers are F or more, so they fall outside the vector and their
        /// components stay zero.
        /// </summary>
        private Displacement GetDisplacement(TrussNode node, double[] displacementVector)
        {
            Displacement result = new Displacement(0, 0, 0);
            //X
            if (node.CoordNumbers[0] < displacementVector.Length)
            {
                // A NaN entry in the solution is reported as zero displacement instead of being
                // copied.
                if (!double.IsNaN(displacementVector[node.CoordNumbers[0]]))
                {
                    result.Ux = displacementVector[node.CoordNumbers[0]];
                }
            }
            //Y
            if (node.CoordNumbers[1] < displacementVector.Length)
            {
                if (!double.IsNaN(displacementVector[node.CoordNumbers[1]]))
                {
                    result.Uy = displacementVector[node.CoordNumbers[1]];
                }
            }
            //Z
            if (node.CoordNumbers[2] < displacementVector.Length)
            {
                if (!double.IsNaN(displacementVector[node.CoordNumbers[2]]))
                {
                    result.Uz = displacementVector[node.CoordNumbers[2]];
                }
            }
            return result;
        }
    }
}
