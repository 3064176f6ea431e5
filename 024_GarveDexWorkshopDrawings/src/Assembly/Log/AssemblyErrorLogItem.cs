/*
 * Holds one entry of an assembly report: a message, its ReportItemType, and the assembly, element
 * and view it concerns. The constructors copy the assembly's and view's names into string fields,
 * so the entry can still show a name when the live object is missing or cannot be read.
 * AssemblyErrorLogItemComparer compares entries by those names and the message.
 */
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Assembly.Log {
    public class AssemblyErrorLogItem {
        private string _message = "";

        public string Message {
            get { return _message; }
            set { _message = value; }
        }

        public ReportItemType TypeOfLogItem;
        private Element _elem;

        private Element Elem {
            get { return _elem; }
            set { _elem = value; }
        }

        private View _v;

        private AssemblyInstance _assembly;

        private string _viewName = "";

        private AssemblyInstance Assembly {
            get { return _assembly; }
            set { _assembly = value; }
        }

        public string ViewName {
            // A null, empty or whitespace view name reads as "All", so an entry without a view
            // still has a label.
            get {
                if (!string.IsNullOrWhiteSpace(_viewName)) return _viewName;
                return "All";
            }
            set { _viewName = value; }
        }

        private View V {
            get { return _v; }
            set { _v = value; }
        }

        private string _assemblyName = "";

        public string AssemblyName {
            // Prefers the live assembly's name. If there is no assembly, or reading its name
            // throws, it falls back to the name stored at construction or set later.
            get {
                try {
                    if (Assembly != null)
                        return Assembly.Name;
                }
                catch (System.Exception ) {

                }

                return _assemblyName;
            }
            set { _assemblyName = value; }
        }

        public AssemblyErrorLogItem() {

        }

        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message,
            ReportItemType typeOfLogItem) {
            TypeOfLogItem = typeOfLogItem;
            Assembly = assembly;
            Elem = elem;
            if (Assembly != null)
                AssemblyName = Assembly.Name;
            Message = message;
        }

        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message, View v,
            ReportItemType typeOfLogItem) : this(assembly, elem, message, typeOfLogItem) {
            V = v;
            if (V != null)
                ViewName = V.Name;
        }

        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message, string viewName,
            ReportItemType typeOfLogItem) : this(assembly, elem, message, typeOfLogItem) {
           
            // Writes the field directly, so a blank string here also reads as "All".
            _viewName = viewName;
        }

        public Element GetElementForShowElement() {
            try {
                return Assembly;
            }
            catch {
            }

            return null;
        }

        /// <summary>
        /// Gives the title of the assembly's document. Returns an empty string when there is no
        /// assembly or the lookup throws.
        /// </summary>
        public string GetProjectName() {
            try {
                if (Assembly != null)
                    return Assembly.Document.Title;
            }
            catch {
            }

            return "";
        }
    }
}
