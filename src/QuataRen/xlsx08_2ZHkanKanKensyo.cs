/*
 * Exports the selected verification points to an Excel report built from a template workbook. All
 * state is kept in a per-record INI file under My Documents\TPHD\QuataRen\<record number as five
 * digits>. The constructor restores the measurement date and the three tolerance values from that
 * INI file, and disables output when the point list CSV is absent. Output_Click copies the
 * template into My Documents and fills it through Excel interop: it clones the "フォーム" sheet once
 * per page of points and writes max, mean and RMS statistics on the last page. When the license
 * flag is false it watermarks and protects the pages. Closing the form writes the date and
 * tolerances back to the same INI file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;


namespace QuataRen
{
    /// <summary>
    /// xlsx08_2ZHkanKanKensyoクラスは、様式第８－２（検証点）を出力します
    /// </summary>
    public partial class xlsx08_2ZHkanKanKensyo : Form
    {
        /// <summary>レコード番号を格納します。</summary>
        private static int RecordNo;
        /// <summary>エクセルライセンスを格納します。</summary>
        private static bool LisenceOK_Flg;
        // ヘッダ位置
        const int HEADER_SELT = 0;
        /// <summary>
        /// Column indexes into each comma-split CSV line: index 0 is compared with "True", 2 holds
        /// the point name, 5 to 10 hold two sets of X/Y/H coordinates and 11 to 13 hold the
        /// residuals; HEADER_DY (12) also serves as the per-page row limit in Output_Click.
        /// </summary>
        const int HEADER_NUMB = 1;
        const int HEADER_NAME = 2;
        const int HEADER_DATE = 3;
        const int HEADER_KIND = 4;
        const int HEADER_X1 = 5;
        const int HEADER_Y1 = 6;
        const int HEADER_H1 = 7;
        const int HEADER_X2 = 8;
        const int HEADER_Y2 = 9;
        const int HEADER_H2 = 10;
        const int HEADER_DX = 11;
        const int HEADER_DY = 12;
        const int HEADER_DH = 13;
        /// <summary>
        /// コンストラクタ
        /// 　プロパティの初期化を行います。
        /// </summary>
        /// <param name="Rno">レコード番号</param>
        /// <param name="Flg">エクセルライセンス</param>
        public xlsx08_2ZHkanKanKensyo(int Rno, bool Flg)
        {
            // Both fields are static, so every instance shares them and each new form overwrites
            // the values used by Output_Click and MainForm_FormClosing.
            RecordNo = Rno;
            LisenceOK_Flg = Flg;

            // コントロールを初期化する
            InitializeComponent();

            string strDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // The record number is zero-padded to five digits, so record 42 resolves to
            // ...\TPHD\QuataRen\00042\QuataRen.ini.
            string strIniFile = strDocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            // 作業名
            string strSagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", strIniFile) ?? "";

            this.Text = "TorviRel Report [" + strSagyo + "] - 平面直角座標系への変換精度管理表（検証点）";
            if (!LisenceOK_Flg)
            {
                // The suffix marks that output is restricted; in Output_Click the same false flag
                // triggers the watermark and sheet protection.
                this.Text += "(出力制限有り)";
            }

            string _yyyy;
            string _MM;
            string _dd;
            _yyyy = Common.IniFileReader.ReadValue("XLSX08-2", "Keisoku_yyyy", "", strIniFile) ?? "";
            _MM = Common.IniFileReader.ReadValue("XLSX08-2", "Keisoku_MM", "", strIniFile) ?? "";
            _dd = Common.IniFileReader.ReadValue("XLSX08-2", "Keisoku_dd", "", strIniFile) ?? "";
            // The saved date is used only when all three parts are non-empty; a non-numeric part
            // makes int.Parse throw, and an impossible date makes the DateTime constructor throw,
            // and either exception propagates out of the constructor.
            if (_yyyy != "" && _MM != "" && _dd != "")
            {
                dateTimePicker1.Value = new DateTime(int.Parse(_yyyy), int.Parse(_MM), int.Parse(_dd));
            }
            else
            {
                // Falls back to the date stored under the XLSX01 section; if that is also
                // incomplete, the picker keeps the value it started with.
                _yyyy = Common.IniFileReader.ReadValue("XLSX01", "Test_yyyy", "", strIniFile) ?? "";
                _MM = Common.IniFileReader.ReadValue("XLSX01", "Test_MM", "", strIniFile) ?? "";
                _dd = Common.IniFileReader.ReadValue("XLSX01", "Test_dd", "", strIniFile) ?? "";
                if (_yyyy != "" && _MM != "" && _dd != "")
                {
                    dateTimePicker1.Value = new DateTime(int.Parse(_yyyy), int.Parse(_MM), int.Parse(_dd));
                }
            }

            // SLAM後の検証点を取り込むファイルのチェック
            if (!File.Exists(strDocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv"))
            {
                // The form still opens after this message, but with the export button disabled,
                // because Output_Click reads this CSV unconditionally.
                TorviRelMessageBox frmMsg = new TorviRelMessageBox(1, 1, "検証点選択がありません。", "確認");
                frmMsg.ShowDialog();
                Output.Enabled = false;
            }

            // ΔX(ｍ/ｓ)
            numericUpDownDX.DecimalPlaces = 3;
            // Maximum and Minimum are set before Value because the designer set Maximum to 1; a
            // stored 1.5 assigned first would make NumericUpDown throw
            // ArgumentOutOfRangeException. Values below 0.001 or above 100 still throw.
            numericUpDownDX.Maximum = 100;
            numericUpDownDX.Minimum = 0.001M;
            // The default "0.050" applies when the key is absent; the text is parsed with the
            // current culture, matching the ToString used when the value is saved on close.
            double doubleDX = double.Parse(Common.IniFileReader.ReadValue("XLSX08-2", "numericUpDownDX", "0.050", strIniFile) ?? "");
            numericUpDownDX.Value = (decimal)doubleDX;

            // ΔY(ｍ/ｓ)
            numericUpDownDY.DecimalPlaces = 3;
            numericUpDownDY.Maximum = 100;
            numericUpDownDY.Minimum = 0.001M;
            double doubleDY = double.Parse(Common.IniFileReader.ReadValue("XLSX08-2", "numericUpDownDY", "0.050", strIniFile) ?? "");
            numericUpDownDY.Value = (decimal)doubleDY;

            // ΔH高さ(ｍ/ｓ)
            numericUpDownDH.DecimalPlaces = 3;
            numericUpDownDH.Maximum = 100;
            numericUpDownDH.Minimum = 0.001M;
            double doubleDH = double.Parse(Common.IniFileReader.ReadValue("XLSX08-2", "numericUpDownDH", "0.050", strIniFile) ?? "");
            numericUpDownDH.Value = (decimal)doubleDH;

            // フォームが閉じた時
            this.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
        }
        /// <summary>
        /// ファイル出力ボタンのクリックイベント
        /// </summary>
        /// <param name="sender">This パラメータは、イベントを発生させたオブジェクトを格納します。</param>
        /// <param name="e">This パラメータは、イベント情報データを提供します。</param>
        private void Output_Click(object sender, EventArgs e)
        {
            // This formatted date is written into the header cell of every page; the separate
            // yyyy/MM/dd strings are what the INI file stores.
            string Keisoku = dateTimePicker1.Value.ToString("yyyy年MM月dd日");

            // AppDomain.CurrentDomain.BaseDirectoryフォルダ
            string strBaseFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string strDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // The INI path is rebuilt from the static RecordNo, so it points at the record passed
            // to the most recently constructed form.
            string strIniFile = strDocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            // SLAM後の検証点を取り込むファイルのチェック
            string strListKensyo = strDocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv";

            // ひな型のパス
            string strSrcFile = strBaseFolder + @"\Data\【様式第８－２】平面直角座標系への変換精度管理表（検証点）.xlsx";

            // 作業名の取得
            string strSagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", strIniFile) ?? "";

            // データ保存先のパス
            string strDstFile = strDocFolder + @"\【様式第８－２】平面直角座標系への変換精度管理表（検証点）_(" + strSagyo + @").xlsx";

            // ファイル出力
            Boolean flg = false;

            // A destination that exists and that IsFile_Check reports as true is treated as open
            // in another process, and the export stops before the template is copied over it.
            if (File.Exists(strDstFile))
            {
                filecheck fc = new filecheck();
                flg = fc.IsFile_Check(strDstFile);
                if (flg)
                {
                    // 他のプロセスで使用中のため、ファイル "***.***" はコピーできません。
                    TorviRelMessageBox2 frmMsg2 = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）" + "\n" + strDstFile, "確認");
                    frmMsg2.ShowDialog();
                    return;
                }
            }

            // ひな型をデータ保存先にコピーする
            try
            {
                // Overwrites any existing report; only IOException is caught here, and it ends the
                // export with the exception message.
                File.Copy(strSrcFile, strDstFile, true);
            }
            catch (IOException ex)
            {
                // 他のプロセスで使用中のため、ファイル "***.***" はコピーできません。
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }

            // Excel操作オブジェクト
            Excel.Application oXls = null;
            Excel.Workbook oBook = null;
            Excel.Worksheet oSheet = null;
            bool bRtn = false;

            string yyyy = dateTimePicker1.Value.ToString("yyyy");
            string MM = dateTimePicker1.Value.ToString("MM");
            string dd = dateTimePicker1.Value.ToString("dd");

            // 作業期間
            string SagyoKikan = Common.IniFileReader.ReadValue("QuataRen", "SagyoKikan", "", strIniFile) ?? "";
            // 計画工程表
            string KeikakuKikan = Common.IniFileReader.ReadValue("QuataRen", "KeikakuKikan", "", strIniFile) ?? "";
            // 承認者
            string Syunin = Common.IniFileReader.ReadValue("QuataRen", "Syunin", "", strIniFile) ?? "";
            // 点検者
            string TenkenMan = Common.IniFileReader.ReadValue("QuataRen", "Tenkenman", "", strIniFile) ?? "";
            // 計測作業者
            string SagyoMan = Common.IniFileReader.ReadValue("QuataRen", "Sagyoman", "", strIniFile) ?? "";

            // 計測機器
            string Device = Common.IniFileReader.ReadValue("QuataRen", "Device", "", strIniFile) ?? "";
            // 機器番号
            string Device_SN = Common.IniFileReader.ReadValue("QuataRen", "Device_SN", "", strIniFile) ?? "";

            // ΔX(ｍ/ｓ)
            double doubleDX = (double)numericUpDownDX.Value;
            // The tolerances are taken from the controls at click time, not from the INI file, so
            // an unsaved edit still reaches row 23 of the report.
            double doubleDY = (double)numericUpDownDY.Value;
            double doubleDH = (double)numericUpDownDH.Value;


            // Any exception in this block is shown by the catch below, and the finally block then
            // closes Excel without saving because bRtn is still false.
            try
            {
                // 操作対象のExcel オブジェクトを作成
                oXls = new Excel.Application();
                // Excel の表示を行わない設定（こうしておかないと終了処理を行わない限りExcel) が表示され続けてしまう
                oXls.Visible = false;

                // 指定したファイルをオープンする
                oBook = oXls.Workbooks.Open(strDstFile);

                // フォーム
                Excel.Worksheet src = oBook.Sheets["フォーム"] as Excel.Worksheet;
                if (src == null)
                {
                    // The as-cast yields null when the item is not a Worksheet; the message then
                    // reaches the outer catch.
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }
                // The copy is placed after the last sheet, so it becomes the last sheet and can be
                // fetched at index Sheets.Count.
                src.Copy(After: oBook.Sheets[oBook.Sheets.Count]);
                oSheet = (Excel.Worksheet)oBook.Sheets[oBook.Sheets.Count];
                oSheet.Name = "様式第８－２_P1";

                // フォーム移動
                src.Move(After: oBook.Sheets[oBook.Sheets.Count]);

                // 1ページ目のシートをアクティブにする
                Excel.Worksheet oFirstSheet = oSheet;
                // Page 1 is activated so the saved workbook opens on the first page; the same call
                // is repeated after each later copy.
                oFirstSheet.Activate();

                // Any error while reading or filling ends the export with a message, and the
                // workbook is not saved.
                try
                {
                    using (var reader = new StreamReader(strListKensyo))
                    {
                        string line;
                        //読み出した１行ごとに、lineに代入する都合上
                        //データがある限り、処理する
                        int idx = 0;
                        // countP is the row offset within the current page (0 to 12), idx is the
                        // count of selected points across all pages, count is the page number and
                        // newP marks a page whose header cells are still empty.
                        int countP = 0;
                        int count = 1;
                        bool newP = true;
                        int lineIndex = 0;

                        double maxDX = 0;
                        double maxDY = 0;
                        double maxDH = 0;
                        double maxDR = 0;

                        double totalDX = 0;
                        double totalDY = 0;
                        double totalDH = 0;
                        double totalDR = 0;

                        double totalDDX = 0;
                        double totalDDY = 0;
                        double totalDDH = 0;
                        double totalDDR = 0;
                        // Each selected point is written to row 7 + countP of the current page.
                        // The running max, sum and sum of squares span every page and are written
                        // to the last page only.
                        while ((line = reader.ReadLine()) != null)
                        {
                            //「,」区切りでリストにして取り出し
                            string[] csv = line.Split(',');
                            List<string> list = new List<string>();
                            list.AddRange(csv);

                            // 検証点
                            if (lineIndex > 0 && string.Equals(list[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase))
                            {
                                // Thirteen points fit on a page (rows 7 to 19). When a 14th
                                // arrives, countP is 13, which exceeds 12, so page P2 is cloned
                                // and countP is reset to 0, placing that point at row 7 of the new
                                // sheet.
                                if (countP > HEADER_DY)
                                {
                                    // コピー
                                    count++;

                                    src = oBook.Sheets["フォーム"] as Excel.Worksheet;
                                    if (src == null)
                                    {
                                        throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                    }
                                    src.Copy(After: oBook.Sheets[oBook.Sheets.Count]);
                                    oSheet = (Excel.Worksheet)oBook.Sheets[oBook.Sheets.Count];
                                    String strFormName = "様式第８－２_P" + count.ToString();
                                    oSheet.Name = strFormName;

                                    // フォーム移動
                                    src.Move(After: oBook.Sheets[oBook.Sheets.Count]);

                                    // シート切替
                                    oFirstSheet.Activate();

                                    newP = true;
                                    countP = 0;

                                }

                                // 先頭の行
                                if (newP == true)
                                {
                                    oSheet.Cells[3, 6] = strSagyo;
                                    oSheet.Cells[3, 16] = Device;
                                    oSheet.Cells[3, 26] = KeikakuKikan;
                                    oSheet.Cells[3, 36] = Syunin;

                                    oSheet.Cells[4, 6] = Keisoku;
                                    oSheet.Cells[4, 16] = Device_SN;
                                    oSheet.Cells[4, 26] = SagyoKikan;
                                    oSheet.Cells[4, 36] = TenkenMan;

                                    newP = false;
                                }

                                // 点番号
                                if (!string.IsNullOrEmpty(list[HEADER_NAME]))
                                {
                                    oSheet.Cells[7 + countP, 2] = list[HEADER_NAME];
                                }

                                // X(ｍ)、Y(ｍ)、H(ｍ)
                                if (!string.IsNullOrEmpty(list[HEADER_X1]))
                                {
                                    // Coordinates are rounded to 3 places with halves away from
                                    // zero; for example 0.0625 becomes 0.063, where the default
                                    // to-even rounding would give 0.062.
                                    oSheet.Cells[7 + countP, 5] = Math.Round(double.Parse(list[HEADER_X1]), 3, MidpointRounding.AwayFromZero);
                                }
                                if (!string.IsNullOrEmpty(list[HEADER_Y1]))
                                {
                                    oSheet.Cells[7 + countP, 9] = Math.Round(double.Parse(list[HEADER_Y1]), 3, MidpointRounding.AwayFromZero);
                                }
                                if (!string.IsNullOrEmpty(list[HEADER_H1]))
                                {
                                    oSheet.Cells[7 + countP, 13] = Math.Round(double.Parse(list[HEADER_H1]), 3, MidpointRounding.AwayFromZero);
                                }
                                if (!string.IsNullOrEmpty(list[HEADER_X2]))
                                {
                                    oSheet.Cells[7 + countP, 16] = Math.Round(double.Parse(list[HEADER_X2]), 3, MidpointRounding.AwayFromZero);
                                }
                                if (!string.IsNullOrEmpty(list[HEADER_Y2]))
                                {
                                    oSheet.Cells[7 + countP, 20] = Math.Round(double.Parse(list[HEADER_Y2]), 3, MidpointRounding.AwayFromZero);
                                }
                                if (!string.IsNullOrEmpty(list[HEADER_H2]))
                                {
                                    oSheet.Cells[7 + countP, 24] = Math.Round(double.Parse(list[HEADER_H2]), 3, MidpointRounding.AwayFromZero);
                                }

                                // 残余(ΔX static value)
                                double dx = 0;
                                if (!string.IsNullOrEmpty(list[HEADER_DX]))
                                {
                                    dx = double.Parse(list[HEADER_DX]);
                                    oSheet.Cells[7 + countP, 27] = Math.Round(dx, 3, MidpointRounding.AwayFromZero);
                                }

                                // 残余(ΔY static value)
                                double dy = 0;
                                if (!string.IsNullOrEmpty(list[HEADER_DY]))
                                {
                                    dy = double.Parse(list[HEADER_DY]);
                                    oSheet.Cells[7 + countP, 29] = Math.Round(dy, 3, MidpointRounding.AwayFromZero);
                                }

                                // 残余(Δr=√(ΔX^2+ΔY^2))
                                double dr = 0;
                                if (!string.IsNullOrEmpty(list[HEADER_DX]) && !string.IsNullOrEmpty(list[HEADER_DY]))
                                {
                                    // Δr is filled only when both ΔX and ΔY are present; for ΔX
                                    // 0.003 and ΔY 0.004 it is 0.005.
                                    dr = Math.Sqrt(dx * dx + dy * dy);
                                    oSheet.Cells[7 + countP, 31] = Math.Round(dr, 3, MidpointRounding.AwayFromZero);
                                }

                                // 残余(ΔH)
                                double dh = 0;
                                if (!string.IsNullOrEmpty(list[HEADER_DH]))
                                {
                                    dh = double.Parse(list[HEADER_DH]);
                                    oSheet.Cells[7 + countP, 33] = Math.Round(dh, 3, MidpointRounding.AwayFromZero);
                                }

                                // 最大値
                                if (idx == 0)
                                {
                                    maxDX = dx;
                                    maxDY = dy;
                                    maxDH = dh;
                                    maxDR = dr;
                                }
                                else
                                {
                                    if (maxDX < dx) maxDX = dx;
                                    if (maxDY < dy) maxDY = dy;
                                    if (maxDH < dh) maxDH = dh;
                                    if (maxDR < dr) maxDR = dr;
                                }

                                // 平均値
                                totalDX += dx;
                                totalDY += dy;
                                totalDH += dh;
                                totalDR += dr;

                                // 二乗平均
                                totalDDX += dx * dx;
                                totalDDY += dy * dy;
                                totalDDH += dh * dh;
                                totalDDR += dr * dr;

                                // countP advances the row on this page, while idx keeps counting
                                // across pages and is the divisor for the statistics.
                                countP++;
                                idx++;
                            }
                            lineIndex++;
                        }
                        // データ送り
                        if (newP == false)
                        {
                            // 二乗平均
                            totalDDX = Math.Sqrt(totalDDX / idx);
                            totalDDY = Math.Sqrt(totalDDY / idx);
                            totalDDH = Math.Sqrt(totalDDH / idx);
                            totalDDR = Math.Sqrt(totalDDR / idx);

                            // 最大値
                            oSheet.Cells[20, 27] = Math.Round(maxDX, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[20, 29] = Math.Round(maxDY, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[20, 31] = Math.Round(maxDR, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[20, 33] = Math.Round(maxDH, 3, MidpointRounding.AwayFromZero);

                            // 平均値
                            totalDX /= idx;
                            totalDY /= idx;
                            totalDH /= idx;
                            totalDR /= idx;
                            oSheet.Cells[21, 27] = Math.Round(totalDX, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[21, 29] = Math.Round(totalDY, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[21, 31] = Math.Round(totalDR, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[21, 33] = Math.Round(totalDH, 3, MidpointRounding.AwayFromZero);

                            // 二乗平均
                            oSheet.Cells[22, 27] = Math.Round(totalDDX, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[22, 29] = Math.Round(totalDDY, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[22, 31] = Math.Round(totalDDR, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[22, 33] = Math.Round(totalDDH, 3, MidpointRounding.AwayFromZero);

                            // 許容範囲
                            oSheet.Cells[23, 27] = Math.Round(doubleDX, 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[23, 29] = Math.Round(doubleDY, 3, MidpointRounding.AwayFromZero);
                            // The Δr tolerance is derived from the X and Y tolerances; with 0.05
                            // for both it is √0.005 = 0.0707, written as 0.071.
                            oSheet.Cells[23, 31] = Math.Round(Math.Sqrt(doubleDX * doubleDX + doubleDY * doubleDY), 3, MidpointRounding.AwayFromZero);
                            oSheet.Cells[23, 33] = Math.Round(doubleDH, 3, MidpointRounding.AwayFromZero);
                        }


                        // The template sheet is removed so that only page sheets remain;
                        // DisplayAlerts is turned off so Excel does not open a confirmation dialog
                        // for the deletion.
                        src = oBook.Sheets["フォーム"] as Excel.Worksheet;
                        oXls.DisplayAlerts = false;
                        src.Delete();
                        oXls.DisplayAlerts = true;

                    }
                }
                catch (Exception)
                {
                    throw;
                }

                // エクセル評価版にサンプルを追加する。
                if (!LisenceOK_Flg)
                {
                    // A sheet is watermarked only when its name equals "様式第８－２_P" plus its own
                    // position i, so a page is matched only while it sits at the position given by
                    // its number.
                    for (int i = 1; i <= oBook.Sheets.Count; i++)
                    {
                        string strFormName = "様式第８－２_P" + i.ToString();
                        if ((oBook.Sheets[i].Name == strFormName))
                        {
                            oSheet = (Excel.Worksheet)oBook.Sheets[strFormName];

                            // The watermark is centred on the print area A1:AO23, which is
                            // measured from the left and top of its first cell to the right and
                            // bottom edges of its last cell, in points.
                            oSheet.PageSetup.PrintArea = "A1:AO23";
                            Excel.Range oRng = oSheet.get_Range(oSheet.PageSetup.PrintArea);
                            Excel.Range cPoint = oRng.Cells[1, 1];
                            Excel.Range ePoint = oRng.Cells[oRng.Rows.Count, oRng.Columns.Count];

                            float LeftPos = (float)cPoint.Left;
                            float TopPos = (float)cPoint.Top;
                            float WidthPos = (float)(ePoint.Left + ePoint.Width - cPoint.Left);
                            float HeightPos = (float)(ePoint.Top + ePoint.Height - cPoint.Top);

                            float x = LeftPos + (WidthPos / 2);
                            float y = TopPos + (HeightPos / 2);

                            // テキストを追加
                            Excel.Shape shp = oSheet.Shapes.AddTextEffect(
                                Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1, // テキストの装飾パターン
                                "サンプル",                        // テキスト
                                "ＭＳ Ｐゴシック",                                   // フォント名
                                100f,                                         // フォントサイズ
                                Microsoft.Office.Core.MsoTriState.msoFalse,   // 太字(Bold)
                                Microsoft.Office.Core.MsoTriState.msoFalse,   // 斜体(Italic)
                                0,                        // X
                                0                        // Y
                            );

                            // X座標移動
                            shp.Left = x - shp.Width / 2;
                            // Y座標移動
                            shp.Top = y - shp.Height / 2;

                            shp.Fill.Transparency = 0.9f;
                            shp.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            // The nearly transparent (90%) text without an outline is rotated 315
                            // degrees, giving a diagonal stamp.
                            shp.Rotation = 315;

                            // Each watermarked sheet is protected for drawing objects, contents
                            // and scenarios, so the stamp cannot be moved or deleted.
                            oSheet.Protect("<SHEET_PASSWORD>", true, true, true);
                        }
                    }
                    // Workbook protection is applied to the structure only, not the windows, after
                    // all pages have been handled.
                    oBook.Protect("<SHEET_PASSWORD>", true, false);
                }

                // データを保存する
                oBook.Save();

                // Errors while closing, releasing or showing the completion message are swallowed
                // here; if one happens before bRtn is set, the finally block repeats the close and
                // release.
                try
                {
                    if (oBook != null)
                    {
                        // Closing with false discards changes, which is safe here only because
                        // Save has already run.
                        oBook.Close(false, Type.Missing, Type.Missing);
                    }
                    if (oXls != null)
                    {
                        oXls.Quit();
                    }

                    ReleaseComObject(oSheet);
                    ReleaseComObject(oBook);
                    ReleaseComObject(oXls);

                    // Setting bRtn stops the finally block from closing and releasing the same COM
                    // objects a second time.
                    bRtn = true;

                    // エクセルシートの出力が完了しました。
                    TorviRelMessageBox3 frmMsg3 = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）" + "\n" + "[" + strDstFile + "]", strDstFile);
                    frmMsg3.ShowDialog();

                }
                catch (Exception)
                {
                }
                // The finally block still runs on this return but does nothing, since bRtn is
                // true.
                return;

            }
            catch (Exception ex)
            {
                // Reached for Excel, sheet, parse or CSV errors; the copied template stays in My
                // Documents, unsaved and unfilled.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }
            finally
            {
                // Cleanup for the failure path: the workbook is closed without saving and Excel is
                // quit, so no hidden Excel process is left open.
                if (!bRtn)
                {
                    if (oBook != null)
                    {
                        oBook.Close(false, Type.Missing, Type.Missing);
                    }
                    if (oXls != null)
                    {
                        oXls.Quit();
                    }

                    ReleaseComObject(oSheet);
                    ReleaseComObject(oBook);
                    ReleaseComObject(oXls);
                }
            }

        }
        /// <summary>
        /// リソースをクリーンアップ
        /// </summary>
        private static void ReleaseComObject(object? obj)
        {
            // Exceptions from Marshal.ReleaseComObject are ignored, so cleanup continues with the
            // remaining objects; a null argument is skipped.
            try
            {
                if (obj != null)
                {
                    Marshal.ReleaseComObject(obj);
                }
            }
            catch
            {
            }
            finally
            {
                obj = null;
            }
        }
        /// <summary>
        /// 戻るボタンのクリックイベント
        /// </summary>
        /// <param name="sender">This パラメータは、イベントを発生させたオブジェクトを格納します。</param>
        /// <param name="e">This パラメータは、イベント情報データを提供します。</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            // フォームを閉じる
            this.Close();
        }
        /// <summary>
        /// 画面を閉じるときのイベント
        /// </summary>
        /// <param name="sender">This パラメータは、イベントを発生させたオブジェクトを格納します。</param>
        /// <param name="e">This パラメータは、イベント情報データを提供します。</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A form shown as a dialog reports Cancel whichever way it is closed.
            if (this.Modal == true) this.DialogResult = DialogResult.Cancel;

            // Settings are written back on every close, including after a failed export, and to
            // the INI file of the record in the static RecordNo.
            Common.IniFile iniFile = new Common.IniFile(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini");

            string yyyy = dateTimePicker1.Value.ToString("yyyy");
            string MM = dateTimePicker1.Value.ToString("MM");
            string dd = dateTimePicker1.Value.ToString("dd");

            // The date is saved as three separate parts, which the constructor reads back and uses
            // only when all three are present.
            iniFile.Write("XLSX08-2", "Keisoku_yyyy", yyyy);
            iniFile.Write("XLSX08-2", "Keisoku_MM", MM);
            iniFile.Write("XLSX08-2", "Keisoku_dd", dd);

            double doubleDX = (double)numericUpDownDX.Value;
            // The value is formatted with the current culture, matching the culture-dependent
            // double.Parse in the constructor.
            iniFile.Write("XLSX08-2", "numericUpDownDX", doubleDX.ToString());

            double doubleDY = (double)numericUpDownDY.Value;
            iniFile.Write("XLSX08-2", "numericUpDownDY", doubleDY.ToString());

            double doubleDH = (double)numericUpDownDH.Value;
            iniFile.Write("XLSX08-2", "numericUpDownDH", doubleDH.ToString());
        }
    }
}
