using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace REX.ModelSynch.Tests
{
    /// <summary>
    /// Answers a modal dialog from code and reaches the controls of an open form.
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Runs the answer on the first open form of type T once the message loop is idle.
        /// </summary>
        internal static void Answer<T>(Action<T> answer) where T : Form
        {
            EventHandler handler = null;
            handler = (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                Application.Idle -= handler;
                answer(form);
            };
            Application.Idle += handler;
        }

        internal static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Calls a protected event raiser of a control, as a click of the user would.
        /// </summary>
        internal static void Raise(Control control, string method, EventArgs args)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Every control, and every control in a group box, is visible with a size of its own,
        /// inside its parent and clear of its siblings.
        /// </summary>
        internal static void AssertLaidOut(Control parent)
        {
            Control[] children = parent.Controls.Cast<Control>().ToArray();
            foreach (Control child in children)
            {
                Assert.True(child.Visible, child.Name);
                Assert.True(child.Width > 0 && child.Height > 0, child.Name);
                Assert.True(parent.ClientRectangle.Contains(child.Bounds), child.Name + " " + child.Bounds);
                Assert.DoesNotContain(children, other => other != child && other.Bounds.IntersectsWith(child.Bounds));
                if (child is GroupBox)
                    AssertLaidOut(child);
            }
        }
    }
}
