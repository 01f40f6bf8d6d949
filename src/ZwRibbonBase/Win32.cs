/*
 * Wraps three user32 calls: Win32.PostMessage queues a message to a window, widening its int
 * arguments to pointer-sized values, and Win32Util.ModifyStyle reads a window's style word, clears
 * the remove bits, sets the add bits and writes it back.
 */
using System;
using System.Runtime.InteropServices;

namespace ZwRibbonBase
{
    /// <summary>Posts a message to a window of the host (user32).</summary>
    public static class Win32
    {
        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            return PostMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
        }
    }

    /// <summary>Changes the style bits of a window (user32).</summary>
    public static class Win32Util
    {
        private const int GWL_STYLE = -16;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int index, int value);

        public static void ModifyStyle(IntPtr hWnd, int remove, int add)
        {
            // Removal comes before addition, so a bit named in both ends up set; for example,
            // style 0x0F with remove 0x03 and add 0x01 gives 0x0D.
            SetWindowLong(hWnd, GWL_STYLE, (GetWindowLong(hWnd, GWL_STYLE) & ~remove) | add);
        }
    }
}
