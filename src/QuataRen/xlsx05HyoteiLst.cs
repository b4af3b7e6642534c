/*
 * Builds a control-point result workbook for one work record. The form reads saved dates and
 * settings from that record's QuataRen.ini under My Documents. The output button copies an Excel
 * template into My Documents and fills one page sheet for each group of up to 19 selected rows of
 * SLAMListHyotei.csv, writing plane coordinates as numbers and their converted latitude and
 * longitude as degree-minute-second text. When the license flag is false, each page sheet gets a
 * translucent watermark plus sheet protection, and the workbook structure is protected too. The
 * chosen preparation date is written back to the ini both when exporting and whenever the form
 * closes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
/// <summary>
/// 様式第５　標定点成果表クラス
/// </summary>
namespace QuataRen
{
    /// <summary>
    /// A dialog with one date picker and two buttons. The constructor loads its state, and the
    /// whole export runs inside Output_Click.
    /// </summary>
    public class xlsx05HyoteiLst : Form
    {

        //レコード番号
        static int RecordNo;
        //ライセンスの判定フラグ
        static bool LisenceOK_Flg;


        /// <summary>
        /// Column indexes into a split CSV row. HEADER_DY (12) is also used below as the first
        /// sheet row for data, so changing it moves the output rows.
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

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button Output;
        private System.Windows.Forms.Button Cancel;



        /// コンストラクタ
        public xlsx05HyoteiLst(int Rno, bool Flg)
        {
            //引数
            RecordNo = Rno;
            // Both fields are static, so constructing another instance overwrites them for every
            // open instance. The click and closing handlers read them back from here.
            LisenceOK_Flg = Flg;

            // Must run before dateTimePicker1 and Output are used below, since it creates them.
            InitializeComponent();

            //ドキュメントフォルダ取得
            string strDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            //条件ファイルパス
            string inPath = strDocuments + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";



            //作業工程名
            string Sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", inPath);

            //ウインドウのタイトル (メニュー＋作業工程＋様式名)
            this.Text = "TorviRel Report [" + Sagyo + "] - 標定点成果表";

            //(.bmp)拡張子に出力制限を加える
            if (LisenceOK_Flg == false)
            {
                // The same flag later decides whether Output_Click adds the watermark and
                // protection.
                this.Text += "(出力制限有り)";
            }

            //調製日
            string Chosei_yyyy = IniFileReader.ReadValue("XLSX05", "Chosei_yyyy", "", inPath);
            string Chosei_MM = IniFileReader.ReadValue("XLSX05", "Chosei_MM", "", inPath);
            string Chosei_dd = IniFileReader.ReadValue("XLSX05", "Chosei_dd", "", inPath);
            // The saved date is used only when all three parts are non-empty. A non-numeric part
            // makes int.Parse throw out of the constructor.
            if (Chosei_yyyy != "" && Chosei_MM != "" && Chosei_dd != "")
            {
                dateTimePicker1.Value = new DateTime(int.Parse(Chosei_yyyy), int.Parse(Chosei_MM), int.Parse(Chosei_dd));
            }
            else
            {
                // Falls back to the XLSX01 test date. If that is incomplete too, the picker keeps
                // its default value.
                string Test_yyyy = IniFileReader.ReadValue("XLSX01", "Test_yyyy", "", inPath);
                string Test_MM = IniFileReader.ReadValue("XLSX01", "Test_MM", "", inPath);
                string Test_dd = IniFileReader.ReadValue("XLSX01", "Test_dd", "", inPath);

                if (Test_yyyy != "" && Test_MM != "" && Test_dd != "")
                {
                    dateTimePicker1.Value = new DateTime(int.Parse(Test_yyyy), int.Parse(Test_MM), int.Parse(Test_dd));
                }
            }

            //ワークフォルダ
            string workFolder = strDocuments + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5");

            //ファイル
            string inPath_SlamHyouteiFileName = workFolder + "\\SLAMListHyotei.csv";

            //ファイル存在チェック
            if (!File.Exists(inPath_SlamHyouteiFileName))
            {
                string MessageTitle = "確認";
                string MessageText = "標定点選択がありません。";
                int MessageType = 1;
                int MessageMode = 1;

                //ダイアログ表示
                TorviRelMessageBox w = new (MessageMode, MessageType, MessageText, MessageTitle);
                w.ShowDialog();

                // Without the CSV the form still opens, but the button is disabled, so
                // Output_Click cannot run.
                Output.Enabled = false;
            }


            //閉じるで発生するイベントにメソッドを登録する
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm_FormClosing);
        }

        //=============================================================================
        /// ファイル出力クリック（ライセンスは読み込み側チェック）
        private void Output_Click(object sender, System.EventArgs e)
        {

            //調製日
            string Chosei_yyyy = dateTimePicker1.Value.ToString("yyyy");
            string Chosei_MM = dateTimePicker1.Value.ToString("MM");
            string Chosei_dd = dateTimePicker1.Value.ToString("dd");
            // Built once per click and written into the header of every page sheet.
            string Chosei = Chosei_yyyy + "年" + Chosei_MM + "月" + Chosei_dd + "日";




            //テンプレートからファイルを作成
            string strFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);


            //ドキュメントフォルダ取得
            string strDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            //条件ファイルパス
            string inPath = strDocuments + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";

            //現在位置ファイルパス
            string filePath_Hyotei = strDocuments + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\SLAMListHyotei.csv";




            //テンプレートファイル
            string inputFile = strFolder + "\\Data" + "\\【様式第５】標定点成果表.xlsx";

            //作業工程名
            string Sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", inPath);
            //出力パス
            string outputFile = strDocuments + "\\【様式第５】標定点成果表_(" + Sagyo + ").xlsx";

            //出力先のファイルが開かれている場合
            if ((File.Exists(outputFile)) && (new filecheck().IsFile_Check(outputFile) == true))
            {
                // Stops before the copy when the output already exists and filecheck reports it as
                // open, so the open workbook is left untouched.
                string MessageTitle = "確認";
                string MessageText = "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）" + "\n" + outputFile;
                int MessageType = 1;
                int MessageMode = 0;

                //ダイアログ表示
                TorviRelMessageBox2 w = new (MessageMode, MessageType, MessageText, MessageTitle);
                w.ShowDialog();
                return;
            }


            //出力先にコピー
            try
            {
                // Overwrites any earlier export. The name depends only on Sagyo, so records with
                // the same Sagyo write to the same file.
                File.Copy(inputFile, outputFile, true);
            }
            catch (IOException ex)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }




            // Declared outside the try so that the finally block can close and release whatever
            // was created.
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            Microsoft.Office.Interop.Excel.Workbook xlBook = null;
            Microsoft.Office.Interop.Excel.Worksheet xlSheetNew = null;


            // Set only after the normal close path has run. The finally block cleans up again only
            // while this is false.
            bool completed = false;

            //調製日
            string CHOSEI_BI_Y = dateTimePicker1.Value.ToString("yyyy");
            string CHOSEI_BI_M = dateTimePicker1.Value.ToString("MM");
            string CHOSEI_BI_D = dateTimePicker1.Value.ToString("dd");

            //テンプレートファイル保存
            IniFile iniFile_Write_Data = new (inPath);
            // Saved before Excel starts, so the chosen date persists even if the export then
            // fails.
            iniFile_Write_Data.Write("XLSX05", "Chosei_yyyy", CHOSEI_BI_Y);
            iniFile_Write_Data.Write("XLSX05", "Chosei_MM", CHOSEI_BI_M);
            iniFile_Write_Data.Write("XLSX05", "Chosei_dd", CHOSEI_BI_D);


            //系選択(付き添え番号)
            string ZahyoFileKi = IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "0", inPath);

            string Kei = "";

            // The stored index plus one is passed to the coordinate conversion. For example, "0"
            // gives 1.
            int ZahyoFileKi_Int = int.Parse(ZahyoFileKi) + 1;
            // Maps "0" to "18" onto 第１系 to 第１９系. Any other value leaves Kei empty in the header.
            switch (ZahyoFileKi)
            {
                case "0":
                    Kei = "第１系"; break;
                case "1":
                    Kei = "第２系"; break;
                case "2":
                    Kei = "第３系"; break;
                case "3":
                    Kei = "第４系"; break;
                case "4":
                    Kei = "第５系"; break;
                case "5":
                    Kei = "第６系"; break;
                case "6":
                    Kei = "第７系"; break;
                case "7":
                    Kei = "第８系"; break;
                case "8":
                    Kei = "第９系"; break;
                case "9":
                    Kei = "第１０系"; break;
                case "10":
                    Kei = "第１１系"; break;
                case "11":
                    Kei = "第１２系"; break;
                case "12":
                    Kei = "第１３系"; break;
                case "13":
                    Kei = "第１４系"; break;
                case "14":
                    Kei = "第１５系"; break;
                case "15":
                    Kei = "第１６系"; break;
                case "16":
                    Kei = "第１７系"; break;
                case "17":
                    Kei = "第１８系"; break;
                case "18":
                    Kei = "第１９系"; break;
            }

            // Sokuchi and Geoid are copied into each page header unchanged.
            string Sokuchi = IniFileReader.ReadValue("QuataRen", "Sokuchi", "", inPath);

            string Geoid = IniFileReader.ReadValue("QuataRen", "Geoid", "", inPath);

            // Any exception from here on, including a missing sheet or a bad CSV value, goes to
            // the outer catch, which shows the message.
            try
            {

                //引数
                xlApp = new Microsoft.Office.Interop.Excel.Application { Visible = false };

                //EXCEL対象の書式第１を起動
                xlBook = xlApp.Workbooks.Open(outputFile,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value, //ReadOnly
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value,
                       System.Reflection.Missing.Value);

                // The template must contain a sheet named フォーム. Every page sheet is a copy of it.
                Microsoft.Office.Interop.Excel.Worksheet xlTmplSheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;

                if (xlTmplSheet == null)
                {
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }


                // テンプレート1シート目（任意・わかりやすくするため最後に移動）
                xlTmplSheet.Copy(After: xlBook.Sheets[xlBook.Sheets.Count]);
                // Copy with After: the last sheet makes the copy the new last sheet, so indexing
                // by Count selects it.
                xlSheetNew = xlBook.Sheets[xlBook.Sheets.Count];
                xlSheetNew.Name ="様式第５_P1";


                //カレントがコピー元に移るので作成したシート表にしておく(任意の処理)
                xlTmplSheet.Move(After: xlBook.Sheets[xlBook.Sheets.Count]);

                //カレントシートを移動
                Microsoft.Office.Interop.Excel.Worksheet xlSheetNew_Temp = xlSheetNew;
                // Only the first page sheet is activated. Later pages are written through
                // xlSheetNew, not the active sheet.
                xlSheetNew_Temp.Activate();



                //プロジェクトファイルの初期化
                CALC_ZHY.CalcZhy.blinit();


                //EXCELテンプレートに飛ばすデータ
                try
                {
                    // The reader is disposed when this inner try block ends, before the template
                    // sheet is deleted.
                    using var reader = new StreamReader(filePath_Hyotei);


                    //SLAM受信行(山ほどループ発生)
                    string line;

                    // RecordCount is the row slot on the current page, and PageNum numbers the
                    // sheet names.
                    int RecordCount = 0;
                    int PageNum = 1;

                    // While true, the next selected row first fills the page header. Each new page
                    // sets it back to true.
                    bool HeadFlg = true;
                    int loopCount = 0;


                    while ((line = reader.ReadLine()) != null)
                    {
                        // A plain comma split. Rows must have at least eight fields, because
                        // indexes up to HEADER_H1 (7) are read.
                        var values = line.Split(',');//カンマで分割して配列にする
                        List<string> InArray = new List<string>();//配列
                        InArray.AddRange(values);//csvからリストに格納

                        //(先頭行で指定した場合については以下の処理を無視)
                        if ((loopCount > 0) && (string.Equals(InArray[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase)))
                        {



                            //改ページ挿入(フォームを後方にコピー)
                            if (RecordCount > 18)
                            {
                                //改ページ番号追加
                                PageNum++;


                                // Slots 0 to 18 fill sheet rows 12 to 30. So the 20th selected row
                                // finds RecordCount 19 and starts a new sheet, for example
                                // 様式第５_P2, from a fresh copy of the template.
                                xlTmplSheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;

                                if (xlTmplSheet == null)
                                {
                                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                }


                                // テンプレート1シート目（任意・わかりやすくするため最後に移動）
                                xlTmplSheet.Copy(After: xlBook.Sheets[xlBook.Sheets.Count]);
                                xlSheetNew = xlBook.Sheets[xlBook.Sheets.Count];
                                string SheetName = "様式第５_P" + PageNum;
                                xlSheetNew.Name = SheetName;


                                //カレントがコピー元に移るので作成したシート表にしておく(任意の処理)
                                xlTmplSheet.Move(After: xlBook.Sheets[xlBook.Sheets.Count]);


                                //カレントシートを移動
                                xlSheetNew_Temp.Activate();

                                //Resetを戻す
                                HeadFlg = true;

                                //件数リセット
                                RecordCount = 0;
                            }



                            //ヘッダ部の出力
                            if (HeadFlg == true)
                            {
                                //プログラム出力
                                xlSheetNew.Cells[7, 5] = Kei;
                                // Header cells: row 7 column 5 gets the zone, rows 5 and 6 of
                                // column 17 get the two settings, and row 7 column 22 gets the
                                // date.
                                xlSheetNew.Cells[5, 17] = Sokuchi;
                                xlSheetNew.Cells[6, 17] = Geoid;
                                xlSheetNew.Cells[7, 22] = Chosei;


                                //Resetを戻す
                                HeadFlg = false;
                            }


                            //標定点
                            if (!String.IsNullOrEmpty(InArray[HEADER_NUMB])) { xlSheetNew.Cells[HEADER_DY + RecordCount, 2] = InArray[HEADER_NUMB]; }

                            //平面直角座標
                            if (!String.IsNullOrEmpty(InArray[HEADER_X1])) { xlSheetNew.Cells[HEADER_DY + RecordCount, 16] = double.Parse(InArray[HEADER_X1]); }
                            // The row is 12 plus RecordCount. For example, the third selected row
                            // on a page (RecordCount 2) lands in row 14. Columns 16, 20 and 24
                            // receive X, Y and H as numbers parsed with the current culture.
                            if (!String.IsNullOrEmpty(InArray[HEADER_Y1])) { xlSheetNew.Cells[HEADER_DY + RecordCount, 20] = double.Parse(InArray[HEADER_Y1]); }
                            if (!String.IsNullOrEmpty(InArray[HEADER_H1])) { xlSheetNew.Cells[HEADER_DY + RecordCount, 24] = double.Parse(InArray[HEADER_H1]); }


                            //正規座標
                            if (!String.IsNullOrEmpty(InArray[HEADER_X1]) && !String.IsNullOrEmpty(InArray[HEADER_Y1]) && !String.IsNullOrEmpty(InArray[HEADER_H1]))
                            {
                                // Conversion runs only when all three values exist. The first
                                // result goes to column 4 with two-digit degrees, the second to
                                // column 10 with three-digit degrees, and the third is not
                                // written.
                                double x, y, c;
                                //平面直角座標

                                CALC_ZHY.CalcZhy.Chg_XYH_to_LLH(double.Parse(InArray[HEADER_X1]), double.Parse(InArray[HEADER_Y1]), double.Parse(InArray[HEADER_H1]), out x, out y, out c, ZahyoFileKi_Int);
                                //緯度経度
                                int h = (int)x;
                                // Splits decimal degrees. For example, 35.25 gives h 35 and m 15
                                // with s1 0, shown as 35°15’00.00000″.
                                int m = (int)((x - h) * 60);
                                double s1 = (((x - h) * 60) - m) * 60;
                                // Seconds that round to 60 carry into the minutes, and 60 minutes into the degrees.
                                if (Math.Round(s1, 5) >= 60) { s1 = 0; m++; if (m == 60) { m = 0; h++; } }
                                xlSheetNew.Cells[HEADER_DY + RecordCount, 4] = h.ToString("00") +"°"+ m.ToString("00") +"’"+ s1.ToString("00.00000") +"″";


                                h = (int)y;
                                m = (int)((y - h) * 60);
                                s1 = (((y - h) * 60) - m) * 60;
                                if (Math.Round(s1, 5) >= 60) { s1 = 0; m++; if (m == 60) { m = 0; h++; } }
                                xlSheetNew.Cells[HEADER_DY + RecordCount, 10] = h.ToString("000") +"°"+ m.ToString("00") +"’"+ s1.ToString("00.00000") +"″";

                            }



                            //件数カウント
                            RecordCount++;


                        }

                        //件数カウント
                        loopCount++;


                    }




                    //フォームシートを削除
                    xlTmplSheet = xlBook.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;

                    // Alerts are turned off so Excel deletes the template sheet without a
                    // confirmation prompt, then turned back on.
                    xlApp.DisplayAlerts = false;
                    xlTmplSheet.Delete();
                    xlApp.DisplayAlerts = true;

                }
                catch (Exception)
                {
                    // Rethrows to the outer catch, which reports the failure.
                    throw;
                }



            
                //サンプル

                //ライセンスOFFなら出力しない
                if (LisenceOK_Flg == false)
                {

                    //for 全てのシートに番号でアクセス
                    for (int i = 1; i <= xlBook.Sheets.Count; i++)
                    {


                        // A sheet is treated as a page only when its name equals 様式第５_P followed
                        // by its own position in the workbook.
                        string SheetName2 = "様式第５_P" + i;


                        //シートが印刷ページの場合
                        if (xlBook.Sheets[i].Name == SheetName2)
                        {

                            xlSheetNew = xlBook.Sheets[SheetName2];

                            //印刷範囲を設定
                            xlSheetNew.PageSetup.PrintArea = "A1:Z30";
                            
                            //印刷範囲を配列で取得
                            Microsoft.Office.Interop.Excel.Range SheetAreaRange = xlSheetNew.Range[xlSheetNew.PageSetup.PrintArea];

                            //左上
                            Microsoft.Office.Interop.Excel.Range xlRange    = SheetAreaRange.Cells[1, 1];
                            // The bottom-right cell of the A1:Z30 print area, which matches the 30
                            // rows a page fills.
                            Microsoft.Office.Interop.Excel.Range xlRange2   = SheetAreaRange.Cells[SheetAreaRange.Rows.Count, SheetAreaRange.Columns.Count];

                            float temp_Left     = (float)xlRange.Left;
                            float temp_Top      = (float)xlRange.Top;
                            // The span runs from the left edge of A1 to the right edge of Z30. For
                            // example, edges at 0 and 600 points give a width of 600 and a centerX
                            // of 300.
                            float temp_Width    = (float)(xlRange2.Left + xlRange2.Width - xlRange.Left);
                            float temp_Height   = (float)(xlRange2.Top + xlRange2.Height - xlRange.Top);


                            // 画像を貼り付ける場所の幅と高さ（ポイント単位で指定）
                            float centerX   = temp_Left + temp_Width / 2;
                            float centerY   = temp_Top + temp_Height / 2;


                            //left,topはポイント
                            Microsoft.Office.Interop.Excel.Shape shape = xlSheetNew.Shapes.AddTextEffect(
                                 Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1,
                                 "サンプル",
                                 "ＭＳ Ｐゴシック",
                                 100.0f,
                                 Microsoft.Office.Core.MsoTriState.msoFalse,
                                 Microsoft.Office.Core.MsoTriState.msoFalse,
                                 0f,
                                 0f);

                            // 垂直方向センタリング
                            // 自動調整した幅をもってきて横位置のセンタリング
                            shape.Left  = centerX - (shape.Width / 2);
                            // The shape is created at 0,0, then moved so that its auto-sized box
                            // is centered on the print area.
                            shape.Top   = centerY - (shape.Height / 2);


                            //透過性
                            shape.Fill.Transparency = 0.9F;

                            // 線はなし
                            shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            // The text is rotated diagonally. Sheet protection then covers drawing
                            // objects, contents and scenarios, so the watermark cannot be edited
                            // or removed without the password.
                            shape.Rotation = 315;

                            //シートの保護
                            xlSheetNew.Protect("SHEET_PROTECT_PASSWORD", true, true, true);

                        }
                    }//for


                    //ブックの保護
                    xlBook.Protect("SHEET_PROTECT_PASSWORD", true, false);


                }



                // Saves the copied file in place. The Close below passes false, so it does not
                // save again.
                xlBook.Save();

                try
                {
                    //EXCEL終了
                    if (xlBook != null)
                    {
                        // The ordinary close path. If anything here throws, the empty catch
                        // swallows it, completed stays false, and the finally block runs this
                        // cleanup again.
                        xlBook.Close(false, Type.Missing, Type.Missing);
                    }

                    if (xlApp != null)
                    {
                        // Excelアプリケーションを終了
                        xlApp.Quit();
                    }

                    // 作成したExcelのインスタンス（COMオブジェクト）を解放する
                    ReleaseComObject(xlSheetNew);
                    // Releases the sheet, the book and the application, in that order.
                    ReleaseComObject(xlBook);
                    ReleaseComObject(xlApp);

                    //エラー判定
                    completed = true;


                    //ダイアログタイトル
                    string MessageTitle = outputFile;

                    //メッセージ
                    string MessageText = "データ出力完了（出力先：マイドキュメント）" + "\n" + "[" + outputFile + "]";

                    //ダイアログ種類0:OKボタンのみ、1:OK・キャンセルボタン、2:キャンセルボタンのみ
                    int MessageType = 0;
                    // The dialog title is the output path, and the text repeats the path inside
                    // brackets.
                    int MessageMode = 0;

                    //ダイアログ表示
                    TorviRelMessageBox3 w = new(MessageMode, MessageType, MessageText, MessageTitle);
                    w.ShowDialog();

                }
                catch (Exception)
                {
                    //テスト用
                }


                return;


            }
            catch (Exception ex)
            {
                // Any failure during the export ends the click with a message. The finally block
                // below then closes Excel.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                // The finally block still runs after this return and closes Excel.
                return;
            }
            finally
            {
                // 未解放のExcelプロセスが残った場合に解放する
                if (!completed)
                {
                    // Reached after a failure, or after an exception in the normal close path,
                    // because completed is still false in both cases.
                    if (xlBook != null)
                    {
                        xlBook.Close(false, Type.Missing, Type.Missing);
                    }

                    if (xlApp != null)
                    {
                        // Excelアプリケーションを終了
                        xlApp.Quit();
                    }

                    // 作成したExcelのインスタンス（COMオブジェクト）を解放する
                    ReleaseComObject(xlSheetNew);
                    ReleaseComObject(xlBook);
                    ReleaseComObject(xlApp);
                }
            }
        }


        /// プロセスの解放
        static void ReleaseComObject(object obj)
        {
            // COMの参照をリリースする
            try
            {
                // Decrements the runtime wrapper's COM reference count. Any failure is ignored.
                if (obj != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            }
            catch
            {
                // 解放に失敗した時は、処理しない
            }
            finally
            {
                obj = null;
            }
        }



        /// 戻るクリック
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            //画面クローズ
            this.Close();
        }


        /// 終了時にフォームを閉じた時のデーターを保持する
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When shown modally, the caller always receives Cancel, whether or not an export ran.
            if (this.Modal == true)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }


            //条件ファイルパス
            string inPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";


            //調製日
            string Chosei_yyyy = dateTimePicker1.Value.ToString("yyyy");
            // Runs on every close, whether from the back button or the window's close box, so the
            // picker date is always saved.
            string Chosei_MM = dateTimePicker1.Value.ToString("MM");
            string Chosei_dd = dateTimePicker1.Value.ToString("dd");

            //テンプレートファイル保存
            IniFile iniFile_Write_Data = new (inPath);
            iniFile_Write_Data.Write("XLSX05", "Chosei_yyyy", Chosei_yyyy);
            iniFile_Write_Data.Write("XLSX05", "Chosei_MM", Chosei_MM);
            iniFile_Write_Data.Write("XLSX05", "Chosei_dd", Chosei_dd);
        }


        /// 使用中のリソースをすべてクリーンアップします。
        protected override void Dispose(bool disposing)
        {
            // The standard designer pattern: managed components are disposed only on an explicit
            // Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// デザイナー サポートに必要なメソッド
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xlsx05HyoteiLst));
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.Output = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(15, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "調製日";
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
            this.Output.Location = new System.Drawing.Point(15, 74);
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
            this.Cancel.Location = new System.Drawing.Point(279, 74);
            this.Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(186, 56);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "戻る";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // xlsx05HyoteiLst
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 153);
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
            this.Name = "xlsx05HyoteiLst";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "標定点成果表出力";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
