// Stands in for the host program's option property classes (PropertyBag and the converters of
// NationalInstruments.SignalExpress.Shared): a bag of named option values that a PropertyGrid can
// show, each property typed by its PropertySpec and converted by the converter the spec names
// (the module hands out those converter type names in tpf).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NationalInstruments.SignalExpress.Plugins;

namespace NationalInstruments.SignalExpress.Shared
{
    public class PropertyBag : ICustomTypeDescriptor
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The properties of the bag, in display order.</summary>
        public List<PropertySpec> Properties { get; } = new List<PropertySpec>();

        /// <summary>A property's value: the one set, else its spec's default (null for an unknown name).</summary>
        public object this[string name]
        {
            get
            {
                object value;
                if (values.TryGetValue(name, out value))
                    return value;
                PropertySpec spec = Find(name);
                return spec == null ? null : spec.DefaultValue;
            }
            set { values[name] = value; }
        }

        public PropertySpec Find(string name)
        {
            return Properties.Find(p => p.Name == name);
        }

        /// <summary>Forgets a set value, so the property shows its default again.</summary>
        public void Reset(string name)
        {
            values.Remove(name);
        }

        /// <summary>True when a value was set for the property.</summary>
        public bool IsSet(string name)
        {
            return values.ContainsKey(name);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in Properties)
                list.Add(new PropertySpecDescriptor(spec));
            return new PropertyDescriptorCollection(list.ToArray());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>One bag property as a PropertyGrid sees it.</summary>
        internal class PropertySpecDescriptor : PropertyDescriptor
        {
            internal readonly PropertySpec Spec;

            internal PropertySpecDescriptor(PropertySpec spec)
                : base(spec.Name, new Attribute[] { new CategoryAttribute(spec.Category ?? "Misc"), new DescriptionAttribute(spec.Description ?? "") })
            {
                Spec = spec;
            }

            public override Type ComponentType { get { return typeof(PropertyBag); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return Spec.PropertyType; } }

            /// <summary>The converter the spec names (looked up in this assembly first), else the type's own.</summary>
            public override TypeConverter Converter
            {
                get
                {
                    if (string.IsNullOrEmpty(Spec.ConverterTypeName))
                        return TypeDescriptor.GetConverter(PropertyType);
                    Type type = typeof(PropertyBag).Assembly.GetType(Spec.ConverterTypeName) ?? Type.GetType(Spec.ConverterTypeName, true);
                    return (TypeConverter)Activator.CreateInstance(type);
                }
            }

            public override object GetValue(object component) { return ((PropertyBag)component)[Spec.Name]; }
            public override void SetValue(object component, object value) { ((PropertyBag)component)[Spec.Name] = value; OnValueChanged(component, EventArgs.Empty); }
            public override bool CanResetValue(object component) { return ((PropertyBag)component).IsSet(Spec.Name); }
            public override void ResetValue(object component) { ((PropertyBag)component).Reset(Spec.Name); }
            public override bool ShouldSerializeValue(object component) { return ((PropertyBag)component).IsSet(Spec.Name); }
        }
    }

    /// <summary>Converts Double options (option type 1).</summary>
    public class mxwDoubleConverter : DoubleConverter
    {
    }

    /// <summary>Converts Int32 options (option type 0).</summary>
    public class mxwInt32Converter : Int32Converter
    {
    }

    /// <summary>Converts string options chosen from a fixed list (option type 3): the list is the property spec's StandardValues.</summary>
    public class StringEnumConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return Values(context) != null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return Values(context) != null;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Values(context) ?? new string[0]);
        }

        private static string[] Values(ITypeDescriptorContext context)
        {
            PropertyBag.PropertySpecDescriptor descriptor = context == null ? null : context.PropertyDescriptor as PropertyBag.PropertySpecDescriptor;
            return descriptor == null ? null : descriptor.Spec.StandardValues;
        }
    }
}
