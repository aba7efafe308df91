/*
 * Reads the 32-bit view of HKLM at startup and sets one static flag per subject, true when that
 * subject's subkey exists under a fixed key. It then opens a delete or a move selection window,
 * depending on the first command-line argument. Once the window has a handle, its close button is
 * disabled; the window is shown modally, and the application shuts down after it closes.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;

namespace XamCopyTool
{
    // アプリケーションクラス
    public partial class App : Application
    {
        // 科目ごとの管理有無（レジストリに科目のキーがあるか）
        public static bool bAdminBiology;
        /// <summary>
        /// Each flag matches the subkey name appended at startup, including the casing of ciVics.
        /// </summary>
        public static bool bAdminChemistry;
        public static bool bAdminEnglish;
        public static bool bAdminGeography;
        public static bool bAdminHistory;
        public static bool bAdminJapanese;
        public static bool bAdminMathematics;
        public static bool bAdminPhysics;
        public static bool bAdminciVics;
        public static bool bAdminWorldHistory;
        public static bool bAdminEarth;

        // 選択されたデータ（科目名、科目コード、科目コード名、年度、格納先）
        public static string sKamoku;
        /// <summary>
        /// These start as null, and nothing in this class assigns them.
        /// </summary>
        public static string sKamokuCd;
        public static string sKamokuCdName;
        public static string sNendo;
        public static string sSrcPath;

        // アプリケーションが起動されたら
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // This path is relative to HKLM, and each subject name is appended after a backslash,
            // for example SOFTWARE\LANRILOR\Xam2018\Biology.
            string sRegsPos = "SOFTWARE\\LANRILOR\\Xam2018";

            RegistryKey objRegistryKey;

            // レジストリオープン（32ビットビュー）
            objRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            // Close runs only when every check succeeds, while the finally block disposes the key
            // either way, so a failing lookup still releases the handle.
            try
            {
                // 科目のキーがあるか判定する
                bAdminBiology = ExistsSubKey(objRegistryKey, sRegsPos + "\\Biology");
                bAdminChemistry = ExistsSubKey(objRegistryKey, sRegsPos + "\\Chemistry");
                bAdminEnglish = ExistsSubKey(objRegistryKey, sRegsPos + "\\English");
                bAdminGeography = ExistsSubKey(objRegistryKey, sRegsPos + "\\Geography");
                bAdminHistory = ExistsSubKey(objRegistryKey, sRegsPos + "\\History");
                bAdminJapanese = ExistsSubKey(objRegistryKey, sRegsPos + "\\Japanese");
                bAdminMathematics = ExistsSubKey(objRegistryKey, sRegsPos + "\\Mathematics");
                bAdminPhysics = ExistsSubKey(objRegistryKey, sRegsPos + "\\Physics");
                bAdminciVics = ExistsSubKey(objRegistryKey, sRegsPos + "\\ciVics");
                bAdminWorldHistory = ExistsSubKey(objRegistryKey, sRegsPos + "\\WorldHistory");
                bAdminEarth = ExistsSubKey(objRegistryKey, sRegsPos + "\\Earth");

                // レジストリクローズ
                objRegistryKey.Close();
            }
            finally
            {
                if (objRegistryKey != null)    // nullでもIDisposableの実装されているものは、
                    objRegistryKey.Dispose();    // インスタンスを開放する
            }

            // 引数が"/delete"なら削除ウィンドウ、それ以外は移動ウインドウを開く
            Window objWindow;
            // The length check keeps e.Args[0] from throwing when there are no arguments; the
            // match is exact, so "/Delete" opens the move window.
            if (0 < e.Args.Length && e.Args[0] == "/delete")
            {
                objWindow = new DeleteSelectDataWindow();
            }
            else
            {
                objWindow = new MoveSelectDataWindow();
            }

            // ウィンドウハンドルができたら、Closeボタン（右上の×印ボタン）を無効にする
            objWindow.SourceInitialized += (objSender, objArgs) =>
                new clsWindowNotClose().DisabledCloseButton((HwndSource)PresentationSource.FromVisual(objWindow));

            // ShowDialog blocks until the window closes, so Shutdown runs only after that.
            objWindow.ShowDialog();

            // アプリケーションを終了する
            this.Shutdown();
        }

        // 科目のキーがあるか判定する
        private static bool ExistsSubKey(RegistryKey objRegistryKey, string sSubKey)
        {
            // OpenSubKey returns null for a missing key; a key that opens is disposed at once
            // because only its existence matters.
            using (RegistryKey key = objRegistryKey.OpenSubKey(sSubKey))
            {
                return key != null;
            }
        }
    }
}
