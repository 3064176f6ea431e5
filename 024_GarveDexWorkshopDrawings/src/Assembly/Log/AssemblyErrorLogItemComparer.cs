/*
 * Decides when two assembly log items duplicate each other: assembly name, message and view name
 * must all match. A null item makes the comparison throw internally, and the pair then counts as
 * unequal.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace GarveDex.WorkshopDrawings.Assembly.Log {
    public class AssemblyErrorLogItemComparer : IEqualityComparer<AssemblyErrorLogItem> {
        public bool Equals(AssemblyErrorLogItem x, AssemblyErrorLogItem y) {
             try {
                 if (x.AssemblyName ==y.AssemblyName && x.Message == y.Message && x.ViewName == y.ViewName) {
                     return true;
                 }
             }
             catch {
             }
             return false;
        }

        public int GetHashCode(AssemblyErrorLogItem obj) {
            // Every item hashes to 0, so hashing collections compare each pair through Equals.
            return 0;
        }
    }
}
