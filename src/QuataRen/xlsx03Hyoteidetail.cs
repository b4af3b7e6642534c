/*
 * Shows the points listed in the record's SLAMListHyotei.csv in a grid. The user ticks which
 * points to output and can attach or remove a ground photo for each one. The ticked points are
 * then written into an Excel workbook built from a bundled template, one point per sheet. The
 * constructor reads settings from the record's QuataRen.ini, fills the grid, and turns each
 * point's X, Y and H into degree-minute-second latitude and longitude through CalcZhy. Each photo
 * cell keeps its image in Value and the copied file's path in Tag, and ExportDataGridViewToCsv
 * writes the grid with that path to xlsx03.csv. Output_Click reads that CSV back rather than the
 * grid, so the export must run before the workbook is filled, and the photo menu acts on the row
 * of the last mouse-down.
 */
using Common;
using CALC_ZHY;
using Microsoft.Office.Interop.Excel;
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Text;
using System.Xml.Linq;

namespace QuataRen
{
    /// <summary>
    /// Form holding the point grid, the photo menu and the Excel export; the static fields below
    /// are shared by every instance, so the most recently constructed one decides their values.
    /// </summary>
    public class xlsx03Hyoteidetail : Form
    {
        // レコード番号
        static int RecordNo = 0;
        /// <summary>
        /// When false, the title gets a restriction suffix, each sheet that receives a point gets a
        /// print area, a watermark and sheet protection, and the saved workbook is protected.
        /// </summary>
        static bool LisenceOK_Flg = true;

        /// <summary>
        /// These static settings are filled by the constructor from QuataRen.ini and read later by
        /// Output_Click when it fills each sheet.
        /// </summary>
        static string Sokuchi = "";
        static string Geoid = "";
        static string Zkei = "";
        /// <summary>
        /// One more than the ZahyoFileKi value read from the ini, e.g. "0" gives 1; it is passed to
        /// CalcZhy.Chg_XYH_to_LLH for every point.
        /// </summary>
        static int    i_Zkei = 0;
        static string Chiku = "";
        static string Keiro = "";
        /// <summary>
        /// Style_03 folder where AddPhoto copies photos, each named after its point number plus the
        /// chosen extension.
        /// </summary>
        static string imagePath = "";
        /// <summary>
        /// xlsx03.csv, written by ExportDataGridViewToCsv on close and before each export, and read
        /// back line by line by Output_Click.
        /// </summary>
        static string csvPath3 = "";
        /// <summary>
        /// Context menu with the add/change and delete photo items; shown at the cursor by the two
        /// mouse handlers.
        /// </summary>
        ContextMenuStrip headerMenu;
        /// <summary>
        /// Cell of the last mouse-down or header click; AddPhoto and DeletePhoto use its row, and
        /// it stays -1 until the first click.
        /// </summary>
        int clickedColumnIndex = -1;
        int clickedRowIndex = -1;

        // グリッドの列番号
        private const int HEADER_SELT  = 0;
        /// <summary>
        /// Column indexes shared by the grid and both CSV files: the constructor adds the grid
        /// columns in exactly this order, and rows of SLAMListHyotei.csv and xlsx03.csv are indexed
        /// with the same numbers.
        /// </summary>
        private const int HEADER_NUMB  = 1;
        private const int HEADER_NAME  = 2;
        private const int HEADER_DATE  = 3;
        private const int HEADER_KIND  = 4;
        private const int HEADER_X1    = 5;
        private const int HEADER_Y1    = 6;
        private const int HEADER_H1    = 7;
        private const int HEADER_LAT   = 8;
        private const int HEADER_LNG   = 9;
        /// <summary>
        /// In the grid this column holds the image, with the photo path in the cell's Tag; in
        /// xlsx03.csv it holds only that path.
        /// </summary>
        private const int HEADER_PHOTO = 10;

        // 最後に開かれたフォルダのパスを保持する変数 (マイピクチャを初期値とする)
        string lastDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);

        /// <summary>
        /// Loads settings and points for record Rno and stores Flg in LisenceOK_Flg; Rno is
        /// formatted with D5, so 42 gives the folder TPHD\QuataRen\00042 under My Documents.
        /// </summary>
        public xlsx03Hyoteidetail(int Rno, bool Flg)
        {
            RecordNo = Rno;
            LisenceOK_Flg = Flg;

            // InitializeComponent must run first, since the code below sets up the labels, radio
            // buttons, buttons and grid it creates.
            InitializeComponent();

            string mydocp = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string iniPath    = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";
            // SLAMListHyotei.csv is the only source of grid rows; when it is absent, the grid
            // stays empty and the Output button is disabled.
            string hyoPath3 = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\SLAMListHyotei.csv";
            // 標定点写真フォルダPath
            imagePath = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\Style_03";
            // XLSXデータCSV
            csvPath3 = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\xlsx03.csv";

            // Chiku and Keiro are shown in the labels here and written to cells (6,6) and (8,6) of
            // every sheet that receives a point.
            Chiku = IniFileReader.ReadValue("QuataRen", "Chiku", "", iniPath);
            Keiro = IniFileReader.ReadValue("QuataRen", "Keiro", "", iniPath);
            string Sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath);
            // Sagyo appears in the title here and again in the Excel file name built by
            // Output_Click.
            this.Text = "TorviRel Report [" + Sagyo + "] - 標定点明細表";

            // ライセンス認証
            if (LisenceOK_Flg == false)
            {
                this.Text += "(出力制限有り)";
            }

