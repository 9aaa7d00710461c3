namespace QuabeNix.Reports
{
    using System.Linq;

    /// <summary>
    /// A detail report's definition as the console shows it; a saved one has its model.
    /// </summary>
    public abstract class DetailReportDefinitionViewModel
    {
        public string Name { get; set; }

        [CanBeNull]
        public DetailReportDefinition Model { get; protected set; }

        [CanBeNull]
        public DetailReportDefinitionId Id => Model?.Id;

        /// <summary>
        /// Saves the name edited.
        /// </summary>
        public void Save()
        {
            if (Model != null)
            {
                Model.Name = Name ?? string.Empty;
                Model.Save();
            }
        }

        /// <summary>
        /// Reads the saved definition again, as after an edit.
        /// </summary>
        public void Reopen()
        {
            Model = DetailReportDefinition.OpenAll().FirstOrDefault(item => item.Id == Id) ?? Model;
            Name = Model?.Name ?? Name;
        }
    }
}
