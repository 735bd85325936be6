/*
 * Contract for a viewer that appends, clears and returns log text.
 */
namespace RensaTor.GUI.Controls
{
    public interface IBelmeRixLogViewer
    {
        string Log { get; }
        bool LimitBuffer { get; set; }
        void AppendLog(string message);
        void ClearLog();
    }
}
