/*
 * A bindable rule parameter. Wrappers over RuleParameter's stored fields raise PropertyChanged,
 * and the class adds visibility, a help key and a weakly held validation callback reported through
 * IDataErrorInfo. Static factories build booleans, integers, enums with key/description choices,
 * labels, text areas, and unit-aware lengths and angles, each fixing DataType and the text in
 * ValueString. Typed getters parse ValueString back and return a caller default on failure; the
 * unit-aware ones convert through MyUnit with a Revit Document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using GarveDex.CommonControls.UI.ItemsSelection;
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;
using GarveDex.ElementExtentions.StorageClasses;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.RP;

public class RuleParameterExtended : RuleParameter, INotifyPropertyChanged, IDataErrorInfo
{
    private object _valueObject;
    private bool _isVisible = true;
    /// <summary>
    /// Set only by the document constructor. The validation indexer hands it to ValidationCallback,
    /// so a parameter built with the parameterless constructor validates against a null document.
    /// </summary>
    private Document _doc;

    /// <summary>
    /// Run by the IDataErrorInfo indexer; its string result is the error shown for this parameter,
    /// and leaving it null turns validation off.
    /// </summary>
    public WeakFunc<Document, RuleParameterExtended, string> ValidationCallback;

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    [XmlIgnore] public RuleParameterType RuleParameterType { get; set; }

    /// <summary>The key of this setting's help text.</summary>
    [XmlIgnore] public string HelpKey { get; private set; }

    public void SetHelpKey(string helpKey) => HelpKey = helpKey;

    /// <summary>
    /// Not a RuleParameter member. It starts true and notifies on every assignment, even when the
    /// value is unchanged.
    /// </summary>
    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            _isVisible = value;
            OnPropertyChanged(nameof(IsVisible));
        }
    }

    public RuleParameterExtended()
    {
    }

    /// <summary>
    /// Stores the flag as "True" or "False" via Convert.ToString, the form that GetValueBoolean
    /// parses back.
    /// </summary>
    public static RuleParameterExtended CreateBooleanParameter(string name, string caption, bool value, bool isVisible = true, string group = null, bool isReadOnly = false)
    {
        RuleParameterExtended rp = new RuleParameterExtended
        {
            Name = name,
            Caption = caption,
            ValueString = Convert.ToString(value),
            Group = group
        };
        rp.SetDataType(typeof(bool));
        rp.IsVisible = isVisible;
        rp.ReadOnly = isReadOnly;
        return rp;
    }

    public static RuleParameterExtended CreateIntParameter(string name, string caption, int value, bool isVisible = true, string toolTipDescription = null)
    {
        RuleParameterExtended rp =
            new RuleParameterExtended {Name = name, Caption = caption, ValueString = Convert.ToString(value)};
        rp.SetDataType(typeof(int));
        rp.IsVisible = isVisible;
        rp.ToolTipDescription = toolTipDescription;
        return rp;
    }

    /// <summary>
    /// value is the API-side number, and the document constructor turns it into display text.
    /// isEnabled is inverted into ReadOnly, and ValidateDouble is always attached.
    /// </summary>
    public static RuleParameterExtended CreateDoubleLengthParameter(string name, string caption,
        double value, Document doc, bool isVisible = true, bool isEnabled = true)
    {
        var rp = new RuleParameterExtended(doc, name, caption, SpecTypeId.Length, value, "", true)
        {
            ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false),
            IsVisible = isVisible,
            ReadOnly = !isEnabled,
            RuleParameterType = RuleParameterType.Length
        };

        return rp;
    }

    /// <summary>
    /// No unit conversion happens here. Convert.ToString uses the current culture, so 2.5 may
    /// become "2,5", and GetValueDouble parses it back under that culture. The callback receives a
    /// null document because _doc stays unset.
    /// </summary>
    public static RuleParameterExtended CreateDoubleParameterNonConverted(string name, string caption, double value)
    {
        RuleParameterExtended rp = new RuleParameterExtended
        {
            Name = name,
            Caption = caption,
            ValueString = Convert.ToString(value),
            ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false)
        };
        rp.SetDataType(typeof(double));
        return rp;
    }

    public static RuleParameterExtended CreateDoubleAngleParameter(string name, string caption,
        double value, Document doc)
    {
        var rp = new RuleParameterExtended(doc, name, caption, SpecTypeId.Angle, value, "", true)
        {
            ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false),
            ToolTipDescription = "IsAngle",
            RuleParameterType = RuleParameterType.Angle
        };

        return rp;
    }

    /// <summary>
    /// The text goes into Caption and DataType is the WPF Label type; ValueString stays unset.
    /// </summary>
    public static RuleParameterExtended CreateLabelTextParameter(string name, string labelText)
    {
        RuleParameterExtended rp = new RuleParameterExtended {Name = name, Caption = labelText};
        rp.SetDataType(typeof(Label));
        return rp;
    }

    /// <summary>
    /// Here the text goes into ValueString, with DataType set to TextBlock.
    /// </summary>
    public static RuleParameterExtended CreateTextAreaParameter(string name, string labelText, string text)
    {
        RuleParameterExtended rp = new RuleParameterExtended {Name = name, Caption = labelText};
        rp.SetDataType(typeof(TextBlock));
        rp.ValueString = text;
        return rp;
    }

    /// <summary>
    /// Each enum member becomes a key (its name) with its description as the value, and ValueString
    /// holds the name of en, which UpdateEnum parses back. For example, en = B of {A, B} gives keys
    /// A and B and ValueString "B".
    /// </summary>
    public static RuleParameterExtended CreateEnumParameter<T>(string name, string caption, T en, bool isVisible = true, bool isReadOnly = false) where T : struct
    {
        RuleParameterExtended rp = new RuleParameterExtended {Name = name, Caption = caption};

        foreach (object e in Enum.GetValues(typeof(T)))
            rp.AddKeyValue(Enum.GetName(typeof(T), e), ((Enum) e).GetDescription());
        rp.SetDataType(typeof(string));
        rp.ValueString = Enum.GetName(typeof(T), en);
        rp.IsVisible = isVisible;
        rp.ReadOnly = isReadOnly;
        return rp;
    }

    /// <summary>
    /// This and the following wrappers hide RuleParameter's members to add notification. Assigning
    /// through a RuleParameter-typed reference reaches the base member and raises no
    /// PropertyChanged.
    /// </summary>
    public string Name
    {
        get => base.Name;
        set
        {
            base.Name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public object ValueObject
    {
        get => _valueObject;
        set
        {
            _valueObject = value;
            OnPropertyChanged(nameof(ValueObject));
        }
    }

    [XmlIgnore]
    public string ToolTipDescription
    {
        get => base.ToolTipDescription;
        set
        {
            base.ToolTipDescription = value;
            OnPropertyChanged(nameof(ToolTipDescription));
        }
    }

    public string ValueString
    {
        get => base.ValueString;
        set
        {
            base.ValueString = value;
            OnPropertyChanged(nameof(ValueString));
        }
    }

    public string Caption
    {
        get => base.Caption;
        set
        {
            base.Caption = value;
            OnPropertyChanged(nameof(Caption));
        }
    }

    [XmlIgnore]
    public ComboBoxRevitVM ComboBoxRevitVMDataContext { get; set; }

    public bool ReadOnly
    {
        get => base.ReadOnly;
        set
        {
            base.ReadOnly = value;
            OnPropertyChanged(nameof(ReadOnly));
        }
    }

    /// <summary>
    /// Replacing the list notifies; adding to it, as AddKeyValue does, does not.
    /// </summary>
    public List<KeyValue> KeyValues
    {
        get => base.KeyValues;
        set
        {
            base.KeyValues = value;
            OnPropertyChanged(nameof(KeyValues));
        }
    }

    /// <summary>
    /// Unlike CreateDoubleLengthParameter, no callback is attached unless validate is true. Format,
    /// read-only state and group pass to the constructor.
    /// </summary>
    public static RuleParameterExtended CreateLength(Document document, string name, string caption, double value, string format, bool useRevitRounding = false, bool readOnly = false, string group = "", bool validate = false)
    {
        var rp = new RuleParameterExtended(document, name, caption, SpecTypeId.Length, value, format, useRevitRounding, readOnly, group)
        {
            RuleParameterType = RuleParameterType.Length
        };
        if (validate)
            rp.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false);
        return rp;
    }

    /// <summary>
    /// _doc is kept for the validation indexer. SetValueDouble then fills ValueString, ValueDouble
    /// and UnitType and sets DataType to double.
    /// </summary>
    public RuleParameterExtended(Document document, string name, string caption, ForgeTypeId unitType, double value, string format, bool useRevitRounding = false, bool readOnly = false, string group = "")
    {
        _doc = document;
        Group = group;
        Format = format;

        Name = name;
        Caption = caption;
        ReadOnly = readOnly;
        SetValueDouble(document, unitType, value, useRevitRounding);
    }

    /// <summary>
    /// Converts with the document passed in, not the stored _doc.
    /// </summary>
    public double GetAngleValueDouble(Document document, double defaultValue)
    {
        double val;
        bool valid = false;
        // On an unparsable string, the fallback is defaultValue as given.
        val = MyUnit.ConvertAngleToApiFromVisibleStringValue(ValueString, document, out valid);
        if (!valid)
            return defaultValue;
        return val;
    }

    public double GetValueDouble(double defaultValue)
    {
        double result = defaultValue;
        try
        {
            result = Convert.ToDouble(ValueString);
            return result;
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Non-integral text such as "2.5", or out-of-range text such as "3000000000", throws and
    /// returns defaultValue; a null ValueString yields 0.
    /// </summary>
    public int GetValueInteger(int defaultValue)
    {
        int result = defaultValue;
        try
        {
            result = Convert.ToInt32(ValueString);
            return result;
        }
        catch (Exception)
        {
        }

        return result;
    }

    public string GetValueString()
    {
        return ValueString;
    }

    /// <summary>
    /// Convert.ToBoolean accepts "True" or "False" in any case. Anything else, such as "1", and
    /// null give false.
    /// </summary>
    public bool GetValueBoolean()
    {
        bool result = false;
        try
        {
            result = Convert.ToBoolean(ValueString);
        }
        catch (Exception)
        {
        }

        return result;
    }

    /// <summary>
    /// Creates the list on first use and ignores a key already present, so the first value given
    /// for a key is kept.
    /// </summary>
    public void AddKeyValue(string Key, string Value, string tag = "")
    {
        if (KeyValues == null)
            KeyValues = new List<KeyValue>();
        if (KeyValues.All(x => x.Key != Key))
        {
            var kv = new KeyValue(Key, Value) {Tag = tag};
            KeyValues.Add(kv);
        }
    }

    /// <summary>
    /// DataTypeString keeps the full type name; typeof(double) gives "System.Double". type must not
    /// be null.
    /// </summary>
    public void SetDataType(Type type)
    {
        DataType = type;
        DataTypeString = type.ToString();
    }

    /// <summary>
    /// The object-level error is always null; errors come only from the indexer.
    /// </summary>
    public string Error => null;

    /// <summary>
    /// columnName is ignored, so every bound property of this parameter gets the same message. With
    /// no callback the result is null.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            string error = null;
            if (ValidationCallback != null)
                error = ValidationCallback.Execute(_doc, this);
            return error;
        }
    }

    /// <summary>
    /// Converts ValueString through MyUnit's length conversion with doc; when the out flag reports
    /// failure, defaultValue is returned.
    /// </summary>
    public double GetLenghtValueDoubleFromDoubleOfFractional(Document doc, double defaultValue)
    {
        bool valid = false;
        double val = MyUnit.ConvertLengthToApiFromVisibleStringValue(ValueString, doc, out valid);
        if (!valid)
            val = defaultValue;
        return val;
    }

    public double GetAngleValueDoubleFromDoubleOfFractional(Document doc, double defaultValue)
    {
        bool valid = false;
        double val = MyUnit.ConvertAngleToApiFromVisibleStringValue(ValueString, doc, out valid);
        if (!valid)
            val = defaultValue;
        return val;
    }

    public double GetValueDoubleFromDoubleForValidation(Document doc, double defaultValue)
    {
        bool valid = false;
        double val = MyUnit.ConvertLengthToApiFromVisibleStringValue(ValueString, doc, out valid);
        if (!valid)
            val = defaultValue;
        return val;
    }

    public void SetValueDoubleLength(Document _document, double valueDouble, bool useRevitRounding = false)
    {
        SetValueDouble(_document, SpecTypeId.Length, valueDouble, useRevitRounding);
    }

    /// <summary>
    /// ValueDouble keeps the given number and ValueString its converted text. Of these assignments
    /// only ValueString raises PropertyChanged.
    /// </summary>
    public void SetValueDouble(Document _document, ForgeTypeId unitType, double valueDouble, bool useRevitRounding = false)
    {
        SetDataType(typeof(double));
        ValueString = MyUnit.ConvertFromApiToVisibleStringValue(valueDouble, _document, unitType);
        ValueDouble = valueDouble;
        UnitType = unitType;
    }

    /// <summary>
    /// A placeholder row named ruleEmpty, with an empty caption and two spaces as ValueString.
    /// Several can coexist, but FindParameter returns only the first.
    /// </summary>
    public static RuleParameterExtended CreateEmptyRule()
    {
        RuleParameterExtended rp = new RuleParameterExtended
        {
            Name = "ruleEmpty",
            Caption = string.Empty
        };
        rp.SetDataType(typeof(Label));
        rp.ValueString = "  ";

        return rp;
    }

    /// <summary>
    /// Assigns only on a change, so PropertyChanged fires only when the state really flips, unlike
    /// a direct ReadOnly assignment.
    /// </summary>
    public void SetReadOnly(bool isReadOnly)
    {
        if (ReadOnly != isReadOnly)
        {
            ReadOnly = isReadOnly;
        }
    }
}
