namespace QuabeNix
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Facts about an assembly of the program: the one that started the process (Entry) or the one
    /// whose code asks (Executing).
    /// </summary>
    public sealed class AppInfo
    {
        [NotNull]
        private readonly Assembly _assembly;

        private AppInfo([NotNull] Assembly assembly)
        {
            _assembly = assembly;
        }

        [NotNull]
        public static AppInfo Entry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new AppInfo(Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()); }
        }

        [NotNull]
        public static AppInfo Executing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new AppInfo(Assembly.GetCallingAssembly()); }
        }

        [NotNull]
        public string AssemblyDirectory
        {
            get { return Path.GetDirectoryName(Path.GetFullPath(_assembly.Location)) ?? string.Empty; }
        }

        [NotNull]
        public Version Version
        {
            get { return _assembly.GetName().Version; }
        }

        [NotNull]
        public string ProductName
        {
            get { return GetAttribute<AssemblyProductAttribute>()?.Product ?? _assembly.GetName().Name; }
        }

        /// <summary>
        /// The product's name without spaces, which names what belongs to it outside its folders.
        /// </summary>
        [NotNull]
        public string ProductCode
        {
            get { return ProductName.Replace(" ", string.Empty); }
        }

        /// <summary>
        /// The product's key under the registry's Software key.
        /// </summary>
        [NotNull]
        public string AssemblyRegistryPath
        {
            get { return Path.Combine("Software", "QuabeNix", ProductName); }
        }

        /// <summary>
        /// The product's key in the 32-bit view of a 64-bit registry.
        /// </summary>
        [NotNull]
        public string AssemblyRegistryPathWow6432
        {
            get { return Path.Combine("Software", "Wow6432Node", "QuabeNix", ProductName); }
        }

        /// <summary>
        /// A beta build says so in its informational version, as 8.1.0-beta does.
        /// </summary>
        public bool IsBeta
        {
            get { return (GetAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion).ContainsOrdinalIgnoreCase("beta"); }
        }

        [CanBeNull]
        private T GetAttribute<T>()
            where T : Attribute
        {
            return _assembly.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }
    }
}
