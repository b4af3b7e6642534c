/*
 * Shows a dialog that previews a point-data file in a grid and lets the user give each column a
 * role: point number, name, X, Y, H or Ignore. The constructor calls LoadSIMA for a .sim extension
 * and LoadCsv otherwise. Both leave row 0 as a frozen row of one combo box per column, with
 * read-only file lines from row 1 on. Picking a role clears that role from any other column, and
 * the skip counter hides leading data rows. The load button reads the roles back from row 0,
 * writes their column indexes and the skip count to an INI file in a folder named from RecordNo,
 * then closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Common;

namespace QuataRen
{
    public partial class TitleSel : Form
    {
        /// <summary>
        /// Static, so every TitleSel instance shares it and the most recently constructed dialog
        /// sets the folder that button_Load_Click writes to.
        /// </summary>
        private static int RecordNo;

        public TitleSel(string filePath, int Rno)
        {
            RecordNo = Rno;

            InitializeComponent();

            // The extension test ignores case, so ".SIM" also takes the SIMA path; every other
            // extension, including none, is read as comma-separated text.
            if (string.Equals(System.IO.Path.GetExtension(filePath), ".sim", StringComparison.OrdinalIgnoreCase))
            {
                if (!LoadSIMA(filePath))
                {
                    // After a failed load only Cancel stays usable, so no mapping can be saved for
                    // an empty file.
                    this.button1.Enabled = false;
                    numericUpDown1.Enabled = false;
                    return;
                }
            }
            else
            {
                if (!LoadCsv(filePath))
                {
                    this.button1.Enabled = false;
                    numericUpDown1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds the grid from lines starting with "A01" and sets default roles by position rather
        /// than by header text; returns false only when the file has no lines.
        /// </summary>
        private bool LoadSIMA(string path)
        {
            // Takes Shift-JIS straight from the provider instance, so it works without registering
            // the provider first.
            var encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding("shift-jis");
            var lines = System.IO.File.ReadAllLines(path, encoding);

            if (lines.Length == 0)
            {
                TorviRelMessageBox msg = new TorviRelMessageBox(1, 1, "データが入っていません。", "確認");
                msg.ShowDialog();
                return false;
            }

            bool headerDone = false;

            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.Columns.Clear();

            // Making the selection colors equal to the normal colors hides the selection highlight
            // in cells, row headers and column headers.
            dataGridView1.DefaultCellStyle.SelectionBackColor = dataGridView1.DefaultCellStyle.BackColor;
            dataGridView1.DefaultCellStyle.SelectionForeColor = dataGridView1.DefaultCellStyle.ForeColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.RowHeadersDefaultCellStyle.ForeColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.ColumnHeadersDefaultCellStyle.BackColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor;

            dataGridView1.EditingControlShowing += DataGridView1_EditingControlShowing;

            foreach (var line in lines)
            {
                // Lines that do not start with "A01" are skipped entirely, so they neither add
                // columns nor appear as rows.
                if (line.StartsWith("A01"))
                {
                    if (!headerDone)
                    {
                        var header = line.Split(',');

                        // The column count is one less than the number of plain comma-split fields
                        // in the first A01 line: a line splitting into 7 fields gives 6 columns,
                        // named col0 to col5 and titled 列1 to 列6.
                        for (int iteration = 0; iteration < header.Length - 1; iteration++)
                        {
                            dataGridView1.Columns.Add($"col{iteration}", $"列{iteration + 1}");
                        }

                        foreach (DataGridViewColumn column in dataGridView1.Columns)
                        {
                            column.SortMode = DataGridViewColumnSortMode.NotSortable;
                            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        }

                        dataGridView1.EnableHeadersVisualStyles = false;
                        dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.LightBlue;

                        // Fixed positions: column 0, which holds the "A01" code, defaults to
                        // Ignore, columns 1 to 5 get the five roles, and any further column gets
                        // Ignore.
                        int No = 1, Nm = 2, X = 3, Y = 4, H = 5;
                        dataGridView1.Rows.Add();

                        string[] Selection = { "点番号", "点名称", "X座標", "Y座標", "H座標", "Ignore" };
                        for (int i = 0; i < dataGridView1.Columns.Count; i++)
                        {
                            DataGridViewComboBoxCell comboboxCell = new DataGridViewComboBoxCell();
                            comboboxCell.Items.AddRange(Selection);
                            if (i == No)
                            {
                                comboboxCell.Value = "点番号"; // デフォルト値
                            }
                            else if (i == Nm)
                            {
                                comboboxCell.Value = "点名称"; // デフォルト値
                            }
                            else if (i == X)
                            {
                                comboboxCell.Value = "X座標"; // デフォルト値
                            }
                            else if (i == Y)
                            {
                                comboboxCell.Value = "Y座標"; // デフォルト値
                            }
                            else if (i == H)
                            {
                                comboboxCell.Value = "H座標"; // デフォルト値
                            }
                            else
                            {
                                comboboxCell.Value = "Ignore"; // デフォルト値
                            }

                            // Replacing the text cell that Rows.Add created turns row 0 into the
                            // role selector that button_Load_Click later reads.
                            dataGridView1.Rows[0].Cells[i] = comboboxCell;
                        }

                        // Frozen keeps the role row in view while the data rows scroll.
                        dataGridView1.Rows[0].Frozen = true;
                        dataGridView1.Rows[0].DefaultCellStyle.BackColor = Color.LightPink;
                        dataGridView1.Rows[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        // This second assignment replaces LightPink, so the role row ends up
                        // LightCyan.
                        dataGridView1.Rows[0].DefaultCellStyle.BackColor = Color.LightCyan;

                        headerDone = true;
                    }

                    // The first A01 line falls through to here too, so it becomes data row 1. This
                    // split honours quotes while the header split does not, so the two counts can
                    // differ.
                    var SIMA = SplitCsvLine(line);

                    var rIndex = dataGridView1.Rows.Add();
                    // Fields past the column count are dropped.
                    for (int i = 0; i < dataGridView1.Columns.Count && i < SIMA.Length; i++)
                    {
                        // A line with fewer fields than the first A01 line leaves its last
                        // columns empty.
                        dataGridView1.Rows[rIndex].Cells[i].Value = SIMA[i];
                        dataGridView1.Rows[rIndex].ReadOnly = true;
                    }
                }
            }

            // Column 2, the default name column, is left-aligned; every other column is
            // right-aligned.
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                if (i == 2)
                {
                    dataGridView1.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                }
                else
                {
                    dataGridView1.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }

            // The skip counter is disabled before the dialog is shown, so a SIMA load always saves
            // a skip count of 0.
            label_Skip.Enabled = false;
            numericUpDown1.Enabled = false;

            // Also returns true when no line starts with "A01", leaving a grid with no columns.
            return true;
        }

        /// <summary>
        /// Reads the file as UTF-8 and as code page 932, scores each decoding, and returns the text
        /// with the lower score.
        /// </summary>
        private string LoadFile(string filePath)
        {
            // Registration is needed before Encoding.GetEncoding(932) can resolve on .NET Core and
            // later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // UTF-8で読み込んでエラー数を確認
            string utf8Content = File.ReadAllText(filePath);

            // Shift-JISで読み込みエラー数確認
            string shiftJisContent = File.ReadAllText(filePath, Encoding.GetEncoding(932));

            // 「?」の数を比較
            string utf8CleanText = utf8Content.Replace("?", "");
            string shiftJisCleanText = shiftJisContent.Replace("?", "");

            // Score = UTF-8 byte count of the decoded text plus 12 per "?". For example, 100 bytes
            // with 3 question marks scores 100 + 36 = 136.
            int utf8ErrorCount = Encoding.UTF8.GetByteCount(utf8Content) + ((utf8Content.Length - utf8CleanText.Length) * 12);
            int shiftJisErrorCount = Encoding.UTF8.GetByteCount(shiftJisContent); 
            shiftJisErrorCount += (shiftJisContent.Length - shiftJisCleanText.Length) * 12;

            // On a tie the Shift-JIS text is returned.
            if (utf8ErrorCount < shiftJisErrorCount) return utf8Content;
            else return shiftJisContent;
        }

        // CSV/TXT読み込み
        internal static string[] SplitCsvLine(string line)
        {
            // Splits on commas outside double quotes and turns a doubled quote inside quotes into
            // one quote. For example, a,"b,c","""" gives the three fields a, b,c and a single ".
            List<string> result = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (inQuotes)
                {
                    if (c == '"')
                    {
                        // Consumes both characters of a doubled quote, so the second one cannot
                        // close the quoted section.
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            current.Append('"');
                            i++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
                else
                {
                    // A quote opens a quoted section even in the middle of a field and is not
                    // kept: ab"c,d" yields the single field abc,d.
                    if (c == '"')
                    {
                        inQuotes = true;
                    }
                    else if (c == ',')
                    {
                        result.Add(current.ToString());
                        current.Clear();
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
            }

            // The last field is always added, so an empty line gives one empty field and a
            // trailing comma gives a trailing empty field.
            result.Add(current.ToString());
            return result.ToArray();
        }
        
        // 読込・列数チェック関数
        private bool LoadCsv(string path)
        {
            var encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding("shift-jis");
            var lines = System.IO.File.ReadAllLines(path, encoding);

            if (lines.Length == 0)
            {
                TorviRelMessageBox msg = new TorviRelMessageBox(1, 1, "データが入っていません。", "確認");
                msg.ShowDialog();

                return false;
            }
            // A plain split that ignores quotes; its field count fixes the column count for the
            // whole grid.
            var header = lines[0].Split(',');

            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.Columns.Clear();

            dataGridView1.DefaultCellStyle.SelectionBackColor = dataGridView1.DefaultCellStyle.BackColor;
            dataGridView1.DefaultCellStyle.SelectionForeColor = dataGridView1.DefaultCellStyle.ForeColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.RowHeadersDefaultCellStyle.ForeColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.ColumnHeadersDefaultCellStyle.BackColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor;

            for (int i = 0; i < header.Length; i++)
            {
                dataGridView1.Columns.Add($"col{i}", $"列{i + 1}");
            }

            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.LightBlue;

            // This blank row is reserved as row 0 so that file lines start at row 1; its cells
            // become combo boxes further down.
            dataGridView1.Rows.Add(); //ヘッダー行

            int rowIndex;

            foreach (var line in lines)
            {
                // Rows are split the same plain way as the header, so a quoted comma still
                // separates two cells.
                var columns = line.Split(',');
                rowIndex = dataGridView1.Rows.Add(columns);
                dataGridView1.Rows[rowIndex].ReadOnly = true;

                dataGridView1.Rows[rowIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            string ss = string.Empty;
            int No = -1, Nm = -1, X = -1, Y = -1, H = -1;

            // Role detection reads row 1, the file's first line, matching each cell against fixed
            // aliases.
            for (int x = 0; x < dataGridView1.ColumnCount; x++)
            {
                ss = dataGridView1.Rows[1].Cells[x].Value?.ToString() ?? string.Empty;

                // When several columns match the same role, the later column wins because each
                // match overwrites the index.
                if (ss == "点番号" || ss == "点番" || ss == "点No" || ss == "NO" || ss == "No")
                {
                    No = x;
                }

                if (ss == "点名称" || ss == "点名" || ss == "名称" || ss == "名前")
                {
                    Nm = x;
                }

                if (ss == "X" || ss == "X座標")
                {
                    X = x;
                }

                if (ss == "Y" || ss == "Y座標")
                {
                    Y = x;
                }

                if (ss == "Z" || ss == "H" || ss == "Z座標" || ss == "H座標")
                {
                    H = x;
                }
            }

            #region Combobox

            string[] Selection = { "点番号", "点名称", "X座標", "Y座標", "H座標", "Ignore" };
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                DataGridViewComboBoxCell comboboxCell = new DataGridViewComboBoxCell();
                comboboxCell.Items.AddRange(Selection);
                // A role left at -1 matches no column, so an undetected role leaves every column
                // at Ignore unless another role matches it.
                if (i == No)
                {
                    comboboxCell.Value = "点番号"; // デフォルト値
                }
                else if (i == Nm)
                {
                    comboboxCell.Value = "点名称"; // デフォルト値
                }
                else if (i == X)
                {
                    comboboxCell.Value = "X座標"; // デフォルト値
                }
                else if (i == Y)
                {
                    comboboxCell.Value = "Y座標"; // デフォルト値
                }
                else if (i == H)
                {
                    comboboxCell.Value = "H座標"; // デフォルト値
                }
                else
                {
                    comboboxCell.Value = "Ignore"; // デフォルト値
                }

                dataGridView1.Rows[0].Cells[i] = comboboxCell;
            }

            dataGridView1.Rows[0].Frozen = true;
            dataGridView1.Rows[0].DefaultCellStyle.BackColor = Color.LightPink;
            dataGridView1.Rows[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Rows[0].DefaultCellStyle.BackColor = Color.LightCyan;

            dataGridView1.EditingControlShowing += DataGridView1_EditingControlShowing;

            #endregion

            return true;
        }

        private void DataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox comboBox)
            {
                // 既存のイベントハンドラを解除してから追加
                comboBox.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
                // The grid reuses its editing ComboBox, so removing the handler before adding it
                // keeps exactly one subscription per reused control.
                comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Keeps each role other than Ignore on at most one column of row 0.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                string selectedValue = comboBox.SelectedItem?.ToString();
                int currentRow = dataGridView1.CurrentCell.RowIndex;
                int currentColumn = dataGridView1.CurrentCell.ColumnIndex;

                // 重複を確認し、リセット
                if (selectedValue != "Ignore")
                {
                    for (int i = 0; i < dataGridView1.Columns.Count; i++)
                    {
                        DataGridViewComboBoxCell cell = dataGridView1.Rows[0].Cells[i] as DataGridViewComboBoxCell;

                        // 既に選んでいる場合
                        if (selectedValue == cell?.Value?.ToString() && currentColumn != i)
                        {
                            // For example, if column 3 holds X座標 and the user picks X座標 in column
                            // 5, column 3 becomes Ignore. Many columns may stay Ignore.
                            dataGridView1.Rows[0].Cells[i].Value = "Ignore";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the column index of each role (-1 if unassigned) and the skip count to
        /// TitleSel.ini under TitleSel (TitleSelZ.ini under TitleSelZ for the height file's
        /// dialog). The folder name is RecordNo padded to five digits, e.g. 42 gives "00042".
        /// </summary>
        private void button_Load_Click(object sender, EventArgs e)
        {
            // Roles come from row 0. Each stays -1 when no column carries it, and if two columns
            // share a role the later index wins.
            int No = -1, Nm = -1, X = -1, Y = -1, H = -1;
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                string value = (dataGridView1.Rows[0].Cells[i] as DataGridViewComboBoxCell)?.Value?.ToString();
                switch (value)
                {
                    case "点番号":
                        No = i;
                        break;
                    case "点名称":
                        Nm = i;
                        break;
                    case "X座標":
                        X = i;
                        break;
                    case "Y座標":
                        Y = i;
                        break;
                    case "H座標":
                        H = i;
                        break;
                }
            }

            string section = GetType().Name;
            IniFile iniFile = new IniFile
                (Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\" + section + ".ini");
            iniFile.Write(section, "No", No.ToString());
            iniFile.Write(section, "Nm", Nm.ToString());
            iniFile.Write(section, "X", X.ToString());
            iniFile.Write(section, "Y", Y.ToString());
            iniFile.Write(section, "H", H.ToString());

            // The designer bounds the counter to 0–10 with no decimal places, so the cast keeps
            // the shown value.
            int Line = (int)numericUpDown1.Value;
            iniFile.Write(section, "Line", Line.ToString());

            this.Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            int allRows = dataGridView1.Rows.Count;
            int skipRows = (int)numericUpDown1.Value;

            // Data rows start at index 1 and the loop never touches row 0, so the role row stays
            // visible. For a skip of 2, rows 1 and 2 are hidden and rows 3 onward are shown.
            for (int i = 0; i < allRows-1; i++)
            {
                if (i < skipRows)
                {
                    dataGridView1.Rows[i + 1].Visible = false;
                }
                else
                {
                    dataGridView1.Rows[i + 1].Visible = true;
                }
            }
        }

        /// <summary>
        /// Attached to the grid's CellContentClick in InitializeComponent and does nothing.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
