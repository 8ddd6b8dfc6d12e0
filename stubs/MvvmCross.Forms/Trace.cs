// Stand-in for MvvmCross.Platform.Platform (MvvmCross 5): trace levels and the trace sink the setup registers.
namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, string message);
    }
}
