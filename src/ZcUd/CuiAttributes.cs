using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ZcUd
{
    /// <summary>A property's label in the property grid: the text of a string id (ZcUd_Prop..._DisplayName).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CuiDisplayNameAttribute : DisplayNameAttribute
    {
        public CuiDisplayNameAttribute(string id) : base(id) { }

        public override string DisplayName => DbResourceUtil.GetString(DisplayNameValue) ?? DisplayNameValue;
    }

    /// <summary>A property's category in the property grid: the text of a string id (IDPC_...).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CuiCategoryAttribute : CategoryAttribute
    {
        public CuiCategoryAttribute(string id) : base(id) { }

        protected override string GetLocalizedString(string value)
        {
            return DbResourceUtil.GetString(value);
        }
    }

    public static class CuiAttributeHelper
    {
        /// <summary>
        /// Makes a property read-only (or editable) in the property grid. The grid reads the [ReadOnly] attribute of the
        /// property's type, so a property that declares one changes for every object of the type; one without is left as it is.
        /// </summary>
        public static void SetPropertyReadOnly(object obj, string propName, bool bReadOnly)
        {
            PropertyDescriptor prop = obj != null ? TypeDescriptor.GetProperties(obj)[propName] : null;
            ReadOnlyAttribute attr = prop != null ? prop.Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute : null;
            if (attr == null || ReferenceEquals(attr, ReadOnlyAttribute.Default))
                return;
            FieldInfo field = typeof(ReadOnlyAttribute).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.FieldType == typeof(bool));
            field.SetValue(attr, bReadOnly);
        }
    }
}
