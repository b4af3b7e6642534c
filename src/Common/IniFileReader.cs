/*
 * Reads one INI value as a string through the Win32 profile API, in a static call with no instance
 * state. A missing key gives the caller's default through the API itself. An exception from the
 * call also gives that default.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common
{
#pragma warning disable CS1591 // クラスを直積 XML コメント符号を使って文書化する必要はない
#pragma warning disable CA1416 // プラットフォームの互換性を検証
    public class IniFileReader
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern uint GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedString,
            uint nSize,
            string lpFileName);

        public static string ReadValue(string section, string key, string defaultValue, string filePath)
        {
            // The 1024-character capacity caps what can be returned, and longer stored values come
            // back cut to fit.
            StringBuilder buffer = new StringBuilder(1024);
            try
            {
                // The returned character count is ignored. The text is taken from the buffer,
                // which holds either the stored value or defaultValue.
                GetPrivateProfileString(section, key, defaultValue, buffer, (uint)buffer.Capacity, filePath);
                return buffer.ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error reading INI file: {ex.Message}");
                return defaultValue; // エラーが発生した場合はデフォルト値を返す
            }
        }
    }
#pragma warning restore CA1416 // プラットフォームの互換性を検証
#pragma warning restore CS1591 // クラスを直積 XML コメント符号を使って文書化する必要はない
}
