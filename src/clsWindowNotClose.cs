/*
 * Disables the title-bar Close button of a WPF window by greying the Close item in its Win32
 * system menu.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace XamCopyTool
{
    // WindowsAPIを呼ぶクラス
    class clsWindowNotClose
    {
        // APIからの定義
        private const UInt32 SC_CLOSE = 0xF060;
        private const UInt32 MF_BYCOMMAND = 0x00000000;
        /// <summary>
        /// MF_GRAYED both greys and disables the item; MF_BYCOMMAND is 0, so the SC_CLOSE argument
        /// is read as a command ID, not a position.
        /// </summary>
        private const UInt32 MF_GRAYED = 0x00000001;
        private const UInt32 MF_ENABLED = 0x00000000;

        // WindowsAPIを呼ぶ
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern IntPtr EnableMenuItem(IntPtr hMenu, UInt32 uIDEnableItem, UInt32 uEnable);

        // ウィンドウのCloseボタン（右上の×印ボタン）を無効にする
        public void DisabledCloseButton(HwndSource source)
        {
            // source must wrap a window that already has a native handle; with bRevert false,
            // GetSystemMenu returns the menu copy that can be changed.
            IntPtr hMenu;

            // メニューハンドルを取得する
            hMenu = GetSystemMenu(source.Handle, false);
            // メニューハンドルがある場合に処理する
            if (hMenu != IntPtr.Zero)
            {
                // ×印ボタンを無効にする
                EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
            }
        }
    }
}
