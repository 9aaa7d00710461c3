namespace QuabeNix.Protocol
{
    using System.Threading;

    /// <summary>
    /// Work that can be cancelled through its Token.
    /// </summary>
    public sealed class ProtocolTask : IProtocolTask
    {
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        public CancellationToken Token => _cancellation.Token;

        public bool IsCancellationRequested => _cancellation.IsCancellationRequested;

        public void Cancel()
        {
            _cancellation.Cancel();
        }
    }
}
