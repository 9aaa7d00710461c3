namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// A view-model that a window edits: it tells whether it holds changes not yet saved to its model.
    /// </summary>
    public abstract class EditableViewModel<TModel> : NotifyObject
        where TModel : class
    {
        public abstract bool IsChanged { get; }
    }
}
