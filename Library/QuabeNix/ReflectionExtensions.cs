namespace QuabeNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class ReflectionExtensions
    {
        /// <summary>
        /// The classes of the program that derive from the type and can be created: those of the loaded
        /// assemblies built on this framework.
        /// </summary>
        [NotNull]
        public static IEnumerable<Type> GetProgramSubclasses([NotNull] this Type baseType)
        {
            var framework = typeof(ReflectionExtensions).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetReferencedAssemblies().Any(name => name.Name == framework))
                .SelectMany(GetLoadableTypes)
                .Where(type => type.IsSubclassOf(baseType) && !type.IsAbstract);
        }

        /// <summary>
        /// The pack URI of a resource that the assembly holds, such as "/Images/32/Icon.png".
        /// </summary>
        [NotNull]
        public static Uri GetResourceUri([NotNull] this Assembly assembly, [NotNull] string path)
        {
            return new Uri("pack://application:,,,/" + assembly.GetName().Name + ";component" + path, UriKind.Absolute);
        }

        /// <summary>
        /// The pack URI of a resource that the named assembly holds, such as "RBAC/Window.xaml".
        /// </summary>
        [NotNull]
        public static Uri GetResourceUri([NotNull] string assemblyName, [NotNull] string path)
        {
            return new Uri("pack://application:,,,/" + assemblyName + ";component/" + path.TrimStart('/'), UriKind.Absolute);
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(type => type != null);
            }
        }
    }
}
