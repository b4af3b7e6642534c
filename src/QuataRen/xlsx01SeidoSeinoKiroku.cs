/*
 * Manages point columns in a grid where rows 0 to 6 hold per-column items and rows 7 onward hold
 * one height value per point. Deleting removes the clicked column after a confirmation. Pasting
 * takes a text or CSV file and lets a TitleSelZ dialog pick the height field and the header line
 * count through an INI file that is read back. It then fills the column from row 7 and writes the
 * point count, a density figure, the mean and the population standard deviation into rows 3 to 6.
 * The selection handler keeps the item rows and column 0 out of the selection, and both edit
 * methods act on clickedColumnIndex.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace QuataRen
{
    public partial class xlsx01SeidoSeinoKiroku : Form
    {
        /// <summary>
        /// 点の削除
        /// </summary>
        private void DeleteColumn()
        {
            // An index outside 0 to Columns.Count - 1 does nothing, and no dialog is shown.
            if (clickedColumnIndex >= 0 && clickedColumnIndex < dataGridView1.Columns.Count)
            {
                String name = dataGridView1.Columns[clickedColumnIndex].HeaderText;
                TorviRelMessageBox2 f_TorviRelMessageBox2 = new TorviRelMessageBox2(1, 0, "点情報【" + name + "】を削除します。\nよろしいですか？", "確認");
                if (f_TorviRelMessageBox2.ShowDialog() == DialogResult.OK)
                {

                    dataGridView1.Columns.RemoveAt(clickedColumnIndex);
                    // RetsuCnt is taken from the grid after removal, so it matches the remaining
                    // column count.
                    RetsuCnt = dataGridView1.Columns.Count;
                }
            }
        }

        /// <summary>
        /// 点の張込
        /// </summary>
        private void PutColumn()
        {
            if (clickedColumnIndex >= 0)
            {
                using OpenFileDialog f_fDlg = new OpenFileDialog();
                f_fDlg.Filter = "テキストファイル (*.txt)|*.txt|CSVファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
                f_fDlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                f_fDlg.InitialDirectory = lastDirectory;
                f_fDlg.Title = "点群(標高)ファイル選択";
                f_fDlg.RestoreDirectory = true;
                if (f_fDlg.ShowDialog() == DialogResult.OK)
                {
                    String f_path = f_fDlg.FileName;
                    // The chosen folder is kept in lastDirectory and becomes the starting folder
                    // for the next paste.
                    lastDirectory = Path.GetDirectoryName(f_path);

                    //項目選択　py実行
                    try
                    {
                        // The INI path is per record; for example, RecordNo 42 gives the folder
                        // 00042 under Documents\TPHD\QuataRen.
                        String inipath_01 = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\TitleSelZ.ini";
                        if (File.Exists(inipath_01))
                        {
                            // A leftover INI is removed first, so finding the file after the
                            // dialog means it was written in this run; if it is absent afterwards,
                            // nothing is read or changed.
                            File.Delete(inipath_01);
                        }

                        using TitleSelZ f_TitleSel = new TitleSelZ(f_path, RecordNo);
                        f_TitleSel.ShowDialog();

                        if (File.Exists(inipath_01))
                        {
                            // H is the zero-based field index of the height column, and Line is
                            // the number of leading lines to skip; a non-numeric value throws and
                            // is reported by the catch below.
                            int ZhyoIdx = int.Parse(Common.IniFileReader.ReadValue("TitleSelZ", "H", "", inipath_01));
                            int LineCnt = int.Parse(Common.IniFileReader.ReadValue("TitleSelZ", "Line", "", inipath_01));

                            //Z座標が選択されていない場合
                            if (ZhyoIdx == -1)
                            {
                                TorviRelMessageBox2 f_TorviRelMessageBox2 = new TorviRelMessageBox2(1, 1, "項目選択が正しく行われていません。\n選択必須項目：H座標", "確認");
                                f_TorviRelMessageBox2.ShowDialog();
                                return;
                            }

                            int cnt = 0;
                            int cnt2 = 0;

                            var provider = System.Text.CodePagesEncodingProvider.Instance;
                            // The file is decoded as Shift-JIS through the code-pages encoding
                            // provider.
                            Encoding enc = provider.GetEncoding("shift-jis");

                            string[] AllLine = File.ReadAllLines(f_path, enc);

                            // Called with row 7, the first data row, before any new value is
                            // written to the column.
                            ClearSecondColumnFromRow(clickedColumnIndex, 7);

                            StandardDeviationCalculator calculator = new StandardDeviationCalculator(); // クラスのインスタンスを生成

                            foreach (String Line in AllLine)
                            {
                                // Fields are split on every comma, with no handling of quoted
                                // fields.
                                var ColList = Line.Split(',');

                                List<string> lst = new List<string>();
                                lst.AddRange(ColList);

                                //LineCntは0スタートではなく、１スタート
                                if (cnt >= LineCnt)
                                {
                                    //Z座標
                                    double val;
                                    // Lines that are too short or fail to parse are skipped
                                    // without being counted, so the point count in row 3 can be
                                    // smaller than the number of data lines.
                                    if (lst.Count > ZhyoIdx && double.TryParse(lst[ZhyoIdx], out val))
                                    {
                                        // Each value is rounded to three decimals half away from
                                        // zero, e.g. 12.3456 becomes 12.346, so the statistics use
                                        // the same values that are shown.
                                        double num = Math.Round(val, 3, MidpointRounding.AwayFromZero);

                                        //項目列のみ追加
                                        AddDataGridViewItem(clickedColumnIndex, cnt2, num.ToString("F3"));
                                        calculator.Add(num);
                                        // cnt2 counts only accepted values, so successive values
                                        // go to grid rows 7, 8, 9 and on with no gaps.
                                        cnt2++;
                                    }
                                }

                                cnt++;
                            }

                            dataGridView1.Columns[clickedColumnIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            // Row 3 receives the number of accepted points.
                            dataGridView1.Rows[3].Cells[clickedColumnIndex].Value = cnt2;

                            //体積計算
                            //nTargetType = 0　円筒 ,1 球
                            int nTargetType = 0;
                            // The Tag of row 1 selects the shape: the text 球体 means sphere, and
                            // anything else, including no tag, means cylinder.
                            object cellTag = dataGridView1[clickedColumnIndex, 1].Tag;
                            if (cellTag == null || cellTag == DBNull.Value)
                            {
                                nTargetType = 0;
                            }
                            else if (cellTag.ToString() == "球体")
                            {
                                nTargetType = 1;
                            }
                            else
                            {
                                nTargetType = 0;
                            }

                            double dDiameter = 0;
                            object cellYouso = dataGridView1[clickedColumnIndex, 2].Value;
                            // When row 2 is empty or not a number, row 4 is set to 0.
                            if (cellYouso != null && cellYouso != DBNull.Value)
                            {
                                double val;
                                if (double.TryParse(cellYouso.ToString(), out val))
                                {
                                    dDiameter = val;
                                    //体積 cnt:LineCnt
                                    if (cnt2 > 0 && dDiameter > 0)
                                    {
                                        if (nTargetType == 0)
                                        {
                                            // For a cylinder, row 4 gets the point count divided
                                            // by the diameter squared; for example, 100 points
                                            // with diameter 2 give 100 / 4 = 25.
                                            dataGridView1.Rows[4].Cells[clickedColumnIndex].Value = Math.Round(cnt2 / (dDiameter * dDiameter), 0, MidpointRounding.AwayFromZero);
                                        }
                                        else
                                        {
                                            dDiameter = dDiameter / 2; //半径に変更
                                            // For a sphere, the diameter is halved and the count
                                            // is divided by 4πr²; for example, 100 points with
                                            // diameter 2 give r = 1 and 100 / 12.566 ≈ 7.96,
                                            // stored as 8.
                                            dataGridView1.Rows[4].Cells[clickedColumnIndex].Value = Math.Round(cnt2 / (4 * Math.PI * dDiameter * dDiameter), 0, MidpointRounding.AwayFromZero);
                                        }
                                    }
                                    else
                                    {
                                        // Zero accepted points or a diameter of zero or less also
                                        // store 0.
                                        dataGridView1.Rows[4].Cells[clickedColumnIndex].Value = 0d;
                                    }
                                }
                                else
                                {
                                    dataGridView1.Rows[4].Cells[clickedColumnIndex].Value = 0d;
                                }
                            }
                            else
                            {
                                dataGridView1.Rows[4].Cells[clickedColumnIndex].Value = 0d;
                            }

                            // The mean is rounded to three decimals and the population standard
                            // deviation to four, then both are written as text to rows 5 and 6.
                            double mean = Math.Round(calculator.GetMean(), 3, MidpointRounding.AwayFromZero);
                            double populationStdDev = Math.Round(calculator.PopulationStdDev(), 4, MidpointRounding.AwayFromZero);
                            dataGridView1.Rows[5].Cells[clickedColumnIndex].Value = mean.ToString("F3");
                            dataGridView1.Rows[6].Cells[clickedColumnIndex].Value = populationStdDev.ToString("F4");

                        }

                        if (File.Exists(inipath_01))
                        {
                            // The INI is deleted once its values have been used.
                            File.Delete(inipath_01);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, such as an unreadable file or a non-numeric INI value, is
                        // shown with its message, and values already written to the grid stay in
                        // place.
                        new TorviRelMessageBox2(0, 1, "点群(標高)ファイルを読み込めませんでした。\n" + ex.Message, "確認").ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Writes H for the zero-based data point row of column col, which sits at grid row row +
        /// 7; for example, row 0 goes to grid row 7.
        /// </summary>
        private void AddDataGridViewItem(int col, int row, String H)
        {
            //行数は、６項目＋Max行数を越えた場合
            if (row + 7 < dataGridView1.Rows.Count)
            {
                dataGridView1.Rows[row + 7].Cells[col].Value = H;
            }
            else
            {
                // When the grid is too short, a row is appended whose first cell is the 1-based
                // point number, so row 0 is labelled 1; the caller passes consecutive values from
                // 0, so the appended row is the one at row + 7.
                int index = dataGridView1.Rows.Add(new object[] { $"{row + 1}" });
                // Appended data rows are read-only.
                dataGridView1.Rows[index].ReadOnly = true;
                dataGridView1.Rows[index].Cells[col].Value = H;
            }
        }

        private void DataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // sender が DataGridView でないなら処理を抜ける
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView == null) return;

            // 行選択
            if (dataGridView.SelectedRows.Count > 0)
            {
                // 列ヘッダー選択を除外
                foreach (DataGridViewCell selectedCell in dataGridView.SelectedCells)
                {
                    // Cells in column 0 are dropped from a row selection.
                    if (selectedCell.ColumnIndex == 0)
                    {
                        selectedCell.Selected = false;
                    }
                }

                // 項目行選択を除外
                if (dataGridView.SelectedRows[0].Index < 7)
                {
                    // Only the first selected row is checked; if it is an item row, the whole
                    // selection is cleared.
                    dataGridView.ClearSelection();
                    return;
                }
            }
            // セル選択
            else if (dataGridView.SelectedCells.Count > 0)
            {
                // As with row selection, the item rows 0 to 6 cannot be selected.
                if (dataGridView.SelectedCells[0].RowIndex < 7)
                {
                    // Only the first selected cell is tested, and the whole selection is cleared,
                    // not just that cell.
                    dataGridView.ClearSelection();
                }
            }
        }
    }
}