            // ZahyoFileKi defaults to "0"; int.Parse throws a FormatException for a non-numeric
            // value, and nothing in the constructor catches it.
            string zKeiRead = IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "0", iniPath);
            Zkei = "";
            i_Zkei = int.Parse(zKeiRead) + 1;
            // The switch maps "0" to "18" onto the labels 第１系 to 第１９系; any other number leaves
            // Zkei empty while i_Zkei is still the parsed value plus one.
            switch (zKeiRead)
            {
                case "0": Zkei = "第１系";break;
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

            // Sokuchi and Geoid are copied unchanged into cells (4,17) and (5,17) of each sheet
            // that receives a point.
            Sokuchi   = IniFileReader.ReadValue("QuataRen", "Sokuchi", "", iniPath);
            Geoid     = IniFileReader.ReadValue("QuataRen", "Geoid", "", iniPath);

            // 出力方式の設定
            string xyRead = IniFileReader.ReadValue("XLSX03", "radioButton", "", iniPath);
            // Only "0" selects N・E; an empty or any other value selects X・Y, matching the "1" and
            // "0" that MainForm_FormClosing writes.
            if (xyRead == "0")
            {
                radioButton_XY.Checked = false;
                radioButton_NE.Checked = true;

            }
            else
            {
                radioButton_XY.Checked = true;
                radioButton_NE.Checked = false;
            }

            // 標定点選択がない場合は[ファイル出力]を無効
            if (File.Exists(hyoPath3) == false)
            {
                // The dialog appears during construction, before the form itself is shown.
                TorviRelMessageBox lgmsg = new TorviRelMessageBox(1, 1, "標定点選択がありません。", "確認");
                lgmsg.ShowDialog();
                Output.Enabled = false;
            }

            // マウスで最大化設定解除後の画面サイズの設定
            IniFile xlsInifile = new IniFile(iniPath);

            // 画面サイズの取得
            string formWidth = IniFileReader.ReadValue("XLSX03", "formWidth", "", iniPath);
            if (formWidth != "")
            {
                int fWidth = int.Parse(formWidth);
            }
            string formHeight = IniFileReader.ReadValue("XLSX03", "formHeight", "", iniPath);
            if (formHeight != "")
            {
                int fHeight = int.Parse(formHeight);
            }
            // Both start as the current size; the height always comes from the form, and only the
            // width can come from the ini.
            int wWidth  = this.Width;
            int wHeight = this.Height;

            // マウスで最大化設定解除後の画面サイズの取得
            string formDefWidth = IniFileReader.ReadValue("XLSX03", "formDefWidth", "", iniPath);
            // On first use formDefWidth is empty, so the current width and height are written and
            // read back on later openings.
            if (formDefWidth != "")
            {
                wWidth = int.Parse(formDefWidth);
            }
            else
            {
                // 最大化前の画面サイズがない場合は初期値で書き込み
                wWidth  = this.Width;
                wHeight = this.Height;
                xlsInifile.Write("XLSX03", "formDefWidth", wWidth.ToString());
                xlsInifile.Write("XLSX03", "formDefHeight", wHeight.ToString());
            }
            // Same logic on a fresh read of formDefWidth, with the same write when the key is
            // still empty.
            string formDefWidth1 = IniFileReader.ReadValue("XLSX03", "formDefWidth", "", iniPath);
            if (formDefWidth1 != "")
            {
                wWidth = int.Parse(formDefWidth1);
            }
            else
            {
                // 最大化前の画面サイズがない場合は初期値で書き込み
                wWidth  = this.Width;
                wHeight = this.Height;
                xlsInifile.Write("XLSX03", "formDefWidth", wWidth.ToString());
                xlsInifile.Write("XLSX03", "formDefHeight", wHeight.ToString());
            }

            // マウスで最大化設定解除後の画面サイズの設定
            this.MinimumSize = new Size(wWidth, wHeight);

            // ボタンのアンカーをどこに設定するか（解除時のみに必要）
            Output.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            // DataGridView初期化
            dataGridView1.Columns.Clear();
            // These replace the designer's AutoSize header mode and stop the user from adding or
            // resizing rows, so every row comes from the CSV.
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false; // ← 行ヘッダを非表示にする
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView1.AutoGenerateColumns = false;
            // コントロールのアンカーをどこに設定するか（自動リサイズ用に必要）
            dataGridView1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            // 選択行を目立たなくする
            // セルの選択色を変更
            dataGridView1.DefaultCellStyle.SelectionBackColor = dataGridView1.DefaultCellStyle.BackColor;
            dataGridView1.DefaultCellStyle.SelectionForeColor = dataGridView1.DefaultCellStyle.ForeColor;

            // 行ヘッダーの選択色を通常色に
            dataGridView1.RowHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.RowHeadersDefaultCellStyle.BackColor;
            dataGridView1.RowHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.RowHeadersDefaultCellStyle.ForeColor;

            // ヘッダーの選択色も必要なら
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionBackColor = dataGridView1.ColumnHeadersDefaultCellStyle.BackColor;
            dataGridView1.ColumnHeadersDefaultCellStyle.SelectionForeColor = dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor;

            // Unbound（未結合）モードだとこれ効かないことがあるのでフォーカスを外すと効果あり
            dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;

            // ヘッダー右クリック用のコンテキストメニューを作成
            headerMenu = new ContextMenuStrip
            {
                Font = new System.Drawing.Font("Yu Gothic UI", 12, FontStyle.Regular)
            };
            // ヘッダークリック用のコンテキストメニューを作成
            headerMenu.Items.Add("地上写真/追加変更", null, (s, e) => AddPhoto());
            // Both items act on clickedRowIndex, which DataGridView_CellMouseDown sets before it
            // shows this menu.
            headerMenu.Items.Add("地上写真/削除", null, (s, e) => DeletePhoto());

            // ヘッダークリックイベントを登録
            dataGridView1.ColumnHeaderMouseClick += DataGridView1_ColumnHeaderMouseClick;
            // ヘッダーセルマウスダウンイベントを登録
            dataGridView1.CellMouseDown += DataGridView_CellMouseDown;
            // チェックボックスを単一で操作するイベントを登録
            dataGridView1.CellClick += DataGridView1_CellClick;
            dataGridView1.ShowCellToolTips = false; // ★ フォーカス時のツールチップを無効にする
            // No cell is current at the start; the check-all path in DataGridView1_CellClick reads
            // CurrentCell and relies on one being set.
            dataGridView1.CurrentCell = null;

            // チェックボックス列
            DataGridViewCheckBoxColumn chkCol = new DataGridViewCheckBoxColumn
            {
                HeaderText = "出力",
                Name = "SelectColumn",
                Width = 80,
                TrueValue = true,
                FalseValue = false
            };
            // 画像列
            DataGridViewImageColumn imgCol = new DataGridViewImageColumn
            {
                HeaderText = "地上写真(近景)",
                Name = "Photo",
                ImageLayout = DataGridViewImageCellLayout.Zoom
            };
            // A null NullValue makes photo cells without an image draw nothing instead of the
            // default missing-image picture.
            imgCol.DefaultCellStyle.NullValue = null;

            // チェックボックス列                       
            dataGridView1.Columns.Add(chkCol);
            // Columns must be added in the order of the HEADER_ constants; reordering them would
            // break every index-based access in this class and in both CSV files.
            dataGridView1.Columns["SelectColumn"].Width = 80;

            // 列定義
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

            // 写真
            dataGridView1.Columns.Add(imgCol);
            dataGridView1.Columns["Photo"].Width = 200;
            // A row height of 80 gives the Zoom-scaled photo column room to show a thumbnail.
            dataGridView1.RowTemplate.Height = 80;

            // ＨＥＡＤＥＲ セルの位置を調整
            dataGridView1.Columns["colNo"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colName"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns["DateColumn"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; // 設置年月日
            dataGridView1.Columns["colKnd"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns["colX"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colY"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colH"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridView1.Columns["colN"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns["colE"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView1.Columns["Photo"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // ＨＥＡＤＥＲ 読み取り専用の設定
            dataGridView1.Columns[HEADER_NUMB].ReadOnly = true;
            dataGridView1.Columns[HEADER_NAME].ReadOnly = true;
            dataGridView1.Columns[HEADER_DATE].ReadOnly = true;
            dataGridView1.Columns[HEADER_KIND].ReadOnly = true;
            dataGridView1.Columns[HEADER_X1].ReadOnly = true;
            dataGridView1.Columns[HEADER_Y1].ReadOnly = true;
            dataGridView1.Columns[HEADER_H1].ReadOnly = true;
            dataGridView1.Columns[HEADER_LAT].ReadOnly = true;
            dataGridView1.Columns[HEADER_LNG].ReadOnly = true;

            // Sorting is turned off, so the row order stays the CSV order, which is also the sheet
            // order Output_Click produces.
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            // EnableHeadersVisualStyles must be false for the dark blue header colours below to
            // take effect.
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkBlue;
            dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;

            // CalcZhy.blinit runs once here, before the Chg_XYH_to_LLH calls in the loading loop.
            CALC_ZHY.CalcZhy.blinit();

            // Any exception while reading, for example a row with fewer than eight fields, is
            // caught by the empty catch below; loading stops at that line and the rows already
            // added stay.
            if (File.Exists(hyoPath3) == true)
            {
                try
                {
                    // ヘッダ読み取り
                    using (StreamReader sr = new StreamReader(hyoPath3))
                    {
                        string line;
                        // lineno 0 is the header line of SLAMListHyotei.csv and is skipped.
                        int lineno = 0;
                        // 1行ずつ読み込み
                        while ((line = sr.ReadLine()) != null)
                        {
                            // 分割して表示
                            string[] array = line.Split(',');
                            // 新しい行を作って、その行をリストに追加する
                            var line_text = new List<string>();
                            // Fields are split on every comma with no quote handling; the grid
                            // uses fields 1 to 7 by HEADER_ index and ignores field 0, since every
                            // row starts ticked.
                            line_text.AddRange(array);
                            // ヘッダ行はスキップ
                            if (lineno > 0)
                            {
                                // 緯度経度変換
                                string Lat_sdms = "";
                                string Lng_sdms = "";


                                // The conversion runs only when X, Y and H are all numbers.
                                // Otherwise both latitude and longitude stay empty strings, and
                                // the N·E output later writes nothing for that point.
                                if (double.TryParse(line_text[HEADER_X1], out double x1) &&
                                    double.TryParse(line_text[HEADER_Y1], out double y1) &&
                                    double.TryParse(line_text[HEADER_H1], out double h1))
                                {
                                    double lat = 0;
                                    double lng = 0;
                                    double ell_hgt = 0;
                                    // 緯度経度変換
                                    CalcZhy.Chg_XYH_to_LLH(x1, y1, h1, out lat, out lng, out ell_hgt, i_Zkei);

                                    // 緯度を◯°◯’▽.▽▽▽▽▽″にして格納
                                    int d = (int)lat;
                                    // Example: lat 35.5 gives d 35, m (0.5 × 60) = 30 and s 0.0,
                                    // so the text becomes "35°30’00.00000″".
                                    int m = (int)((lat - d) * 60);
                                    double s = ((lat - d) * 60 - m) * 60;
                                    // Seconds that round to 60 carry into the minutes, and 60 minutes into the degrees.
                                    if (Math.Round(s, 5) >= 60) { s = 0; m++; if (m == 60) { m = 0; d++; } }
                                    // Carry trace: lat 35.99999999999 gives m 59 and s about
                                    // 59.99999996, which rounds to 60.00000, so s becomes 0, m
                                    // becomes 60 and then 0, and d becomes 36, giving
                                    // "36°00’00.00000″".
                                    Lat_sdms = d.ToString("00") + "°" + m.ToString("00") + "’" + s.ToString("00.00000") + "″";
                                    // 経度を◯°◯’▽.▽▽▽▽▽″にして格納
                                    d = (int)lng;
                                    m = (int)((lng - d) * 60);
                                    s = ((lng - d) * 60 - m) * 60;
                                    if (Math.Round(s, 5) >= 60) { s = 0; m++; if (m == 60) { m = 0; d++; } }
                                    // Longitude uses three-digit degrees, e.g. 139.25 gives
                                    // "139°15’00.00000″".
                                    Lng_sdms = d.ToString("000") + "°" + m.ToString("00") + "’" + s.ToString("00.00000") + "″";
                                }

                                // 地上写真ファイルパス (a photo keeps the extension it was added with)
                                string filePath = new[] { ".jpg", ".png", ".bmp" }.Select(x => imagePath + @"\" + line_text[HEADER_NUMB] + x).FirstOrDefault(File.Exists);
                                if (File.Exists(filePath))
                                {
                                    try
                                    {
                                        // The image is copied into a new Bitmap, so the grid does not
                                        // need the stream after it is closed.
                                        using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                                        using (Image loaded = Image.FromStream(fs))
                                        {
                                            Image img = new Bitmap(loaded);
                                            // Every loaded row starts ticked, so by default all
                                            // points are exported.
                                            int newRowIndex = dataGridView1.Rows.Add(
                                                true,
                                                line_text[HEADER_NUMB],
                                                line_text[HEADER_NAME],
                                                line_text[HEADER_DATE],
                                                line_text[HEADER_KIND],
                                                line_text[HEADER_X1],
                                                line_text[HEADER_Y1],
                                                line_text[HEADER_H1],
                                                Lat_sdms,
                                                Lng_sdms,
                                                img
                                            );
                                            // The Tag path is what ExportDataGridViewToCsv writes,
                                            // and what the viewer, AddPhoto and DeletePhoto read.
                                            dataGridView1.Rows[newRowIndex].Cells[HEADER_PHOTO].Tag = filePath;
                                        }
                                    }
                                    catch (FileNotFoundException)
                                    {
                                        // If the file disappears between the existence check and
                                        // the open, this point is not added to the grid at all.
                                        continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        // A photo file that cannot be read as an image leaves the
                                        // row without a photo.
                                        dataGridView1.Rows.Add(true, line_text[HEADER_NUMB], line_text[HEADER_NAME], line_text[HEADER_DATE], line_text[HEADER_KIND],
                                            line_text[HEADER_X1], line_text[HEADER_Y1], line_text[HEADER_H1], Lat_sdms, Lng_sdms, null);
                                    }
                                }
                                else
                                {
                                    // Rows without a photo have no Tag, so the export writes an
                                    // empty photo field and Output_Click inserts no picture.
                                    dataGridView1.Rows.Add(
                                        true,
                                        line_text[HEADER_NUMB],
                                        line_text[HEADER_NAME],
                                        line_text[HEADER_DATE],
                                        line_text[HEADER_KIND],
                                        line_text[HEADER_X1],
                                        line_text[HEADER_Y1],
                                        line_text[HEADER_H1],
                                        Lat_sdms,
                                        Lng_sdms,
                                        null
                                    );
                                }

                            }
                            lineno++;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }

            // フォーム終了時に画面サイズ設定の値を書き込む
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        }
        /// <summary>
        /// Records the cell of every mouse-down on a data cell; a right button shows the photo
        /// menu, and any other button on the photo column opens the photo from Tag in
        /// ImageViewerForm.
        /// </summary>
        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                clickedColumnIndex = e.ColumnIndex;
                clickedRowIndex = e.RowIndex;

                // ヘッダーは無視
                if (clickedColumnIndex < 0 || clickedRowIndex < 0)
                    return;

                // 右クリック判定
                if (e.Button == MouseButtons.Right)
                {
                    clickedColumnIndex = e.ColumnIndex;
                    clickedRowIndex = e.RowIndex;
                    // 右押下でメニュー表示
                    headerMenu.Show(Cursor.Position);
                }

                // セルの取得
                else if (clickedColumnIndex == HEADER_PHOTO)
                {
                    // A row without a photo has a null Tag, and File.Exists(null) is false, so
                    // nothing opens.
                    string photoPath = (string)dataGridView1.Rows[clickedRowIndex].Cells[clickedColumnIndex].Tag;
                    if (File.Exists(photoPath))
                    {
                        // The file is opened read-only; the image and the viewer are disposed when
                        // the modal dialog closes, so the file is not held afterward.
                        using (FileStream fs = new FileStream(photoPath, FileMode.Open, FileAccess.Read))
                        {
                            using Image originalImage = Image.FromStream(fs);
                            using ImageViewerForm viewer = new ImageViewerForm(originalImage);
                            viewer.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Stores the header click's indices and shows the photo menu on a right click, but only
        /// when both indices are not negative; the same fields feed AddPhoto and DeletePhoto.
        /// </summary>
        private void DataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                clickedColumnIndex = e.ColumnIndex;
                clickedRowIndex = e.RowIndex;

                // ヘッダーは無視
                if (clickedColumnIndex < 0 || clickedRowIndex < 0)
                    return;

                // 右クリック判定
                if (e.Button == MouseButtons.Right)
                {
                    clickedColumnIndex = e.ColumnIndex;
                    clickedRowIndex = e.RowIndex;
                    // ヘッダ右押下
                    headerMenu.Show(Cursor.Position);
                }

            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// A click on the header of column 0 (row index below zero) ticks every row.
        /// </summary>
        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // チェックボックス列のヘッダークリックかを判定
            if (e.RowIndex < 0 && e.ColumnIndex == 0)
            {
                // When CurrentCell is null, reading its RowIndex throws, and the empty catch ends
                // the handler with no box ticked.
                try
                {
                    // すべてのチェックボックスをONにする
                    // 現在のセルの行番号を一時保存
                    int currentRowIndex = dataGridView1.CurrentCell.RowIndex;

                    // 一時的にセルカーソルを移動させて強制解除（C#の回避策）
                    dataGridView1.CurrentCell = dataGridView1[1, currentRowIndex];

                    // Moving the current cell off column 0 first ends any edit of a tick box, so
                    // the values set in the loop are the ones shown.
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        if (!row.IsNewRow) // 最終行（新規入力用）は除外
                        {
                            row.Cells[0].Value = true;
                        }
                    }
                    // カーソルを元に戻す
                    dataGridView1.CurrentCell = dataGridView1[0, currentRowIndex];
                }
                catch (Exception ex) { }
            }
        }
        /// <summary>
        /// 地上写真追加/変更メソッド
        /// </summary>
        private void AddPhoto()
        {
            // Copies a chosen image into imagePath as point number plus extension, replaces the
            // previous photo file of the row at clickedRowIndex, and shows the new one in that
            // row.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "画像ファイル (*.jpg)|*.jpg|" +
                                    "画像ファイル (*.png)|*.png|" +
                                    "画像ファイル (*.bmp)|*.bmp|" +
                                    "すべてのファイル (*.*)|*.*";
            openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            // lastDirectory overrides the MyPictures setting above; it starts as MyPictures and
            // then holds the folder of the last chosen file for this form instance.
            openFileDialog.InitialDirectory = lastDirectory;
            openFileDialog.Title = "地上写真の選択";
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string mydocp = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                string selectedFilePath = openFileDialog.FileName;

                // 最後に選択されたフォルダを保存
                lastDirectory = Path.GetDirectoryName(selectedFilePath);

                // フォルダパスを除く
                string filename = Path.GetFileName(selectedFilePath);
                // The extension is kept, e.g. choosing a.png for point 12 copies it to
                // imagePath\12.png.
                string extension = Path.GetExtension(selectedFilePath); // ファイル拡張子取得

                // 対象セルから画像がすでにあるなら、ファイルを削除しておく
                string oldphotoPath = (string)dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
                // The old file is deleted before the copy, because a different extension would
                // give a different name and both files would remain; if IsFile_Check reports it,
                // nothing changes.
                if (File.Exists(oldphotoPath))
                {
                    filecheck filecheck = new filecheck();
                    // ファイル使用中かどうか
                    if (filecheck.IsFile_Check(oldphotoPath))
                    {
                        // ファイルが開かれている時にエラー
                        TorviRelMessageBox2 lgmsg = new TorviRelMessageBox2(0, 1, "コピー先フォルダ内の地上写真ファイルが開かれています。ご確認ください。\n" + oldphotoPath, "確認");
                        lgmsg.ShowDialog();
                        return;
                    }
                    else
                    {
                        // 使用中でない時はファイル削除
                        File.Delete(oldphotoPath);
                    }
                }
                // ファイルのコピー先パス (プロジェクトフォルダ)
                string copyPath = imagePath + @"\" + dataGridView1.Rows[clickedRowIndex].Cells[HEADER_NUMB].Value?.ToString() + extension;
                // The image is read back from the copy, not the chosen file, so the grid shows the
                // same file that the export will insert.
                try
                {
                    // ファイルの上書きコピーを実行
                    File.Copy(selectedFilePath, copyPath, true);

                    // 新しい画像でDataGridViewセルを更新
                    using (FileStream fs = new FileStream(copyPath, FileMode.Open, FileAccess.Read))
                    using (Image loaded = Image.FromStream(fs))
                    {
                        // The Bitmap copy outlives the stream, which leaves copyPath free to be
                        // deleted later by DeletePhoto or a later AddPhoto.
                        Image originalImage = new Bitmap(loaded);
                        dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = originalImage;
                        dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = copyPath;
                    }
                }
                catch (Exception ex)
                {
                    // The old photo is already deleted, so the row is left without one.
                    dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = null;
                    dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = null;
                    new TorviRelMessageBox2(0, 1, "地上写真を読み込めませんでした。\n" + selectedFilePath + "\n" + ex.Message, "確認").ShowDialog();
                }
            }
        }
        /// <summary>
        /// 地上写真削除メソッド
        /// </summary>
        private void DeletePhoto()
        {
            // Removes the photo of the row at clickedRowIndex: without a Tag path it only reports
            // that no photo is set; otherwise the user confirms, and the file is deleted unless
            // IsFile_Check reports it.
            object photoPath = dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
            if (photoPath == null || string.IsNullOrWhiteSpace(photoPath.ToString()))
            {
                TorviRelMessageBox lgmsg = new TorviRelMessageBox(1, 1, "点番号 [" +
                                            dataGridView1.Rows[clickedRowIndex].Cells[HEADER_NUMB].Value?.ToString() + "]の地上写真は未設定です。", "確認");
                lgmsg.ShowDialog();
                return;
            }
            
            TorviRelMessageBox2 lgmsgb = new TorviRelMessageBox2(1, 0, "点番号 [" +
                            dataGridView1.Rows[clickedRowIndex].Cells[HEADER_NUMB].Value?.ToString() + "]の地上写真情報を削除します。\nよろしいですか？", "確認");

            // はいの場合はクリア処理続行
            if (lgmsgb.ShowDialog() == DialogResult.OK)
            {
                string photofile = (string)dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag;
                // The in-use check comes before the cell is cleared, so a refused delete leaves
                // both the row and the file untouched.
                if (File.Exists(photofile) && new filecheck().IsFile_Check(photofile))
                {
                    new TorviRelMessageBox2(0, 1, "コピー先フォルダ内の地上写真ファイルが開かれています。ご確認ください。\n" + photofile, "確認").ShowDialog();
                    return;
                }
                // 画像の取り消し
                dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Value = null;
                // フォルダの中の画像を削除
                if (File.Exists(photofile))
                {
                    // ファイル削除
                    File.Delete(photofile);
                }
                // Clearing Tag makes the next export write an empty photo field, so Output_Click
                // inserts no picture for this row.
                dataGridView1.Rows[clickedRowIndex].Cells[HEADER_PHOTO].Tag = null;
            }
        }
        /// <summary>
        /// Writes the header texts and then one line per row. The last column writes the cell's Tag
        /// (the photo path) instead of its image. Every other column writes Value as text, with
        /// null as empty, so a ticked row starts with "True" and an unticked one with "False". The
        /// file is overwritten on each call.
        /// </summary>
        private void ExportDataGridViewToCsv(DataGridView dgv, string filePath)
        {
            StringBuilder sb = new StringBuilder();

            // ヘッダー行の追加
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                sb.Append(EscapeCsv(dgv.Columns[i].HeaderText));
                if (i < dgv.Columns.Count - 1)
                    sb.Append(",");
            }
            sb.AppendLine();

            // データ行の追加
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // AllowUserToAddRows is false, so no new row exists; the check only matters if
                // that setting changes.
                if (!row.IsNewRow) // 空行を除外
                {
                    for (int i = 0; i < dgv.Columns.Count; i++)
                    {
                        if (i < dgv.Columns.Count - 1)
                        {
                            // Text such as 35°30’00.00000″ passes through unchanged, because it
                            // contains no comma, quote or newline.
                            sb.Append(EscapeCsv(row.Cells[i].Value?.ToString() ?? ""));
                            sb.Append(",");
                        }
                        else
                        {
                            // 地上写真の場合は、address
                            sb.Append(EscapeCsv(row.Cells[i].Tag?.ToString() ?? ""));
                        }
                    }
                    sb.AppendLine();
                }
            }

            // 書き込み
            File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(true)); // BOM付きUTF-8
        }
        /// <summary>
        /// Quotes a field that contains a quote, comma or newline and doubles its quotes, e.g. a"b
        /// becomes "a""b"; other values are returned as they are, and value must not be null.
        /// </summary>
        private string EscapeCsv(string value)
        {
            if (value.Contains("\"") || value.Contains(",") || value.Contains("\n"))
            {
                value = "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        // 戻るボタンでフォームを閉じる
        private void Cancel_Click(object sender, EventArgs e)
        {
            // Closing the form runs MainForm_FormClosing, which saves the grid and the settings.
            this.Close();
        }
        /// <summary>
        /// Runs on every close, whether through the Cancel button or the window's close box.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // フォームが閉じる際にDialogResultをキャンセルに設定
            if (this.Modal) // モーダルフォームの場合にのみ設定
            {
                // Modal is true only when the form was opened with ShowDialog; the result is then
                // Cancel however the form was closed.
                this.DialogResult = DialogResult.Cancel;
            }

            // グリッドのチェック状態、画像ファイル初期化
            ExportDataGridViewToCsv(dataGridView1, csvPath3);

            // The ini path is rebuilt from RecordNo in the same way the constructor builds it.
            string mydocp = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string iniPath = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";
            IniFile xlsInifile = new IniFile(iniPath);

            // 画面サイズの保存
            int wWidth = this.Width;
            int wHeight = this.Height;
            // Saved on every close; when the form is maximized, the maximized size is what gets
            // stored.
            xlsInifile.Write("XLSX03", "formWidth", wWidth.ToString());
            xlsInifile.Write("XLSX03", "formHeight", wHeight.ToString());

            // 出力方式をini書き込み
            if (radioButton_XY.Checked == true)
            {
                // "1" for X・Y and "0" for N・E, the two values the constructor checks.
                xlsInifile.Write("XLSX03", "radioButton", "1");
            }
            else
            {
                xlsInifile.Write("XLSX03", "radioButton", "0");
            }
        }
        // 標定点をExcelに追加出力する
        private void Output_Click(object sender, EventArgs e)
        {
            // 実行ファイルの場所
            string ExeFileFolderPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Builds the workbook from the template in the Data folder beside the executable and
            // saves it in My Documents under a name taken from Sagyo, e.g. Sagyo "A1" gives
            // 【様式第３】標定点明細表_(A1).xlsx.
            string mydocp = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string iniPath = mydocp + @"\TPHD\QuataRen\" + RecordNo.ToString("D5") + @"\QuataRen.ini";

            // テンプレートパス
            string templatePath = ExeFileFolderPath + @"\Data\【様式第３】標定点明細表.xlsx";
            // Excel出力パス
            string sagyo = IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath);
            string excelPath = mydocp + @"\【様式第３】標定点明細表_(" + sagyo + ").xlsx";
            // 出力ファイルが開かれているか調べる
            if (File.Exists(excelPath))
            {
                // An existing output file that IsFile_Check reports stops the export before
                // anything is overwritten.
                filecheck filecheck = new filecheck();
                // ファイル使用中かどうか
                if (filecheck.IsFile_Check(excelPath))
                {
                    // ファイルが開かれている時にエラー
                    TorviRelMessageBox2 lgmsg = new TorviRelMessageBox2(0, 1, "出力先のファイルが開かれています。ご確認ください。（出力先：マイドキュメント）\n" + excelPath, "確認");
                    lgmsg.ShowDialog();
                    return;
                }
            }
            // テンプレートファイルコピー発生した名前で出力
            try
            {
                // The template is copied over any previous output with the same name.
                File.Copy(templatePath, excelPath, true);
            }
            catch (IOException ex)
            {
                // An IOException, such as a missing template, stops the export with a message
                // before Excel is started.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }

            // CSVファイルの出力
            ExportDataGridViewToCsv(dataGridView1, csvPath3);

            // Declared outside the try so that finally can close and release them; success tells
            // finally whether the normal path has already done so.
            Microsoft.Office.Interop.Excel.Application excel = null;
            Microsoft.Office.Interop.Excel.Workbook wb = null;
            Microsoft.Office.Interop.Excel.Worksheet outputSheet = null;
            bool success = false;

            try
            {
                // Excel生成
                excel = new Microsoft.Office.Interop.Excel.Application();
                // Excel runs hidden, and Workbooks.Open works on the copy, so the template file
                // itself is never changed.
                excel.Visible = false;
                wb = excel.Workbooks.Open(excelPath);

                // テンプレートシート取得
                Microsoft.Office.Interop.Excel.Worksheet templateSheet = wb.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                // The template must contain a sheet named フォーム. Without it the outer catch reports
                // the failure, and finally closes Excel.
                if (templateSheet == null)
                {
                    throw new Exception("コピー元シート[フォーム]が見つかりません。");
                }

                // テンプレートシートをコピー
                templateSheet.Copy(After: wb.Sheets[wb.Sheets.Count]);
                // Copy with After set to the last sheet places the copy at the end, so
                // wb.Sheets[Count] is the new sheet.
                outputSheet = (Microsoft.Office.Interop.Excel.Worksheet)wb.Sheets[wb.Sheets.Count];
                outputSheet.Name = "様式第３_P1";
                // Sheets go from [フォーム] to [フォーム, P1] and then, after this move, to [P1, フォーム];
                // each later page is copied after フォーム and フォーム is moved back last, so pages stay
                // in order P1, P2, and so on.
                templateSheet.Move(After: wb.Sheets[wb.Sheets.Count]);

                // 出力シートをアクティブにする
                Microsoft.Office.Interop.Excel.Worksheet ws = outputSheet;
                ws.Activate();

                // CSVファイル読み込み
                try
                {
                    // Tenkenman and Sagyoman are written to cells (8,22) and (6,22) of each sheet
                    // that receives a point.
                    string tenken = IniFileReader.ReadValue("QuataRen", "Tenkenman", "", iniPath);
                    string sagyom = IniFileReader.ReadValue("QuataRen", "Sagyoman", "", iniPath);

                    // CSV固定➡条件で動的に可変とする csvPath3
                    using (StreamReader sr = new StreamReader(csvPath3))
                    {
                        string line;
                        int lineno = 0;     // 出力CSVの行数保持
                        int pageNo = 1;
                        // headno counts every CSV line, ticked or not, so headno 0 is the header;
                        // lineno counts points on the current sheet.
                        int headno = 0;     // CSV決められている通りの行数

                        // 1行ずつ読み込み
                        while ((line = sr.ReadLine()) != null)
                        {
                            // 分割して表示
                            string[] array = line.Split(',');
                            // 新しい行を作って、その行をリストに追加する
                            var line_text = new List<string>();
                            // The first ticked row fills P1 and each later ticked row gets its own
                            // new sheet, so three ticked rows give 様式第３_P1, _P2 and _P3.
                            line_text.AddRange(array);
                            // ヘッダ行以外の行／[出力]が✔の場合
                            if (headno > 0 && (string.Equals(line_text[HEADER_SELT], "True", StringComparison.OrdinalIgnoreCase)))
                            {
                                // ２ページ目以降はシートaコピー
                                if (lineno > 0)
                                {
                                    // ページ番号
                                    pageNo++;
                                    // テンプレートシート取得
                                    Microsoft.Office.Interop.Excel.Worksheet templateSheet2 = wb.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                                    if (templateSheet2 == null)
                                    {
                                        throw new Exception("コピー元シート[フォーム]が見つかりません。");
                                    }

                                    // テンプレートシートをコピー
                                    templateSheet2.Copy(After: wb.Sheets[wb.Sheets.Count]);
                                    outputSheet = (Microsoft.Office.Interop.Excel.Worksheet)wb.Sheets[wb.Sheets.Count];
                                    string sheetName = "様式第３_P" + pageNo.ToString();
                                    outputSheet.Name = sheetName;
                                    templateSheet2.Move(After: wb.Sheets[wb.Sheets.Count]);

                                    // 出力シートをアクティブにする
                                    ws = outputSheet;
                                    ws.Activate();
                                    // lineno is reset here and then raised to 1 at the end of this
                                    // row, which makes the next ticked row start a new sheet
                                    // again.
                                    lineno = 0;
                                }

                                // 測地系設定
                                outputSheet.Cells[4, 17] = Sokuchi;
                                outputSheet.Cells[5, 17] = Geoid;

                                // 各データ出力
                                outputSheet.Cells[ 6, 6] = Chiku;
                                // Empty date and kind fields leave the template's cells as they
                                // are.
                                if (!string.IsNullOrEmpty(line_text[HEADER_DATE]))
                                {
                                    outputSheet.Cells[ 6, 15] = line_text[HEADER_DATE];
                                }
                                outputSheet.Cells[ 6, 22] = sagyom;
                                outputSheet.Cells[ 8, 6] = Keiro;
                                if (!string.IsNullOrEmpty(line_text[HEADER_KIND]))
                                {
                                    outputSheet.Cells[ 8, 15] = line_text[HEADER_KIND];
                                }
                                outputSheet.Cells[ 8, 22] = tenken;
                                // The point name and Zkei are written even when they are empty.
                                outputSheet.Cells[12, 2] = line_text[HEADER_NAME];
                                outputSheet.Cells[12, 6] = Zkei;

                                // The radio button is read when the button is clicked: X・Y writes
                                // the CSV's X and Y text and N・E writes the converted DMS text,
                                // both into cells (12,11) and (12,17).
                                if (radioButton_XY.Checked == true)
                                {
                                    // X
                                    if (!string.IsNullOrEmpty(line_text[HEADER_X1]))
                                    {
                                        outputSheet.Cells[12, 11] = line_text[HEADER_X1];
                                    }
                                    // Y
                                    if (!string.IsNullOrEmpty(line_text[HEADER_Y1]))
                                    {
                                        outputSheet.Cells[12, 17] = line_text[HEADER_Y1];
                                    }
                                }
                                else
                                {
                                    // 緯度
                                    if (!string.IsNullOrEmpty(line_text[HEADER_LAT]))
                                    {
                                        outputSheet.Cells[12, 11] = line_text[HEADER_LAT];
                                    }
                                    // 経度
                                    if (!string.IsNullOrEmpty(line_text[HEADER_LNG]))
                                    {
                                        outputSheet.Cells[12, 17] = line_text[HEADER_LNG];
                                    }
                                }
                                // 標高
                                if (!string.IsNullOrEmpty(line_text[HEADER_H1]))
                                {
                                    // H is written as a number; a non-empty value that is not a
                                    // number makes double.Parse throw a FormatException, which
                                    // ends the export through the outer catch.
                                    outputSheet.Cells[12, 23] = double.Parse(line_text[HEADER_H1]);
                                }

                                // 地上写真をExcel出力
                                string filePath = line_text[HEADER_PHOTO];
                                // 地上写真の出力
                                if (File.Exists(filePath))
                                {
                                    // The photo path is the last CSV field; the frame is B15:Z38,
                                    // i.e. cells (15,2) to (38,26).
                                    try
                                    {
                                        // 図枠の指定
                                        Microsoft.Office.Interop.Excel.Range insertRange = outputSheet.Range[outputSheet.Cells[15, 2], outputSheet.Cells[38, 26]];
                                        float left = (float)insertRange.Left;
                                        float top = (float)insertRange.Top;
                                        float width = (float)insertRange.Width;
                                        float height = (float)insertRange.Height;

                                        // 画像を挿入
                                        var shape = outputSheet.Shapes.AddPicture(
                                            filePath,
                                            Microsoft.Office.Core.MsoTriState.msoFalse, // ファイルにリンクしない
                                            Microsoft.Office.Core.MsoTriState.msoTrue,  // ブックと一緒に保存
                                            this.Left, this.Top, -1, -1);       // 左, 上, 幅, 高さ（-1で原寸表示）

                                        // AddPicture with width and height -1 inserts the picture
                                        // at its original size at the form's Left and Top; that
                                        // size is read back to compute the scale.
                                        float imgWidth = shape.Width;
                                        float imgHeight = shape.Height;

                                        // 図枠にアスペクト比を維持しつつ収まるスケーリング比を計算
                                        float scale = Math.Min(width / imgWidth, height / imgHeight);

                                        // Example: a 600 by 400 point frame and a 1200 by 900
                                        // image give scale = min(0.5, 0.444) = 0.444, about 527 by
                                        // 394 after subtracting 6; with the ratio locked, each
                                        // assignment also adjusts the other side, so the picture
                                        // stays in proportion.
                                        shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                                        shape.Width = imgWidth * scale - 6;
                                        shape.Height = imgHeight * scale - 6;

                                        // 図枠の中央に配置
                                        shape.Left = left + (width - shape.Width) / 2;
                                        // In the example, a picture about 527 points wide in a
                                        // 600-point frame starts about 36 points from the frame's
                                        // left edge.
                                        shape.Top = top + (height - shape.Height) / 2;
                                        // Unlocking after sizing leaves later manual resizing
                                        // free, and xlMoveAndSize makes the picture move and
                                        // resize with the cells under it.
                                        shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                                        shape.Placement = XlPlacement.xlMoveAndSize;
                                    }
                                    catch (COMException ex)
                                    {
                                        // A failed picture insert is only logged to the console;
                                        // the sheet stays without a photo and the export goes on.
                                        Console.WriteLine("COM例外: " + ex.Message);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("一般例外: " + ex.Message);
                                    }
                                }

                                // 試用版の場合- 印刷エリアの設定を行い、透かしを設定する
                                if (LisenceOK_Flg == false)
                                {
                                    // シート設定
                                    outputSheet.PageSetup.PrintArea = "A1:Z38";

                                    // 範囲指定（例：A1から図形を挿入したい範囲）
                                    // printAreaのセル範囲を取得
                                    Microsoft.Office.Interop.Excel.Range printArea = outputSheet.get_Range(outputSheet.PageSetup.PrintArea);

                                    // The print area A1:Z38 ends at the same column Z and row 38
                                    // as the photo frame; its corner cells give the bounds in
                                    // points.
                                    Microsoft.Office.Interop.Excel.Range topLeftCell     = printArea.Cells[1, 1];
                                    Microsoft.Office.Interop.Excel.Range bottomRightCell = printArea.Cells[printArea.Rows.Count, printArea.Columns.Count];

                                    // 左上と右下のセル座標を取得（ポイント単位）L“A1:N20”を例にとる
                                    float left = (float)topLeftCell.Left;                                   // A1の左端
                                    float top = (float)topLeftCell.Top;                                     // A1の上端
                                    float right = (float)bottomRightCell.Left + (float)bottomRightCell.Width; // N20の右端
                                    float bottom = (float)bottomRightCell.Top + (float)bottomRightCell.Height; // N20の下端

                                    // 範囲の中心点を求める
                                    float centerX = left + (right - left) / 2f;
                                    // Example: left 0, right 800, top 0 and bottom 1000 give a
                                    // centre of (400, 500).
                                    float centerY = top + (bottom - top) / 2f;

                                    // 図形を中心位置に挿入（TextSeibtは文字数に影響受ける)
                                    var txt = outputSheet.Shapes.AddTextEffect(
                                                            Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1, // WordArtスタイル
                                                            "サンプル",                                  // 表示テキスト
                                                            "ＭＳ Ｐゴシック",                           // フォント名
                                                            100,                                        // フォントサイズ
                                                            Microsoft.Office.Core.MsoTriState.msoFalse, // 太字
                                                            Microsoft.Office.Core.MsoTriState.msoFalse, // 斜体
                                                            0,                                          // 位置X（後で補正）
                                                            0);                                         // 位置Y（後で補正）

                                    // 中心に配置（図形の幅・高さの半分を引いて調整）
                                    txt.Left = centerX - txt.Width / 2;
                                    // The text shape is created at 0,0 because its size is known
                                    // only after creation; subtracting half its width and height
                                    // then centres it on the print area.
                                    txt.Top = centerY - txt.Height / 2;
                                    // 色と視覚設定
                                    txt.Fill.Transparency = 0.9f; // 薄く見せる
                                    txt.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;       // 枠線非表示
                                    txt.Rotation = 315f;                   // 必要なら回転も可能

                                    // ワークシートを保護
                                    outputSheet.Protect("PASSWORD_PLACEHOLDER", true, true, true);
                                }
                                // lineno grows only for ticked rows; unticked rows only advance
                                // headno.
                                lineno++;
                            }
                            headno++;
                        }

                        // 元の「フォーム」シートを削除
                        templateSheet = wb.Sheets["フォーム"] as Microsoft.Office.Interop.Excel.Worksheet;
                        // アラートを無効
                        excel.DisplayAlerts = false;
                        // Deleting フォーム leaves only the 様式第３_P pages, and with DisplayAlerts off
                        // Excel asks for no confirmation; if no row is ticked, P1 stays as a blank
                        // copy of the template.
                        templateSheet.Delete();

                        // 試用版の場合ワークブックを保護する 
                        if (LisenceOK_Flg == false)
                        {
                            //ブックの保護
                            // 第１引数：パスワード
                            // 第２引数：構造を保護するかどうか（シートの追加・削除を禁止）
                            // 第３引数：ウィンドウを保護するかどうか（ウィンドウ移動・サイズ変更を禁止）
                            wb.Protect("PASSWORD_PLACEHOLDER", true, false);
                        }

                        // アラートを復帰
                        excel.DisplayAlerts = true;
                    }
                }
                catch (Exception ex)
                {
                    // Rethrowing hands the error to the outer catch, which shows the message and
                    // lets finally close Excel without saving.
                    throw;
                }

                // A failure while filling reaches the outer catch, so a partly filled workbook is
                // never saved.
                wb.Save();

                // ファイル保存に不具合があるかもしれないので、２段階目処理
                try
                {
                    // Close(false) loses nothing here because Save has just run; Excel then quits
                    // and the COM references are released.
                    if (wb != null)
                        wb.Close(false);

                    // Excelアプリケーションの終了
                    if (excel != null)
                        excel.Quit();

                    // COMオブジェクト解放
                    ReleaseComObject(outputSheet);
                    ReleaseComObject(wb);
                    ReleaseComObject(excel);

                    // success is set only after cleanup, so finally repeats the close, quit and
                    // release if any step above throws.
                    success = true;
                    // The completion dialog receives excelPath both in its message and as its last
                    // argument.
                    TorviRelMessageBox3 lgmsg = new TorviRelMessageBox3(0, 0, "データ出力完了（出力先：マイドキュメント）\n[" + excelPath + "]", excelPath);
                    lgmsg.ShowDialog();

                    return;
                }
                catch (Exception ex)
                {
                    // A failure in this cleanup ends the click with no message; success is still
                    // false, so finally tries the close, quit and release again.
                    return;
                }
            }
            catch (Exception ex)
            {
                // The message includes ex.Message, for example the missing フォーム sheet text thrown
                // above.
                new TorviRelMessageBox2(0, 1, "データ出力に失敗しました。\n" + ex.Message, "確認").ShowDialog();
                return;
            }
            finally
            {
                // Runs after any failure before success was set, so a failed export still closes
                // the workbook without saving, quits Excel and releases the references.
                if (!success)
                {
                    if (wb != null)
                        wb.Close(false);

                    // Excelアプリケーションの終了
                    if (excel != null)
                        excel.Quit();

                    // COMオブジェクト解放
                    ReleaseComObject(outputSheet);
                    ReleaseComObject(wb);
                    ReleaseComObject(excel);
                }
            }
        }

        /// <summary>
        /// Releases one COM reference; a null obj is skipped and any exception is swallowed, so the
        /// remaining releases in the caller still run.
        /// </summary>
        private static void ReleaseComObject(object obj)
        {
            try
            {
                if (obj != null)
                    Marshal.ReleaseComObject(obj);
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
        /// Draws text in translucent red, rotated -30 degrees about the centre of an 800 by 600
        /// white bitmap, and saves it as a PNG at path.
        /// </summary>
        private static void CreateWatermarkImage(string path, string text)
        {
            // サイズ800x600
            int width = 800;
            int height = 600;

            using (Bitmap bitmap = new Bitmap(width, height))
            {
                // In the brush below, alpha 50 out of 255 makes the red text about 20 percent
                // opaque.
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // 白背景にする（透明の場合はColor.Transparent）
                    g.Clear(Color.White);

                    // フォント設定
                    using (System.Drawing.Font font = new System.Drawing.Font("MS Gothic", 48, FontStyle.Bold))
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(50, Color.Red))) // 半透明の赤
                    {
                        // 中央に文字列を斜めに描画
                        g.TranslateTransform(width / 2, height / 2);
                        // －３０度回転
                        g.RotateTransform(-30);
                        // After the translate and rotate, (-200, -50) is measured from the centre
                        // (400, 300) along the rotated axes.
                        g.DrawString(text, font, brush, -200, -50); // 多少ずれ補正
                    }
                }

                // The save happens after the Graphics object is disposed, so all drawing is
                // complete in the bitmap.
                bitmap.Save(path, ImageFormat.Png); // PNGで保存（透明対応既定）
            }
        }

        /// <summary>
        /// Ticks every row, like a click on the tick column's header, but without needing a current
        /// cell.
        /// </summary>
        private void button_checkON_Click(object sender, EventArgs e)
        {
            try
            {
                // すべてのチェックボックスをONにする
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow) // 最終行（新規入力用）は除外
                    {
                        row.Cells[0].Value = true;
                    }
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Unticks every row; unticked rows are written as False and skipped by Output_Click.
        /// </summary>
        private void button_checkOFF_Click(object sender, EventArgs e)
        {
            try
            {
                // すべてのチェックボックスをOFFにする
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    if (!row.IsNewRow) // 最終行（新規入力用）は除外
                    {
                        row.Cells[0].Value = false;
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Designer component container; Dispose disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button Output;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Label label_Zkei;
        private System.Windows.Forms.Label label_Chiku;
        private System.Windows.Forms.Label label_Keiro;
        private System.Windows.Forms.RadioButton radioButton_XY;
        private System.Windows.Forms.RadioButton radioButton_NE;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_checkON;
        private System.Windows.Forms.Button button_checkOFF;

        /// <summary>
        /// Disposes components only when disposing is true, then lets the base form dispose its
        /// controls.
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
        /// Designer layout of the buttons, labels, radio buttons and grid; the Cancel button also
        /// carries DialogResult Cancel, and the constructor later changes the grid's header size
        /// mode to DisableResizing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xlsx03Hyoteidetail));
            this.Cancel = new System.Windows.Forms.Button();
            this.Output = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.label_Zkei = new System.Windows.Forms.Label();
            this.label_Chiku = new System.Windows.Forms.Label();
            this.label_Keiro = new System.Windows.Forms.Label();
            this.radioButton_XY = new System.Windows.Forms.RadioButton();
            this.radioButton_NE = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.button_checkON = new System.Windows.Forms.Button();
            this.button_checkOFF = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(1356, 12);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(186, 56);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "戻る";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // Output
            // 
            this.Output.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Output.Location = new System.Drawing.Point(1164, 12);
            this.Output.Name = "Output";
            this.Output.Size = new System.Drawing.Size(186, 56);
            this.Output.TabIndex = 0;
            this.Output.Text = "ファイル出力";
            this.Output.UseVisualStyleBackColor = true;
            this.Output.Click += new System.EventHandler(this.Output_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(0, 80);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(1554, 540);
            this.dataGridView1.TabIndex = 22;
            // 
            // label_Zkei
            // 
            this.label_Zkei.AutoSize = true;
            this.label_Zkei.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label_Zkei.Location = new System.Drawing.Point(12, 12);
            this.label_Zkei.Name = "label_Zkei";
            this.label_Zkei.Size = new System.Drawing.Size(74, 21);
            this.label_Zkei.TabIndex = 23;
            this.label_Zkei.Text = "座標系：";
            // 
            // label_Chiku
            // 
            this.label_Chiku.AutoSize = true;
            this.label_Chiku.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label_Chiku.Location = new System.Drawing.Point(185, 12);
            this.label_Chiku.Name = "label_Chiku";
            this.label_Chiku.Size = new System.Drawing.Size(74, 21);
            this.label_Chiku.TabIndex = 24;
            this.label_Chiku.Text = "地区名：";
            // 
            // label_Keiro
            // 
            this.label_Keiro.AutoSize = true;
            this.label_Keiro.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label_Keiro.Location = new System.Drawing.Point(12, 47);
            this.label_Keiro.Name = "label_Keiro";
            this.label_Keiro.Size = new System.Drawing.Size(74, 21);
            this.label_Keiro.TabIndex = 25;
            this.label_Keiro.Text = "経路名：";
            // 
            // radioButton_XY
            // 
            this.radioButton_XY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_XY.AutoSize = true;
            this.radioButton_XY.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.radioButton_XY.Location = new System.Drawing.Point(990, 12);
            this.radioButton_XY.Name = "radioButton_XY";
            this.radioButton_XY.Size = new System.Drawing.Size(165, 25);
            this.radioButton_XY.TabIndex = 4;
            this.radioButton_XY.TabStop = true;
            this.radioButton_XY.Text = "X・Y (平面直角座標)";
            this.radioButton_XY.UseVisualStyleBackColor = true;
            // 
            // radioButton_NE
            // 
            this.radioButton_NE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButton_NE.AutoSize = true;
            this.radioButton_NE.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.radioButton_NE.Location = new System.Drawing.Point(991, 43);
            this.radioButton_NE.Name = "radioButton_NE";
            this.radioButton_NE.Size = new System.Drawing.Size(118, 25);
            this.radioButton_NE.TabIndex = 5;
            this.radioButton_NE.TabStop = true;
            this.radioButton_NE.Text = "N・E (経緯度)";
            this.radioButton_NE.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(911, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 28;
            this.label1.Text = "出力方式";
            // 
            // button_checkON
            // 
            this.button_checkON.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_checkON.Location = new System.Drawing.Point(526, 12);
            this.button_checkON.Name = "button_checkON";
            this.button_checkON.Size = new System.Drawing.Size(186, 56);
            this.button_checkON.TabIndex = 2;
            this.button_checkON.Text = "全チェックON";
            this.button_checkON.UseVisualStyleBackColor = true;
            this.button_checkON.Click += new System.EventHandler(this.button_checkON_Click);
            // 
            // button_checkOFF
            // 
            this.button_checkOFF.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_checkOFF.Location = new System.Drawing.Point(718, 12);
            this.button_checkOFF.Name = "button_checkOFF";
            this.button_checkOFF.Size = new System.Drawing.Size(186, 56);
            this.button_checkOFF.TabIndex = 3;
            this.button_checkOFF.Text = "全チェックOFF";
            this.button_checkOFF.UseVisualStyleBackColor = true;
            this.button_checkOFF.Click += new System.EventHandler(this.button_checkOFF_Click);
            // 
            // xlsx03Hyoteidetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1554, 631);
            this.Controls.Add(this.button_checkOFF);
            this.Controls.Add(this.button_checkON);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButton_NE);
            this.Controls.Add(this.radioButton_XY);
            this.Controls.Add(this.label_Keiro);
            this.Controls.Add(this.label_Chiku);
            this.Controls.Add(this.label_Zkei);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Output);
            this.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "xlsx03Hyoteidetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "標定点明細表";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
