using System.Diagnostics;
using MvvmCross.Platform.Platform;

namespace ValtaRen.Droid.Core.Services
{
    /// <summary>
    /// Writes MvvmCross traces to the debug output. Messages are written as they are (they may hold braces).
    /// </summary>
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            Debug.WriteLine(tag + ":" + level + ":" + message);
        }
    }
}
