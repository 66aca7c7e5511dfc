// Stands in for Mono.Android's AndroidEnvironment: the hook that hands an unhandled exception to the app's handlers.
using System;

namespace Android.Runtime
{
    public partial class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static partial class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>Gives an exception no code caught to the registered handlers; true when one of them handled it.</summary>
        public static bool RaiseUnhandled(object sender, Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(sender, args);
            return args.Handled;
        }
    }
}
