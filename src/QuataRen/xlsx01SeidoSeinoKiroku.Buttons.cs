/*
 * Keeps a grid of measurement points and saves the form's state when it closes. Column 0 of
 * dataGridView1 stays fixed, and each later column is one point, added either from two CSV imports
 * or from the PointEdit dialog. Every path that adds a point fills rows 0 to 3 the same way: row 0
 * takes a value, row 1 takes the sign name with the shape in its Tag, row 2 the diameter and row 3
 * a count of 0. button1_Click later turns rows 2 and 3 into a value in row 4. RetsuCnt names new
 * columns and is shared by all the add paths, while the two import flags remember which imports
 * have run until Reset clears them. Files are read from and written to a per-record folder under
 * Documents, named by RecordNo padded to five digits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace QuataRen
{
    public partial class xlsx01SeidoSeinoKiroku : Form
    {
        //(計測時刻を表示するため)ラベルを点滅させる
        private void BlinkTimer_Tick(object sender, EventArgs e)
        {
            // 現状の逆の表示になる様に変更
            if (isTextVisible)
            {
                Output.Text = ""; // テキストを非表示
            }
            else
            {
                Output.Text = "出力中"; // テキストを表示
            }

            // 表示状態を反転
            isTextVisible = !isTextVisible;
        }


        private static void ReleaseComObject(object obj)
        {
            // Any exception from the release is swallowed, so a failed release never reaches the
            // caller.
            try
            {
                if (obj != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            }
            catch
            {
            }
            finally
            {
                obj = null;
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so cancelling still saves the settings and the point CSV
            // below.
            Close();
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the form is shown with ShowDialog, this makes the caller see Cancel however the
            // form is closed.
            if (this.Modal)
            {
                this.DialogResult = DialogResult.Cancel;
            }

            // フォームのサイズを取得
            int width = this.Width;
            int height = this.Height;
            // 設定tini出力
            var MydocumentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // The folder is the record number padded to five digits, e.g. RecordNo 42 gives
            // ...\TPHD\QuataRen\00042\QuataRen.ini; the point CSV below uses the same folder.
            var ini = new Common.IniFile(MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini");
            // The date is stored as three separate keys of fixed width, e.g. 2-digit month "03".
            var yyyy = dateTimePicker1.Value.ToString("yyyy");
            var mm = dateTimePicker1.Value.ToString("MM");
            var dd = dateTimePicker1.Value.ToString("dd");
            ini.Write("XLSX01", "Test_yyyy", yyyy);
            ini.Write("XLSX01", "Test_MM", mm);
            ini.Write("XLSX01", "Test_dd", dd);

            // TimeSpanを使用して時と分を取得
            DateTime tpStart = StartTimePicker.Value;
            TimeSpan timeSpanStart = tpStart.TimeOfDay;
            // Hours and minutes are written without padding, e.g. 09:05 is stored as "9" and "5".
            string HHStart = timeSpanStart.Hours.ToString();    // 時
            string MMStart = timeSpanStart.Minutes.ToString();  // 分
            ini.Write("XLSX01", "StartHH", HHStart);
            ini.Write("XLSX01", "startMM", MMStart);

            DateTime tpEnd = EndTimePicker.Value;
            TimeSpan timeSpanEnd = tpEnd.TimeOfDay;
            string HHEnd = timeSpanEnd.Hours.ToString();    // 時
            string MMEnd = timeSpanEnd.Minutes.ToString();  // 分
            ini.Write("XLSX01", "EndHH", HHEnd);
            ini.Write("XLSX01", "EndMM", MMEnd);

            ini.Write("XLSX01", "formWidth", width.ToString());
            ini.Write("XLSX01", "formHeight", height.ToString());

            var dgv01 = dataGridView1.Width;
            var dgv02 = dataGridView1.Height;
            ini.Write("XLSX01", "dataGridView1Width", dgv01.ToString());
            ini.Write("XLSX01", "dataGridView1Height", dgv02.ToString());

            var lblPos = Output.Location;
            ini.Write("XLSX01", "formPosOK_X", lblPos.X.ToString());
            ini.Write("XLSX01", "formPosOK_Y", lblPos.Y.ToString());

            // The cancel button's position is stored under the key names spelled as they are here,
            // so any reader of the INI must use the same keys.
            lblPos = Cancel.Location;
            ini.Write("XLSX01", "formPosCalcel_X", lblPos.X.ToString());
            ini.Write("XLSX01", "formPosCalcel_Y", lblPos.Y.ToString());

            // The decimal values go through double and are written in the current culture's number
            // format.
            double dNumMax = (double)numericUpDownMax.Value;
            ini.Write("XLSX01", "numericUpDownMax", dNumMax.ToString());
            double dNumMin = (double)numericUpDownMin.Value;
            ini.Write("XLSX01", "numericUpDownMin", dNumMin.ToString());
            double dNumPich = (double)numericUpDownPich.Value;
            ini.Write("XLSX01", "numericUpDownPich", dNumPich.ToString());

            // These two values go to the XLSX07 section, not XLSX01 like the rest.
            int numericUpDown_KeisokuHR0 = (int)numericUpDown_KeisokuHR.Value;
            ini.Write("XLSX07", "numericUpDown_KeisokuHR", numericUpDown_KeisokuHR0.ToString());
            int numericUpDown_KeiroLG0 = (int)numericUpDown_KeiroLG.Value;
            ini.Write("XLSX07", "numericUpDown_KeiroLG", numericUpDown_KeiroLG0.ToString());


            // 計測点CSVの出力
            var csvFilePath = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyokou.csv";
            // Column 0 alone means no points: in that case any earlier SLAMListHyokou.csv is
            // deleted, so no file from a previous session stays at this path.
            if (dataGridView1.Columns.Count > 1)
            {
                ExportDataGridViewToCsv(dataGridView1, csvFilePath);
            }
            else
            {
                if (System.IO.File.Exists(csvFilePath))
                {
                    // ファイルを削除
                    System.IO.File.Delete(csvFilePath);
                }
            }


        }
        #region 標定点取込ボタン時
        /// <summary>
        /// Imports the control points from SLAMListHyotei.csv into new grid columns. If the file is
        /// missing, nothing happens and no message is shown.
        /// </summary>
        private void button_Hyotei_Click(object sender, EventArgs e)
        {
            // The flag is set by an earlier import and only cleared by Reset; confirming here
            // appends the file's points again after the existing columns, and nothing earlier is
            // removed.
            if (button_Hyotei_Flg)
            {
                var lgMsg = new TorviRelMessageBox(1, 0, "既に標定点を取込済です。再度取込されますか？", "確認");
                if (lgMsg.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
            }
            var MydocumentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var filePath = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyotei.csv";

            if (System.IO.File.Exists(filePath))
            {
                try
                {
                    // The first line is a header and is skipped through index; only lines whose
                    // field 0 reads "True" in any letter case become columns.
                    using (var reader = new System.IO.StreamReader(filePath))
                    {
                        var signPath = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\signlist.csv";

                        string line;
                        int index = 0;

                        while ((line = reader.ReadLine()) != null)
                        {
                            var values = line.Split(',');
                            var valList = new List<string>();

                            valList.AddRange(values);

                            if (index > 0)
                            {
                                //取込みフラグがTrueのみが対象
                                if (string.Equals(valList[0], "True", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The flag is set once at least one line was taken, and this
                                    // is what stops the "no selected data" message after the loop.
                                    button_Hyotei_Flg = true;

                                    // The column layout is fixed: field 2 is the header, field 7
                                    // goes in row 0, and field 4 (the sign name) goes in row 1. A
                                    // line with fewer than eight fields throws here, and the import
                                    // stops with a message, the earlier columns still in the table.
                                    int col_Index = dataGridView1.Columns.Add("col" + RetsuCnt, valList[2]);
                                    // Rows 0 to 3 must already exist in the grid, because the
                                    // cells are written by index.
                                    dataGridView1.Columns[col_Index].Width = 180;
                                    dataGridView1.Rows[0].Cells[col_Index].Value = valList[7];
                                    dataGridView1.Rows[1].Cells[col_Index].Value = valList[4];
                                    // This 0.000 is the default diameter, and it stays only if
                                    // signlist.csv has no matching entry.
                                    dataGridView1.Rows[2].Cells[col_Index].Value = 0.000;
                                    dataGridView1.Rows[1].Cells[col_Index].Tag = "";

                                    if (System.IO.File.Exists(signPath))
                                    {

                                        try
                                        {
                                            // signlist.csv is read again for every imported point.
                                            // The first line whose field 1, trimmed, equals the
                                            // sign name in field 4 gives the diameter (field 3)
                                            // and the shape (field 2), and then the search stops.
                                            foreach (var line2 in System.IO.File.ReadLines(signPath))
                                            {
                                                if (string.IsNullOrWhiteSpace(line2)) continue;

                                                var values2 = line2.Split(',');
                                                if (values2.Length >= 4 && values2[1].Trim() == valList[4])
                                                {
                                                    dataGridView1.Rows[2].Cells[col_Index].Value = values2[3].Trim(); // 直径
                                                    dataGridView1.Rows[1].Cells[col_Index].Tag = values2[2].Trim(); // 形状
                                                    break;
                                                }
                                            }
                                        }
                                        catch (System.IO.IOException) { }

                                    }


                                    // Every column is set again each time, not just the new one,
                                    // so sorting stays off and headers stay centered for the whole
                                    // grid.
                                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                                    {
                                        column.SortMode = DataGridViewColumnSortMode.NotSortable; // または Programmatic
                                        column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                    }
                                    // Row 3 starts at 0, which button1_Click treats as "no count"
                                    // and skips.
                                    dataGridView1.Rows[3].Cells[col_Index].Value = 0;

                                    dataGridView1.Columns[col_Index].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                                    // The counter goes up only when a column is added, so column
                                    // names stay unique across imports and manual adds.
                                    RetsuCnt++;
                                }
                            }

                            index++;
                        }
                    }
                    // Because the flag may still be true from an earlier import, this message only
                    // appears when no import has taken any point yet.
                    if (!button_Hyotei_Flg)
                    {
                        var lgMsg = new TorviRelMessageBox(1, 1, "標定点情報の中に選択データが有りませんでした。", "確認");
                        lgMsg.ShowDialog();
                    }

                }
                catch (Exception ex)
                {
                    // Any failure, such as the file being locked or a line too short, shows the
                    // message; columns added before the failure stay in the grid.
                    new TorviRelMessageBox2(0, 1, "標定点情報を読み込めませんでした。\n" + ex.Message, "確認").ShowDialog();
                }
            }
        }
        #endregion

        #region 検証点取込ボタン時
        /// <summary>
        /// Mirrors the control-point import but reads SLAMListKensyo.csv and uses its own flag. Its
        /// columns share RetsuCnt, so their names continue after the other import's.
        /// </summary>
        private void button_Kensyo_Click(object sender, EventArgs e)
        {
            // Confirming a re-import appends the points again; nothing earlier is removed.
            if (button_Kensyo_Flg)
            {
                var lgMsg = new TorviRelMessageBox(1, 0, "既に検証点を取込済です。再度取込されますか？", "確認");
                if (lgMsg.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
            }

            var MydocumentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var filePath = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListKensyo.csv";
            if (System.IO.File.Exists(filePath))
            {
                try
                {
                    using (var reader = new System.IO.StreamReader(filePath))
                    {
                        var signPath = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\signlist.csv";
                        String line;
                        int index = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            var values = line.Split(',');
                            var valList = new List<string>();

                            valList.AddRange(values);
                            if (index > 0)
                            {
                                //取込みフラグがTrueのみが対象
                                if (string.Equals(valList[0], "True", StringComparison.OrdinalIgnoreCase))
                                {
                                    button_Kensyo_Flg = true;

                                    // Field 2 is the header, field 7 goes to row 0 and field 4 to
                                    // row 1; a line with fewer than eight fields throws and ends
                                    // the import through the catch below.
                                    int colIndex = dataGridView1.Columns.Add("col" + RetsuCnt, valList[2]);
                                    dataGridView1.Columns[colIndex].Width = 180;
                                    dataGridView1.Rows[0].Cells[colIndex].Value = valList[7];
                                    dataGridView1.Rows[1].Cells[colIndex].Value = valList[4];
                                    dataGridView1.Rows[1].Cells[colIndex].Tag = "";
                                    dataGridView1.Rows[2].Cells[colIndex].Value = 0.000;

                                    if (System.IO.File.Exists(signPath))
                                    {

                                        try
                                        {
                                            // The first matching sign name wins; the diameter
                                            // replaces the 0.000 default, and the shape goes into
                                            // row 1's Tag, which button1_Click reads.
                                            foreach (var line2 in System.IO.File.ReadLines(signPath))
                                            {
                                                if (string.IsNullOrWhiteSpace(line2)) continue;

                                                var values2 = line2.Split(',');
                                                if (values2.Length >= 4 && values2[1].Trim() == valList[4])
                                                {
                                                    dataGridView1.Rows[2].Cells[colIndex].Value = values2[3].Trim(); // 直径
                                                    dataGridView1.Rows[1].Cells[colIndex].Tag = values2[2].Trim(); // 形状
                                                    break;
                                                }
                                            }
                                        }
                                        catch (System.IO.IOException) { }
                                    }

                                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                                    {
                                        column.SortMode = DataGridViewColumnSortMode.NotSortable; // または Programmatic
                                        column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                    }
                                    dataGridView1.Rows[3].Cells[colIndex].Value = 0;

                                    dataGridView1.Columns[colIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                                    RetsuCnt++;
                                }
                            }
                            index++;
                        }
                    }
                    // Shown only while the flag is still false, so a re-import that finds no
                    // "True" lines stays silent.
                    if (!button_Kensyo_Flg)
                    {
                        var lgMsg = new TorviRelMessageBox(1, 1, "検証点情報の中に選択データが有りませんでした。", "確認");
                        lgMsg.ShowDialog();
                    }

                }
                catch (Exception ex)
                {
                    new TorviRelMessageBox2(0, 1, "検証点情報を読み込めませんでした。\n" + ex.Message, "確認").ShowDialog();
                }
            }
        }
        /// <summary>
        /// Removes every point column and every row from index 7 on. After that, both imports run
        /// again without asking.
        /// </summary>
        private void button_Reset_Click(object sender, EventArgs e)
        {
            // A grid with only column 0 has nothing to remove, so no confirmation is shown.
            if (dataGridView1.Columns.Count > 1)
            {
                var lgMsg = new TorviRelMessageBox(1, 0, "全点情報を削除します。よろしいですか？", "確認");
                if (lgMsg.ShowDialog() == DialogResult.OK)
                {
                    // 2列目以降を削除
                    for (int i = dataGridView1.Columns.Count - 1; i >= 1; i--)
                    {
                        dataGridView1.Columns.RemoveAt(i);
                    }
                    // 8行目以降を全て削除
                    RetsuCnt = 1;
                    DeleteRowsFromIndex(dataGridView1, 7);
                    button_Hyotei_Flg = false;
                    button_Kensyo_Flg = false;
                }
            }
        }
        #endregion

        #region 表の操作処理
        /// <summary>
        /// Removes every row from startIndex to the end and keeps the rows before it.
        /// </summary>
        private void DeleteRowsFromIndex(DataGridView dgv, int startIndex)
        {
            if (dgv == null)
            {
                return;
            }

            // インデックスが範囲外の場合は何もしない
            if (startIndex < 0 || startIndex >= dgv.Rows.Count)
            {
                return;
            }

            // 最後から startIndex までの行を削除
            for (int i = dgv.Rows.Count - (dgv.AllowUserToAddRows ? 2 : 1); i >= startIndex; i--)
            {
                dgv.Rows.RemoveAt(i);
            }
        }
        /// <summary>
        /// Empties the cells of one column from startRowIndex on, then drops rows of index 7 or
        /// more that no longer hold any point value.
        /// </summary>
        private void ClearSecondColumnFromRow(int targetColumnIndex, int startRowIndex)
        {
            if (dataGridView1.Rows.Count <= startRowIndex)
                return;

            // The new-row placeholder is left out of the range; otherwise the loop runs up to the
            // last row.
            int lastRowIndex = dataGridView1.AllowUserToAddRows
                ? dataGridView1.Rows.Count - 1
                : dataGridView1.Rows.Count;

            // 中身を空にする
            for (int i = startRowIndex; i < lastRowIndex; i++)
            {
                // Only cells that already hold a value are set to empty; null cells stay null, and
                // the check below treats both as empty.
                if (dataGridView1.Rows[i].Cells[targetColumnIndex].Value != null)
                {
                    dataGridView1.Rows[i].Cells[targetColumnIndex].Value = string.Empty;
                }
            }

            // 2列目以降がすべて空の行を削除
            RemoveRowsIfSecondColumnOnwardsEmpty();
        }

        /// <summary>
        /// A row counts as empty when every column from 1 on is null or whitespace; column 0 is not
        /// checked, so a label there does not keep the row.
        /// </summary>
        private void RemoveRowsIfSecondColumnOnwardsEmpty()
        {
            // 後ろから削除しないとインデックスがズレる
            // Only the height rows (7 and below) are removed; rows 0 to 6 are the item rows.
            for (int i = dataGridView1.Rows.Count - 1; i >= 7; i--)
            {
                DataGridViewRow row = dataGridView1.Rows[i];
                if (row.IsNewRow) continue; // 新規行はスキップ

                bool allEmpty = true;
                for (int colIndex = 1; colIndex < dataGridView1.Columns.Count; colIndex++)
                {
                    object cellValue = row.Cells[colIndex].Value;
                    if (cellValue != null && !string.IsNullOrWhiteSpace(cellValue.ToString()))
                    {
                        allEmpty = false;
                        break;
                    }
                }

                if (allEmpty)
                {
                    dataGridView1.Rows.RemoveAt(i);
                }
            }
        }
        #endregion

        #region 表をcsvに出力する処理
        /// <summary>
        /// Writes the header texts and then every row except the placeholder. The file is
        /// overwritten as UTF-8 with a byte-order mark.
        /// </summary>
        private void ExportDataGridViewToCsv(DataGridView dgv, string filePath)
        {
            var sb = new System.Text.StringBuilder();

            // ヘッダー
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                sb.Append(EscapeCsv(dgv.Columns[i].HeaderText));
                if (i < dgv.Columns.Count - 1)
                    sb.Append(",");
            }
            sb.AppendLine();

            // データ行
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow) continue;

                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    // Row 1 writes two fields per point, the sign name and then the shape from
                    // Tag, so it is wider than the other lines. Example: column 0 and two points
                    // give a 3-field header and a 5-field row 1.
                    if (row.Index == 1 && i > 0)
                    {
                        // 2行目は Cell.Value + "," + Cell.Tag
                        sb.Append(EscapeCsv(row.Cells[i].Value?.ToString() ?? ""));
                        sb.Append(",");
                        sb.Append(EscapeCsv(row.Cells[i].Tag?.ToString() ?? ""));

                    }
                    else
                    {
                        sb.Append(EscapeCsv(row.Cells[i].Value?.ToString() ?? ""));

                    }

                    if (i < dgv.Columns.Count - 1)
                        sb.Append(",");
                }
                sb.AppendLine();
            }


            System.IO.File.WriteAllText(filePath, sb.ToString(), new System.Text.UTF8Encoding(true));
        }

        // CSV用にエスケープ（カンマや改行を含む場合はダブルクォート）
        private string EscapeCsv(string value)
        {
            // A value with a quote, comma or line feed is wrapped in quotes and its quotes are
            // doubled, e.g. 5"x becomes "5""x"; other values pass through unchanged.
            if (value.Contains("\"") || value.Contains(",") || value.Contains("\n"))
            {
                value = "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }
        #endregion



        #region この下はデータ表の処理
        /// <summary>
        /// Adds one point by hand through the PointEdit dialog, filling the same rows as the CSV
        /// imports so later steps treat it the same way.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e)
        {
            string ssl_N0 = "";
            var ssl_Diameter = 0.0;
            var MydocumentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var Path_signlist = MydocumentPath + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\signlist.csv";

            // The dialog opens with an empty name and zero values and is given the signlist.csv
            // path of the current record.
            var fm_PointEdit = new PointEdit(1, ssl_N0, ssl_Diameter, Path_signlist, "", 0.000);
            var dialogresult = fm_PointEdit.ShowDialog();
            if (dialogresult == DialogResult.OK)
            {
                // データを行に追加
                int col_Index = dataGridView1.Columns.Add("col" + RetsuCnt, fm_PointEdit.Pnt_Name);
                // The value and the diameter are read with double.Parse, so the dialog must return
                // numeric text in the current culture. They are stored rounded to three places as
                // text, e.g. 7 becomes "7.000".
                dataGridView1.Rows[0].Cells[col_Index].Value = Math.Round(double.Parse(fm_PointEdit.Pnt_Hzhyo), 3, MidpointRounding.AwayFromZero).ToString("F3");
                dataGridView1.Rows[1].Cells[col_Index].Value = fm_PointEdit.Pnt_Hyoshiki;
                // The shape goes into Tag rather than Value; the export and button1_Click read it
                // from there.
                dataGridView1.Rows[1].Cells[col_Index].Tag = fm_PointEdit.Pnt_Shape;
                dataGridView1.Rows[2].Cells[col_Index].Value = Math.Round(double.Parse(fm_PointEdit.Pnt_Diameter), 3, MidpointRounding.AwayFromZero).ToString("F3");


                dataGridView1.Columns[col_Index].Width = 180;

                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    column.SortMode = DataGridViewColumnSortMode.NotSortable; // または Programmatic
                    column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }
                // As with the imports, the count starts at 0, so the new point is skipped by
                // button1_Click until row 3 is filled in.
                dataGridView1.Rows[3].Cells[col_Index].Value = 0;

                dataGridView1.Columns[col_Index].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                RetsuCnt++;
            }

        }

        #endregion


        private void DataGridView1_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // A negative index means a header cell, which has no value to read.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var cellValue = dataGridView1[e.ColumnIndex, e.RowIndex].Value;
        }

        /// <summary>
        /// For each point column with a positive count in row 3, divides that count by an area
        /// taken from the diameter in row 2 and writes the rounded result to row 4.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // 出力用のリストを作成

            for (int u = 1; u < dataGridView1.ColumnCount; u++)
            {
                //交点数を取得 (an empty or non-numeric count counts as 0)
                int.TryParse(dataGridView1.Rows[3].Cells[u].Value?.ToString(), out int ssl_count);
                // A count that is zero, negative or not a whole number leaves row 4 of that column
                // unchanged.
                if (ssl_count > 0)
                {
                    //交点が一つもない場合はパス
                    //形状を取得
                    int tag0 = 0;
                    object tag = dataGridView1[u, 1].Tag;
                    // Only the shape text "球体" (sphere) selects the sphere formula; an empty,
                    // missing or any other Tag falls back to the rectangle.
                    if (tag is null || tag == DBNull.Value)
                    {
                        tag0 = 0; // 長方形
                    }
                    else if (tag.ToString() == "球体")
                    {
                        tag0 = 1; // 球体
                    }
                    else
                    {
                        tag0 = 0; // 長方形
                    }

                    //直径を取得
                    double sl_Diam = 0;
                    tag = dataGridView1[u, 2].Value;
                    // A missing diameter leaves row 4 unchanged, while text that is not a number
                    // sets it to 0.
                    if (!(tag is null || tag == DBNull.Value))
                    {
                        if (double.TryParse(tag.ToString(), out double cw))
                        {
                            sl_Diam = cw;
                            if (ssl_count > 0 && sl_Diam > 0)
                            {
                                if (tag0 == 0)
                                {
                                    // For the rectangle the area is the diameter squared, e.g.
                                    // count 500 and diameter 0.1 give 500 / 0.01 = 50000.
                                    dataGridView1.Rows[4].Cells[u].Value = Math.Round(ssl_count / (sl_Diam * sl_Diam), 0, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    // For the sphere the diameter is halved to a radius, and the
                                    // count is divided by the surface area 4πr². For example,
                                    // count 500 and diameter 0.2 give r = 0.1, an area of about
                                    // 0.12566, and 3979 after rounding half away from zero.
                                    sl_Diam /= 2;
                                    dataGridView1.Rows[4].Cells[u].Value = Math.Round(ssl_count / (4 * Math.PI * sl_Diam * sl_Diam), 0, MidpointRounding.AwayFromZero);
                                }
                            }
                            else
                            {
                                // A zero or negative diameter would give no usable area, so 0 is
                                // written.
                                dataGridView1.Rows[4].Cells[u].Value = 0.0000;
                            }
                        }
                        else
                        {
                            dataGridView1.Rows[4].Cells[u].Value = 0.0000;
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's components are disposed only on an explicit Dispose, not when the
            // object is finalized; the base class then releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
