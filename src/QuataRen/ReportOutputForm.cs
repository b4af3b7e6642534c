/*
 * Builds a point-density inspection accuracy report as an Excel workbook for one record. The
 * constructor stores the record number and licence flag in static fields and titles the window
 * from that record's ini file. Output_Click reads the same ini file, copies the template into My
 * Documents, fills a copy of the template's form sheet through Excel interop, and saves it.
 * Without a licence, the output gets a translucent sample watermark plus sheet and workbook
 * protection. COM objects are closed and released either on the success path or in the finally
 * block, depending on saveFlg.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.IO;
using ExcelApplication = Microsoft.Office.Interop.Excel.Application;
using System.Reflection;
using Common;

namespace QuataRen
{
  public partial class ReportOutputForm : Form
  {
    private const string ProtectPassword = "PROTECT_PASSWORD";

    /// <summary>
    /// Static, so the values from the most recent constructor call are shared by every instance of
    /// the form.
    /// </summary>
    private static int RecordNo;
    private static bool LisenceOK_Flg;

    public ReportOutputForm(int Rno, bool Flg)
    {
      RecordNo = Rno;
      LisenceOK_Flg = Flg;
      InitializeComponent();

      // The record number is zero-padded to five digits, e.g. 42 becomes 00042, giving
      // ...\TPHD\QuataRen\00042\QuataRen.ini.
      string fileIniPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";
      // If the key is missing, the empty default is used and the title shows "[]".
      string sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", fileIniPath);
      this.Text = "TorviRel Report [" + sagyo + "] - 点密度点検精度管理表";
      if (!LisenceOK_Flg)
      {
        this.Text = this.Text + "(出力制限有り)";
      }
    }

    private void Output_Click(object sender, EventArgs e)
    {
      string execDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string mydocufolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      string fileIniPath = mydocufolder + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";
      string templateFile = execDir + "\\Data\\【様式第９】点密度点検精度管理表.xlsx";
      string sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", fileIniPath);
      // The Sagyo value is embedded in the file name, so each work name gets its own file and
      // repeated output overwrites it.
      string outputFile = mydocufolder + "\\【様式第９】点密度点検精度管理表(" + sagyo + ").xlsx";

      //開こうとしているファイルのACTIVE確認
      if ((new System.IO.FileInfo(outputFile)).Exists)
      {
        // If the existing output is in use, the user is told and nothing is written.
        if (new filecheck().IsFile_Check(outputFile))
        {
          new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + outputFile, "確認").ShowDialog();
          return;
        }
      }

      // Overwrite is true, so any earlier output is replaced; an IOException here returns before
      // Excel is started.
      try {
        //雛形コピー
        File.Copy(templateFile, outputFile, true);
      }
      catch (System.IO.IOException ex) {
        //System.IO.IOException を catch　保存先ファイルが読み取り専用、または開かれている場合に出る
        new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
        return;
      }

      // Declared outside the try so the finally block can close and release whatever was created.
      ExcelApplication? excelApp = null;
      Workbook? book = null;
      Microsoft.Office.Interop.Excel.Worksheet? sheet1 = null;
      bool saveFlg = false;

      string Chiku = IniFileReader.ReadValue("QuataRen", "Chiku", "", fileIniPath);
      string SagyoKikan = IniFileReader.ReadValue("QuataRen", "SagyoKikan", "", fileIniPath);
      string KeikakuKikan = IniFileReader.ReadValue("QuataRen", "KeikakuKikan", "", fileIniPath);

      string Tenkenman = IniFileReader.ReadValue("QuataRen", "Tenkenman", "", fileIniPath);
      string Sagyoman = IniFileReader.ReadValue("QuataRen", "Sagyoman", "", fileIniPath);
    

      try
      {
        excelApp = new ExcelApplication { Visible = false };//Excel動かさない
        book = excelApp.Workbooks.Open(outputFile); // Excelを開く
        var formSheet1 = book.Sheets["フォーム"] as _Worksheet; //雛形のシートをフォーム名で認識

        if (formSheet1 == null) //　フォーム名のシートが無い場合の処理
          throw new Exception("コピー元シート[フォーム]が見つかりません。");

        // Copying after the last sheet makes the copy the new last sheet, which the next line
        // picks by Count.
        formSheet1.Copy(After: book.Sheets[book.Sheets.Count]);
        sheet1 = (Microsoft.Office.Interop.Excel.Worksheet)book.Sheets[book.Sheets.Count];
        sheet1.Name = "様式第９_P1"; //シート名を付ける

        formSheet1.Move(After: book.Sheets[book.Sheets.Count]); //フォームシート移動
        sheet1.Activate();

        // Cells are indexed [row, column]: row 5 column 6 is F5, column 22 is V5, column 34 is
        // AH5.
        sheet1.Cells[5, 6] = Chiku;
        sheet1.Cells[5, 22] = SagyoKikan;
        sheet1.Cells[5, 34] = KeikakuKikan;
        sheet1.Cells[6, 22] = Sagyoman;
        sheet1.Cells[6, 34] = Tenkenman;
              
        //雛形のシートを削除
        formSheet1 = book.Sheets["フォーム"] as _Worksheet; //雛形のシートをフォーム名で認識
        // Alerts are turned off so Delete does not raise a confirmation prompt in the hidden Excel
        // instance.
        excelApp.DisplayAlerts = false;
        formSheet1.Delete();

        if (LisenceOK_Flg != true)
        {
          // The watermark is centred on the fixed print area A1:AO17.
          sheet1.PageSetup.PrintArea = "A1:AO17";
          var range = sheet1.Range[sheet1.PageSetup.PrintArea];
          Microsoft.Office.Interop.Excel.Range start = range.Cells[1, 1];
          Microsoft.Office.Interop.Excel.Range end = range.Cells[range.Rows.Count, range.Columns.Count];

          float Xstart = (float)start.Left;
          float Ystart = (float)start.Top;
          // Width runs from the left of the first cell to the right edge of the last cell; the
          // height is computed the same way.
          float Xwidth = (float)(end.Left + end.Width - start.Left);     // 全体の幅
          float Yheight = (float)(end.Top + end.Height - start.Top);      // 全体の高さ

          float Cent_X = Xstart + (Xwidth / 2);
          float Cent_Y = Ystart + (Yheight / 2);

          Shape title = sheet1.Shapes.AddTextEffect(Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1,
                                                    "サンプル", "ＭＳ Ｐゴシック", 100,
                                                    Microsoft.Office.Core.MsoTriState.msoFalse,
                                                    Microsoft.Office.Core.MsoTriState.msoFalse, 0, 0);
          // Subtracting half the shape's size from the centre point centres the shape.
          title.Left = Cent_X - (title.Width / 2);   // 左位置
          title.Top = Cent_Y - (title.Height / 2);   // 上位置
          title.Fill.Transparency = 0.9f;         // 透過
          title.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
          // A rotation of 315 degrees lays the text diagonally across the sheet.
          title.Rotation = 315; //回転

          //シートの保護
          sheet1.Protect(ProtectPassword, true, true, true);

          //ブックの保護
          book.Protect(ProtectPassword, true, false);
        }

        excelApp.DisplayAlerts = true;
        //編集結果の保存
        book.Save();

        //Excelの終了処理
        try
        {
          // Close(false) discards changes, and the book was already saved above.
          if (book != null) book.Close(false);     // ブックをClose
          if (excelApp != null) excelApp.Quit();   // Excel自体をQuit

          ReleaseComObject(sheet1); ReleaseComObject(book); ReleaseComObject(excelApp); // 解放とKill
          // Setting this tells the finally block that cleanup is already done.
          saveFlg = true;
          new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + outputFile + "]", outputFile).ShowDialog();

        }
        catch (Exception)
        {
        }

      }
      catch (Exception ex)
      {
        new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
        return;
      }
      finally
      {
        // Reached when saving or the earlier steps did not complete, so Excel is closed and
        // released here instead.
        if (saveFlg == false)
        {

          if (book != null) book.Close(false);     // ブックをClose
          if (excelApp != null) excelApp.Quit();   // Excel自体をQuit

          ReleaseComObject(sheet1); ReleaseComObject(book); ReleaseComObject(excelApp); // 解放とKill
        }
      }
    }

    /// <summary>
    /// COMの解放
    /// </summary>
    /// <param name="obj">COMオブジェクト</param>
    private static void ReleaseComObject(object obj)
    {
      try
      {
        // Decrements the runtime callable wrapper's reference count; any exception is swallowed.
        if (obj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
      }
      catch
      {
        // 特に処理無し
      }
      finally
      {
        // Only clears the local parameter; the caller's variable still holds its reference.
        obj = null;
      }
    }

    private void Cancel_Click( object sender, EventArgs e )
    {
      this.Close();
    }
  }
}
