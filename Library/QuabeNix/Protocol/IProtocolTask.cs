namespace QuabeNix.Protocol
{
    /// <summary>
    /// Work that the console has started and can cancel, such as reading the computers of a target.
    /// </summary>
    public interface IProtocolTask
    {
        bool IsCancellationRequested { get; }

        void Cancel();
    }
}
