/*
 * Fills a fresh copy of a workbook template from the current record's ini file, two CSV lists and
 * the form's grid, then saves it to My Documents. One click handler does all the work through
 * Excel interop: it copies the template, opens it in a hidden Excel instance, and clones the
 * template sheet into numbered page sheets whenever a section needs more room. The Hyotei CSV
 * fills rows 22–27 and the Kensyo CSV fills rows 34–39 of the same pages, five entries per page.
 * The grid adds per-target summaries, deviation lists and histogram counts, and these feed each
 * page's chart. The sections share the current sheet, the page counter and the highest page
 * reached, so they must run in this order.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuataRen
{
    public partial class xlsx01SeidoSeinoKiroku : Form
    {
        /// <summary>
        /// Runs the whole export synchronously on the UI thread, so the form does not respond while
        /// Excel works. After the workbook is opened, every failure reaches the outer catch, which
        /// shows one message. The finally block then closes Excel without saving unless the success
        /// path has already done so.
        /// </summary>
        private void Output_Click(object sender, EventArgs e)
        {
            ///////////////////////////////////////////////////////////////
            // Excelの成果物をドキュメントへ出力する
            // ②QuataRenのテンプレートを成果物フォルダへコピー、名称変更
            // ③ini読込、各値の編集・値設定
            // 　点検結果は、ファイルが複数のことも複数行に記載出来るように処理追加

            ///////////////////////////////////////////////////////////////
            // ①プログラムフォルダを取得
            string progPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // ①マイドキュメントのパスを取得
            string MyDocument = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            //iniファイル名
            string iniPath = MyDocument + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            //判定リスト名
            string listFullPath_Hyotei = MyDocument + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyotei.csv";

            //検証リスト名
            string listFullPath_Kensyo = MyDocument + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv";

            //表紙リスト名
            string listFullPath_Hyokou = MyDocument + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyokou.csv";

            // ②テンプレートファイル名
            string xlsxPath_src = progPath + @"\" + "Data" + @"\" + "【様式第１】LidarSLAM測量システム精度・性能試験記録.xlsx";

            // ②出力ファイル名
            string sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath);

            // The record folder is My Documents\TPHD\QuataRen plus RecordNo padded to five digits,
            // so record 42 uses folder 00042. The ini file and all three CSV paths sit in that
            // folder. The output workbook goes directly into My Documents, and its name carries
            // the Sagyo value read from the ini file.
            string xlsxPath = MyDocument + @"\【様式第１】LidarSLAM測量システム精度・性能試験記録_(" + sagyo + ").xlsx";


            // ②上書きの確認を行う
            if (File.Exists(xlsxPath))
            {
                // Only an output file that already exists is checked. When IsFile_Check returns
                // true for it, the path is shown and the method returns before the CSV export or
                // the template copy writes anything.
                if (new filecheck().IsFile_Check(xlsxPath))
                {
                    // Mode arguments 0 and 1 are passed exactly as in the other failure messages
                    // of this method.
                    TorviRelMessageBox2
                    ff = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + xlsxPath, "確認");
                    ff.ShowDialog();
                    return; //何もせず終了
                }
            }

            // ③CSV出力
            ExportDataGridViewToCsv(dataGridView1, listFullPath_Hyokou);

            // ④Excelファイルコピー
            try
            {
                // Every run starts from a fresh template copy, so no data from an earlier output
                // of the same name survives. If the copy fails, the method returns with a message
                // and the status label unchanged.
                File.Copy(xlsxPath_src, xlsxPath, true);    // 上書き可で常にコピー
            }
            catch (IOException ex)
            {
                // IOException also covers its subclasses, so FileNotFoundException from a template
                // missing in the program's Data folder is reported here.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }

            // メッセージ表示
            label_Message.BackColor = Color.LightGreen;
            // This text is replaced by the completion text just before saving, and the finally
            // block clears it.
            label_Message.Text = "データ出力中";


            //////////////////////////////////////////////////////////////
            // Excel出力リンク開始

            Microsoft.Office.Interop.Excel.Application app = null;
            // These references are declared outside the try so that the finally block can close
            // and release whatever was created when an exception interrupts the export.
            Workbook wb = null;
            Worksheet ws = null;
            // wsSrc refers to the template sheet フォーム whenever a page is cloned, and at the end
            // briefly to the Device情報 sheet while it is deleted. wsSave is the sheet that is
            // re-activated after each clone and again before saving.
            Worksheet wsSrc = null;
            Worksheet wsSave = null;

            // Becomes true only after the success path has closed Excel and released it, which
            // tells the finally block not to clean up a second time.
            bool comp = false;
            // Highest page number reached by the two CSV sections. It is later compared with the
            // grid section's final page to decide which pages lose their charts.
            int SheetCount = 0;


            ///////////////////////////////////////////////////////////////
            //ヘッダ情報セット
            string testDate = dateTimePicker1.Value.ToString("yyyy年MM月dd日");

            // Only the time-of-day part of each picker is used. A start of 9:05 and an end of
            // 17:30 give 09時05分 ～ 17時30分.
            DateTime dt_taim = StartTimePicker.Value;
            TimeSpan t_time = dt_taim.TimeOfDay;
            string strStartTime = t_time.Hours.ToString("D2") + "時" + t_time.Minutes.ToString("D2") + "分";

            dt_taim = EndTimePicker.Value;
            t_time = dt_taim.TimeOfDay;
            string strEndTime = t_time.Hours.ToString("D2") + "時" + t_time.Minutes.ToString("D2") + "分";
            string testTime = strStartTime + " ～ " + strEndTime;

            string testSite = Common.IniFileReader.ReadValue("QuataRen", "TestSite", "", iniPath);

            string Tenkenman_ini = Common.IniFileReader.ReadValue("QuataRen", "Tenkenman", "", iniPath);

            string Device_ini = Common.IniFileReader.ReadValue("QuataRen", "Device", "", iniPath);
            string DeviceSN_ini = Common.IniFileReader.ReadValue("QuataRen", "Device_SN", "", iniPath);
            string Software_ini = Common.IniFileReader.ReadValue("QuataRen", "Software", "", iniPath);

            // The value of numericUpDown_KeiroLG goes to Q4, and the value of
            // numericUpDown_KeisokuHR, multiplied by 60, goes to Q5. Either cell text is left
            // empty when its value is zero or negative. For example, 1.5 and 200 give Q5 = 90 and
            // Q4 = 200.
            double timeHR = (double)numericUpDown_KeisokuHR.Value;
            string timeHR_str = "";
            double timeLG = (double)numericUpDown_KeiroLG.Value;
            string timeLG_str = "";

            string timeLG_Ime_str = "";
            int iimeHR = 0;

            if (timeHR > 0)
            {
                timeHR = (timeHR * 60);
                timeHR_str = timeHR.ToString();
            }
            else
            {
                timeHR_str = "";
            }

            if (timeLG > 0)
            {
                timeLG_str = timeLG.ToString();

                if (timeHR > 0)
                {
                    // Q6 divides the KeiroLG value by the already scaled KeisokuHR value and
                    // rounds up. 200 / 90 ≈ 2.22 gives 3, while 180 / 90 gives exactly 2. Q6 stays
                    // empty unless both values are positive.
                    iimeHR = (int)Math.Ceiling(timeLG / timeHR);
                    timeLG_Ime_str = iimeHR.ToString();
                }
            }
            else
            {
                timeLG_str = "";
            }

            // 実データ記入実行
            // Excelファイルを開きます。表をアクティブシートとして開きます。
            try
            {
                //Excelオブジェクト起動
                app = new Microsoft.Office.Interop.Excel.Application();
                // The separate instance stays hidden, so the user never sees the workbook while it
                // is being filled.
                app.Visible = false;

                //Book・Sheet指定
                wb = app.Workbooks.Open(xlsxPath, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);

                // Every page is cloned from this sheet. If it cannot be obtained, the export fails
                // through the outer catch and nothing is saved.
                wsSrc = wb.Sheets["フォーム"] as Worksheet;
                if (wsSrc == null)
                {
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }
                // 末尾にコピー（CopyだとSheets.Countが古いため）
                wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);

                // コピーされた直後はアクティブではないので、新規ブックの最後のシートを取得
                ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                // Right after Copy, the clone is the last sheet, so it is fetched by the sheet
                // count and renamed. The later sections find pages by this exact name pattern,
                // 様式第１_P followed by the page number.
                ws.Name = "様式第１_P1";

                // Moving the template back to the end keeps it behind the pages. The next clone
                // placed after the last sheet then lands after the template, and the next move
                // restores the order P1, P2, template.
                wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);

                // （ここから ws は新規シート）
                wsSave = ws;
                // wsSave is P1 at this point. Each later clone re-activates it, so P1 stays the
                // active sheet rather than the newest page.
                wsSave.Activate();


                // ページ設定
                int page = 1;

                // The flag is set true just before this test, so P1 gets the record header even
                // when neither CSV exists and the grid has no target.
                bool bFirstDataLine = true;

                if (bFirstDataLine == true)
                {
                    // Header block, repeated for each new page. It writes the site, the checker,
                    // the date and time span, the device name and serial copied into rows 6–10 of
                    // columns D and H, the software name in D11, and the three values in Q4–Q6.
                    ws.Cells[3, 4] = testSite;   //測定場所
                    ws.Cells[3, 9] = Tenkenman_ini;             //点検者
                    ws.Cells[4, 4] = testDate;  //測定日時
                    ws.Cells[4, 8] = testTime;
                    ws.Cells[6, 4] = Device_ini;
                    ws.Cells[6, 8] = DeviceSN_ini;
                    ws.Cells[7, 4] = Device_ini;
                    ws.Cells[7, 8] = DeviceSN_ini;
                    ws.Cells[8, 4] = Device_ini;
                    ws.Cells[8, 8] = DeviceSN_ini;
                    ws.Cells[9, 4] = Device_ini;
                    ws.Cells[9, 8] = DeviceSN_ini;

                    ws.Cells[10, 4] = Device_ini;
                    ws.Cells[10, 8] = DeviceSN_ini;
                    ws.Cells[11, 4] = Software_ini;

                    ws.Cells[4, 17] = timeLG_str;
                    ws.Cells[5, 17] = timeHR_str;
                    ws.Cells[6, 17] = timeLG_Ime_str;




                    //上半関数入れ込み

                    if (ws.Range["Q7"].HasFormula)
                    {
                        // Each of Q7–Q10 that holds a formula gets its current result written back
                        // as a constant, so the cell keeps that value from now on. Cells without a
                        // formula are left as they are.
                        object value = ws.Range["Q7"].Value;
                        ws.Range["Q7"].Value = value;
                    }

                    if (ws.Range["Q8"].HasFormula)
                    {
                        object value = ws.Range["Q8"].Value;
                        ws.Range["Q8"].Value = value;
                    }

                    if (ws.Range["Q9"].HasFormula)
                    {
                        object value = ws.Range["Q9"].Value;
                        ws.Range["Q9"].Value = value;
                    }

                    if (ws.Range["Q10"].HasFormula)
                    {
                        object value = ws.Range["Q10"].Value;
                        ws.Range["Q10"].Value = value;
                    }
                    bFirstDataLine = false;
                }

                //CSVファイル読込開始////////////////////////////////////////////////////////////////////////
                bool bNewPageWrite = false;
                // The Hyotei list is optional. Without it, rows 22–27 keep their template contents
                // and page stays 1.
                if (File.Exists(listFullPath_Hyotei))
                {
                    try
                    {
                        // The first line is a header and is skipped through ROW. Every later line
                        // is split on commas with no quote handling, so a field containing a comma
                        // shifts all fields after it. A line is used only when field 0 is True in
                        // any letter case. A used line needs at least 14 fields; otherwise
                        // indexing liststr throws and the export ends with the failure message.
                        using (StreamReader reader = new StreamReader(listFullPath_Hyotei))
                        {
                            string line;
                            // ROW_Count counts used lines across all pages and is the divisor for
                            // the RMS values. LV is the slot on the current page, 0 to 4, which
                            // maps to rows 22 to 26.
                            int ROW_Count = 0;
                            int LV = 0;

                            // Running sums of squares, which become root mean squares after the
                            // loop.
                            double RMS_DX = 0;
                            double RMS_DY = 0;
                            double RMS_DH = 0;
                            double RMS_DD = 0;

                            int ROW = 0;


                            while ((line = reader.ReadLine()) != null)
                            {
                                if (ROW > 0)
                                {
                                    string[] words = line.Split(',');

                                    List<string> liststr = new List<string>();
                                    liststr.AddRange(words);

                                    if (string.Equals(liststr[0], "True", StringComparison.OrdinalIgnoreCase))   //選択時
                                    {
                                        // The sixth used line on a page (LV reaches 5) starts a
                                        // new page. page becomes 2, the template is cloned as
                                        // 様式第１_P2, its header is written below, and LV resets so
                                        // the line lands in row 22 of the new sheet.
                                        if (LV > 4)
                                        {
                                            page++;

                                            wsSrc = wb.Sheets["フォーム"] as Worksheet;
                                            if (wsSrc == null)
                                            {
                                                throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                            }
                                            wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);

                                            ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                                            string str = "様式第１_P" + page.ToString();
                                            ws.Name = str;

                                            wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);

                                            // This re-activates the page in wsSave, not the new
                                            // clone. All writes go through ws, so the active sheet
                                            // does not change where values land.
                                            wsSave.Activate();

                                            bFirstDataLine = true;
                                            LV = 0;
                                        }

                                        if (bFirstDataLine == true)
                                        {
                                            ws.Cells[3, 4] = testSite;   //測定場所
                                            ws.Cells[3, 9] = Tenkenman_ini;             //点検者
                                            ws.Cells[4, 4] = testDate;  //測定日時
                                            ws.Cells[4, 8] = testTime;
                                            ws.Cells[6, 4] = Device_ini;
                                            ws.Cells[6, 8] = DeviceSN_ini;
                                            ws.Cells[7, 4] = Device_ini;
                                            ws.Cells[7, 8] = DeviceSN_ini;
                                            ws.Cells[8, 4] = Device_ini;
                                            ws.Cells[8, 8] = DeviceSN_ini;
                                            ws.Cells[9, 4] = Device_ini;
                                            ws.Cells[9, 8] = DeviceSN_ini;

                                            ws.Cells[10, 4] = Device_ini;
                                            ws.Cells[10, 8] = DeviceSN_ini;
                                            ws.Cells[11, 4] = Software_ini;

                                            ws.Cells[4, 17] = timeLG_str;
                                            ws.Cells[5, 17] = timeHR_str;
                                            ws.Cells[6, 17] = timeLG_Ime_str;



                                            //上半関数入れ込み

                                            if (ws.Range["Q7"].HasFormula)
                                            {
                                                object value = ws.Range["Q7"].Value;
                                                ws.Range["Q7"].Value = value;
                                            }

                                            if (ws.Range["Q8"].HasFormula)
                                            {
                                                object value = ws.Range["Q8"].Value;
                                                ws.Range["Q8"].Value = value;
                                            }

                                            if (ws.Range["Q9"].HasFormula)
                                            {
                                                object value = ws.Range["Q9"].Value;
                                                ws.Range["Q9"].Value = value;
                                            }

                                            if (ws.Range["Q10"].HasFormula)
                                            {
                                                object value = ws.Range["Q10"].Value;
                                                ws.Range["Q10"].Value = value;
                                            }

                                            bFirstDataLine = false;
                                        }



                                        // Field 2 is copied as text to column B. Fields 5–10 go to
                                        // columns C–H, rounded to three decimals with midpoints
                                        // away from zero, so 1.23456 becomes 1.235. An empty field
                                        // leaves its cell as the template has it.
                                        if (!string.IsNullOrEmpty(liststr[2]))
                                        {
                                            ws.Cells[22 + LV, 2] = liststr[2];
                                        }


                                        if (!string.IsNullOrEmpty(liststr[5]))
                                        {
                                            // double.Parse uses the current culture. If any field
                                            // fails to parse, the exception ends the output with a
                                            // message, and the workbook is not saved.
                                            ws.Cells[22 + LV, 3] = Math.Round(double.Parse(liststr[5]), 3, MidpointRounding.AwayFromZero);
                                        }

                                        if (!string.IsNullOrEmpty(liststr[6]))
                                        {
                                            ws.Cells[22 + LV, 4] = Math.Round(double.Parse(liststr[6]), 3, MidpointRounding.AwayFromZero);
                                        }

                                        if (!string.IsNullOrEmpty(liststr[7]))
                                        {
                                            ws.Cells[22 + LV, 5] = Math.Round(double.Parse(liststr[7]), 3, MidpointRounding.AwayFromZero);
                                        }

                                        if (!string.IsNullOrEmpty(liststr[8]))
                                        {
                                            ws.Cells[22 + LV, 6] = Math.Round(double.Parse(liststr[8]), 3, MidpointRounding.AwayFromZero);
                                        }

                                        if (!string.IsNullOrEmpty(liststr[9]))
                                        {
                                            ws.Cells[22 + LV, 7] = Math.Round(double.Parse(liststr[9]), 3, MidpointRounding.AwayFromZero);

                                        }

                                        if (!string.IsNullOrEmpty(liststr[10]))
                                        {
                                            ws.Cells[22 + LV, 8] = Math.Round(double.Parse(liststr[10]), 3, MidpointRounding.AwayFromZero);
                                        }

                                        double dx = 0;
                                        if (!string.IsNullOrEmpty(liststr[11]))
                                        {
                                            dx = double.Parse(liststr[11]);
                                            ws.Cells[22 + LV, 9] = Math.Round(dx, 3, MidpointRounding.AwayFromZero);
                                        }

                                        double dy = 0;
                                        if (!string.IsNullOrEmpty(liststr[12]))
                                        {
                                            dy = double.Parse(liststr[12]);
                                            ws.Cells[22 + LV, 10] = Math.Round(dy, 3, MidpointRounding.AwayFromZero);
                                        }

                                        // The horizontal error is written to column K only when
                                        // both dx and dy are present. dx 0.003 and dy −0.004 give
                                        // sqrt(0.000009 + 0.000016) = 0.005. If either field is
                                        // empty, XY stays 0.
                                        double XY = 0;
                                        if (!string.IsNullOrEmpty(liststr[11]) && !string.IsNullOrEmpty(liststr[12]))
                                        {
                                            XY = Math.Sqrt((dx * dx) + (dy * dy));
                                            ws.Cells[22 + LV, 11] = Math.Round(XY, 3, MidpointRounding.AwayFromZero);
                                        }

                                        // dh (field 13) fills column L.
                                        double dh = 0;
                                        if (!string.IsNullOrEmpty(liststr[13]))
                                        {
                                            dh = double.Parse(liststr[13]);
                                            ws.Cells[22 + LV, 12] = Math.Round(dh, 3, MidpointRounding.AwayFromZero);
                                        }


                                        // Every used line adds to all four sums and raises the
                                        // count, even when its fields were empty and contribute
                                        // zeros.
                                        RMS_DX = RMS_DX + (dx * dx);
                                        RMS_DY = RMS_DY + (dy * dy);
                                        RMS_DH = RMS_DH + (dh * dh);
                                        RMS_DD = RMS_DD + (XY * XY);
                                        LV++;
                                        ROW_Count++;
                                    }
                                }
                                ROW++;
                            }

                            // With no used lines, the RMS row keeps its template contents and no
                            // NaN from 0 / 0 is written. The row goes to ws, the page holding the
                            // last entry, but the values cover all pages. For example, dx values
                            // 0.003 and −0.004 on two lines give sqrt(0.000025 / 2) ≈ 0.0035,
                            // written as 0.004.
                            if (ROW_Count > 0)
                            {
                                RMS_DX = Math.Sqrt(RMS_DX / ROW_Count);
                                RMS_DY = Math.Sqrt(RMS_DY / ROW_Count);
                                RMS_DH = Math.Sqrt(RMS_DH / ROW_Count);
                                RMS_DD = Math.Sqrt(RMS_DD / ROW_Count);

                                // Row 27 follows the per-row column order: dx, dy, horizontal,
                                // then height. That is why RMS_DD goes before RMS_DH.
                                ws.Cells[27, 9] = Math.Round(RMS_DX, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[27, 10] = Math.Round(RMS_DY, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[27, 11] = Math.Round(RMS_DD, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[27, 12] = Math.Round(RMS_DH, 3, MidpointRounding.AwayFromZero);

                            }

                            app.DisplayAlerts = false;

                            app.DisplayAlerts = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is rethrown unchanged, so the outer catch shows its
                        // message and the finally block closes Excel without saving.
                        throw;
                    }
                }
                // SheetCount now records how many pages the Hyotei list used.
                if (page > SheetCount)
                {
                    SheetCount = page;
                }


                // ③リスト

                if (File.Exists(listFullPath_Kensyo))
                {
                    // The Kensyo list reuses the pages already created, writing rows 34–38 and the
                    // RMS row 39. Its first entries therefore share P1 with the Hyotei entries.
                    string s1 = "様式第１_P1";

                    //様式第１_P1シートを検索
                    bFirstDataLine = true;
                    bNewPageWrite = false;

                    // Sheets are matched by name. Finding P1 sets bNewPageWrite, which marks the
                    // page as existing with its header already written, and resets page to 1 for
                    // this list.
                    for (int i = 1; i <= wb.Sheets.Count; i++)
                    {
                        if (wb.Sheets[i].Name == s1)
                        {
                            ws = (Worksheet)wb.Sheets[s1];
                            bFirstDataLine = false;
                            bNewPageWrite = true;
                            page = 1;
                            break;
                        }
                    }

                    // A fresh page is cloned under the current page number only when no sheet
                    // named 様式第１_P1 was found.
                    if (bNewPageWrite == false)
                    {


                        wsSrc = wb.Sheets["フォーム"] as Worksheet;
                        if (wsSrc == null)
                        {
                            throw new Exception("コピー元シート[フォーム]が見つかりません。");
                        }
                        wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);

                        ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                        string str = "様式第１_P" + page.ToString();
                        ws.Name = str;

                        wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);

                    }



                    wsSave = ws;
                    wsSave.Activate();

                    try
                    {

                        using (StreamReader reader = new StreamReader(listFullPath_Kensyo))
                        {
                            string line;
                            int ROW_Count = 0;
                            int LV = 0;

                            double RMS_DX = 0;
                            double RMS_DY = 0;
                            double RMS_DH = 0;
                            double RMS_DD = 0;

                            int ROW = 0;


                            // Same line format and selection rule as the Hyotei list. Each line is
                            // split before the ROW test, but field 0 is read only after the
                            // header, because && short-circuits.
                            while ((line = reader.ReadLine()) != null)
                            {
                                string[] words = line.Split(',');

                                List<string> liststr = new List<string>();
                                liststr.AddRange(words);

                                if (ROW > 0 && string.Equals(liststr[0], "True", StringComparison.OrdinalIgnoreCase))   //選択時
                                {
                                    if (LV > 4)
                                    {

                                        page++;


                                        bFirstDataLine = true;



                                        // While pages keep being found, the sheet for the next
                                        // page is looked up by name, for example P2 after the
                                        // fifth entry. Once a page is not found, bNewPageWrite
                                        // stays false and the search is skipped from then on, so
                                        // each later page is a new clone.
                                        if (bNewPageWrite == true)
                                        {
                                            bNewPageWrite = false;
                                            s1 = "様式第１_P" + page.ToString();

                                            for (int i = 1; i <= wb.Sheets.Count; i++)
                                            {
                                                if (wb.Sheets[i].Name == s1)
                                                {
                                                    ws = (Worksheet)wb.Sheets[s1];
                                                    bFirstDataLine = false;
                                                    bNewPageWrite = true;
                                                    break;
                                                }
                                            }


                                        }



                                        // A clone is made only when no existing sheet was found
                                        // for this page.
                                        if (bNewPageWrite == false)
                                        {
                                            wsSrc = wb.Sheets["フォーム"] as Worksheet;
                                            if (wsSrc == null)
                                            {
                                                throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                            }
                                            wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);

                                            ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                                            string str = "様式第１_P" + page.ToString();
                                            ws.Name = str;

                                            wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);

                                        }




                                        wsSave.Activate();
                                        LV = 0;
                                    }

                                    // Pages found by name already carry the header from the
                                    // earlier sections, so only new clones get it here.
                                    if ((bFirstDataLine == true) && (bNewPageWrite == false))
                                    {
                                        ws.Cells[3, 4] = testSite;   //測定場所
                                        ws.Cells[3, 9] = Tenkenman_ini;             //点検者
                                        ws.Cells[4, 4] = testDate;  //測定日時
                                        ws.Cells[4, 8] = testTime;
                                        ws.Cells[6, 4] = Device_ini;
                                        ws.Cells[6, 8] = DeviceSN_ini;
                                        ws.Cells[7, 4] = Device_ini;
                                        ws.Cells[7, 8] = DeviceSN_ini;
                                        ws.Cells[8, 4] = Device_ini;
                                        ws.Cells[8, 8] = DeviceSN_ini;
                                        ws.Cells[9, 4] = Device_ini;
                                        ws.Cells[9, 8] = DeviceSN_ini;

                                        ws.Cells[10, 4] = Device_ini;
                                        ws.Cells[10, 8] = DeviceSN_ini;
                                        ws.Cells[11, 4] = Software_ini;

                                        ws.Cells[4, 17] = timeLG_str;
                                        ws.Cells[5, 17] = timeHR_str;
                                        ws.Cells[6, 17] = timeLG_Ime_str;

                                        //上半関数入れ込み

                                        if (ws.Range["Q7"].HasFormula)
                                        {
                                            object value = ws.Range["Q7"].Value;
                                            ws.Range["Q7"].Value = value;
                                        }

                                        if (ws.Range["Q8"].HasFormula)
                                        {
                                            object value = ws.Range["Q8"].Value;
                                            ws.Range["Q8"].Value = value;
                                        }

                                        if (ws.Range["Q9"].HasFormula)
                                        {
                                            object value = ws.Range["Q9"].Value;
                                            ws.Range["Q9"].Value = value;
                                        }

                                        if (ws.Range["Q10"].HasFormula)
                                        {
                                            object value = ws.Range["Q10"].Value;
                                            ws.Range["Q10"].Value = value;
                                        }

                                        bFirstDataLine = false;
                                    }

                                    // Same column layout as the Hyotei rows, moved down to rows
                                    // 34–38.
                                    if (!string.IsNullOrEmpty(liststr[2]))
                                    {
                                        ws.Cells[34 + LV, 2] = liststr[2];
                                    }

                                    if (!string.IsNullOrEmpty(liststr[5]))
                                    {
                                        ws.Cells[34 + LV, 3] = Math.Round(double.Parse(liststr[5]), 3, MidpointRounding.AwayFromZero);
                                    }

                                    if (!string.IsNullOrEmpty(liststr[6]))
                                    {
                                        ws.Cells[34 + LV, 4] = Math.Round(double.Parse(liststr[6]), 3, MidpointRounding.AwayFromZero);
                                    }

                                    if (!string.IsNullOrEmpty(liststr[7]))
                                    {
                                        ws.Cells[34 + LV, 5] = Math.Round(double.Parse(liststr[7]), 3, MidpointRounding.AwayFromZero);
                                    }

                                    if (!string.IsNullOrEmpty(liststr[8]))
                                    {
                                        ws.Cells[34 + LV, 6] = Math.Round(double.Parse(liststr[8]), 3, MidpointRounding.AwayFromZero);
                                    }

                                    if (!string.IsNullOrEmpty(liststr[9]))
                                    {
                                        ws.Cells[34 + LV, 7] = Math.Round(double.Parse(liststr[9]), 3, MidpointRounding.AwayFromZero);

                                    }

                                    if (!string.IsNullOrEmpty(liststr[10]))
                                    {
                                        ws.Cells[34 + LV, 8] = Math.Round(double.Parse(liststr[10]), 3, MidpointRounding.AwayFromZero);
                                    }

                                    double dx = 0;
                                    if (!string.IsNullOrEmpty(liststr[11]))
                                    {
                                        dx = double.Parse(liststr[11]);
                                        ws.Cells[34 + LV, 9] = Math.Round(dx, 3, MidpointRounding.AwayFromZero);
                                    }

                                    double dy = 0;
                                    if (!string.IsNullOrEmpty(liststr[12]))
                                    {
                                        dy = double.Parse(liststr[12]);
                                        ws.Cells[34 + LV, 10] = Math.Round(dy, 3, MidpointRounding.AwayFromZero);
                                    }

                                    double XY = 0;
                                    if (!string.IsNullOrEmpty(liststr[11]) && !string.IsNullOrEmpty(liststr[12]))
                                    {
                                        XY = Math.Sqrt((dx * dx) + (dy * dy));
                                        ws.Cells[34 + LV, 11] = Math.Round(XY, 3, MidpointRounding.AwayFromZero);
                                    }

                                    double dh = 0;
                                    if (!string.IsNullOrEmpty(liststr[13]))
                                    {
                                        dh = double.Parse(liststr[13]);
                                        ws.Cells[34 + LV, 12] = Math.Round(dh, 3, MidpointRounding.AwayFromZero);
                                    }

                                    RMS_DX = RMS_DX + (dx * dx);
                                    RMS_DY = RMS_DY + (dy * dy);
                                    RMS_DH = RMS_DH + (dh * dh);
                                    RMS_DD = RMS_DD + (XY * XY);
                                    LV++;
                                    ROW_Count++;
                                }
                                ROW++;
                            }
                            // RMS row 39 goes to the page holding the last Kensyo entry. It uses
                            // the same zero-count guard and the same column order as row 27.
                            if (ROW_Count > 0)
                            {
                                RMS_DX = Math.Sqrt(RMS_DX / ROW_Count);
                                RMS_DY = Math.Sqrt(RMS_DY / ROW_Count);
                                RMS_DH = Math.Sqrt(RMS_DH / ROW_Count);
                                RMS_DD = Math.Sqrt(RMS_DD / ROW_Count);

                                ws.Cells[39, 9] = Math.Round(RMS_DX, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[39, 10] = Math.Round(RMS_DY, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[39, 11] = Math.Round(RMS_DD, 3, MidpointRounding.AwayFromZero);
                                ws.Cells[39, 12] = Math.Round(RMS_DH, 3, MidpointRounding.AwayFromZero);

                            }

                            app.DisplayAlerts = false;

                            app.DisplayAlerts = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                // SheetCount now holds the larger page count of the two lists.
                if (page > SheetCount)
                {
                    SheetCount = page;
                }



                /////////////////////////////
                //リスト追記


                string s2 = "様式第１_P1";
                // The grid section walks the pages again from P1 with the same find-or-clone
                // scheme, using s2 and bSheet in place of s1 and bNewPageWrite. Up to five targets
                // per page fill rows 21–25 of columns N–S, plus the chart data starting at columns
                // AE and AO.
                bFirstDataLine = true;

                //様式第１_P1シートを検索
                bool bSheet = false;

                for (int i = 1; i <= wb.Sheets.Count; i++)
                {
                    if (wb.Sheets[i].Name == s2)
                    {
                        ws = (Worksheet)wb.Sheets[s2];
                        bFirstDataLine = false;
                        bSheet = true;
                        page = 1;
                        break;
                    }
                }

                if (bSheet == false)
                {

                    wsSrc = wb.Sheets["フォーム"] as Worksheet;
                    if (wsSrc == null)
                    {
                        throw new Exception("コピー元シート[フォーム]が見つかりません。");
                    }
                    wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);

                    ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                    string str = "様式第１_P" + page.ToString();
                    ws.Name = str;

                    wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);
                }

                wsSave = ws;
                wsSave.Activate();

                // Keeps the number of targets on the grid's last page after the try ends; the
                // chart cleanup below reads it.
                int ROW_Last = 0;

                try
                {

                    int ROW = 0;
                    int COL = 0;
                    // ヘッダーセット
                    double min = (double)numericUpDownMin.Value;
                    // The histogram bins are [min, min+pitch), [min+pitch, min+2·pitch) and so on.
                    // Each bin includes its lower edge only.
                    double max = (double)numericUpDownMax.Value;
                    double pich = (double)numericUpDownPich.Value;
                    // Number of histogram rows including the label row. For example, min −0.010,
                    // max 0.010 and pitch 0.005 give 4 bins plus 1 = 5, so the chart source ends
                    // at row 05. The "D2" format pads it to two digits.
                    // The bins are counted on the controls' decimal values, so a range that is a whole
                    // number of pitches gives exactly that number.
                    int iRowMax = (int)((numericUpDownMax.Value - numericUpDownMin.Value) / numericUpDownPich.Value) + 1;

                    //繰返し頭
                    for (int gcol = 1; gcol < dataGridView1.Columns.Count; gcol++)
                    {
                        //繰返し数CHK
                        int localCount = 0;
                        // Each grid column from 1 onward is one target. Row 0 holds the reference
                        // value, row 1 the kind in its Tag, row 2 the base value, row 3 the repeat
                        // count, rows 4–6 further values, and rows 7 onward the measurements. A
                        // column is exported only when row 3 parses as an integer above 0.
                        object localobj = dataGridView1[gcol, 3].Value;

                        if (localobj != null && localobj != DBNull.Value && int.TryParse(localobj.ToString(), out var tempCount) )
                        {
                            localCount = tempCount;
                            if (localCount > 0)
                            {
                                // ROW counts targets on the current page. The sixth target moves
                                // to the next page by the same find-or-clone scheme, and ROW
                                // resets to 0 so the new page gets its own bin labels.
                                if (ROW > 4)
                                {
                                    page++;

                                    bFirstDataLine = true;



                                    if (bSheet == true)
                                    {
                                        bSheet = false;
                                        s2 = "様式第１_P" + page.ToString();

                                        for (int i = 1; i <= wb.Sheets.Count; i++)
                                        {
                                            if (wb.Sheets[i].Name == s2)
                                            {
                                                ws = (Worksheet)wb.Sheets[s2];
                                                bFirstDataLine = false;
                                                bSheet = true;
                                                break;
                                            }
                                        }


                                    }



                                    if (bSheet == false)
                                    {
                                        wsSrc = wb.Sheets["フォーム"] as Worksheet;
                                        if (wsSrc == null)
                                        {
                                            throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                        }
                                        wsSrc.Copy(After: wb.Sheets[wb.Sheets.Count]);
                                        ws = (Worksheet)wb.Sheets[wb.Sheets.Count];
                                        string str = "様式第１_P" + page.ToString();
                                        ws.Name = str;


                                        wsSrc.Move(After: wb.Sheets[wb.Sheets.Count]);



                                    }




                                    wsSave.Activate();
                                    ROW = 0;
                                }


                                //ヘッダーセット
                                if ((bFirstDataLine == true) && (bSheet == false))
                                {
                                    // Pages found by name keep the header they already have; only
                                    // new clones get this block.
                                    ws.Cells[3, 4] = testSite;   //測定場所
                                    ws.Cells[3, 9] = Tenkenman_ini;             //点検者
                                    ws.Cells[4, 4] = testDate;  //測定日時
                                    ws.Cells[4, 8] = testTime;
                                    ws.Cells[6, 4] = Device_ini;
                                    ws.Cells[6, 8] = DeviceSN_ini;
                                    ws.Cells[7, 4] = Device_ini;
                                    ws.Cells[7, 8] = DeviceSN_ini;
                                    ws.Cells[8, 4] = Device_ini;
                                    ws.Cells[8, 8] = DeviceSN_ini;
                                    ws.Cells[9, 4] = Device_ini;
                                    ws.Cells[9, 8] = DeviceSN_ini;

                                    ws.Cells[10, 4] = Device_ini;
                                    ws.Cells[10, 8] = DeviceSN_ini;
                                    ws.Cells[11, 4] = Software_ini;

                                    ws.Cells[4, 17] = timeLG_str;
                                    ws.Cells[5, 17] = timeHR_str;
                                    ws.Cells[6, 17] = timeLG_Ime_str;

                                    //上半関数入れ込み

                                    if (ws.Range["Q7"].HasFormula)
                                    {
                                        object value = ws.Range["Q7"].Value;
                                        ws.Range["Q7"].Value = value;
                                    }

                                    if (ws.Range["Q8"].HasFormula)
                                    {
                                        object value = ws.Range["Q8"].Value;
                                        ws.Range["Q8"].Value = value;
                                    }

                                    if (ws.Range["Q9"].HasFormula)
                                    {
                                        object value = ws.Range["Q9"].Value;
                                        ws.Range["Q9"].Value = value;
                                    }

                                    if (ws.Range["Q10"].HasFormula)
                                    {
                                        object value = ws.Range["Q10"].Value;
                                        ws.Range["Q10"].Value = value;
                                    }

                                    bFirstDataLine = false;
                                }

                                // ヘッダ
                                ws.Cells[21 + ROW, 14] = dataGridView1.Columns[gcol].HeaderText;


                                // 種類
                                int iKind = 0;
                                // The kind comes from the Tag of grid row 1, not its Value. Only
                                // the text 球体 selects kind 1; a null tag or any other text gives
                                // kind 0.
                                localobj = dataGridView1[gcol, 1].Tag;
                                if (localobj == null || localobj == DBNull.Value)
                                {
                                    iKind = 0;
                                }
                                else if (localobj.ToString() == "球体")
                                {
                                    iKind = 1;
                                }
                                else
                                {
                                    iKind = 0;
                                }



                                // 基準値
                                double ki;
                                // For kind 0, column O gets the base value squared, so 0.2 gives
                                // 0.04. For kind 1 the value is halved and 4πr² is written, so 0.2
                                // gives 4 × π × 0.01 ≈ 0.126. An unparsable base value leaves
                                // column O untouched.
                                localobj = dataGridView1[gcol, 2].Value;
                                if (localobj != null && localobj != DBNull.Value && double.TryParse(localobj.ToString(), out var tempDouble))
                                {
                                    ki = tempDouble;

                                    if (iKind == 0)
                                    {
                                        ws.Cells[21 + ROW, 15] = Math.Round(ki * ki, 3, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        ki = ki / 2;

                                        ws.Cells[21 + ROW, 15] = Math.Round(4 * ki * ki * Math.PI, 3, MidpointRounding.AwayFromZero);
                                    }

                                }

                                // 繰り返し数
                                ws.Cells[21 + ROW, 16] = localCount;

                                //サンプリングピッチ
                                localobj = dataGridView1[gcol, 4].Value;
                                // Row 4 must parse as an integer to fill column Q, so a value like
                                // 0.5 leaves Q empty. Row 5 fills R rounded to three decimals, and
                                // row 6 fills S rounded to four.
                                if (localobj != null && localobj != DBNull.Value && int.TryParse(localobj.ToString(), out var tempInt))
                                {
                                    ws.Cells[21 + ROW, 17] = tempInt;

                                }

                                localobj = dataGridView1[gcol, 5].Value;
                                if (localobj != null && localobj != DBNull.Value && double.TryParse(localobj.ToString(), out var tempDouble2))
                                {
                                    ws.Cells[21 + ROW, 18] = Math.Round(tempDouble2, 3, MidpointRounding.AwayFromZero);
                                }

                                localobj = dataGridView1[gcol, 6].Value;
                                if (localobj != null && localobj != DBNull.Value && double.TryParse(localobj.ToString(), out var tempDouble3))
                                {
                                    ws.Cells[21 + ROW, 19] = Math.Round(tempDouble3, 4, MidpointRounding.AwayFromZero);
                                }

                                // リスト

                                // 機器別ヘッダ
                                if (ROW == 0)
                                {
                                    // Bin labels go to column AO, rows 2 to iRowMax, only for a
                                    // page's first target, because every target on the page shares
                                    // the same bins. With min −0.010, pitch 0.005 and max 0.010
                                    // the labels read −0.010～−0.005, −0.005～0.000, 0.000～0.005 and
                                    // 0.005～0.010.
                                    double tmp_min = min;
                                    double tmp_max = tmp_min + pich;
                                    for (int row_cnt = 1; row_cnt < iRowMax; row_cnt++)
                                    {
                                        // The corrected edge carries into the next label's lower
                                        // edge, so both labels that meet at zero show 0.000.
                                        if (Math.Round(tmp_min, 3, MidpointRounding.AwayFromZero) == 0)   //-0.000が見えてしまうのを回避
                                        {
                                            tmp_min = Math.Abs(tmp_min);
                                        }

                                        if (Math.Round(tmp_max, 3, MidpointRounding.AwayFromZero) == 0)   //-0.000が見えてしまうのを回避
                                        {
                                            tmp_max = Math.Abs(tmp_max);
                                        }

                                        // The edges are built by repeated addition, so they are
                                        // formatted with F3 and small floating errors do not show.
                                        string clno = tmp_min.ToString("F3") + "～" + tmp_max.ToString("F3");

                                        ws.Cells[1 + row_cnt, 41 + ROW] = clno;
                                        tmp_min = tmp_max;
                                        tmp_max = tmp_min + pich;
                                    }
                                }

                                localobj = dataGridView1[gcol, 0].Value;
                                // Deviations are written only when row 0 parses. The target's
                                // header then goes into row 1 above its deviation column (AE plus
                                // the target index) and above its count column (AP plus the
                                // index).
                                if (localobj != null && localobj != DBNull.Value && double.TryParse(localobj.ToString(), out var Srcdata))
                                {



                                    ws.Cells[1, 31 + ROW] = dataGridView1.Columns[gcol].HeaderText;
                                    ws.Cells[1, 42 + ROW] = dataGridView1.Columns[gcol].HeaderText;


                                    // Irow advances only for measurements that parse, so blank or
                                    // non-numeric cells leave no gap in the deviation column. The
                                    // grid needs at least 7 + localCount rows, or the indexer
                                    // throws.
                                    int Irow = 2;
                                    for (int col_cnt = 7; col_cnt < localCount + 7; col_cnt++)
                                    {
                                        localobj = dataGridView1[gcol, col_cnt].Value;
                                        if (localobj != null && localobj != DBNull.Value && double.TryParse(localobj.ToString(), out var cndata))
                                        {

                                            // Each deviation is the measurement minus the
                                            // reference, rounded to three decimals before binning.
                                            // 12.3456 against 12.3420 gives 0.004.
                                            double rikai = Math.Round((cndata - Srcdata), 3, MidpointRounding.AwayFromZero);
                                            ws.Cells[Irow, 31 + ROW] = rikai;

                                            //マトリクスの計算を行う
                                            double kaisi = Math.Round(min, 3, MidpointRounding.AwayFromZero);
                                            // The bin edges are rounded again at each step, so
                                            // accumulated floating error cannot move a deviation
                                            // that sits exactly on an edge. With the bins above,
                                            // 0.003 falls in the third bin and, for a page's first
                                            // target, increments AP4.
                                            double owari = Math.Round(kaisi + pich, 3, MidpointRounding.AwayFromZero);

                                            for (int row_cnt = 1; row_cnt < iRowMax; row_cnt++)
                                            {
                                                // A deviation below min, or at or above the last
                                                // upper edge, matches no bin and is not counted.
                                                if ((kaisi <= rikai) && (rikai < owari))
                                                {
                                                    Microsoft.Office.Interop.Excel.Range cell = ws.Cells[1 + row_cnt, 42 + ROW];

                                                    int sumcnt = 0;
                                                    int sumval = 0;

                                                    // An empty cell, or one that does not parse as an
                                                    // integer, counts as 0, so the first hit writes 1.
                                                    if (cell.Value2 != null && int.TryParse(cell.Value2.ToString(), out sumval))
                                                    {
                                                        sumcnt = sumval;
                                                    }
                                                    int outsum = sumcnt + 1;
                                                    ws.Cells[1 + row_cnt, 42 + ROW] = outsum;

                                                    break;
                                                }

                                                kaisi = Math.Round(owari, 3, MidpointRounding.AwayFromZero);
                                                owari = Math.Round(kaisi + pich, 3, MidpointRounding.AwayFromZero);

                                            }


                                            Irow++;
                                        }

                                    }
                                }
                                // ROW advances even when row 0 or the measurements did not parse.
                                // Such a target still takes a summary row, and its chart columns
                                // stay empty.
                                ROW++;
                                COL++;

                                //散布図作成
                                if (ROW >= 5)
                                {
                                    //散布図
                                    ChartObject chartObject = ws.ChartObjects(1) as ChartObject;

                                    // With five targets on a page, the page's first chart gets AO1
                                    // through AT plus iRowMax as its source: the label column and
                                    // five count columns, one series per column. Every page must
                                    // therefore contain at least one chart object.
                                    string range = "$AT$" + iRowMax.ToString("D2");
                                    Microsoft.Office.Interop.Excel.Range data = ws.Range["$AO$1", range];
                                    chartObject.Chart.SetSourceData(data, XlRowCol.xlColumns);

                                }
                            }
                        }
                    }

                    // After the loop, the chart on the last page is limited to the targets it
                    // holds: ROW 1 ends at AP, 2 at AQ, 3 at AR and 4 at AS, while 0 or 5 keep AT.
                    // Full pages before it were already set inside the loop.
                    ChartObject chartObject1 = ws.ChartObjects(1) as ChartObject;
                    string range1;
                    if (ROW == 1)
                    {
                        range1 = "$AP$" + iRowMax.ToString("D2");
                    }
                    else if (ROW == 2)
                    {
                        range1 = "$AQ$" + iRowMax.ToString("D2");
                    }
                    else if (ROW == 3)
                    {
                        range1 = "$AR$" + iRowMax.ToString("D2");

                    }
                    else if (ROW == 4)
                    {
                        range1 = "$AS$" + iRowMax.ToString("D2");
                    }
                    else
                    {
                        range1 = "$AT$" + iRowMax.ToString("D2");
                    }

                    Microsoft.Office.Interop.Excel.Range data1 = ws.Range["$AO$1", range1];
                    chartObject1.Chart.SetSourceData(data1, XlRowCol.xlColumns);

                    // 警告を無視して上書きを行う設定
                    app.DisplayAlerts = false;

                    // Deleting a sheet would normally ask for confirmation, and alerts are off so
                    // Delete runs without a prompt. Both フォーム and Device情報 must exist at this
                    // point.
                    wsSrc = wb.Sheets["フォーム"] as Worksheet;

                    // フォームシートを削除
                    wsSrc.Delete();
                    wsSrc = wb.Sheets["Device情報"] as Worksheet;
                    wsSrc.Delete();

                    // 各シートのA1を選択状態にする
                    foreach (Worksheet _ws in wb.Sheets)
                    {
                        // Each sheet opens at its top-left cell. The last sheet activated stays
                        // active until wsSave is activated before saving.
                        _ws.Activate();
                        _ws.Range["A1"].Select();
                    }
                    app.DisplayAlerts = true;

                    // Number of targets on the last page used.
                    ROW_Last = ROW;
                }
                catch (Exception ex)
                {
                    throw;
                }


                // グラフ削除重複禁止

                if (SheetCount > page)
                {
                    // Charts are removed from pages the grid section did not fill. tt keeps the
                    // chart on the grid's last page when that page has targets. With SheetCount 3,
                    // page 1 and ROW_Last 2, charts on P2 and P3 are deleted. With ROW_Last 0 the
                    // scan starts at the current page itself.
                    int tt = 1;
                    if (ROW_Last == 0)
                    {
                        tt = 0;
                    }

                    // Position and page number use the same index, so a sheet is cleaned only when
                    // the sheet at position i is named for page i.
                    for (int i = page + tt; i <= wb.Sheets.Count; i++)
                    {
                        string str = "様式第１_P" + i.ToString();
                        if (wb.Sheets[i].Name == str)
                        {
                            ws = (Worksheet)wb.Sheets[str];


                            // Deleting from the highest index down keeps the remaining indexes
                            // valid while the collection shrinks.
                            for (int j = ws.ChartObjects().Count; j >= 1; j--)
                            {
                                ((ChartObject)ws.ChartObjects(j)).Delete();
                            }
                        }
                    }
                }

                // When LisenceOK_Flg is false, every page gets a fixed print area, a translucent
                // diagonal watermark and sheet protection. The workbook structure is then locked.
                if (LisenceOK_Flg == false)
                {
                    for (int i = 1; i <= wb.Sheets.Count; i++)
                    {
                        string str = "様式第１_P" + i.ToString();
                        if (wb.Sheets[i].Name == str)
                        {
                            ws = (Worksheet)wb.Sheets[str];
                            // The print area is set first, because its corner cells give the
                            // area's position and size in points for centring.
                            ws.PageSetup.PrintArea = "A1:T36";

                            Microsoft.Office.Interop.Excel.Range printRange = ws.Range[ws.PageSetup.PrintArea];

                            Microsoft.Office.Interop.Excel.Range firstCell = printRange.Cells[1, 1];
                            Microsoft.Office.Interop.Excel.Range lastCell = printRange.Cells[printRange.Rows.Count, printRange.Columns.Count];

                            float printLeft = (float)firstCell.Left;
                            float printTop = (float)firstCell.Top;

                            float printWidth = (float)(lastCell.Left + lastCell.Width - firstCell.Left);
                            float printHeight = (float)(lastCell.Top + lastCell.Height - firstCell.Top);

                            // For example, a first cell at 0,0 and a last cell ending at 600 by
                            // 800 points give a centre of 300,400. The watermark is then moved so
                            // that its own centre lands there.
                            float centerX = printLeft + printWidth / 2;
                            float centerY = printTop + printHeight / 2;

                            // The text effect is created at 0,0 at size 130 and moved afterwards,
                            // because its width and height are known only once it exists.
                            var text = ws.Shapes.AddTextEffect(
                                Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1,
                                "サンプル",
                                "ＭＳ Ｐゴシック",
                                130,
                                Microsoft.Office.Core.MsoTriState.msoFalse,
                                Microsoft.Office.Core.MsoTriState.msoFalse,
                                0,
                                0
                            );

                            text.Left = centerX - text.Width / 2;
                            text.Top = centerY - text.Height / 2;

                            // Transparency 0.9 leaves the text at ten percent opacity. Rotation
                            // 315 turns it 45 degrees anticlockwise.
                            text.Fill.Transparency = 0.9f;
                            text.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            text.Rotation = 315;

                            // The protection covers contents, drawing objects and scenarios, so
                            // the watermark cannot be moved or deleted while the sheet is
                            // protected.
                            ws.Protect(Password: "<protect-password>", DrawingObjects: true, Contents: true, Scenarios: true,
                                          Type.Missing, Type.Missing, Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing,Type.Missing, Type.Missing,
                                          Type.Missing,Type.Missing,Type.Missing);


                        }
                    }

                    // Structure protection blocks adding, deleting, renaming or moving sheets;
                    // window protection is off.
                    wb.Protect("<protect-password>",true,false);
                }


                // Set before saving so it shows while the completion dialog is open; the finally
                // block clears it afterwards.
                label_Message.Text = "出力完了";

                // wsSave is the page the grid section started from, so the saved workbook opens on
                // that sheet.
                wsSave.Activate();

                // The workbook is saved at the copied path in My Documents, so Close(false) below
                // discards nothing.
                wb.Save();

                // Cleanup and the completion dialog share one try whose catch ignores every
                // exception. If that try fails before comp is set, the finally block repeats the
                // close, quit and release.
                try
                {
                    if (wb != null)
                    {
                        wb.Close(false); // 保存しない
                    }

                    if (app != null)
                    {
                        app.Quit();
                    }

                    // Excelワークブックとアプリケーションの参照を解放
                    ReleaseComObject(ws); //wsとwbを開放しないとEXCELが残り続けExcelに影響出るのでそのため
                    ReleaseComObject(wb);
                    ReleaseComObject(app);

                    // Set after the release and before the dialog, so an exception from the dialog
                    // no longer triggers a second cleanup.
                    comp = true;


                    TorviRelMessageBox3
                        ff1 = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + xlsxPath + "]", xlsxPath);
                    // Shown only after Excel has quit, so the hidden instance no longer holds the
                    // saved file.
                    ff1.ShowDialog();




                }
                catch (Exception ex)
                {

                }

            }





            catch (Exception ex)
            {
                // Any error after the template copy ends here, such as a parse failure, a missing
                // sheet or a failing Excel call. The output file stays as it was last saved, which
                // before wb.Save is the unfilled template copy.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
            }
            finally
            {

                label_Message.Text = "";

                // comp is still false when anything failed before the success-path cleanup
                // finished. The workbook is then closed without saving, so partial writes are
                // dropped.
                if (comp == false)
                {
                    // Excelワークブックとアプリケーションの参照を解放
                    if (wb != null)
                    {
                        wb.Close(false); // 保存しない
                    }

                    if (app != null)
                    {
                        app.Quit();
                    }

                    ReleaseComObject(ws); //wsとwbを開放しないとEXCELが残り続けExcelに影響出るのでそのため
                    ReleaseComObject(wb);
                    ReleaseComObject(app);


                }

            }
            label_Message.Text = "";
        }
    }
}
