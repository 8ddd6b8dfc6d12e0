/*
 * Wraps the outcome of a server call that returns data matrices: a success flag plus a read-only
 * collection of the returned items that is never null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ValtaRen.Core.Model;

namespace ValtaRen.Core.Helpers
{
    public class DataMatrixFromServerResult
    {
        public bool Success { get; private set; }

        public ReadOnlyCollection<Datamatrix> AllDataMatrix { get; private set; }

        public DataMatrixFromServerResult(bool success, List<Datamatrix> allDatamatrix)
        {
            Success = success;

            // A null list becomes an empty collection, so callers can enumerate AllDataMatrix
            // without a null check. A non-null list is wrapped rather than copied, so later
            // changes to that list show through.
            if (allDatamatrix == null)
            {
                AllDataMatrix = new ReadOnlyCollection<Datamatrix>(new List<Datamatrix>());
            }
            else
            {
                AllDataMatrix = new ReadOnlyCollection<Datamatrix>(allDatamatrix);
            }
        }
    }
}
