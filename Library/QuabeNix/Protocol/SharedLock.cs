namespace QuabeNix.Protocol
{
    using System;

    public enum SharedLockState
    {
        NotLocked,
        Locked,
        BeingReleased,
        LockHeldByOther,
        ReadOnly,
    }

    /// <summary>
    /// The lock that a console holds on an item it edits, so that other consoles wait; this product has one
    /// console, so the lock is never taken from another.
    /// </summary>
    public sealed class SharedLock : IDisposable
    {
        public SharedLockState LockState { get; private set; } = SharedLockState.NotLocked;

        [NotNull]
        public SharedLock Lock => this;

        public void Dispose()
        {
            LockState = SharedLockState.NotLocked;
        }
    }

    public sealed class SharedLockClient
    {
        [NotNull]
        public static SharedLockClient Current { get; } = new SharedLockClient();

        public void ReleaseLock([CanBeNull] SharedLock sharedLock)
        {
            sharedLock?.Dispose();
        }
    }
}
