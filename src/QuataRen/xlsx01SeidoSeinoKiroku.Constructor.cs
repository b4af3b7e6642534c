using System;
using System.Windows.Forms;
namespace QuataRen
{
public partial class xlsx01SeidoSeinoKiroku : Form
{
// Record number and licence flag, static as in the sibling forms.
private static int RecordNo;
private static bool LisenceOK_Flg;

private System.ComponentModel.IContainer components = null;
// Numbers the point columns from 1.
private int RetsuCnt = 1;
// The point column that the right-click menu acts on.
private int clickedColumnIndex = -1;
private string lastDirectory = "";
private bool isTextVisible = false;
private bool button_Hyotei_Flg = false;
private bool button_Kensyo_Flg = false;

// Grid rows 0-6 hold each point's items; rows 7 and below its imported heights.
private static readonly string[] ItemNames = { "基準標高", "標識", "直径", "点数", "点密度", "平均値", "標準偏差" };

public xlsx01SeidoSeinoKiroku(int Rno, bool Flg)
{
RecordNo = Rno;
LisenceOK_Flg = Flg;

InitializeComponent();

string recordDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\TPHD\QuataRen\" + RecordNo.ToString("D5");
string iniPath = recordDir + @"\QuataRen.ini";

Text = "TorviRel Report [" + Common.IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniPath) + "] - LiDAR SLAM 機器精度・性能試験記録";
if (!LisenceOK_Flg)
{
Text += "(出力制限有り)";
}

// Column 0 holds the item labels and the height numbers; each point is one column after it.
dataGridView1.AllowUserToAddRows = false;
dataGridView1.AllowUserToDeleteRows = false;
dataGridView1.RowHeadersVisible = false;
int labelColumn = dataGridView1.Columns.Add("col0", "項目");
dataGridView1.Columns[labelColumn].ReadOnly = true;
dataGridView1.Columns[labelColumn].Frozen = true;
dataGridView1.Columns[labelColumn].SortMode = DataGridViewColumnSortMode.NotSortable;
foreach (string item in ItemNames)
{
dataGridView1.Rows.Add(item);
}

// The histogram counts differences below zero, so its range may be negative; the pitch must be
// above zero.
numericUpDownMin.Minimum = -1;
numericUpDownMax.Minimum = -1;
numericUpDownPich.Minimum = 0.001M;

string yyyy = Common.IniFileReader.ReadValue("XLSX01", "Test_yyyy", "", iniPath);
string mm = Common.IniFileReader.ReadValue("XLSX01", "Test_MM", "", iniPath);
string dd = Common.IniFileReader.ReadValue("XLSX01", "Test_dd", "", iniPath);
if (yyyy != "" && mm != "" && dd != "")
{
dateTimePicker1.Value = new DateTime(int.Parse(yyyy), int.Parse(mm), int.Parse(dd));
}
string hh = Common.IniFileReader.ReadValue("XLSX01", "StartHH", "", iniPath);
string mi = Common.IniFileReader.ReadValue("XLSX01", "startMM", "", iniPath);
if (hh != "" && mi != "")
{
StartTimePicker.Value = DateTime.Today.AddHours(int.Parse(hh)).AddMinutes(int.Parse(mi));
}
hh = Common.IniFileReader.ReadValue("XLSX01", "EndHH", "", iniPath);
mi = Common.IniFileReader.ReadValue("XLSX01", "EndMM", "", iniPath);
if (hh != "" && mi != "")
{
EndTimePicker.Value = DateTime.Today.AddHours(int.Parse(hh)).AddMinutes(int.Parse(mi));
}
numericUpDownMax.Value = decimal.Parse(Common.IniFileReader.ReadValue("XLSX01", "numericUpDownMax", "0.010", iniPath));
numericUpDownMin.Value = decimal.Parse(Common.IniFileReader.ReadValue("XLSX01", "numericUpDownMin", "-0.010", iniPath));
numericUpDownPich.Value = decimal.Parse(Common.IniFileReader.ReadValue("XLSX01", "numericUpDownPich", "0.005", iniPath));
numericUpDown_KeisokuHR.Value = decimal.Parse(Common.IniFileReader.ReadValue("XLSX07", "numericUpDown_KeisokuHR", "0", iniPath));
numericUpDown_KeiroLG.Value = decimal.Parse(Common.IniFileReader.ReadValue("XLSX07", "numericUpDown_KeiroLG", "0", iniPath));

// The point columns saved by MainForm_FormClosing (ExportDataGridViewToCsv): row 1 carries
// "value,tag" for each point.
string csvPath = recordDir + @"\SLAMListHyokou.csv";
if (System.IO.File.Exists(csvPath))
{
string[] lines = System.IO.File.ReadAllLines(csvPath);
string[] header = TitleSel.SplitCsvLine(lines[0]);
for (int p = 1; p < header.Length; p++)
{
int col = dataGridView1.Columns.Add("col" + RetsuCnt, header[p]);
dataGridView1.Columns[col].Width = 180;
dataGridView1.Columns[col].SortMode = DataGridViewColumnSortMode.NotSortable;
dataGridView1.Columns[col].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
dataGridView1.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
RetsuCnt++;
}
for (int row = 0; row + 1 < lines.Length; row++)
{
string[] fields = TitleSel.SplitCsvLine(lines[row + 1]);
if (row >= dataGridView1.Rows.Count)
{
dataGridView1.Rows[dataGridView1.Rows.Add(fields[0])].ReadOnly = true;
}
for (int p = 1; p < header.Length; p++)
{
string value = fields[row == 1 ? 2 * p - 1 : p];
dataGridView1.Rows[row].Cells[p].Value = value == "" ? null : value;
if (row == 1)
{
dataGridView1.Rows[row].Cells[p].Tag = fields[2 * p];
}
}
}
}

FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
dataGridView1.SelectionChanged += DataGridView1_SelectionChanged;

// Right-click on a point column: 削除 removes it, 張込 reads a point-cloud height file into it.
components = new System.ComponentModel.Container();
ContextMenuStrip columnMenu = new ContextMenuStrip();
components.Add(columnMenu);
columnMenu.Items.Add("削除", null, (sender, e) => DeleteColumn());
columnMenu.Items.Add("張込", null, (sender, e) => PutColumn());
dataGridView1.CellMouseDown += (sender, e) =>
{
if (e.Button == MouseButtons.Right && e.ColumnIndex > 0)
{
clickedColumnIndex = e.ColumnIndex;
columnMenu.Show(Cursor.Position);
}
};
}
}
}
