/*
 * Builds an Excel report for one record by copying a template workbook into the Documents folder
 * and filling a few header cells from the record's ini file. The constructor stores the record
 * number and licence flag and titles the window from the ini. Output_Click does the export with a
 * hidden Excel instance, and ReleaseComObject lets the COM objects go on every path. When the
 * licence flag is false, the output gets a print area, a faint diagonal watermark, and sheet and
 * workbook protection.
 */
using Common;
using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Excel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace QuataRen
{
    public class xlsx10TenkenKekka : Form
    {
        /// <summary>
        /// Static, so every instance shares it; Output_Click reads whatever the most recently
        /// constructed form stored.
        /// </summary>
        private static int RecordNo;
        /// <summary>
        /// Decides in Output_Click whether the restricted print area, watermark and protection are
        /// applied.
        /// </summary>
        private static bool LisenceOK_Flg;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Output;
        private System.Windows.Forms.Button Cancel;

        /// <summary>
        /// フォームロード
        /// </summary>
        /// <param name="Rno">レコード番号</param>
        /// <param name="Flg">ライセンス判定フラグ</param>
        public xlsx10TenkenKekka(int Rno, bool Flg)
        {

            // Stored before InitializeComponent because the ini path and the window title below
            // depend on it.
            RecordNo = Rno;
            LisenceOK_Flg = Flg;

            InitializeComponent();

            // The ini file sits under Documents in a folder named by the record number, padded to
            // five digits, so record 12 gives the folder 00012.
            string DocFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            string ini_path = DocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            //工区番号
            string sagyo_name = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", ini_path);
           
            // This replaces the title that InitializeComponent set. An empty default means a
            // missing key still yields a title with empty brackets.
            this.Text = "TorviRel Report [" + sagyo_name + "] - 点検測量結果精度管理表";

            //ライセンスエラーの場合
            if (!LisenceOK_Flg)
            {
                  // The suffix marks restricted output in the title, matching the reduced workbook
                  // that Output_Click produces.
                  this.Text += "(出力制限有り)";
            }
        }


        //ファイル出力
        private void Output_Click(object sender, EventArgs e)
        {

            //DLLのパスを取得
            string strExecPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The ini path is rebuilt here rather than cached, so the click reads the ini as it is
            // at click time.
            string DocFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            string ini_path = DocFolder + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";
            // The template workbook ships in a Data folder next to the executing assembly.
            string inf_path = strExecPath + @"\Data\【様式第１０】点検測量結果精度管理表.xlsx";

            //工区番号
            string sagyo_name = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", ini_path);

            //出力ファイルパス（新規）

            string outf_path = Path.Combine(DocFolder + @"\【様式第１０】点検測量結果精度管理表_(" + sagyo_name + ").xlsx");

            //出力ファイルパスのファイルが開いていないかの確認
            if (File.Exists(outf_path))
            {
                // A true result from filecheck on the existing output stops the click with a
                // dialog, before the copy can overwrite anything.
                if (new filecheck().IsFile_Check(outf_path))
                {
                    TorviRelMessageBox2 lgm2 = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + outf_path, "確認");
                    lgm2.ShowDialog();
                    return;
                }
            }

            //格納先にファイル出力（既存ファイルは上書き）
            try
            {
                // Overwriting the output with the template means each click starts from a clean
                // template. A failed copy ends the click before Excel is started.
                File.Copy(inf_path, outf_path, true);
            }
            catch (System.IO.IOException ex)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }

            // These start as null so the finally block can tell which COM objects were actually
            // created.
            Microsoft.Office.Interop.Excel.Application oExcel = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            Microsoft.Office.Interop.Excel.Worksheet sheet = null;
            // Set only after the normal close and release, so the finally block knows whether it
            // still has to clean up.
            bool finalized = false;

            //情報読み込み koseipath
            string chiku_name = Common.IniFileReader.ReadValue("QuataRen", "Chiku", "", ini_path);
            string syunin_name = Common.IniFileReader.ReadValue("QuataRen", "Syunin", "", ini_path);
            // Each key defaults to an empty string, so a missing key leaves the matching cell
            // blank.
            string tenkenman_name = Common.IniFileReader.ReadValue("QuataRen", "Tenkenman", "", ini_path);

            string koseipath = Common.IniFileReader.ReadValue("QuataRen", "Keiro", "", ini_path);

            try
            {

                // Excel is kept hidden; the user sees only the message boxes.
                oExcel = new Microsoft.Office.Interop.Excel.Application();
                oExcel.Visible = false;

                //データ格納
                wb = oExcel.Workbooks.Open(outf_path);

                //フォームシート
                var template = wb.Sheets["フォーム"] as Worksheet;
                if (template == null)
                {
                    // Throwing sends control to the outer catch, which shows the message, and the
                    // finally block closes Excel.
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }

                //末尾へコピー
                template.Copy(After: wb.Sheets[wb.Sheets.Count]);

                //様式第１０シート
                sheet = (Worksheet)wb.Sheets[wb.Sheets.Count];
                // The copy was placed after the last sheet, so the last sheet is now the copy and
                // can be renamed as the report page.
                sheet.Name = "様式第１０_P1";

                //フォームへ移動
                template.Move(After: wb.Sheets[wb.Sheets.Count]);

                //様式第１０シートアクティブ化
                sheet.Activate();

                //地区名
                sheet.Cells[7, 7] = chiku_name;

                //承認者名
                sheet.Cells[7, 19] = syunin_name;

                //点検者名
                sheet.Cells[8, 19] = tenkenman_name;

                //経路情報
                sheet.Cells[9, 7] = koseipath;


                //テンプレートシート削除
                template = wb.Sheets["フォーム"] as Worksheet;

                // Alerts are switched off so that Excel's delete confirmation cannot block the
                // hidden instance.
                oExcel.DisplayAlerts = false;

                template.Delete();


                /////////////////　保護設定

                //ライセンスNGの場合は部分出力のみ
                if ( LisenceOK_Flg == false) 
                {
                    // The restricted output prints only A1:Z22. The same range positions the
                    // watermark below.
                    sheet.PageSetup.PrintArea = "A1:Z22";

                    Microsoft.Office.Interop.Excel.Range startCell =
                        sheet.Range[sheet.PageSetup.PrintArea, Type.Missing].Cells[1, 1];
                    Microsoft.Office.Interop.Excel.Range endCell =
                        sheet.Range[sheet.PageSetup.PrintArea, Type.Missing].Cells[
                            sheet.Range[sheet.PageSetup.PrintArea, Type.Missing].Rows.Count, sheet.Range[sheet.PageSetup.PrintArea, Type.Missing].Columns.Count];

                    //テキスト挿入位置算出
                    float sx = (float)startCell.Left;
                    float sy = (float)startCell.Top;
                    // ex and ey are the width and height of the print area measured from the
                    // top-left of A1. For example, with A1 at (0,0) and Z22 at Left 1200, Width
                    // 48, Top 300, Height 15, this gives ex 1248 and ey 315.
                    float ex = (float)(endCell.Left + endCell.Width - startCell.Left);
                    float ey = (float)(endCell.Top + endCell.Height - startCell.Top);

                    // This is the centre of the print area; in the example it is x 624 and y
                    // 157.5.
                    float x = sx + ex / 2f;
                    float y = sy + ey / 2f;

                    //テキストボックス挿入
                    Microsoft.Office.Interop.Excel.Shape obj =
                        sheet.Shapes.AddTextEffect(
                        Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1, "サンプル",
                        "ＭＳ Ｐゴシック", 100,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        0, 0);

                    // The shape is created at (0,0) and then moved so that its own centre sits on
                    // the print-area centre.
                    obj.Left = x - (obj.Width / 2f);
                    obj.Top = y - (obj.Height / 2f);
                    obj.Fill.Transparency = 0.9f; //透明度90%
                    obj.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse; //枠を非表示
                    // A rotation of 315 degrees lays the text diagonally across the sheet.
                    obj.Rotation = 315f; //入力方向

                    //^^ 様式第１０ シート保護 ^^
                    sheet.Protect(
                        "SHEET_PASSWORD_PLACEHOLDER",
                        true,
                        true,
                        true,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing
                    );

                    //^^ ブック構造保護 ^^
                    wb.Protect("SHEET_PASSWORD_PLACEHOLDER", true, false);
                }

                // Alerts are restored before saving so that the instance is back in its normal
                // state.
                oExcel.DisplayAlerts = true;

                // The workbook is saved here, so the Close(false) below discards nothing.
                wb.Save();

       

                try
                {
                    if (wb != null) { wb.Close(false); }
                    if (oExcel != null) { oExcel.Quit(); }
                    ReleaseComObject(sheet);
                    ReleaseComObject(wb);
                    ReleaseComObject(oExcel);

                    // Marking success here makes the finally block skip a second close and
                    // release.
                    finalized = true; // ★ここで成功フラグ

                    TorviRelMessageBox3 lgm3 = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + outf_path + "]", outf_path);
                    lgm3.ShowDialog();
                }
                catch (Exception)
                {
                }

                // The finally block still runs, but it does nothing because finalized is true.
                return; //正常終了

            }
            catch (Exception ex)
            {
                // Any Excel failure ends the click with a message. The finally block still closes
                // Excel so no hidden instance is left.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                // Returning from the catch still runs the finally block, which closes and releases
                // whatever was opened.
                return; //異常終了
            }
            finally
            {
           

                // This path is reached only on failure, so the workbook is closed without saving.
                if (!finalized)
                {
                    if (wb != null)
                    {
                        wb.Close(false);
                    }

                    if (oExcel != null)
                    {
                        oExcel.Quit();
                    }

                    ReleaseComObject(sheet);
                    ReleaseComObject(wb);
                    ReleaseComObject(oExcel);
                }
            }
        }

        /// <summary>
        /// Each call drops the runtime's reference to one COM object. Null arguments and release
        /// errors are ignored, so one failure does not stop the releases that follow.
        /// </summary>
        private static void ReleaseComObject(object obj)
        {
            try
            {
                if (obj != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                }
            }
            catch { }
            finally
            {
                obj = null;
            }
        }

        /// <summary>
        /// 戻る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Cancel_Click(object sender, EventArgs e)
        {
            // Closing only ends this form's message loop. Output files already written stay in
            // place.
            Close();

        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so only base disposal does any
            // work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xlsx10TenkenKekka));
            this.Output = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Output
            // 
            this.Output.Location = new System.Drawing.Point(15, 17);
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
            this.Cancel.Location = new System.Drawing.Point(279, 17);
            this.Cancel.Margin = new System.Windows.Forms.Padding(4);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(186, 56);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "戻る";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // xlsx10TenkenKekka
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 91);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Output);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "xlsx10TenkenKekka";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "点検測量結果精度管理表出力";
            this.ResumeLayout(false);

        }
    }
}
