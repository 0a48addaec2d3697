// Stand-in for the host framework's progress window: the interface the synchronization library
// calls and one implementation that writes to the console what the window would show.
using System;
using System.Windows.Forms;

namespace Autodesk.REX.Framework
{
    /// <summary>
    /// Progress window of the host framework.
    /// </summary>
    public interface IREXProgress
    {
        string Header { get; set; }
        int Position { get; set; }
        int Steps { get; set; }
        void Show(IWin32Window owner);
        void Hide();
        void Step(string text);
    }

    /// <summary>
    /// Writes the header when shown and each step's text, with its position, to the console.
    /// </summary>
    public class ConsoleProgress : IREXProgress
    {
        public string Header { get; set; }
        public int Position { get; set; }
        public int Steps { get; set; }

        public void Show(IWin32Window owner)
        {
            Console.WriteLine(Header);
        }

        public void Hide()
        {
        }

        public void Step(string text)
        {
            Console.WriteLine("  {0} ({1}/{2})", text, Position, Steps);
        }
    }
}
