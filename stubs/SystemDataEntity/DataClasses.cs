// Stand-in for the part of System.Data.Entity's System.Data.Objects.DataClasses that the project
// calls: Debian's Mono can't load the real assembly's metadata. Entities record here which
// properties changed, and ObjectContext writes those back.
using System.Collections.Generic;

namespace System.Data.Objects.DataClasses
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EdmEntityTypeAttribute : Attribute
    {
        public string NamespaceName { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EdmScalarPropertyAttribute : Attribute
    {
        public bool EntityKeyProperty { get; set; }
        public bool IsNullable { get; set; }
    }

    public abstract class StructuralObject
    {
        // The properties changed since the entity was loaded or saved, and its entity set.
        internal readonly HashSet<string> ChangedProperties = new HashSet<string>();
        internal string EntitySetName;

        protected void ReportPropertyChanging(string property)
        {
        }

        protected void ReportPropertyChanged(string property)
        {
            ChangedProperties.Add(property);
        }

        public static int SetValidValue(int value)
        {
            return value;
        }

        public static decimal SetValidValue(decimal value)
        {
            return value;
        }

        public static DateTime SetValidValue(DateTime value)
        {
            return value;
        }

        public static string SetValidValue(string value, bool isNullable)
        {
            if (value == null && !isNullable)
            {
                throw new ConstraintException("This property cannot be set to a null value.");
            }
            return value;
        }
    }

    public abstract class EntityObject : StructuralObject
    {
    }
}
