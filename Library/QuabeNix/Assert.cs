namespace QuabeNix
{
    using System;

    public static class Assert
    {
        /// <summary>
        /// Returns the value, or throws when it is null.
        /// </summary>
        [NotNull]
        [ContractAnnotation("value:null => halt")]
        public static T NotNull<T>([CanBeNull] T value)
            where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value), "Value of type " + typeof(T).Name + " is null");
            }

            return value;
        }
    }
}

namespace QuabeNix
{
    /// <summary>
    /// The console's name for Assert.
    /// </summary>
    public static class Assertion
    {
        [NotNull]
        public static T NotNull<T>([CanBeNull] T value)
            where T : class
        {
            return Assert.NotNull(value);
        }

        [NotNull]
        public static T AssertNotNull<T>([CanBeNull] this T value)
            where T : class
        {
            return Assert.NotNull(value);
        }
    }
}
