/*
 * Holder types pairing Revit element ids with display names for lists and bindings.
 * ElementIdAndName names an element type by its own name or a supplied formatter, and treats two
 * entries as equal when their ids are equal. ElementAndIdAndName raises change notifications
 * through SetProperty and shows sheets as "number - name". ElementIdAndNameAndNumber is a plain
 * holder that builds the same "number - name" display text.
 */
using System;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;


namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class ElementIdAndName
    {

        /// <summary>
        /// Must be assigned before Init runs, because SetName reads it; the formatter constructor
        /// assigns it first for that reason.
        /// </summary>
        public Func<ElementType, string> CustomNameFormatter;
        private ElementId _elementID;
        public ElementId ElementID
        {
            get { return _elementID; }
            set { _elementID = value; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        public ElementIdAndName(ElementType fs, Func<ElementType, string> customNameFormatter)
        {
            CustomNameFormatter = customNameFormatter;
            Init(fs);
        }
        public ElementIdAndName(ElementType fs)
        {
            
            Init(fs);
        }

        private void Init(ElementType fs)
        {
            // A null element leaves both ElementID and Name null.
            if (fs != null)
            {
                ElementID = fs.Id;
                SetName(fs);
            }
        }

        private void SetName(ElementType fs)
        {
            if (CustomNameFormatter == null)
            {
                Name = fs.Name;
            }
            else
            {
                Name = CustomNameFormatter(fs);
            }
        }


        public ElementIdAndName(ElementId elementId, string name)
        {
            ElementID = elementId;
            Name = name;
        }

        /// <summary>
        /// Equality and the hash use only ElementID, so entries with the same id and different
        /// names are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ElementIdAndName other))
            {
                return false;
            }
            
             return ElementID.Equals(other.ElementID);

        }

        public override int GetHashCode()
        {
            return ElementID.GetHashCode();
        }


    }
    public class ElementAndIdAndName: BindableBase
    {
        private ElementId _elementID;
        private Element _elem;
        private string _name;
        private string _number;
        private string _aditionalData;
        private string _assemblyName;

        public Element Elem
        {
            get { return _elem; }
            set { this.SetProperty<Element>(ref _elem, value, nameof(Elem)); }
        }

        public ElementId ElementID
        {
            get { return _elementID; }
            set { this.SetProperty<ElementId>(ref _elementID, value, nameof(ElementID)); }
        }

        public string Name
        {
            get
            {
                // Sheets get their number prefixed on read, e.g. Number "A101" and name "Plan"
                // give "A101 - Plan". Number is set only by the ViewSheet constructor, which
                // overload resolution picks when the argument is statically a ViewSheet.
                if (Elem != null && Elem is ViewSheet)
                {
                    return Number + " - " + _name;
                }

                return _name;
            }
            set { this.SetProperty<string>(ref _name, value, nameof(Name)); }
        }

        public ElementAndIdAndName(Element e)
        {
            if (e != null)
            {
                Elem = e;
                ElementID = e.Id;
                Name = e.Name;
            }
        }


        public ElementAndIdAndName(Element e, ElementId elementId, string name)
        {
            this.Elem = e;
            ElementID = elementId;
            Name = name;
        }

        public string Number
        {
            get { return _number; }
            set { this.SetProperty<string>(ref _number, value, nameof(Number)); }
        }

        public string AditionalData
        {
            get { return _aditionalData; }
            set { this.SetProperty<string>(ref _aditionalData, value, nameof(AditionalData)); }
        }

        public string AssemblyName
        {
            get { return _assemblyName; }
            set { this.SetProperty<string>(ref _assemblyName, value, nameof(AssemblyName)); }
        }

        public string DisplayName
        {
            get { return Number + " - " + Name; }
        }

        /// <summary>
        /// Number is assigned after Name, which is harmless because the Name getter composes the
        /// label on each read.
        /// </summary>
        public ElementAndIdAndName(ViewSheet fs)
        {
            if (fs != null)
            {
                Elem = fs;
                ElementID = fs.Id;
                Name = fs.Name;
                Number = fs.SheetNumber;
            }
        }

        /// <summary>
        /// Returns Name, so sheets shown through ToString appear with their number.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    public class ElementIdAndNameAndNumber
    {
        
        private ElementId _elementID;
        
        private string _name;
        private string _number;
        private string _aditionalData;
        private string _displayName;

        public string AditionalData
        {
            get { return _aditionalData; }
            set { _aditionalData = value; }
        }

        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string DisplayName
        {
            get { return Number + " - " + Name; }
        }

        public ElementId ElementID
        {
            get { return _elementID; }
            set { _elementID = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A null sheet leaves all fields null.
        /// </summary>
        public ElementIdAndNameAndNumber(ViewSheet fs)
        {
            if (fs != null)
            {
                ElementID = fs.Id;
                Name = fs.Name;
                Number = fs.SheetNumber;
            }
        }

        public ElementIdAndNameAndNumber(ElementId elementId, string name)
        {
            ElementID = elementId;
            Name = name;
        }

    }
}
