/*
 * Builds a grid from a record's point list, turning each numeric plane X, Y and H into latitude
 * and longitude text, and keeps one ground photo per point as a copy named after the point number.
 * Each row's photo cell holds the picture as its value and the copied file's path as its Tag, and
 * the view, replace, remove and export paths all read that Tag. Export first writes the grid,
 * photo paths included, to xlsx04.csv and then reads that file back to fill the Excel workbook, so
 * the export sees the grid as it stands at that moment. The static fields are set once in the
 * constructor and read by the export; window size and the X·Y or N·E choice are written to the ini
 * file when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace QuataRen
{
    /// <summary>
    /// Form listing the chosen verification points from SLAMListKensyo.csv, with photo attach, view
    /// and remove, and export of ticked rows to the Excel template, one sheet per point. Settings
    /// and files live under Documents\TPHD\QuataRen\&lt;RecordNo as five digits&gt;.
    /// </summary>
    public class xlsx04Kensyodetail : Form
    {
        /// <summary>
        /// Static like the fields below, so every instance shares them and each new form overwrites
        /// them in its constructor.
        /// </summary>
        private static int RecordNo;
        /// <summary>
        /// When false, the title is marked, and the export watermarks and protects each page and
        /// then the workbook.
        /// </summary>
        private static bool LisenceOK_Flg;
        private static string Sokuchi;
        private static string Geoid;
        private static string Zkei;
        private static int i_Zkei;
        /// <summary>
        /// Chiku and Keiro are shown in the labels and written to each filled page.
        /// </summary>
        private static string Chiku;
        private static string Keiro;
        /// <summary>
        /// Folder holding the photo copies; a point numbered 12 has its photo at Style_04\12 plus
        /// the extension it was attached with.
        /// </summary>
        private static string imagePath;
        /// <summary>
        /// Grid snapshot written by ExportDataGridViewToCsv on close and before export, and read
        /// back line by line by Output_Click.
        /// </summary>
        private static string csvPath3;

        /// <summary>
        /// Used to protect each sheet and the workbook structure when the licence flag is false.
        /// </summary>
        private const string ProtectPassword = "PROTECT_PASSWORD_PLACEHOLDER";

        private ContextMenuStrip headerMenu;

        /// <summary>
        /// Column positions shared by the grid, the point list file (fields 1 to 7) and xlsx04.csv;
        /// the constructor must add the grid columns in this same order.
        /// </summary>
        private const int HEADER_SELT = 0;
        private const int HEADER_NUMB = 1;
        private const int HEADER_NAME = 2;
        private const int HEADER_DATE = 3;
        private const int HEADER_KIND = 4;
        private const int HEADER_X1 = 5;
        private const int HEADER_Y1 = 6;
        private const int HEADER_H1 = 7;
        private const int HEADER_LAT = 8;
        private const int HEADER_LNG = 9;
        /// <summary>
        /// In the grid this column holds the image; in xlsx04.csv it holds the photo path taken
        /// from the cell's Tag.
        /// </summary>
        private const int HEADER_PHOTO = 10;

        private System.ComponentModel.IContainer components;
        private Button Cancel;
        private Button Output;
        private DataGridView dataGridView1;
        private Label label_Zkei;
        private Label label_Chiku;
        private Label label_Keiro;
        private RadioButton radioButton_XY;
        private RadioButton radioButton_NE;
        private Label label1;
        private Button button_checkOFF;
        private Button button_checkON;

        /// <summary>
        /// Start folder of the photo dialog; after each pick it becomes that file's folder, for
        /// this form instance only.
        /// </summary>
        private string lastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        /// <summary>
        /// Cell of the last mouse-down, -1 when none. The menu actions read the row index, so it
        /// must be set before the menu opens.
        /// </summary>
        private int clickedColumnIndex = -1;
        private int clickedRowIndex = -1;

        /// <summary>
        /// Reads the record's settings, builds the grid columns in code and loads one row per point
        /// from the list file.
        /// </summary>
        public xlsx04Kensyodetail(int Rno, bool Flg)
        {
            RecordNo = Rno;
            LisenceOK_Flg = Flg;
            InitializeComponent();

            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // All paths share the record folder: RecordNo 42 gives ...\TPHD\QuataRen\00042.
            string iniPath = documents + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";
            string listPath = documents + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\SLAMListKensyo.csv";
            imagePath = documents + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\Style_04";
            csvPath3 = documents + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\xlsx04.csv";

            Chiku = Common.IniFileReader.ReadValue("QuataRen", "Chiku", "", iniPath);
            Keiro = Common.IniFileReader.ReadValue("QuataRen", "Keiro", "", iniPath);
            string sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath);
            this.Text = "TorviRel Report [" + sagyo + "] - 検証点明細表";
            if (!LisenceOK_Flg)
            {
                this.Text = this.Text + "(出力制限有り)";
            }

            string q = Common.IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "0", iniPath);
            Zkei = "";
            // Stored index 0 to 18 maps to systems 1 to 19: "5" gives i_Zkei 6 and 第６系. An index
            // outside that range leaves Zkei empty while i_Zkei is still computed, and a
            // non-numeric value makes int.Parse throw, so the form is not created.
            i_Zkei = int.Parse(q) + 1;
            switch (q)
            {
                case "0": Zkei = "第１系"; break;
                case "1": Zkei = "第２系"; break;
                case "2": Zkei = "第３系"; break;
                case "3": Zkei = "第４系"; break;
                case "4": Zkei = "第５系"; break;
                case "5": Zkei = "第６系"; break;
                case "6": Zkei = "第７系"; break;
                case "7": Zkei = "第８系"; break;
                case "8": Zkei = "第９系"; break;
                case "9": Zkei = "第１０系"; break;
                case "10": Zkei = "第１１系"; break;
                case "11": Zkei = "第１２系"; break;
                case "12": Zkei = "第１３系"; break;
                case "13": Zkei = "第１４系"; break;
                case "14": Zkei = "第１５系"; break;
                case "15": Zkei = "第１６系"; break;
                case "16": Zkei = "第１７系"; break;
                case "17": Zkei = "第１８系"; break;
                case "18": Zkei = "第１９系"; break;
            }
            label_Zkei.Text = "座標系：" + Zkei;
            label_Chiku.Text = "地区名：【" + Chiku + "】";
            label_Keiro.Text = "経路名：【" + Keiro + "】";

            // Sokuchi and Geoid are not shown here; the export writes them to each filled page.
            Sokuchi = Common.IniFileReader.ReadValue("QuataRen", "Sokuchi", "", iniPath);
            Geoid = Common.IniFileReader.ReadValue("QuataRen", "Geoid", "", iniPath);

            q = Common.IniFileReader.ReadValue("XLSX04", "radioButton", "", iniPath);
            // Only a stored "0" selects N·E; a missing key or any other value selects X·Y,
            // matching the "1" or "0" written on close.
            if (q == "0")
            {
                radioButton_XY.Checked = false;
                radioButton_NE.Checked = true;
            }
            else
            {
                radioButton_XY.Checked = true;
                radioButton_NE.Checked = false;
            }

            // With no point list the user is told and export is disabled; the grid is still built,
            // empty.
            if (!File.Exists(listPath))
            {
                new TorviRelMessageBox(1, 1, "検証点選択がありません。", "確認").ShowDialog();
                Output.Enabled = false;
            }

            Common.IniFile ini = new Common.IniFile(iniPath);
            q = Common.IniFileReader.ReadValue("XLSX04", "formWidth", "", iniPath);
            if (q != "")
            {
                int.Parse(q);
            }
            q = Common.IniFileReader.ReadValue("XLSX04", "formHeight", "", iniPath);
            if (q != "")
            {
                int.Parse(q);
            }

            int defWidth = Width;
            int defHeight = Height;
            // The minimum width comes from formDefWidth, saved from the current width on the first
            // run; the minimum height is the form's current height.
            q = Common.IniFileReader.ReadValue("XLSX04", "formDefWidth", "", iniPath);
            if (q != "")
            {
                defWidth = int.Parse(q);
            }
            else
            {
                defWidth = Width;
                defHeight = Height;
                ini.Write("XLSX04", "formDefWidth", defWidth.ToString());
                ini.Write("XLSX04", "formDefHeight", defHeight.ToString());
            }
            q = Common.IniFileReader.ReadValue("XLSX04", "formDefWidth", "", iniPath);
            if (q != "")
            {
                defWidth = int.Parse(q);
            }
            else
            {
                defWidth = Width;
                defHeight = Height;
                ini.Write("XLSX04", "formDefWidth", defWidth.ToString());
                ini.Write("XLSX04", "formDefHeight", defHeight.ToString());
            }
            this.MinimumSize = new Size(defWidth, defHeight);

            Output.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            // Designer columns are cleared so the code below defines every column and its index.
            dataGridView1.Columns.Clear();
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Selection colours equal the normal ones, so selected cells look unselected.
            dataGridView1.DefaultCellStyle.SelectionBackColor = dataGridView1.DefaultCellStyle.BackColor;
            dataGridView1.DefaultCellStyle.SelectionForeColor = dataGridView1.DefaultCellStyle.ForeColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.RowHeadersDefaultCellStyle.ForeColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.ColumnHeadersDefaultCellStyle.BackColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;

            // One context menu serves both cell and header right-clicks. Its actions act on
            // clickedRowIndex, recorded at mouse-down.
            headerMenu = new ContextMenuStrip { Font = new Font("Yu Gothic UI", 12f, FontStyle.Regular) };
            headerMenu.Items.Add("地上写真/追加変更", null, (s, e) => AddPhoto());
            headerMenu.Items.Add("地上写真/削除", null, (s, e) => DeletePhoto());

            // Mouse-down records the clicked cell and opens the menu or the photo viewer; a click
            // on the check box header ticks all rows.
            dataGridView1.ColumnHeaderMouseClick += DataGridView1_ColumnHeaderMouseClick;
            dataGridView1.CellMouseDown += DataGridView_CellMouseDown;
            dataGridView1.CellClick += DataGridView1_CellClick;
            dataGridView1.ShowCellToolTips = false;
            dataGridView1.CurrentCell = null;

            // TrueValue and FalseValue make the cell hold a bool, which the CSV writes as "True"
            // or "False" and the export compares as text.
            DataGridViewCheckBoxColumn selectColumn = new DataGridViewCheckBoxColumn();
            selectColumn.HeaderText = "出力";
            selectColumn.Name = "SelectColumn";
            selectColumn.Width = 80;
            selectColumn.TrueValue = true;
            selectColumn.FalseValue = false;

            DataGridViewImageColumn photoColumn = new DataGridViewImageColumn();
            photoColumn.HeaderText = "地上写真(近景)";
            photoColumn.Name = "Photo";
            photoColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
            // A null NullValue leaves cells without a photo blank instead of showing the grid's
            // default missing-image icon.
            photoColumn.DefaultCellStyle.NullValue = null;

            // The add order gives the indices HEADER_SELT to HEADER_PHOTO; the names are used only
            // to set widths, alignment and read-only.
            dataGridView1.Columns.Add(selectColumn);
            dataGridView1.Columns["SelectColumn"].Width = 80;
            dataGridView1.Columns.Add("colNo", "点番号");
            dataGridView1.Columns["colNo"].Width = 100;
            dataGridView1.Columns.Add("colName", "点名称");
            dataGridView1.Columns["colName"].Width = 150;
            dataGridView1.Columns.Add("DateColumn", "設置年月日");
            dataGridView1.Columns["DateColumn"].Width = 120;
            dataGridView1.Columns.Add("colKnd", "標識種類");
            dataGridView1.Columns["colKnd"].Width = 250;
            dataGridView1.Columns.Add("colX", "X");
            dataGridView1.Columns["colX"].Width = 130;
            dataGridView1.Columns.Add("colY", "Y");
            dataGridView1.Columns["colY"].Width = 130;
            dataGridView1.Columns.Add("colH", "H(標高)");
            dataGridView1.Columns["colH"].Width = 120;
            dataGridView1.Columns.Add("colN", "N(緯度)");
            dataGridView1.Columns["colN"].Width = 150;
            dataGridView1.Columns.Add("colE", "E(軽度)");
            dataGridView1.Columns["colE"].Width = 150;
            dataGridView1.Columns.Add(photoColumn);
            dataGridView1.Columns["Photo"].Width = 200;
            dataGridView1.RowTemplate.Height = 80;

            dataGridView1.Columns["colNo"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colName"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns["DateColumn"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns["colKnd"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns["colX"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colY"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colH"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colN"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns["colE"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns["Photo"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Only the check box and photo columns are left editable; photos change only through
            // the menu.
            dataGridView1.Columns["colNo"].ReadOnly = true;
            dataGridView1.Columns["colName"].ReadOnly = true;
            dataGridView1.Columns["DateColumn"].ReadOnly = true;
            dataGridView1.Columns["colKnd"].ReadOnly = true;
            dataGridView1.Columns["colX"].ReadOnly = true;
            dataGridView1.Columns["colY"].ReadOnly = true;
            dataGridView1.Columns["colH"].ReadOnly = true;
            dataGridView1.Columns["colN"].ReadOnly = true;
            dataGridView1.Columns["colE"].ReadOnly = true;

            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Sorting is off, so rows stay in list order, which is also the page order of the
                // export.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            // Visual styles must be off for the header colours below to take effect.
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkBlue;
            dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;

            // Runs before any Chg_XYH_to_LLH call in the loading loop below.
            CALC_ZHY.CalcZhy.blinit();

            if (File.Exists(listPath))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(listPath))
                    {
                        string line;
                        int lineNo = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Each data line needs at least eight fields, or indexing throws and
                            // the outer catch ends loading with the rows read so far.
                            string[] fields = line.Split(new[] { ',' }, StringSplitOptions.None);
                            List<string> values = new List<string>();
                            values.AddRange(fields);
                            // The first line is a header and is skipped.
                            if (lineNo > 0)
                            {
                                string latText = "";
                                string lngText = "";
                                // Latitude and longitude are computed only when X, Y and H are all
                                // numbers. Otherwise N and E stay blank.
                                if (double.TryParse(values[HEADER_X1], out double x) && double.TryParse(values[HEADER_Y1], out double y) && double.TryParse(values[HEADER_H1], out double h))
                                {
                                    double lat = 0d;
                                    double lng = 0d;
                                    double height = 0d;
                                    // Converts plane X, Y and H in system i_Zkei to latitude and
                                    // longitude in degrees; the height result is not shown.
                                    CALC_ZHY.CalcZhy.Chg_XYH_to_LLH(x, y, h, out lat, out lng, out height, i_Zkei);

                                    // Degrees, minutes and seconds come by truncation: 35.5 gives
                                    // 35, 30 and 0, printed as 35°30’00.00000″.
                                    int deg = (int)lat;
                                    int min = (int)((lat - deg) * 60d);
                                    double sec = ((lat - deg) * 60d - min) * 60d;
                                    // Seconds that round to 60 carry into the minutes, and 60 minutes into the degrees.
                                    if (Math.Round(sec, 5) >= 60) { sec = 0; min++; if (min == 60) { min = 0; deg++; } }
                                    // Example of the carry: seconds of 59.999996 at 35°59’ round
                                    // to 60.00000, so the text becomes 36°00’00.00000″ instead of
                                    // 35°59’60.00000″.
                                    latText = deg.ToString("00") + "°" + min.ToString("00") + "’" + sec.ToString("00.00000") + "″";

                                    deg = (int)lng;
                                    min = (int)((lng - deg) * 60d);
                                    sec = ((lng - deg) * 60d - min) * 60d;
                                    if (Math.Round(sec, 5) >= 60) { sec = 0; min++; if (min == 60) { min = 0; deg++; } }
                                    // Longitude uses three degree digits, so 139.75 prints as
                                    // 139°45’00.00000″.
                                    lngText = deg.ToString("000") + "°" + min.ToString("00") + "’" + sec.ToString("00.00000") + "″";
                                }

                                // The photo is named after the point number, with the extension
                                // it was attached with.
                                string photoPath = new[] { ".jpg", ".png", ".bmp" }.Select(x => imagePath + "\\" + values[HEADER_NUMB] + x).FirstOrDefault(File.Exists);
                                // photoPath is null when none of the three files exists, and
                                // File.Exists(null) is false, so the row gets no photo.
                                if (File.Exists(photoPath))
                                {
                                    try
                                    {
                                        using (FileStream stream = new FileStream(photoPath, FileMode.Open, FileAccess.Read))
                                        using (Image loaded = Image.FromStream(stream))
                                        {
                                            // Copying into a new Bitmap lets the stream close, so
                                            // the photo file is not held open while the grid shows
                                            // it and can later be replaced or deleted.
                                            Image photo = new Bitmap(loaded);
                                            // Every row starts ticked. If the photo fails to load,
                                            // the catch below lists the row without it.
                                            int rowIndex = dataGridView1.Rows.Add(new object[] { true, values[HEADER_NUMB], values[HEADER_NAME], values[HEADER_DATE], values[HEADER_KIND], values[HEADER_X1], values[HEADER_Y1], values[HEADER_H1], latText, lngText, photo });
                                            // Only rows whose photo loaded get a Tag; rows added
                                            // by the catch or the else branch keep a null Tag and
                                            // count as having no photo.
                                            dataGridView1.Rows[rowIndex].Cells[HEADER_PHOTO].Tag = photoPath;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        dataGridView1.Rows.Add(new object[] { true, values[HEADER_NUMB], values[HEADER_NAME], values[HEADER_DATE], values[HEADER_KIND], values[HEADER_X1], values[HEADER_Y1], values[HEADER_H1], latText, lngText, null });
                                    }
                                }
                                else
                                {
                                    dataGridView1.Rows.Add(new object[] { true, values[HEADER_NUMB], values[HEADER_NAME], values[HEADER_DATE], values[HEADER_KIND], values[HEADER_X1], values[HEADER_Y1], values[HEADER_H1], latText, lngText, null });
                                }
                            }
                            lineNo++;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Closing saves the grid to xlsx04.csv and writes window size and output choice to the
            // ini file.
            FormClosing += MainForm_FormClosing;
        }

        /// <summary>
        /// Stores the clicked cell before any check, so a header or row-header click sets -1 and
        /// shows nothing. A right-click on a cell opens the menu at the cursor; a left-click on a
        /// photo cell whose file exists opens the viewer.
        /// </summary>
        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                clickedColumnIndex = e.ColumnIndex;
                clickedRowIndex = e.RowIndex;
                if (clickedColumnIndex < 0 || clickedRowIndex < 0)
                {
                    return;
                }
                if (e.Button == MouseButtons.Right)
                {
                    headerMenu.Show(Cursor.Position);
                }
                else if (clickedColumnIndex == HEADER_PHOTO)
                {
                    // The Tag is null for rows without a photo, and File.Exists then returns
                    // false, so nothing opens.
                    string photoPath = (string)dataGridView1.Rows[clickedRowIndex].Cells[clickedColumnIndex].Tag;
                    if (File.Exists(photoPath))
                    {
                        // The viewer reads the saved file, not the grid's copy, so it shows what
                        // is on disk.
                        using (FileStream stream = new FileStream(photoPath, FileMode.Open, FileAccess.Read))
                        {
                            // The stream, the image and the viewer are disposed when the viewer
                            // closes, which is after ShowDialog returns.
                            using Image image = Image.FromStream(stream);
                            using ImageViewerForm viewer = new ImageViewerForm(image);
                            viewer.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records the header click in the same fields as the cell handler and opens the menu on a
        /// right-click only when both indices are valid.
        /// </summary>
        private void DataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                clickedColumnIndex = e.ColumnIndex;
                clickedRowIndex = e.RowIndex;
                if (clickedColumnIndex < 0 || clickedRowIndex < 0)
                {
                    return;
                }
                if (e.Button == MouseButtons.Right)
                {
                    headerMenu.Show(Cursor.Position);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A click on the check box column header ticks every row; any error leaves the rows as
        /// they were.
        /// </summary>
        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 && e.ColumnIndex == 0)
            {
                try
                {
                    // With no current cell this throws and nothing is ticked. Moving to column 1
                    // ends any edit in the check box column, so an edited cell does not keep its
                    // old value over the one set below; the current cell is then put back.
                    int rowIndex = dataGridView1.CurrentCell.RowIndex;
                    dataGridView1.CurrentCell = dataGridView1[1, rowIndex];
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        if (!row.IsNewRow)
                        {
                            row.Cells[0].Value = true;
                        }
                    }
                    dataGridView1.CurrentCell = dataGridView1[0, rowIndex];
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Copies a chosen image into imagePath under the point number of the row in
        /// clickedRowIndex and shows it in that row.
        /// </summary>
        private void AddPhoto()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "画像ファイル (*.jpg)|*.jpg|画像ファイル (*.png)|*.png|画像ファイル (*.bmp)|*.bmp|すべてのファイル (*.*)|*.*";
            dialog.InitialDirectory = lastDirectory;
            dialog.Title = "地上写真の選択";
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string sourcePath = dialog.FileName;
                lastDirectory = Path.GetDirectoryName(sourcePath);
                string extension = Path.GetExtension(sourcePath);
                // An existing photo is removed first, because the new copy may have another
                // extension and would otherwise sit beside the old file; if IsFile_Check returns
                // true, the user is warned and nothing changes.
                string destPath = (string)dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
                if (File.Exists(destPath))
                {
                    filecheck checker = new filecheck();
                    if (checker.IsFile_Check(destPath))
                    {
                        new TorviRelMessageBox2(0, 1, "コピー先フォルダ内の地上写真ファイルが開かれています。ご確認ください。\n" + destPath, "確認").ShowDialog();
                        return;
                    }
                    File.Delete(destPath);
                }
                // If the copy fails or the file is no image, the row is left with no photo and the
                // user is told.
                destPath = imagePath + "\\" + dataGridView1.Rows[clickedRowIndex].Cells[1].Value?.ToString() + extension;
                try
                {
                    // Overwrite is on, so a file of that name is replaced; the copy is then loaded
                    // as in the constructor, so it is not left open.
                    File.Copy(sourcePath, destPath, true);
                    using (FileStream stream = new FileStream(destPath, FileMode.Open, FileAccess.Read))
                    using (Image loaded = Image.FromStream(stream))
                    {
                        Image photo = new Bitmap(loaded);
                        dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = photo;
                        dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = destPath;
                    }
                }
                catch (Exception ex)
                {
                    dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = null;
                    dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = null;
                    new TorviRelMessageBox2(0, 1, "地上写真を読み込めませんでした。\n" + sourcePath + "\n" + ex.Message, "確認").ShowDialog();
                }
            }
        }

        /// <summary>
        /// Removes the photo of the row in clickedRowIndex from the grid and from disk after the
        /// user confirms.
        /// </summary>
        private void DeletePhoto()
        {
            object tag = dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
            // A null or blank Tag means no photo: the user is told and nothing else happens.
            if (tag == null || string.IsNullOrWhiteSpace(tag.ToString()))
            {
                new TorviRelMessageBox(1, 1, "点番号 [" + dataGridView1.Rows[clickedRowIndex].Cells[1].Value?.ToString() + "]の地上写真は未設定です。", "確認").ShowDialog();
                return;
            }
            if (new TorviRelMessageBox2(1, 0, "点番号 [" + dataGridView1.Rows[clickedRowIndex].Cells[1].Value?.ToString() + "]の地上写真情報を削除します。\nよろしいですか？", "確認").ShowDialog() == DialogResult.OK)
            {
                string photoPath = (string)dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
                // If IsFile_Check returns true, the user is warned and both the row and the file
                // stay as they were.
                if (File.Exists(photoPath) && new filecheck().IsFile_Check(photoPath))
                {
                    new TorviRelMessageBox2(0, 1, "コピー先フォルダ内の地上写真ファイルが開かれています。ご確認ください。\n" + photoPath, "確認").ShowDialog();
                    return;
                }
                dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = null;
                // The file is deleted only if it still exists, so a photo already gone from disk
                // is just cleared from the row.
                if (File.Exists(photoPath))
                {
                    File.Delete(photoPath);
                }
                dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = null;
            }
        }

        /// <summary>
        /// Writes one line of column titles, then one line per row. The last field is the photo
        /// path from the Tag rather than the image, so a ticked row for point 12 reads True,12,...
        /// and ends with ...\Style_04\12.jpg.
        /// </summary>
        private void ExportDataGridViewToCsv(DataGridView dgv, string filePath)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                sb.Append(EscapeCsv(dgv.Columns[i].HeaderText));
                if (i < dgv.Columns.Count - 1)
                {
                    sb.Append(",");
                }
            }
            sb.AppendLine();
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (!row.IsNewRow)
                {
                    for (int i = 0; i < dgv.Columns.Count; i++)
                    {
                        if (i < dgv.Columns.Count - 1)
                        {
                            // A null cell value is written as an empty field.
                            sb.Append(EscapeCsv(row.Cells[i].Value?.ToString() ?? ""));
                            sb.Append(",");
                        }
                        else
                        {
                            sb.Append(EscapeCsv(row.Cells[i].Tag?.ToString() ?? ""));
                        }
                    }
                    sb.AppendLine();
                }
            }
            // UTF-8 with a byte order mark keeps point names and DMS text intact; the whole file
            // is replaced on each call.
            File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// Wraps the value in quotes when it has a quote, comma or line feed, doubling inner
        /// quotes: a"b becomes "a""b". Other values pass unchanged.
        /// </summary>
        private string EscapeCsv(string value)
        {
            if (value.Contains("\"") || value.Contains(",") || value.Contains("\n"))
            {
                value = "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on every close, including one from Cancel_Click: a modal form reports Cancel, the
        /// grid is written to xlsx04.csv, and the size and output choice are saved to QuataRen.ini.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Modal)
            {
                DialogResult = DialogResult.Cancel;
            }
            ExportDataGridViewToCsv(dataGridView1, csvPath3);
            Common.IniFile ini = new Common.IniFile(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini");
            int width = Width;
            int height = Height;
            ini.Write("XLSX04", "formWidth", width.ToString());
            ini.Write("XLSX04", "formHeight", height.ToString());
            if (radioButton_XY.Checked)
            {
                // X·Y writes "1", otherwise "0", the values the constructor reads back.
                ini.Write("XLSX04", "radioButton", "1");
                return;
            }
            ini.Write("XLSX04", "radioButton", "0");
        }

        /// <summary>
        /// Copies the template to Documents, refreshes xlsx04.csv from the grid and fills one sheet
        /// per ticked row, then saves and closes Excel.
        /// </summary>
        private void Output_Click(object sender, EventArgs e)
        {
            string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string iniPath = documents + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\QuataRen.ini";
            string templatePath = exeDir + "\\Data\\【様式第４】検証点明細表.xlsx";
            string sagyo = Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath);
            // The output name carries the Sagyo value, so each Sagyo has its own file, overwritten
            // on every export.
            string outputPath = documents + "\\【様式第４】検証点明細表_(" + sagyo + ").xlsx";

            // The export stops with a warning when IsFile_Check returns true for an existing
            // output file.
            if (File.Exists(outputPath) && new filecheck().IsFile_Check(outputPath))
            {
                new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + outputPath, "確認").ShowDialog();
                return;
            }
            try
            {
                // The template is copied over any previous output; an IOException here shows a
                // message and ends the export.
                File.Copy(templatePath, outputPath, true);
            }
            catch (IOException ex)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }

            // The rows are read back from this file, so ticks and photo changes made in the grid
            // are included.
            ExportDataGridViewToCsv(dataGridView1, csvPath3);

            Excel.Application excelApp = null;
            Excel.Workbook workbook = null;
            Excel.Worksheet sheet = null;
            // Set once the success path has closed and released Excel, so the finally block does
            // not do it a second time.
            bool released = false;
            try
            {
                // Excel runs hidden and opens the copy, not the template.
                excelApp = new Excel.Application { Visible = false };
                workbook = excelApp.Workbooks.Open(outputPath);

                Excel.Worksheet formSheet = workbook.Sheets["フォーム"] as Excel.Worksheet;
                if (formSheet == null)
                {
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }
                // The template sheet is copied to the end as P1 and then moved behind it, so it
                // stays last and later copies land after the pages made so far.
                formSheet.Copy(After: workbook.Sheets[workbook.Sheets.Count]);
                sheet = (Excel.Worksheet)workbook.Sheets[workbook.Sheets.Count];
                sheet.Name = "様式第４_P1";
                formSheet.Move(After: workbook.Sheets[workbook.Sheets.Count]);
                // Page 1 is activated now and again after each new page, so the saved workbook
                // opens on it.
                Excel.Worksheet firstSheet = sheet;
                ((Excel._Worksheet)firstSheet).Activate();

                try
                {
                    string inspector = Common.IniFileReader.ReadValue("QuataRen", "Tenkenman", "", iniPath);
                    string worker = Common.IniFileReader.ReadValue("QuataRen", "Sagyoman", "", iniPath);
                    using (StreamReader reader = new StreamReader(csvPath3))
                    {
                        string line;
                        // One ticked point per sheet: the first fills P1 and each later one first
                        // adds a page. Ticked rows 1, 3 and 4 give P1, P2 and P3; unticked rows
                        // add nothing, and with no ticked row P1 stays blank.
                        int pointsOnSheet = 0;
                        int pageNo = 1;
                        int lineNo = 0;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] fields = line.Split(new[] { ',' }, StringSplitOptions.None);
                            List<string> values = new List<string>();
                            values.AddRange(fields);
                            // Skips the header line and any row whose first field is not "True",
                            // the text a ticked check box writes.
                            if (lineNo > 0 && string.Equals(values[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase))
                            {
                                if (pointsOnSheet > 0)
                                {
                                    pageNo++;
                                    formSheet = workbook.Sheets["フォーム"] as Excel.Worksheet;
                                    if (formSheet == null)
                                    {
                                        throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                    }
                                    formSheet.Copy(After: workbook.Sheets[workbook.Sheets.Count]);
                                    sheet = (Excel.Worksheet)workbook.Sheets[workbook.Sheets.Count];
                                    // Page names run P1, P2 and on in tick order.
                                    string sheetName = "様式第４_P" + pageNo.ToString();
                                    sheet.Name = sheetName;
                                    formSheet.Move(After: workbook.Sheets[workbook.Sheets.Count]);
                                    ((Excel._Worksheet)firstSheet).Activate();
                                    pointsOnSheet = 0;
                                }

                                // Record-wide values go to the same fixed cells on each filled
                                // page; date and kind are written only when present, leaving those
                                // cells as the template has them.
                                sheet.Cells[4, 17] = Sokuchi;
                                sheet.Cells[5, 17] = Geoid;
                                sheet.Cells[6, 6] = Chiku;
                                if (!string.IsNullOrEmpty(values[HEADER_DATE]))
                                {
                                    sheet.Cells[6, 15] = values[HEADER_DATE];
                                }
                                sheet.Cells[6, 22] = worker;
                                sheet.Cells[8, 6] = Keiro;
                                if (!string.IsNullOrEmpty(values[HEADER_KIND]))
                                {
                                    sheet.Cells[8, 15] = values[HEADER_KIND];
                                }
                                sheet.Cells[8, 22] = inspector;
                                sheet.Cells[12, 2] = values[HEADER_NAME];
                                sheet.Cells[12, 6] = Zkei;
                                // The X·Y choice writes plane X and Y; N·E writes the DMS text,
                                // which is blank when the point's X, Y or H was not numeric.
                                if (radioButton_XY.Checked)
                                {
                                    if (!string.IsNullOrEmpty(values[HEADER_X1]))
                                    {
                                        sheet.Cells[12, 11] = values[HEADER_X1];
                                    }
                                    if (!string.IsNullOrEmpty(values[HEADER_Y1]))
                                    {
                                        sheet.Cells[12, 17] = values[HEADER_Y1];
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(values[HEADER_LAT]))
                                    {
                                        sheet.Cells[12, 11] = values[HEADER_LAT];
                                    }
                                    if (!string.IsNullOrEmpty(values[HEADER_LNG]))
                                    {
                                        sheet.Cells[12, 17] = values[HEADER_LNG];
                                    }
                                }
                                // H is parsed so the cell holds a number rather than text.
                                if (!string.IsNullOrEmpty(values[HEADER_H1]))
                                {
                                    sheet.Cells[12, 23] = double.Parse(values[HEADER_H1]);
                                }

                                // The path comes from the photo Tag; an empty field fails
                                // File.Exists and the photo area stays empty.
                                string photoPath = values[HEADER_PHOTO];
                                if (File.Exists(photoPath))
                                {
                                    try
                                    {
                                        // The picture is fitted into the cell block B15:Z38, rows
                                        // 15 to 38 and columns 2 to 26.
                                        Excel.Range photoArea = sheet.Range[sheet.Cells[15, 2], sheet.Cells[38, 26]];
                                        float areaLeft = (float)(double)photoArea.Left;
                                        float areaTop = (float)(double)photoArea.Top;
                                        float areaWidth = (float)(double)photoArea.Width;
                                        float areaHeight = (float)(double)photoArea.Height;

                                        // Width and height of -1 insert the picture at its own
                                        // size, which the scale below starts from.
                                        Excel.Shape picture = sheet.Shapes.AddPicture(photoPath, MsoTriState.msoFalse, MsoTriState.msoTrue, Left, Top, -1f, -1f);
                                        float pictureWidth = picture.Width;
                                        float pictureHeight = picture.Height;
                                        // For a 500 by 400 point area and a 1000 by 500 point
                                        // picture, scale is min(0.5, 0.8) = 0.5, the smaller
                                        // factor, so the whole picture fits.
                                        float scale = Math.Min(areaWidth / pictureWidth, areaHeight / pictureHeight);
                                        picture.LockAspectRatio = MsoTriState.msoTrue;
                                        // The 6 points taken off leave a margin: targets of 494
                                        // and 244 in the example. With the aspect locked, setting
                                        // Height after Width rescales the width again, so the
                                        // picture keeps its shape.
                                        picture.Width = pictureWidth * scale - 6f;
                                        picture.Height = pictureHeight * scale - 6f;
                                        // Centring: a 244 point high picture in a 400 point high
                                        // area is placed 78 points below the area's top.
                                        picture.Left = areaLeft + (areaWidth - picture.Width) / 2f;
                                        picture.Top = areaTop + (areaHeight - picture.Height) / 2f;
                                        picture.LockAspectRatio = MsoTriState.msoFalse;
                                        // After sizing the lock is released and the picture is
                                        // tied to its cells, moving and sizing with them.
                                        picture.Placement = Excel.XlPlacement.xlMoveAndSize;
                                    }
                                    catch (COMException ex)
                                    {
                                        // A photo that cannot be placed is only logged; the page
                                        // is kept without it.
                                        Console.WriteLine("COM例外: " + ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("一般例外: " + ex.Message);
                                    }
                                }

                                // Without a licence each filled page gets a watermark across its
                                // print area and is then protected.
                                if (!LisenceOK_Flg)
                                {
                                    // The watermark centre is the middle of A1:Z38, measured from
                                    // the top-left of its first cell to the bottom-right of its
                                    // last.
                                    sheet.PageSetup.PrintArea = "A1:Z38";
                                    Excel.Range printRange = sheet.Range[sheet.PageSetup.PrintArea, Type.Missing];
                                    Excel.Range topLeft = printRange.Cells[1, 1];
                                    Excel.Range bottomRight = printRange.Cells[printRange.Rows.Count, printRange.Columns.Count];
                                    float left = (float)topLeft.Left;
                                    float top = (float)topLeft.Top;
                                    float width = (float)(bottomRight.Left + bottomRight.Width - topLeft.Left);
                                    float height = (float)(bottomRight.Top + bottomRight.Height - topLeft.Top);
                                    float centerX = left + width / 2f;
                                    float centerY = top + height / 2f;

                                    // Created at 0,0 and moved just below so its centre meets the
                                    // print area's; then made 90 percent transparent, outline-free
                                    // and rotated 315 degrees.
                                    Excel.Shape watermark = sheet.Shapes.AddTextEffect(MsoPresetTextEffect.msoTextEffect1, "サンプル", "ＭＳ Ｐゴシック", 100f, MsoTriState.msoFalse, MsoTriState.msoFalse, 0f, 0f);
                                    watermark.Left = centerX - watermark.Width / 2f;
                                    watermark.Top = centerY - watermark.Height / 2f;
                                    watermark.Fill.Transparency = 0.9f;
                                    watermark.Line.Visible = MsoTriState.msoFalse;
                                    watermark.Rotation = 315f;

                                    ((Excel._Worksheet)sheet).Protect(ProtectPassword, true, true, true);
                                }
                                // Any exception inside this block ends the export with a
                                // message, and the workbook is not saved.
                                pointsOnSheet++;
                            }
                            lineNo++;
                        }

                        // The template sheet is deleted once all pages exist; alerts are off so
                        // Excel does not ask to confirm the delete.
                        formSheet = workbook.Sheets["フォーム"] as Excel.Worksheet;
                        excelApp.DisplayAlerts = false;
                        formSheet.Delete();
                        if (!LisenceOK_Flg)
                        {
                            ((Excel._Workbook)workbook).Protect(ProtectPassword, true, false);
                        }
                        excelApp.DisplayAlerts = true;
                    }
                }
                catch (Exception)
                {
                    // Rethrows unchanged so the outer catch reports it.
                    throw;
                }

                // A failure while filling reaches the outer catch, so a partial export is never
                // saved. If Save throws, the outer catch skips the completion message.
                workbook.Save();
                try
                {
                    // Excel is closed without saving again, since Save just ran, and the COM
                    // references are released before the completion message.
                    if (workbook != null)
                    {
                        ((Excel._Workbook)workbook).Close(false);
                    }
                    if (excelApp != null)
                    {
                        excelApp.Quit();
                    }
                    ReleaseComObject(sheet);
                    ReleaseComObject(workbook);
                    ReleaseComObject(excelApp);
                    released = true;
                    new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + outputPath + "]", outputPath).ShowDialog();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
            }
            finally
            {
                // Reached on failure, or when the success-path cleanup threw before released was
                // set.
                if (!released)
                {
                    if (workbook != null)
                    {
                        ((Excel._Workbook)workbook).Close(false);
                    }
                    if (excelApp != null)
                    {
                        excelApp.Quit();
                    }
                    ReleaseComObject(sheet);
                    ReleaseComObject(workbook);
                    ReleaseComObject(excelApp);
                }
            }
        }

        /// <summary>
        /// Releases one COM reference; null is skipped and any error is swallowed, so the remaining
        /// releases still run.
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
            catch
            {
            }
            finally
            {
                obj = null;
            }
        }

        /// <summary>
        /// Ticks every row, the same state the constructor starts each row in.
        /// </summary>
        private void button_checkON_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow)
                    {
                        row.Cells[0].Value = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unticks every row, so an export then fills only a blank P1.
        /// </summary>
        private void button_checkOFF_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow)
                    {
                        row.Cells[0].Value = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the constructor then changes some of these settings, such as the grid
        /// header height mode, and adds all grid columns.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xlsx04Kensyodetail));
            Cancel = new Button();
            Output = new Button();
            dataGridView1 = new DataGridView();
            label_Zkei = new Label();
            label_Chiku = new Label();
            label_Keiro = new Label();
            radioButton_XY = new RadioButton();
            radioButton_NE = new RadioButton();
            label1 = new Label();
            button_checkOFF = new Button();
            button_checkON = new Button();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // Cancel
            // 
            Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Cancel.DialogResult = DialogResult.Cancel;
            Cancel.Location = new Point(1356, 12);
            Cancel.Name = "Cancel";
            Cancel.Size = new Size(186, 56);
            Cancel.TabIndex = 1;
            Cancel.Text = "戻る";
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += Cancel_Click;
            // 
            // Output
            // 
            Output.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Output.Location = new Point(1164, 12);
            Output.Name = "Output";
            Output.Size = new Size(186, 56);
            Output.TabIndex = 0;
            Output.Text = "ファイル出力";
            Output.UseVisualStyleBackColor = true;
            Output.Click += Output_Click;
            // 
            // dataGridView1
            // 
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Location = new Point(0, 80);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.Size = new Size(1554, 540);
            dataGridView1.TabIndex = 22;
            // 
            // label_Zkei
            // 
            label_Zkei.AutoSize = true;
            label_Zkei.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            label_Zkei.Location = new Point(12, 12);
            label_Zkei.Name = "label_Zkei";
            label_Zkei.Size = new Size(74, 21);
            label_Zkei.TabIndex = 23;
            label_Zkei.Text = "座標系：";
            // 
            // label_Chiku
            // 
            label_Chiku.AutoSize = true;
            label_Chiku.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            label_Chiku.Location = new Point(185, 12);
            label_Chiku.Name = "label_Chiku";
            label_Chiku.Size = new Size(74, 21);
            label_Chiku.TabIndex = 24;
            label_Chiku.Text = "地区名：";
            // 
            // label_Keiro
            // 
            label_Keiro.AutoSize = true;
            label_Keiro.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            label_Keiro.Location = new Point(12, 47);
            label_Keiro.Name = "label_Keiro";
            label_Keiro.Size = new Size(74, 21);
            label_Keiro.TabIndex = 25;
            label_Keiro.Text = "経路名：";
            // 
            // radioButton_XY
            // 
            radioButton_XY.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radioButton_XY.AutoSize = true;
            radioButton_XY.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            radioButton_XY.Location = new Point(990, 12);
            radioButton_XY.Name = "radioButton_XY";
            radioButton_XY.Size = new Size(165, 25);
            radioButton_XY.TabIndex = 4;
            radioButton_XY.TabStop = true;
            radioButton_XY.Text = "X・Y (平面直角座標)";
            radioButton_XY.UseVisualStyleBackColor = true;
            // 
            // radioButton_NE
            // 
            radioButton_NE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radioButton_NE.AutoSize = true;
            radioButton_NE.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            radioButton_NE.Location = new Point(991, 43);
            radioButton_NE.Name = "radioButton_NE";
            radioButton_NE.Size = new Size(118, 25);
            radioButton_NE.TabIndex = 5;
            radioButton_NE.TabStop = true;
            radioButton_NE.Text = "N・E (経緯度)";
            radioButton_NE.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Font = new Font("Yu Gothic UI", 12f, FontStyle.Bold);
            label1.Location = new Point(911, 30);
            label1.Name = "label1";
            label1.Size = new Size(74, 21);
            label1.TabIndex = 28;
            label1.Text = "出力方式";
            // 
            // button_checkOFF
            // 
            button_checkOFF.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button_checkOFF.Location = new Point(718, 12);
            button_checkOFF.Name = "button_checkOFF";
            button_checkOFF.Size = new Size(186, 56);
            button_checkOFF.TabIndex = 3;
            button_checkOFF.Text = "全チェックOFF";
            button_checkOFF.UseVisualStyleBackColor = true;
            button_checkOFF.Click += button_checkOFF_Click;
            // 
            // button_checkON
            // 
            button_checkON.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button_checkON.Location = new Point(526, 12);
            button_checkON.Name = "button_checkON";
            button_checkON.Size = new Size(186, 56);
            button_checkON.TabIndex = 2;
            button_checkON.Text = "全チェックON";
            button_checkON.UseVisualStyleBackColor = true;
            button_checkON.Click += button_checkON_Click;
            // 
            // xlsx04Kensyodetail
            // 
            AutoScaleDimensions = new SizeF(9f, 21f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1554, 631);
            Controls.Add(button_checkOFF);
            Controls.Add(button_checkON);
            Controls.Add(label1);
            Controls.Add(radioButton_NE);
            Controls.Add(radioButton_XY);
            Controls.Add(label_Keiro);
            Controls.Add(label_Chiku);
            Controls.Add(label_Zkei);
            Controls.Add(dataGridView1);
            Controls.Add(Cancel);
            Controls.Add(Output);
            Font = new Font("Yu Gothic UI", 12f, FontStyle.Regular, GraphicsUnit.Point, 128);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4);
            Name = "xlsx04Kensyodetail";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "検証点明細表";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
