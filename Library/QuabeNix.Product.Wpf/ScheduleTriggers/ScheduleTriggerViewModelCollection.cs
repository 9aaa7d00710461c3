namespace QuabeNix.ScheduleTriggers
{
    using QuabeNix.DevEx;

    /// <summary>
    /// The triggers that a list has selected.
    /// </summary>
    public class ScheduleTriggerViewModelCollection : TableGridSelectedObjects<ScheduleTriggerViewModel>
    {
    }
}
