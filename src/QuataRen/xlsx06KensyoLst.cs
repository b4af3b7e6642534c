/*
 * Exports a verification-point result sheet: a form that restores a saved preparation date from a
 * per-record INI file and, on Output, copies an Excel template into My Documents and fills it from
 * the record's SLAMListKensyo.csv through Excel COM interop. Each CSV row marked True becomes one
 * table row, and its plane X/Y/H is converted to latitude and longitude as degree-minute-second
 * text; rows spill onto new pages of 19. The record number and licence flag passed to the
 * constructor are kept in static fields, which every handler reads to build paths and to decide
 * whether pages get a watermark and protection. The chosen date is written back to the INI file on
 * export and again whenever the form closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


namespace QuataRen
{
    public partial class xlsx06KensyoLst : Form
    {
        /// <summary>
        /// Static, so a second instance of this form overwrites the record number and licence flag
        /// that an already open instance uses for its paths and output.
        /// </summary>
        private static int RecordNo;
        /// <summary>
        /// When false, the export adds a "サンプル" watermark and sheet protection to each page sheet
        /// and protects the workbook structure, and the title notes that output is limited.
        /// </summary>
        private static Boolean LisenceOK_Flg;

        /// <summary>
        /// Column indexes into a split CSV row. Besides indexing, HEADER_DY (12) is also used as
        /// the first table row on the sheet, and HEADER_H2 (10) as the longitude column.
        /// </summary>
        private const int HEADER_SELT = 0;
        private const int HEADER_NUMB = 1;
        private const int HEADER_NAME = 2;
        private const int HEADER_DATE = 3;
        private const int HEADER_KIND = 4;
        private const int HEADER_X1 = 5;
        private const int HEADER_Y1 = 6;
        private const int HEADER_H1 = 7;
        private const int HEADER_X2 = 8;
        private const int HEADER_Y2 = 9;
        private const int HEADER_H2 = 10;
        private const int HEADER_DX = 11;
        private const int HEADER_DY = 12;
        private const int HEADER_DH = 13;

        /// <summary>
        /// Rno selects the record folder, formatted as five digits, so 7 gives the folder 00007.
        /// </summary>
        public xlsx06KensyoLst(int Rno , bool Flg)
        {
            RecordNo = Rno;
            LisenceOK_Flg = Flg;
            InitializeComponent();
            string MyDocumentsFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string INI_PATH = MyDocumentsFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";        //INIファイルパス
            string sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", INI_PATH);
            this.Text = @"TorviRel Report [" + sagyo + "] - 検証点成果表";
            if (!LisenceOK_Flg)
                Text += "(出力制限有り)";
            // A date saved by an earlier export or close of this form takes priority. All three
            // parts must be non-empty, and int.Parse or the DateTime constructor throws from here
            // if a stored part is not a number or the day does not fit the month.
            string Chosei_yyyy = Common.IniFileReader.ReadValue("XLSX06", "Chosei_yyyy", "", INI_PATH);
            string Chosei_MM = Common.IniFileReader.ReadValue("XLSX06", "Chosei_MM", "", INI_PATH);
            string Chosei_dd = Common.IniFileReader.ReadValue("XLSX06", "Chosei_dd", "", INI_PATH);
            if (Chosei_yyyy != "" && Chosei_MM != "" && Chosei_dd != "")
                dateTimePicker1.Value = new System.DateTime(int.Parse(Chosei_yyyy), int.Parse(Chosei_MM), int.Parse(Chosei_dd));
            else
            {
                // Otherwise the test date saved under the XLSX01 section is used, with the same
                // all-three-parts rule; if that is also incomplete, the picker keeps its default
                // value.
                Chosei_yyyy = Common.IniFileReader.ReadValue("XLSX01", "Test_yyyy", "", INI_PATH);
                Chosei_MM = Common.IniFileReader.ReadValue("XLSX01", "Test_MM", "", INI_PATH);
                Chosei_dd = Common.IniFileReader.ReadValue("XLSX01", "Test_dd", "", INI_PATH);
                if (Chosei_yyyy != "" && Chosei_MM != "" && Chosei_dd != "")
                    dateTimePicker1.Value = new System.DateTime(int.Parse(Chosei_yyyy), int.Parse(Chosei_MM), int.Parse(Chosei_dd));
            }
            //検証点Listなし状態にてボタンを押し不具合対応
            string FILE_PATH = MyDocumentsFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv";
            // Without the CSV there is nothing to export, so the user is told and the Output
            // button is disabled; the form still opens.
            if (!File.Exists(FILE_PATH))
            {
                TorviRelMessageBox messageBox = new TorviRelMessageBox(1, 1, "検証点選択がありません。", "確認");
                messageBox.ShowDialog();
                Output.Enabled = false;
            }
                // The handler saves the date on every close, including when the form opened with
                // output disabled.
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);

        }

        /// <summary>
        /// Runs the whole export: check the target file, copy the template, save the date, open
        /// Excel, fill pages from the CSV, optionally watermark and protect, save, then close Excel
        /// and release the COM objects. Failures inside the try blocks end with a message and a
        /// return rather than an exception to the caller.
        /// </summary>
        private void Output_Click(object sender, EventArgs e)
        {
            // Formatted once and written into the header of every page.
            string dateString = dateTimePicker1.Value.ToString("yyyy年MM月dd日");

            //実行ファイルのディレクトリを取得してテンプレートファイル、保存先ファイルのパスを生成
            string strExe = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string strFldr = System.IO.Path.GetDirectoryName(strExe);
            string TrgPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string INI_PATH = TrgPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";        //INIファイルパス
            string FILE_PATH = TrgPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv";
            // The template ships in a Data folder next to the executable; the output goes straight
            // into My Documents, named after the work name read from the INI file.
            string filePath = strFldr + @"\Data\【様式第６】検証点成果表.xlsx";
            string sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", INI_PATH);
            string SaveFile = TrgPath + @"\【様式第６】検証点成果表_(" + sagyo + ").xlsx";

            //%%%2024/07/03 エラー対応
            if (File.Exists(SaveFile) && new filecheck().IsFile_Check(SaveFile))
            {
                // When the target exists and filecheck.IsFile_Check returns true for it, the user
                // is told the output file is open and the export stops before the template copy
                // overwrites anything.
                TorviRelMessageBox2 messageBox = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。"
                                                                 + "ご確認ください。（出力先：マイドキュメント）" + "\n" + SaveFile,
                                                                 "確認");
                messageBox.ShowDialog();
                return; // 失敗したら抜ける
            }

            try
            {
                // The template is copied over any earlier output, so each export starts from a
                // clean form. An IOException here ends the export with a message.
                System.IO.File.Copy(filePath, SaveFile, true);
            }
            catch (System.IO.IOException err)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + err.Message, "確認").ShowDialog();
                return;
            }
            // Declared outside the try so the finally block can close and release whichever of
            // them were created before a failure.
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            Microsoft.Office.Interop.Excel.Workbook xlBook = null;
            Microsoft.Office.Interop.Excel.Worksheet newsheet = null;

            // Set only after the success path has closed the book, quit Excel and released every
            // object; while it is false, the finally block does that cleanup.
            bool bComSuccessful = false; // 内部処理成功したらtrue;
            string yyyy = dateTimePicker1.Value.ToString("yyyy");
            string MM = dateTimePicker1.Value.ToString("MM");
            string dd = dateTimePicker1.Value.ToString("dd");
            // The date is stored before Excel starts, so it is kept even if the export fails
            // later.
            Common.IniFile LGini = new Common.IniFile(INI_PATH);
            LGini.Write("XLSX06", "Chosei_yyyy", yyyy);
            LGini.Write("XLSX06", "Chosei_MM", MM);
            LGini.Write("XLSX06", "Chosei_dd", dd);
            // The stored index of the plane coordinate system, defaulting to "0".
            string ZahyoFileKi = Common.IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "0", INI_PATH);
            string ZahyoFileKiStr = "";
            // Parsed before the main try, so a non-numeric stored value throws out of this handler
            // without the failure message. The conversion takes 1-based numbers: stored "0" gives
            // system 1 and stored "18" gives 19.
            int ZahyoSystm = int.Parse(ZahyoFileKi) + 1;
            // Maps stored indexes "0" to "18" to labels for systems 1 to 19; any other value
            // leaves the label empty on the sheet.
            switch (ZahyoFileKi)
            {
                case "0":
                    ZahyoFileKiStr = "第１系";
                    break;
                case "1":
                    ZahyoFileKiStr = "第２系";
                    break;
                case "2":
                    ZahyoFileKiStr = "第３系";
                    break;
                case "3":
                    ZahyoFileKiStr = "第４系";
                    break;
                case "4":
                    ZahyoFileKiStr = "第５系";
                    break;
                case "5":
                    ZahyoFileKiStr = "第６系";
                    break;
                case "6":
                    ZahyoFileKiStr = "第７系";
                    break;
                case "7":
                    ZahyoFileKiStr = "第８系";
                    break;
                case "8":
                    ZahyoFileKiStr = "第９系";
                    break;
                case "9":
                    ZahyoFileKiStr = "第１０系";
                    break;
                case "10":
                    ZahyoFileKiStr = "第１１系";
                    break;
                case "11":
                    ZahyoFileKiStr = "第１２系";
                    break;
                case "12":
                    ZahyoFileKiStr = "第１３系";
                    break;
                case "13":
                    ZahyoFileKiStr = "第１４系";
                    break;
                case "14":
                    ZahyoFileKiStr = "第１５系";
                    break;
                case "15":
                    ZahyoFileKiStr = "第１６系";
                    break;
                case "16":
                    ZahyoFileKiStr = "第１７系";
                    break;
                case "17":
                    ZahyoFileKiStr = "第１８系";
                    break;
                case "18":
                    ZahyoFileKiStr = "第１９系";
                    break;
                default:
                    break;
            }
            // Datum and geoid names, written as they are into each page header.
            string Sokuten = Common.IniFileReader.ReadValue("QuataRen", "Sokuchi", "", INI_PATH);
            string Geoid = Common.IniFileReader.ReadValue("QuataRen", "Geoid", "", INI_PATH);

            try
            {
                // Excelを作成
                xlApp = new Microsoft.Office.Interop.Excel.Application();
                xlApp.Visible = false;  // 非表示
                xlBook = xlApp.Workbooks.Open(SaveFile, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                              Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                              Type.Missing, Type.Missing, Type.Missing);

                // コピー元シートを取得
                Microsoft.Office.Interop.Excel.Worksheet oldsheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                // The template must contain a sheet named フォーム; each page is a copy of it.
                if (oldsheet == null)
                {
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }

                // コピー元シートをシートの末尾にコピー
                oldsheet.Copy(After: xlBook.Sheets[xlBook.Sheets.Count]);
                // 新しいシートを取得（コピーされたシート）
                newsheet = (Microsoft.Office.Interop.Excel.Worksheet)xlBook.Sheets[xlBook.Sheets.Count];
                // 新しいシートの名前を変更
                newsheet.Name = "様式第６_P1";
                // The copy lands after the last sheet; moving the form sheet back to the end puts
                // each new page just before it, so pages stay in order P1, P2, ... ahead of the
                // form.
                oldsheet.Move(After: xlBook.Sheets[xlBook.Sheets.Count]); //コピーしたシートを末尾に移動

                Microsoft.Office.Interop.Excel.Worksheet ws = newsheet;
                // ws stays bound to the first page and is activated again after each later page is
                // copied.
                ws.Activate();

                // Header Init
                CALC_ZHY.CalcZhy.blinit();

                // Any exception inside is rethrown unchanged, so it reaches the outer handler's
                // failure message.
                try
                {
                    // Read line by line; the first line is treated as a header by the LineCount
                    // check below.
                    using (StreamReader reader = new StreamReader(FILE_PATH))
                    {
                        String line;
                        // j counts rows on the current page, p is the page number, and yFlg asks
                        // for the page header to be written before the next row.
                        int j = 0; //シート内改行数
                        int p = 1; //ページ数
                        bool yFlg = true; //Excelヘッダー記述フラグ
                        int LineCount = 0;

                        while ((line = reader.ReadLine()) != null)
                        {
                            //CSVの各行をカンマ区切りで配列格納
                            String[] field = line.Split(',');
                            // A row with fewer than 8 fields throws on indexing. The export then
                            // stops with a message, and the workbook is not saved.
                            List<string> items = new List<string>();
                            items.AddRange(field);
                            // Only data lines (LineCount above 0) whose first field is "True",
                            // ignoring case, are printed; other lines are skipped but still
                            // counted.
                            if (LineCount > 0 && string.Equals(items[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase))
                            { 
                                // Rows go into sheet rows 12 to 30 (j from 0 to 18), so the 20th
                                // selected row arrives with j = 19 and starts page 2, named
                                // 様式第６_P2.
                                if (j > 18)
                                {
                                    p++;
                                    // Looked up again by name because the sheet has been moved; a
                                    // missing form sheet ends the export with a failure.
                                    oldsheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                                    if (oldsheet == null)
                                    {
                                        throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                    }
                                    oldsheet.Copy(After: xlBook.Sheets[xlBook.Sheets.Count]);
                                    newsheet = (Microsoft.Office.Interop.Excel.Worksheet)xlBook.Sheets[xlBook.Sheets.Count];
                                    newsheet.Name = @"様式第６_P" + p.ToString();
                                    oldsheet.Move(After: xlBook.Sheets[xlBook.Sheets.Count]); //コピーしたシートを末尾に移動
                                    ws.Activate();
                                    yFlg = true;
                                    j = 0;
                                }

                                // Written once per page: the coordinate-system label at row 7
                                // column 5, datum and geoid at rows 5 and 6 of column 17, and the
                                // date at row 7 column 22.
                                if (yFlg)
                                {
                                    //日付
                                    newsheet.Cells[7, 5] = ZahyoFileKiStr;
                                    newsheet.Cells[5, 17] = Sokuten;
                                    newsheet.Cells[6, 17] = Geoid;
                                    newsheet.Cells[7, 22] = dateString;
                                    yFlg = false;
                                }
                                // Empty fields leave their cells as in the template; non-empty
                                // coordinates must parse as doubles or the export fails. The
                                // number goes to column 2, and X, Y and H to columns 16, 20 and
                                // 24.
                                if (!string.IsNullOrEmpty(items[HEADER_NUMB]))
                                    newsheet.Cells[HEADER_DY + j, 2] = items[HEADER_NUMB];
                                if (!string.IsNullOrEmpty(items[HEADER_X1]))
                                    newsheet.Cells[HEADER_DY + j, 16] = Double.Parse(items[HEADER_X1]);
                                if (!string.IsNullOrEmpty(items[HEADER_Y1]))
                                    newsheet.Cells[HEADER_DY + j, 20] = Double.Parse(items[HEADER_Y1]);
                                if (!string.IsNullOrEmpty(items[HEADER_H1]))
                                    newsheet.Cells[HEADER_DY + j, 24] = Double.Parse(items[HEADER_H1]);
                                //--------ここから緯度経度算出処理------------
                                if (!string.IsNullOrEmpty(items[HEADER_X1]) && !string.IsNullOrEmpty(items[HEADER_Y1]) && !String.IsNullOrEmpty(items[HEADER_H1]))
                                {
                                    double OutLat, OutLon, OutGrsHeight;
                                    // Latitude and longitude are computed only when X, Y and H are
                                    // all present, using the 1-based system number.
                                    CALC_ZHY.CalcZhy.Chg_XYH_to_LLH(Double.Parse(items[HEADER_X1]), Double.Parse(items[HEADER_Y1]), Double.Parse(items[HEADER_H1]), out OutLat, out OutLon, out OutGrsHeight, ZahyoSystm);

                                    // Decimal degrees are split by truncation: 35.5 gives 35
                                    // degrees, 30 minutes and 0 seconds.
                                    int Lat_Deg_Int = (int)OutLat;
                                    int Lat_Min_Int = (int)((OutLat - Lat_Deg_Int) * 60);
                                    Double Lat_Sec_Double = ((OutLat - Lat_Deg_Int) * 60 - Lat_Min_Int) * 60;
                                    // Seconds that round to 60 carry into the minutes, and 60 minutes into the degrees.
                                    if (Math.Round(Lat_Sec_Double, 5) >= 60) { Lat_Sec_Double = 0; Lat_Min_Int++; if (Lat_Min_Int == 60) { Lat_Min_Int = 0; Lat_Deg_Int++; } }
                                    // Carry example: 35.99999999999 gives 35 degrees, 59 minutes
                                    // and seconds that round to 60.00000, so the text becomes
                                    // 36°00’00.00000″. Latitude degrees are padded to two digits
                                    // and seconds to five decimals.
                                    newsheet.Cells[HEADER_DY + j, 4] = Lat_Deg_Int.ToString("00") + "°" + Lat_Min_Int.ToString("00") + "’" + Lat_Sec_Double.ToString("00.00000") + "″";

                                    // Longitude uses the same split and carry but three-digit
                                    // degrees, so 139.25 becomes 139°15’00.00000″, written to
                                    // column 10.
                                    Lat_Deg_Int = (int)OutLon;
                                    Lat_Min_Int = (int)((OutLon - Lat_Deg_Int) * 60);
                                    Lat_Sec_Double = ((OutLon - Lat_Deg_Int) * 60 - Lat_Min_Int) * 60;
                                    if (Math.Round(Lat_Sec_Double, 5) >= 60) { Lat_Sec_Double = 0; Lat_Min_Int++; if (Lat_Min_Int == 60) { Lat_Min_Int = 0; Lat_Deg_Int++; } }
                                    newsheet.Cells[HEADER_DY + j, HEADER_H2] = Lat_Deg_Int.ToString("000") + "°" + Lat_Min_Int.ToString("00") + "’" + Lat_Sec_Double.ToString("00.00000") + "″";
                                }
                                //--------ここまで緯度経度算出処理------------

                                j++;
                            }
                            // Counted for every line, selected or not, so only the first line of
                            // the file is skipped as a header.
                            LineCount++;
                        }

                        // 旧参照削除
                        oldsheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                        // シートを削除
                        xlApp.DisplayAlerts = false;
                        // The form sheet is removed once all rows are written; alerts are off only
                        // around the delete so Excel shows no confirmation prompt.
                        oldsheet.Delete();
                        xlApp.DisplayAlerts = true;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }

                #region　指定範囲以外保護 ＋ 透かし

                //ライセンス認証に従い処理
                if (LisenceOK_Flg == false)
                {
                    // Sheet i is processed only if it is named for page i, so this relies on the
                    // pages occupying the first positions of the workbook in order.
                    for (int i = 1; i <= xlBook.Sheets.Count; i++)
                    {
                        string sheetName = "様式第６_P" + i.ToString();
                        // シート取得
                        if (xlBook.Sheets[i].Name == sheetName)
                        {
                            // シート取得
                            newsheet = (Microsoft.Office.Interop.Excel.Worksheet)xlBook.Sheets[sheetName];

                            // 印刷範囲を設定
                            newsheet.PageSetup.PrintArea = "A1:Z30";
                            // 印刷範囲の先頭を取得
                            Microsoft.Office.Interop.Excel.Range range = newsheet.Range[newsheet.PageSetup.PrintArea];
                            // The watermark is centred on the print area A1:Z30: its width runs
                            // from A1's left edge to Z30's right edge, and its height from A1's
                            // top to Z30's bottom.
                            Microsoft.Office.Interop.Excel.Range PrtRngTop = range.Cells[1, 1];
                            Microsoft.Office.Interop.Excel.Range PrtRngBtm = range.Cells[range.Rows.Count, range.Columns.Count];

                            // 印刷範囲の左上の位置を取得
                            float PrtLeft = (float)PrtRngTop.Left;
                            float PrtTop = (float)PrtRngTop.Top;

                            // 印刷範囲の幅と高さを計算
                            float PrtWidth = (float)(PrtRngBtm.Left + PrtRngBtm.Width - PrtRngTop.Left);
                            float PrtHeight = (float)(PrtRngBtm.Top + PrtRngBtm.Height - PrtRngTop.Top);

                            // 図形の中心位置の座標を求める
                            float centerx = PrtLeft + PrtWidth / 2;
                            float centery = PrtTop + PrtHeight / 2;

                            // WordArtを挿入する
                            Microsoft.Office.Interop.Excel.Shape ws_word = newsheet.Shapes.AddTextEffect(
                                Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1,
                                "サンプル",
                                "ＭＳ Ｐゴシック",
                                100f,
                                Microsoft.Office.Core.MsoTriState.msoFalse, // 斜体なし
                                Microsoft.Office.Core.MsoTriState.msoFalse, // 太字なし
                                0, 0);

                            // 左上の位置を設定
                            ws_word.Left = centerx - ws_word.Width / 2;
                            // Left and Top place the shape's corner, so half its own size is
                            // subtracted to centre it; it is then made 90% transparent, borderless
                            // and rotated 315 degrees.
                            ws_word.Top = centery - ws_word.Height / 2;
                            // 図形を透明
                            ws_word.Fill.Transparency = 0.9f;
                            // 図形の枠線を非表示に
                            ws_word.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            // 図形を回転させる
                            ws_word.Rotation = 315;

                            // Protecting contents and drawing objects keeps cells and the
                            // watermark from being edited; the workbook structure is protected
                            // afterwards so sheets cannot be added, removed or renamed.
                            newsheet.Protect(
                                Password: "<SHEET_PASSWORD>",   //パスワード
                                DrawingObjects: true,
                                Contents: true,
                                Scenarios: true,
                                UserInterfaceOnly: System.Type.Missing,
                                AllowFormattingCells: System.Type.Missing,
                                AllowFormattingColumns: System.Type.Missing,
                                AllowFormattingRows: System.Type.Missing,
                                AllowInsertingColumns: System.Type.Missing,
                                AllowInsertingHyperlinks: System.Type.Missing,
                                AllowInsertingRows: System.Type.Missing,
                                AllowDeletingColumns: System.Type.Missing,
                                AllowDeletingRows: System.Type.Missing,
                                AllowSorting: System.Type.Missing,
                                AllowFiltering: System.Type.Missing,
                                AllowUsingPivotTables: System.Type.Missing);
                        }
                    }
                    // ブックの構成を保護
                    xlBook.Protect(
                            Password: "<SHEET_PASSWORD>",  //パスワード
                            Structure: true,       //シート構成
                            Windows: false);       //ウィンドウ
                }

                #endregion　指定範囲以外保護

                // Saved in place over the copied template at SaveFile.
                xlBook.Save();

                // Bookを閉じる
                try
                {
                    // Any exception in this block is caught and ignored, so the success message
                    // appears only if closing, quitting and releasing all succeed; otherwise the
                    // handler returns without a message and the finally block runs the cleanup
                    // again.
                    if (xlBook != null)
                    {
                        xlBook.Close(false, Type.Missing, Type.Missing);
                    }
                    // アプリケーションを終了する。
                    if (xlApp != null)
                    {
                        xlApp.Quit();
                    }

                    ReleaseComObject(newsheet);
                    ReleaseComObject(xlBook);
                    ReleaseComObject(xlApp);

                    bComSuccessful = true; // 既に正常終了しているので、finallyで後処理不要

                    // Shows the output path; the extra argument hands the saved file path to the
                    // message box.
                    TorviRelMessageBox3 messageBox = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）" + "\n[" + SaveFile + "]", SaveFile);
                    messageBox.ShowDialog();
                }
                catch (Exception err)
                {

                }
                return;
            }
            catch (Exception e1)
            {
                // Reached for a missing form sheet, a CSV read or parse error, or a COM failure
                // before the save completes; the finally block then closes Excel without saving.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + e1.Message, "確認").ShowDialog();
                return;
            }
            finally
            {
                // Skipped after a full success, since the objects were already released there.
                if (!bComSuccessful)
                {
                    // Bookを閉じる.
                    if (xlBook != null) xlBook.Close(false, Type.Missing, Type.Missing);

                    // アプリケーションを終了する。
                    if (xlApp != null) xlApp.Quit();

                    ReleaseComObject(newsheet);
                    ReleaseComObject(xlBook);
                    ReleaseComObject(xlApp);
                }
            }
        }

        /// <summary>
        /// COM-OBJの使用を終了.
        /// </summary>
        /// <param name="obj">使用したCOM-OBJ.</param>
        private static void ReleaseComObject(object obj)
        {
            // Release failures are ignored so cleanup inside a finally block cannot throw. Setting
            // obj to null clears only this method's copy of the reference.
            try
            {
                if (obj != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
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
        /// Closing raises FormClosing, which saves the date.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When shown modally, the result is set to Cancel whatever ended the dialog.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //メインフォームで×ボタン押下時に終了ダイアログがOK/NGで遷移
            if (this.Modal == true)
                this.DialogResult = DialogResult.Cancel;

            //調整日保存
            string TrgPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // The date is saved on every close, exported or not, so reopening the form for this
            // record restores it.
            string INI_PATH = TrgPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";
            string yyyy = dateTimePicker1.Value.ToString("yyyy");
            string MM = dateTimePicker1.Value.ToString("MM");
            string dd = dateTimePicker1.Value.ToString("dd");
            Common.IniFile LGini = new Common.IniFile(INI_PATH);
            LGini.Write("XLSX06", "Chosei_yyyy", yyyy);
            LGini.Write("XLSX06", "Chosei_MM", MM);
            LGini.Write("XLSX06", "Chosei_dd", dd);
        }
    }
}
