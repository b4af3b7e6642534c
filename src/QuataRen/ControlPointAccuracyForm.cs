/*
 * Builds an Excel report of control-point residuals for one numbered record. The constructor
 * restores a measurement date and three tolerances from the record's ini file. Output_Click copies
 * a workbook template, fills one sheet for each eight selected rows of the record's CSV, and
 * writes summary statistics to the last sheet. MainForm_FormClosing saves the date and tolerances
 * back to the ini file. All three build the same Documents-folder paths from the static RecordNo,
 * so the constructor must run first. Excel is driven hidden through COM Interop, and both the
 * success and the failure paths close the workbook, quit Excel and release the COM references.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuataRen
{
    /// <summary>
    /// Dialog holding a date picker and three tolerance inputs; the values persist between openings
    /// only through the ini file.
    /// </summary>
    public class ControlPointAccuracyForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Record number used in every per-record path. It is static, so all open instances use
        /// whatever the most recently constructed instance passed. Formatted with D5, so 12 becomes
        /// 00012.
        /// </summary>
        private static int RecordNo;
        /// <summary>
        /// When false, the window title gets a suffix, and Output_Click adds a watermark and
        /// protection to the generated pages.
        /// </summary>
        private static bool LisenceOK_Flg;

        /// <summary>
        /// Column indexes into each comma-split line of SLAMListHyotei.csv. A selected line needs
        /// at least 14 fields (indexes 0 to 13), or indexing the list throws.
        /// </summary>
        private const int HEADER_SELT = 0;
        private const int HEADER_NUMB = 1;
        private const int HEADER_NAME = 2;
        private const int HEADER_DATE = 3;
        private const int HEADER_KIND = 4;
        /// <summary>
        /// The X1/Y1/H1 and X2/Y2/H2 pairs are the two coordinate sets written side by side.
        /// DX/DY/DH are residuals read ready-made from the CSV, not computed from those pairs.
        /// </summary>
        private const int HEADER_X1 = 5;
        private const int HEADER_Y1 = 6;
        private const int HEADER_H1 = 7;
        private const int HEADER_X2 = 8;
        private const int HEADER_Y2 = 9;
        private const int HEADER_H2 = 10;
        private const int HEADER_DX = 11;
        private const int HEADER_DY = 12;
        private const int HEADER_DH = 13;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button Output;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.NumericUpDown numericUpDownDH;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownDY;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownDX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;

        /// <summary>
        /// Rno picks the record folder and Flg the license state. Both are stored in the statics
        /// before anything reads them, and InitializeComponent has to run before any control is
        /// touched below.
        /// </summary>
        public ControlPointAccuracyForm(int Rno, bool Flg)
        {
            //呼び出し側のワークシート名を受け取る
            RecordNo = Rno;
            LisenceOK_Flg = Flg;

            InitializeComponent();

            // iniファイルの読み込み
            string MyDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // For Rno 12 this resolves to Documents\TPHD\QuataRen\00012\QuataRen.ini.
            string iniPathF = MyDocuments + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            //他のフォームのメインメニューフォームのテキスト変更
            string SagyoName = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPathF);
            // A missing Sagyo key yields empty brackets in the title.
            Text = "TorviRel Report [" + SagyoName + "] - 平面直角座標系への変換精度管理表";

            if (!LisenceOK_Flg)
            {
                Text = Text + "(出力制限有り)";
            }

            string Keisoku_yyyy;
            string Keisoku_MM;
            string Keisoku_dd;

            //計測日
            Keisoku_yyyy = Common.IniFileReader.ReadValue("XLSX08-1", "Keisoku_yyyy", "", iniPathF);
            Keisoku_MM = Common.IniFileReader.ReadValue("XLSX08-1", "Keisoku_MM", "", iniPathF);
            Keisoku_dd = Common.IniFileReader.ReadValue("XLSX08-1", "Keisoku_dd", "", iniPathF);
            // All three parts must be present; a partial date falls through to the XLSX01 test
            // date. If that is also incomplete, the picker keeps its default value. int.Parse
            // throws on non-numeric text, and the DateTime constructor throws on an impossible
            // date such as month 13.
            if (Keisoku_yyyy != "" && Keisoku_MM != "" && Keisoku_dd != "")
            {
                dateTimePicker1.Value = new System.DateTime(int.Parse(Keisoku_yyyy), int.Parse(Keisoku_MM), int.Parse(Keisoku_dd));
            }
            else
            {
                Keisoku_yyyy = Common.IniFileReader.ReadValue("XLSX01", "Test_yyyy", "", iniPathF);
                Keisoku_MM = Common.IniFileReader.ReadValue("XLSX01", "Test_MM", "", iniPathF);
                Keisoku_dd = Common.IniFileReader.ReadValue("XLSX01", "Test_dd", "", iniPathF);
                if (Keisoku_yyyy != "" && Keisoku_MM != "" && Keisoku_dd != "")
                {
                    dateTimePicker1.Value = new System.DateTime(int.Parse(Keisoku_yyyy), int.Parse(Keisoku_MM), int.Parse(Keisoku_dd));
                }
            }

            // Without the CSV the form still opens, but Output stays disabled, so the report
            // cannot be started for this record.
            if (!System.IO.File.Exists(MyDocuments + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyotei.csv"))
            {
                TorviRelMessageBox msgbox_ = new TorviRelMessageBox(1, 1, "標定点選択がありません。", "確認");
                msgbox_.ShowDialog();
                Output.Enabled = false;
            }

            // The range is set before Value because NumericUpDown throws when a value lies outside
            // Minimum..Maximum; this also replaces the designer's limits. A stored "0.050" becomes
            // 0.05. Ini text that is not a number, or that lies outside 0.001 to 100, makes
            // construction throw.
            numericUpDownDX.DecimalPlaces = 3;     //小数点
            numericUpDownDX.Maximum = 100;         //最大値
            numericUpDownDX.Minimum = 0.001M;      //最小値
            string sDX = Common.IniFileReader.ReadValue("XLSX08-1", "numericUpDownDX", "0.050", iniPathF);
            double fDX = double.Parse(sDX);
            numericUpDownDX.Value = (decimal)fDX;    //初期値

            numericUpDownDY.DecimalPlaces = 3;     //小数点
            numericUpDownDY.Maximum = 100;         //最大値
            numericUpDownDY.Minimum = 0.001M;      //最小値
            string sDY = Common.IniFileReader.ReadValue("XLSX08-1", "numericUpDownDY", "0.050", iniPathF);
            double fDY = double.Parse(sDY);
            numericUpDownDY.Value = (decimal)fDY;    //初期値

            numericUpDownDH.DecimalPlaces = 3;     //小数点
            numericUpDownDH.Maximum = 100;         //最大値
            numericUpDownDH.Minimum = 0.001M;      //最小値
            string sDH = Common.IniFileReader.ReadValue("XLSX08-1", "numericUpDownDH", "0.050", iniPathF);
            double fDH = double.Parse(sDH);
            numericUpDownDH.Value = (decimal)fDH;    //初期値

            // Attached here rather than in InitializeComponent, so the date and tolerances are
            // written back on every close.
            FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }

        /// <summary>
        /// 「ファイル出力」ボタンクリック時、Excel出力する   
        /// </summary> 
        private void Output_Click(object sender, EventArgs e)
        {
            // iniファイルの読み込み
            string ResourcesPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Paths are rebuilt from the static RecordNo instead of being cached from the
            // constructor.
            string MyDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string iniPathF = MyDocuments + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            // This formatted date goes into the header of every generated page.
            string test_ymd = dateTimePicker1.Value.ToString("yyyy年MM月dd日");

            // ディレクトリ名取得
            string csvPathF = MyDocuments + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyotei.csv";

            string tmpF = ResourcesPath + @"\Data\【様式第８－１】平面直角座標系への変換精度管理表.xlsx";

            // 出力ファイルパス作成
            string get_sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPathF);    //作業名：工事または路線
            // One output file per work name in the Documents folder. A later run for the same name
            // replaces it.
            string outputFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + @"\【様式第８－１】平面直角座標系への変換精度管理表_(" + get_sagyo + @").xlsx";
            // When an existing output file is reported by IsFile_Check, the user is told and
            // nothing is copied or written.
            if (System.IO.File.Exists(outputFile) == true && (new filecheck()).IsFile_Check(outputFile))
            {
                TorviRelMessageBox2 msgbox_before = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + outputFile, "確認");
                msgbox_before.ShowDialog();
                return;
            }

            try
            {
                // Excel then edits only this copy; the template under Data is not opened.
                System.IO.File.Copy(tmpF, outputFile, true);
            }
            catch (IOException outputFile_err)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + outputFile_err.Message, "確認").ShowDialog();
                return;
            }

            Microsoft.Office.Interop.Excel.Application oXlsApp = null;
            Microsoft.Office.Interop.Excel.Workbook oXlsBook = null;
            Microsoft.Office.Interop.Excel.Worksheet oXlsSheet = null;
            // Becomes true only after the normal path has closed, quit and released Excel. The
            // finally block repeats the cleanup whenever it is still false.
            bool flgExcelQuitSafeExit = false;

            #region ファイル呼出       
            // 計測年月日
            string KI_year = dateTimePicker1.Value.ToString("yyyy");
            string KI_mont = dateTimePicker1.Value.ToString("MM");
            string KI_date = dateTimePicker1.Value.ToString("dd");

            //各シートのヘッダー情報    
            string sagyoki_name = Common.IniFileReader.ReadValue("QuataRen", "SagyoKikan", "", iniPathF);    //作業期間
            string keikaku_name = Common.IniFileReader.ReadValue("QuataRen", "KeikakuKikan", "", iniPathF);    //計画機関    
            string syunin_name = Common.IniFileReader.ReadValue("QuataRen", "Syunin", "", iniPathF);    //承認担当者名
            string tenken_name = Common.IniFileReader.ReadValue("QuataRen", "Tenkenman", "", iniPathF);    //点検者名
            string sagyo_name = Common.IniFileReader.ReadValue("QuataRen", "Sagyoman", "", iniPathF);    //作業者名
            string sagyo_mach = Common.IniFileReader.ReadValue("QuataRen", "Device", "", iniPathF);    //作業機械
            string sagyo_kisyu = Common.IniFileReader.ReadValue("QuataRen", "Device_SN", "", iniPathF);    //機種         

            //許容範囲(RMS残差)
            double toleranceDX = (double)numericUpDownDX.Value;
            double toleranceDY = (double)numericUpDownDY.Value;
            double toleranceDH = (double)numericUpDownDH.Value;

            #endregion

            try
            {
                #region Excel操作
                // Excel is kept hidden; all of it is quit and released either in the normal path
                // or in the finally block.
                oXlsApp = new Microsoft.Office.Interop.Excel.Application();
                // Excel stays invisible throughout, so no window appears while the pages are
                // built.
                oXlsApp.Visible = false;  // Excelを表示しない                         

                oXlsBook = oXlsApp.Workbooks.Open(outputFile);
                #region テンプレートのコピーから編集完了まで
                // The template sheet is required. The exception raised here reaches the outer
                // catch, which shows its message.
                Microsoft.Office.Interop.Excel.Worksheet template_ws = oXlsBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                if (template_ws == null) { throw new Exception("コピー元シート[フォーム]が見つかりません。"); }
                // Copying after the last sheet makes the copy the new last sheet, which is then
                // renamed. Moving the template back to the end keeps it last, so each later copy
                // lands after the previous page: P1, P2, …, then the template.
                template_ws.Copy(After: oXlsBook.Sheets[oXlsBook.Sheets.Count]);
                oXlsSheet = (Microsoft.Office.Interop.Excel.Worksheet)oXlsBook.Sheets[oXlsBook.Sheets.Count];
                oXlsSheet.Name = "様式第８－１_P1";
                template_ws.Move(After: oXlsBook.Sheets[oXlsBook.Sheets.Count]);

                // Keeps the first page so it can be reactivated after each new page is created.
                Microsoft.Office.Interop.Excel.Worksheet oXlsSheet_book = oXlsSheet;
                oXlsSheet_book.Activate();
                #endregion
                #endregion

                #region CSV読込み

                try
                {
                    using (StreamReader sr = new StreamReader(csvPathF))
                    {
                        //読み込み用変数
                        string line;
                        // pageRow counts rows on the current sheet (0 to 8), lineIndex counts
                        // every CSV line including the header, and nrow counts selected rows
                        // across all pages. fillbase stays true until the current sheet's header
                        // cells are filled.
                        int pageRow = 0;
                        int lineIndex = 0;
                        int pageNo = 1;
                        bool fillbase = true;
                        int nrow = 0;
                        // Per-residual running max, sum and sum of squares. The _2 variables are
                        // later overwritten with the RMS value.
                        double DX_MAX = 0;
                        double DY_MAX = 0;
                        double DX_AVG = 0;
                        double DY_AVG = 0;
                        double DX_VALUE_sum = 0;
                        double DY_VALUE_sum = 0;
                        double DX_VALUE_sigma = 0;
                        double DY_VALUE_sigma = 0;
                        double DX_VALUE_2 = 0;
                        double DY_VALUE_2 = 0;

                        double DH_MAX = 0;
                        double DH_AVG = 0;
                        double DH_VALUE_sum = 0;
                        double DH_VALUE_sigma = 0;
                        double DH_VALUE_2 = 0;

                        double DD_MAX = 0;
                        double DD_AVG = 0;
                        double DD_VALUE_sum = 0;
                        double DD_VALUE_sigma = 0;
                        double DD_VALUE_2 = 0;
                        // Fields must not contain commas, because Split does not honour quotes and
                        // the column indexes would shift.
                        while ((line = sr.ReadLine()) != null)
                        {
                            // "," で分割して文字配列にいれる
                            string[] data = line.Split(',');
                            // csvの各セルを文字列型のリストに変換する。
                            List<string> dataList = new List<string>();
                            dataList.AddRange(data);
                            //【標定】判定
                            if (lineIndex > 0 && string.Equals(dataList[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase))
                            {
                                //８行出力したら改ページ実施
                                if (pageRow > 7)
                                {
                                    pageNo += 1;
                                    #region テンプレートのコピーから編集完了まで
                                    template_ws = oXlsBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                                    if (template_ws == null) { throw new Exception("コピー元シート[フォーム]が見つかりません。"); }
                                    template_ws.Copy(After: oXlsBook.Sheets[oXlsBook.Sheets.Count]);
                                    oXlsSheet = (Microsoft.Office.Interop.Excel.Worksheet)oXlsBook.Sheets[oXlsBook.Sheets.Count];
                                    string sheetName = "様式第８－１_P" + pageNo;
                                    oXlsSheet.Name = sheetName;
                                    template_ws.Move(After: oXlsBook.Sheets[oXlsBook.Sheets.Count]);
                                    // Reactivates the first page, not the newly created one.
                                    oXlsSheet_book.Activate();
                                    #endregion
                                    // Resetting fillbase makes the new page get its own header
                                    // cells on this same iteration.
                                    fillbase = true;
                                    pageRow = 0;
                                }
                                //各ページのヘッダー入力
                                if (fillbase)
                                {
                                    oXlsSheet.Cells[3, 6] = get_sagyo;               //工事/路線
                                    oXlsSheet.Cells[3, 16] = sagyo_mach;             //作業機械
                                    oXlsSheet.Cells[3, 26] = keikaku_name;           //計画機関
                                    oXlsSheet.Cells[3, 36] = syunin_name;            // 承認担当者                     
                                    oXlsSheet.Cells[4, 6] = test_ymd;                //年月日
                                    oXlsSheet.Cells[4, 16] = sagyo_kisyu;            //機種
                                    oXlsSheet.Cells[4, 26] = sagyoki_name;           //作業期間
                                    oXlsSheet.Cells[4, 36] = tenken_name;            // 点検者                        
                                    fillbase = false;
                                }
                                //データ入力元はcSV
                                if (!string.IsNullOrEmpty(dataList[HEADER_NAME]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 2] = dataList[HEADER_NAME];  //測点名
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_X1]))
                                {
                                    // AwayFromZero rounds 0.0625 to 0.063, where the default
                                    // banker's rounding would give 0.062.
                                    oXlsSheet.Cells[15 + pageRow, 5] = Math.Round(double.Parse(dataList[HEADER_X1]), 3, MidpointRounding.AwayFromZero);   //基準点X座標
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_Y1]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 9] = Math.Round(double.Parse(dataList[HEADER_Y1]), 3, MidpointRounding.AwayFromZero);   //基準点Y座標
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_H1]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 13] = Math.Round(double.Parse(dataList[HEADER_H1]), 3, MidpointRounding.AwayFromZero);   //基準点H
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_X2]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 16] = Math.Round(double.Parse(dataList[HEADER_X2]), 3, MidpointRounding.AwayFromZero);   //納品X座標
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_Y2]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 20] = Math.Round(double.Parse(dataList[HEADER_Y2]), 3, MidpointRounding.AwayFromZero);   //納品Y座標
                                }
                                if (!string.IsNullOrEmpty(dataList[HEADER_H2]))
                                {
                                    oXlsSheet.Cells[15 + pageRow, 24] = Math.Round(double.Parse(dataList[HEADER_H2]), 3, MidpointRounding.AwayFromZero);   //納品H
                                }
                                // A blank residual stays 0 and still counts toward max, average
                                // and RMS, because nrow is incremented for every selected row.
                                double T_DX = 0;
                                if (!string.IsNullOrEmpty(dataList[HEADER_DX]))                            //ΔX
                                {
                                    T_DX = double.Parse(dataList[HEADER_DX]);
                                    oXlsSheet.Cells[15 + pageRow, 27] = Math.Round(T_DX, 3, MidpointRounding.AwayFromZero);  //ΔX
                                }
                                double T_DY = 0;
                                if (!string.IsNullOrEmpty(dataList[HEADER_DY]))                            //ΔY
                                {
                                    T_DY = double.Parse(dataList[HEADER_DY]);
                                    oXlsSheet.Cells[15 + pageRow, 29] = Math.Round(T_DY, 3, MidpointRounding.AwayFromZero);  //ΔY
                                }
                                double T_DD = 0;
                                // ΔD is the horizontal residual length and needs both ΔX and ΔY.
                                // For example, 0.03 and 0.04 give 0.05. If either is blank, ΔD
                                // counts as 0 in the statistics.
                                if (!string.IsNullOrEmpty(dataList[HEADER_DX]) && !string.IsNullOrEmpty(dataList[HEADER_DY]))
                                {
                                    T_DD = Math.Sqrt(T_DX * T_DX + T_DY * T_DY);
                                    oXlsSheet.Cells[15 + pageRow, 31] = Math.Round(T_DD, 3, MidpointRounding.AwayFromZero);  //ΔD
                                }
                                double T_DH = 0;
                                if (!string.IsNullOrEmpty(dataList[HEADER_DH]))                            //ΔH
                                {
                                    T_DH = double.Parse(dataList[HEADER_DH]);
                                    oXlsSheet.Cells[15 + pageRow, 33] = Math.Round(T_DH, 3, MidpointRounding.AwayFromZero);  //ΔH
                                }

                                //平均値　最大値算出準備時状作成
                                if (nrow == 0)
                                {
                                    DX_MAX = T_DX;
                                    DY_MAX = T_DY;
                                    DH_MAX = T_DH;
                                    DD_MAX = T_DD;
                                }
                                else
                                {
                                    if (DX_MAX < T_DX) { DX_MAX = T_DX; }
                                    if (DY_MAX < T_DY) { DY_MAX = T_DY; }
                                    if (DH_MAX < T_DH) { DH_MAX = T_DH; }
                                    if (DD_MAX < T_DD) { DD_MAX = T_DD; }
                                }
                                //平均値の計算
                                DX_VALUE_sum = DX_VALUE_sum + T_DX;
                                DY_VALUE_sum = DY_VALUE_sum + T_DY;
                                DH_VALUE_sum = DH_VALUE_sum + T_DH;
                                DD_VALUE_sum = DD_VALUE_sum + T_DD;
                                //平均値の２乗和計算
                                DX_VALUE_2 = DX_VALUE_2 + T_DX * T_DX;
                                DY_VALUE_2 = DY_VALUE_2 + T_DY * T_DY;
                                DH_VALUE_2 = DH_VALUE_2 + T_DH * T_DH;
                                DD_VALUE_2 = DD_VALUE_2 + T_DD * T_DD;
                                pageRow += 1;
                                nrow += 1;
                            }
                            lineIndex += 1;
                        }
                        // fillbase is false at this point exactly when at least one row was
                        // written, so nrow is at least 1 and the divisions are defined. All
                        // summary cells go to oXlsSheet, which is the last page.
                        if (!fillbase)
                        {
                            // RMS is sqrt(sum of squares / n). For ΔX values 0.03 and -0.04:
                            // (0.0009 + 0.0016) / 2 = 0.00125, giving about 0.035.
                            DX_VALUE_2 = Math.Sqrt(DX_VALUE_2 / nrow);
                            DY_VALUE_2 = Math.Sqrt(DY_VALUE_2 / nrow);
                            DH_VALUE_2 = Math.Sqrt(DH_VALUE_2 / nrow);
                            DD_VALUE_2 = Math.Sqrt(DD_VALUE_2 / nrow);
                            oXlsSheet.Cells[23, 27] = Math.Round(DX_MAX, 3, MidpointRounding.AwayFromZero);  //最大残差
                            oXlsSheet.Cells[23, 29] = Math.Round(DY_MAX, 3, MidpointRounding.AwayFromZero);  //最大残差
                            oXlsSheet.Cells[23, 31] = Math.Round(DD_MAX, 3, MidpointRounding.AwayFromZero);  //最大残差
                            oXlsSheet.Cells[23, 33] = Math.Round(DH_MAX, 3, MidpointRounding.AwayFromZero);  //最大残差

                            //ヘッダ（平均値の計算）
                            DX_AVG = DX_VALUE_sum / nrow;
                            DY_AVG = DY_VALUE_sum / nrow;
                            DH_AVG = DH_VALUE_sum / nrow;
                            DD_AVG = DD_VALUE_sum / nrow;
                            oXlsSheet.Cells[24, 27] = Math.Round(DX_AVG, 3, MidpointRounding.AwayFromZero);  //平均残差
                            oXlsSheet.Cells[24, 29] = Math.Round(DY_AVG, 3, MidpointRounding.AwayFromZero);  //平均残差
                            oXlsSheet.Cells[24, 31] = Math.Round(DD_AVG, 3, MidpointRounding.AwayFromZero);  //平均残差
                            oXlsSheet.Cells[24, 33] = Math.Round(DH_AVG, 3, MidpointRounding.AwayFromZero);  //平均残差
                            //ヘッダ（2乗和の計算）
                            oXlsSheet.Cells[25, 27] = Math.Round(DX_VALUE_2, 3, MidpointRounding.AwayFromZero);   //2乗和残差
                            oXlsSheet.Cells[25, 29] = Math.Round(DY_VALUE_2, 3, MidpointRounding.AwayFromZero);   //2乗和残差
                            oXlsSheet.Cells[25, 31] = Math.Round(DD_VALUE_2, 3, MidpointRounding.AwayFromZero);   //2乗和残差
                            oXlsSheet.Cells[25, 33] = Math.Round(DH_VALUE_2, 3, MidpointRounding.AwayFromZero);   //2乗和残差
                            //許容範囲
                            oXlsSheet.Cells[26, 27] = Math.Round(toleranceDX, 3, MidpointRounding.AwayFromZero);   //許容範囲
                            oXlsSheet.Cells[26, 29] = Math.Round(toleranceDY, 3, MidpointRounding.AwayFromZero);   //許容範囲
                            // The ΔD tolerance is derived from the ΔX and ΔY tolerances. For 0.05
                            // and 0.05, sqrt(0.005) rounds to 0.071.
                            oXlsSheet.Cells[26, 31] = Math.Round(Math.Sqrt(toleranceDX * toleranceDX + toleranceDY * toleranceDY), 3, MidpointRounding.AwayFromZero);   //許容範囲
                            oXlsSheet.Cells[26, 33] = Math.Round(toleranceDH, 3, MidpointRounding.AwayFromZero);   //許容範囲
                        }
                        #region コピー元シート削除
                        //コピー元シートを消去する
                        template_ws = oXlsBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                        oXlsApp.DisplayAlerts = false;
                        template_ws.Delete();
                        oXlsApp.DisplayAlerts = true;
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Rethrows to the outer catch, which shows the message and lets finally clean
                    // up.
                    throw;
                }
                #endregion

                //透かし文字
                if (!LisenceOK_Flg)
                {
                    // Sheet n is processed only when it is named page n. With the template
                    // deleted, the pages are P1 to Pn in order.
                    for (int ws_num = 1; ws_num <= oXlsBook.Sheets.Count; ws_num++)
                    {
                        string sheetName = "様式第８－１_P" + ws_num.ToString();
                        if (oXlsBook.Sheets[ws_num].Name == sheetName)
                        {
                            oXlsSheet = (Microsoft.Office.Interop.Excel.Worksheet)oXlsBook.Sheets[sheetName];
                            // The print area ends at row 23, the max-residual row, and the
                            // watermark is centred on it.
                            oXlsSheet.PageSetup.PrintArea = "A1:AO23";
                            Microsoft.Office.Interop.Excel.Range printRange = oXlsSheet.Range[oXlsSheet.PageSetup.PrintArea];//ページ印刷範囲取得
                            Microsoft.Office.Interop.Excel.Range topLeft = printRange.Cells[1, 1];     // 左上
                            Microsoft.Office.Interop.Excel.Range bottomRight = printRange.Cells[printRange.Rows.Count, printRange.Columns.Count]; // 右下            

                            float printRangeLeft = (float)topLeft.Left;
                            float printRangeTop = (float)topLeft.Top;
                            // Width runs from the left edge of the first cell to the right edge of
                            // the last cell, in points; the height is computed the same way.
                            float printRangeWidth = (float)(bottomRight.Left + bottomRight.Width - topLeft.Left);
                            float printRangeHeight = (float)(bottomRight.Top + bottomRight.Height - topLeft.Top);

                            float x = printRangeLeft + printRangeWidth / 2;    //図形の中央
                            float y = printRangeTop + printRangeHeight / 2;    //図形の中央                                       
                            // The shape is created at 0,0 and then moved so that its centre sits
                            // on the centre of the print area.
                            Microsoft.Office.Interop.Excel.Shape newShape = oXlsSheet.Shapes.AddTextEffect(Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1, "サンプル", "ＭＳ Ｐゴシック", 100, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, 0, 0);
                            newShape.Left = x - newShape.Width / 2;
                            newShape.Top = y - newShape.Height / 2;
                            newShape.Fill.Transparency = 0.9f;                                  //透明度
                            newShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            // 315 degrees slants the text diagonally across the page; 0.9
                            // transparency leaves the table readable underneath.
                            newShape.Rotation = 315;
                            // Protects drawing objects, contents and scenarios, so the watermark
                            // and the cells cannot be edited without the password.
                            oXlsSheet.Protect("SHEET_PASSWORD_PLACEHOLDER", true, true, true);
                        }
                    }

                    // Structure protection blocks adding, deleting or renaming sheets; window
                    // layout is left unprotected.
                    oXlsBook.Protect("SHEET_PASSWORD_PLACEHOLDER", true, false);
                }

                // Saved before closing, so the later Close(false) does not prompt and does not
                // save again.
                oXlsBook.Save();

                try
                {
                    // Normal-path cleanup. If anything here throws, the error is swallowed, the
                    // flag stays false, the completion message is not shown, and finally runs the
                    // cleanup again.
                    if (oXlsBook != null)
                    {
                        oXlsBook.Close(false);
                    }

                    if (oXlsApp != null)
                    {
                        oXlsApp.Quit();
                    }

                    // Release order is sheet, then workbook, then application, after Excel has
                    // quit.
                    ReleaseComObject(oXlsSheet);
                    ReleaseComObject(oXlsBook);
                    ReleaseComObject(oXlsApp);
                    flgExcelQuitSafeExit = true;
                    // Shown only after Excel is fully released, so the user sees it once the file
                    // is no longer held.
                    TorviRelMessageBox3 msgbox_ = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + outputFile + "]", outputFile);
                    msgbox_.ShowDialog();
                }
                catch (Exception excelquit)
                {
                }
            }
            catch (Exception excelerr)
            {
                // The return still runs the finally block, which quits Excel if the normal cleanup
                // did not finish.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + excelerr.Message, "確認").ShowDialog();
                return;
            }
            finally
            {
                // Runs after a failure anywhere in the Excel work, including before the workbook
                // was opened; the null checks cover that case.
                if (!flgExcelQuitSafeExit)
                {
                    if (oXlsBook != null)
                    {
                        oXlsBook.Close(false);
                    }

                    if (oXlsApp != null)
                    {
                        oXlsApp.Quit();
                    }

                    ReleaseComObject(oXlsSheet);
                    ReleaseComObject(oXlsBook);
                    ReleaseComObject(oXlsApp);
                }
            }
        }

        /// <summary>
        /// Ignores null and swallows release errors, so one failed release does not stop the rest
        /// of the cleanup.
        /// </summary>
        private static void ReleaseComObject(object obj)
        {
            try
            {
                if (obj != null)
                {
                    Marshal.ReleaseComObject(obj);
                }
            }
            catch { }
            finally
            {
                obj = null;
            }
        }

        #region 「戻る」ボタンクリック時、画面を閉じる
        /// <summary>
        /// Closing raises FormClosing, so the date and tolerances are saved even when the user
        /// backs out.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        ///<summary>
        ///画面を閉じる時のイベント
        ///</summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In a modal dialog every close reports Cancel to the caller of ShowDialog, including
            // a close after a successful output.
            if (this.Modal)
                DialogResult = DialogResult.Cancel;

            // iniファイルへの書き込み
            string MyDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string iniPathF = MyDocuments + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";
            // Same file and section the constructor reads, so the next opening restores these
            // values.
            Common.IniFile ini = new Common.IniFile(iniPathF);

            {
                //計測日
                string Keisoku_yyyy = dateTimePicker1.Value.ToString("yyyy");
                string Keisoku_MM = dateTimePicker1.Value.ToString("MM");
                string Keisoku_dd = dateTimePicker1.Value.ToString("dd");

                ini.Write("XLSX08-1", "Keisoku_yyyy", Keisoku_yyyy);
                ini.Write("XLSX08-1", "Keisoku_MM", Keisoku_MM);
                ini.Write("XLSX08-1", "Keisoku_dd", Keisoku_dd);

                //許容範囲
                double tolerance = (double)numericUpDownDX.Value;
                // Written as text that the constructor parses back with double.Parse.
                ini.Write("XLSX08-1", "numericUpDownDX", tolerance.ToString());

                tolerance = (double)numericUpDownDY.Value;
                ini.Write("XLSX08-1", "numericUpDownDY", tolerance.ToString());

                tolerance = (double)numericUpDownDH.Value;
                ini.Write("XLSX08-1", "numericUpDownDH", tolerance.ToString());
            }

        }

        /// <summary>
        /// Disposes designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the date picker, the three tolerance inputs and the two buttons, and wires the
        /// Output and Cancel click handlers. The tolerance range set here is replaced in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPointAccuracyForm));
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.Output = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.numericUpDownDH = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownDY = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownDX = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDX)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(15, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "計測日";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(144, 15);
            this.dateTimePicker1.Margin = new System.Windows.Forms.Padding(4);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(320, 29);
            this.dateTimePicker1.TabIndex = 3;
            // 
            // Output
            // 
            this.Output.Location = new System.Drawing.Point(15, 127);
            this.Output.Margin = new System.Windows.Forms.Padding(4);
            this.Output.Name = "Output";
            this.Output.Size = new System.Drawing.Size(186, 56);
            this.Output.TabIndex = 1;
            this.Output.Text = "ファイル出力";
            this.Output.UseVisualStyleBackColor = true;
            this.Output.Click += new System.EventHandler(this.Output_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(278, 127);
            this.Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(186, 56);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "戻る";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // numericUpDownDH
            // 
            this.numericUpDownDH.DecimalPlaces = 3;
            this.numericUpDownDH.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numericUpDownDH.Location = new System.Drawing.Point(377, 71);
            this.numericUpDownDH.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDownDH.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDH.Name = "numericUpDownDH";
            this.numericUpDownDH.Size = new System.Drawing.Size(78, 29);
            this.numericUpDownDH.TabIndex = 23;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(342, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 21);
            this.label3.TabIndex = 24;
            this.label3.Text = "ΔH";
            // 
            // numericUpDownDY
            // 
            this.numericUpDownDY.DecimalPlaces = 3;
            this.numericUpDownDY.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numericUpDownDY.Location = new System.Drawing.Point(247, 71);
            this.numericUpDownDY.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDownDY.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDY.Name = "numericUpDownDY";
            this.numericUpDownDY.Size = new System.Drawing.Size(78, 29);
            this.numericUpDownDY.TabIndex = 21;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(212, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 21);
            this.label2.TabIndex = 22;
            this.label2.Text = "ΔY";
            // 
            // numericUpDownDX
            // 
            this.numericUpDownDX.DecimalPlaces = 3;
            this.numericUpDownDX.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.numericUpDownDX.Location = new System.Drawing.Point(117, 71);
            this.numericUpDownDX.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDownDX.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDX.Name = "numericUpDownDX";
            this.numericUpDownDX.Size = new System.Drawing.Size(78, 29);
            this.numericUpDownDX.TabIndex = 19;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(82, 76);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 21);
            this.label5.TabIndex = 20;
            this.label5.Text = "ΔX";
            // 
            // groupBox1
            // 
            this.groupBox1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.groupBox1.Location = new System.Drawing.Point(15, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(449, 72);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "許容範囲(RMS残差)";
            // 
            // ControlPointAccuracyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 195);
            this.Controls.Add(this.numericUpDownDH);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericUpDownDY);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDownDX);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Output);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlPointAccuracyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "座標変換精度管理表（標定点）出力";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDX)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
