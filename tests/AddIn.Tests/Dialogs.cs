using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddIn.Tests
{
    /// <summary>
    /// Answers the modal windows the add-in opens (message boxes, dialogs) from a UI timer, so a test
    /// can run a form's own code to the end. Each answer is given to the newest open window that is
    /// not the caller's own form; the captions and texts seen are kept for the test to check.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 100 };
        public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();

        /// <param name="answer">gets each new window and closes it (or acts on it); returns false to leave it open</param>
        public Dialogs(Func<Form, bool> answer, params Form[] keep)
        {
            _timer.Tick += (s, e) =>
            {
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !keep.Contains(f) && f.Visible);
                if (top == null) return;
                Seen.Add(top.Text + ": " + MessageText(top) + string.Join(" ", top.Controls.Cast<Control>().Select(c => c.Text)));
                if (!answer(top)) Seen.RemoveAt(Seen.Count - 1);
            };
            _timer.Start();
        }

        /// <summary>Closes a window as if its button with that result was pressed.</summary>
        public static bool Press(Form form, DialogResult result)
        {
            form.DialogResult = result;
            return true;
        }

        /// <summary>The text of a message box, which Mono draws itself instead of showing it in a control.</summary>
        public static string MessageText(Form box) =>
            (string) box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box);

        public void Dispose() => _timer.Dispose();
    }
}
