/*
 * Polls every 200 milliseconds for a top-level window titled with the download dialog caption and
 * sends it WM_CLOSE, logging each step with a timestamp. The loop has no exit condition, so it
 * runs until the process is stopped or an exception ends Main after printing its message.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace FileSaveDialog_Cancel
{
    class Program
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd,
           out int lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        private const int WM_CLOSE = 0x0010;

        static void Main(string[] args)
        {
            try
            {
                System.Console.WriteLine(System.DateTime.Now.ToString() + ": 「ファイルのダウンロード」ダイアログ検出プログラムが起動しました。");

                while (true)
                {
                    System.Threading.Thread.Sleep(200);

                    // A null class name matches any window class, so only the exact title decides
                    // which top-level window is found.
                    IntPtr windowHandle = FindWindow(null, "ファイルのダウンロード");
                    if (windowHandle != IntPtr.Zero)
                    {
                        System.Console.WriteLine(System.DateTime.Now.ToString() + ": 「ファイルのダウンロード」ダイアログを検出しました。");

                        // SendMessage waits until the dialog handles the message; a dialog that
                        // stays open is found and closed again on the next pass.
                        SendMessage(windowHandle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                        System.Console.WriteLine(System.DateTime.Now.ToString() + ": 「ファイルのダウンロード」ダイアログにクローズメッセージを送信しました。");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(System.DateTime.Now.ToString() + ": " + ex.Message);
            }
        }

    }
}
