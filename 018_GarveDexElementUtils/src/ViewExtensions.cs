/*
 * Extension methods that read and set a view's name. On a null view or any exception, reading
 * returns an empty string and setting does nothing.
 */
using System;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class ViewExtensions
    {
        public static string GetViewName(this View v)
        {
            try
            {
                if (v != null)
                    return v.Name;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        public static void SetViewName(this View v, string name)
        {
            try
            {
                if (v != null)
                    v.Name = name;
            }
            catch (Exception)
            {
            }
        }
    }
}
