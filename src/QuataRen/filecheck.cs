/*
 * Checks files before use: whether another process holds a file open, whether its first lines look
 * comma-separated with a steady column count, and whether its first line matches an expected
 * header. Each method stands alone and takes a path. They differ on missing files: the first two
 * throw, while the header check returns false.
 */
using System;
using System.Text;
using System.IO;

namespace QuataRen
{
    public class filecheck
    {

         // 指定したファイルが現在開かれているかをチェックするメソッド
        public bool IsFile_Check(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("ファイルパスが空です。");
            }

            // ファイルが存在しない場合は例外をスロー
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("ファイルが存在しません。", filePath);
            }

            FileStream? fs = null;
            try
            {
                // ファイルを開こうとしてみる
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                return false; // ファイルが開いていない
            }
            catch (IOException)
            {
                return true; // ファイルが開かれている
            }
            finally
            {
                // ファイルストリームを閉じる
                fs?.Close();   
            }
        }
        public bool IsCommaSeparatedFile(string filePath, int sampleLines = 5)
        {
            if (!File.Exists(filePath))
            {
                 throw new FileNotFoundException("ファイルが存在しません。", filePath);
            }

            using (StreamReader reader = new StreamReader(filePath))
            {
                int? expectedColumnCount = null;
                int linesChecked = 0;
                // The extension match ignores case, so "data.SIM" also counts as a .sim file.
                bool isSimFile = string.Equals(Path.GetExtension(filePath), ".sim", StringComparison.OrdinalIgnoreCase);
                // Blank lines are skipped before the counter rises, so up to sampleLines non-blank
                // lines are read even with blanks between them.
                while (!reader.EndOfStream && linesChecked < sampleLines)
                {
                    string? line = reader.ReadLine();

                    // 空行はスキップ
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    string[] columns = line.Split(',');

                    if (expectedColumnCount == null)
                    {
                        expectedColumnCount = columns.Length;
                    }
                    else
                    {
                        // ★ .sim のように、最初の列だけ数値が入っているのは許容する
                        if (columns.Length != expectedColumnCount)
                        {
                            if (isSimFile == false ) {
                                return false;
                            }
                        }
                    }

                    linesChecked++;
                }

                // For lines like "a,b,c" the count is 3, giving true. A single-column file gives
                // 1, giving false. A file with only blank lines leaves expectedColumnCount null,
                // and the comparison is false.
                return linesChecked > 0 && expectedColumnCount > 1;
            }
        }

        // ヘッダー行を確認
        public bool IsHeaderCheck(string filePath, string expectedHeader)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }

                // Any exception here, including the encoding lookup or a read failure, goes to the
                // catch and returns false.
                Encoding enc = System.Text.CodePagesEncodingProvider.Instance.GetEncoding("shift-jis");
                string? firstLine;

                using (var reader = new StreamReader(filePath, enc))
                {
                    // ファイルの先頭行を読み取る
                    firstLine = reader.ReadLine();
                }

                // An empty file gives a null first line. The comparison is exact and
                // case-sensitive, and ReadLine strips the line ending, so expectedHeader must not
                // contain one.
                if (firstLine == null)
                    return false;

                // ヘッダー行が一致するか確認
                return firstLine == expectedHeader;
            }
            catch (Exception)
            {
                // ファイル操作エラーが発生した場合
                return false;
            }
        }
    }
}
