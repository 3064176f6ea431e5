/*
 * Places a view on a sheet as a viewport centred at a given point, and turns any failure into a
 * traced error and a null return.
 */
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Revit.FramingExtensions4D.Migrate2014
{
    public static class SheetViews
    {
      

        public static Viewport CreateViewInSheet(ViewSheet newSheet, View neededViewOnSheet, UV newLocCenter)
        {
            try
            {
                // The sheet-plane U and V become X and Y, with Z fixed at 0.
                return Viewport.Create(newSheet.Document, newSheet.Id, neededViewOnSheet.Id, new XYZ(newLocCenter.U, newLocCenter.V, 0));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Viewport creation failed: " + e);
            }

            return null;

        }
    }
}
