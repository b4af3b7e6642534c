/*
 * Writes key/value pairs into an INI file through the Win32 profile API, with the target path
 * fixed when the object is built. Write checks the names first. It then reports failure both as a
 * false result and as a console line holding the Win32 error code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

// INIファイル読み出し
// ユーザー設定の読み出し用クラス
namespace Common
{
#pragma warning disable CS1591 // パブリック クラスのパブリック記述に XML コメントがありません
#pragma warning disable CA1416 // プラットフォームの互換性を検証
    public class IniFile
    {
        /// <summary>
        /// Every Write call uses this path. Nothing checks it here, so a bad path only shows up
        /// when Write fails.
        /// </summary>
        private readonly string filePath;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);


        public IniFile(string path)
        {
            filePath = path;
        }

        public bool Write(string section, string key, string value)
        {
            // A null, empty or whitespace-only section or key throws before any Win32 call. The
            // value itself is not checked.
            if (string.IsNullOrWhiteSpace(section) || string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("セクション名とキー名は必須です。");
            }

            bool result = WritePrivateProfileString(section, key, value, filePath);
            if (!result)
            {
                // SetLastError = true on the import is what lets GetLastWin32Error return the code
                // left by this call.
                int errorCode = Marshal.GetLastWin32Error();
                Console.WriteLine($"書き込み失敗: Win32エラーコード {errorCode}");
            }
            return result;
        }
#pragma warning restore CS1591 // パブリック クラスのパブリック記述に XML コメントがありません
    }
#pragma warning restore CA1416 // プラットフォームの互換性を検証
}
