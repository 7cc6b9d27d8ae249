/*
 * Sets a text box's cue banner by sending the Win32 EM_SETCUEBANNER message to its window handle
 * through SendMessageW.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GenerateVisioSvg
{
    internal static class TextBoxExtensions
    {
        private const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessageW(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        /// <summary>
        /// Shows the grey hint text while the box is empty.
        /// </summary>
        public static void SetCueBanner(this TextBox textBox, string cueText)
        {
            // Reading Handle creates the box's window if it has none yet; a zero wParam hides the
            // banner once the box has focus.
            SendMessageW(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, cueText);
        }
    }
}
