namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using QuabeNix.License;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// The groups that the new-step menus and the add-steps panel show step types in.
    /// </summary>
    public enum PackageStepGroup
    {
        Discovery,
        Messaging,
        OSSettings,
        Installation,
    }

    /// <summary>
    /// Marks a step type's StepTypeInfo, so that the registry (StepTypeInfo.All) finds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StepTypeInfoAttribute : Attribute
    {
    }

    /// <summary>
    /// A kind of package step as the package editor offers it: its caption and icon, its editor, and its view-model.
    /// </summary>
    public abstract class StepTypeInfo
    {
        [CanBeNull]
        private static List<StepTypeInfo> _all;

        [NotNull]
        public abstract string Caption { get; }

        /// <summary>
        /// The control that edits a step of the type.
        /// </summary>
        [NotNull]
        public abstract Type EditorType { get; }

        public abstract PackageStepGroup Group { get; }

        [NotNull]
        public abstract string IconKey { get; }

        public abstract int SortOrder { get; }

        [NotNull]
        public abstract Type ViewModelType { get; }

        /// <summary>
        /// Every step type marked [StepTypeInfo] in the program's assemblies.
        /// </summary>
        [NotNull]
        public static IEnumerable<StepTypeInfo> All => _all ?? (_all = Find().ToList());

        [NotNull]
        public abstract PackageStepViewModel CreateViewModel([NotNull] PackageDefinitionViewModel definition);

        /// <summary>
        /// The type of the step's view-model.
        /// </summary>
        [NotNull]
        public static StepTypeInfo GetForViewModel([NotNull] PackageStepViewModel step)
        {
            return All.FirstOrDefault(info => info.ViewModelType == step.GetType())
                ?? throw new InvalidOperationException("No step type for " + step.GetType().Name);
        }

        /// <summary>
        /// The licence that the step type needs; none unless a type says so.
        /// </summary>
        public virtual AALicenseMode RequiredLicense => AALicenseMode.None;

        [NotNull]
        private static IEnumerable<StepTypeInfo> Find()
        {
            // The attribute first: where WPF can't be loaded (Mono), a WPF type of the console fails any other test.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(item => !item.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in types.Where(type => type.IsDefined(typeof(StepTypeInfoAttribute), false) && !type.IsAbstract && typeof(StepTypeInfo).IsAssignableFrom(type)))
                {
                    yield return type.Instantiate<StepTypeInfo>();
                }
            }
        }
    }
}
