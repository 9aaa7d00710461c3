namespace QuabeNix.ZALVOTODeploy
{
    using System.Globalization;

    /// <summary>
    /// The id of a database row of one kind; ids of different kinds are never equal.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(EntityIdConverter))]
    public abstract class EntityId : System.IComparable
    {
        protected EntityId(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public static bool operator ==(EntityId left, EntityId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EntityId left, EntityId right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((EntityId)obj).Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Orders ids by value, as the rows were made.
        /// </summary>
        public int CompareTo(object obj)
        {
            return obj is EntityId other ? Value.CompareTo(other.Value) : 1;
        }
    }

    /// <summary>
    /// Reads an id from its number, as the QA host sets a command's id.
    /// </summary>
    public sealed class EntityIdConverter : System.ComponentModel.TypeConverter
    {
        private readonly System.Type _type;

        public EntityIdConverter(System.Type type)
        {
            _type = type;
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string text ? System.Activator.CreateInstance(_type, int.Parse(text, CultureInfo.InvariantCulture)) : base.ConvertFrom(context, culture, value);
        }
    }

    public sealed class ScheduleId : EntityId
    {
        public ScheduleId(int value)
            : base(value)
        {
        }
    }

    public sealed class DeploymentId : EntityId
    {
        public DeploymentId(int value)
            : base(value)
        {
        }
    }

    public sealed class PackageId : EntityId
    {
        public PackageId(int value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// A step of a package definition, by its number (PackageSteps' StepNumber).
    /// </summary>
    public sealed class PackageStepId : EntityId
    {
        public PackageStepId(int value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// A user of the console, the owner of private folders.
    /// </summary>
    public sealed class ConsoleUsersInfoId : EntityId
    {
        public ConsoleUsersInfoId(int value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// A package of the package library.
    /// </summary>
    public sealed class LibraryPackageId : EntityId
    {
        public LibraryPackageId(int value)
            : base(value)
        {
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// A version of a package of the package library.
    /// </summary>
    public sealed class LibraryPackageVersionId : EntityId
    {
        public LibraryPackageVersionId(int value)
            : base(value)
        {
        }
    }
}
