using System.Reflection;
using ClosedXML.Excel;
using Xunit;

namespace QuataRen.Tests
{
    /// <summary>様式第１ (xlsx01SeidoSeinoKiroku): its point table, its dialogs and its report.</summary>
    public class KirokuTests
    {
        private const int No = 11;

        private static void PrepareRecord()
        {
            Record.Prepare(No);
            Record.Write(No, "QuataRen.ini", "[QuataRen]\r\nSagyo=一\r\nDevice=LiDAR SLAM機器\r\n");
            // Each sign line is number, name, shape, size; a point's sign name brings its shape
            // into the cell's Tag and its size into the row below.
            Record.Write(No, "signlist.csv", "1,球体標識,球体,0.200\r\n2,平板,平面,0.500\r\n");
            // P2 is not selected, so only P1 is imported and the grid gets no P2 column.
            Record.PointList(No, "SLAMListHyotei.csv",
                "True,1,P1,2024/01/01,球体標識,100,200,10.000,100.03,200.04,10.01,0.03,0.04,0.01",
                "False,2,P2,2024/01/01,平板,100,200,10,100,200,10,0,0,0");
            Record.PointList(No, "SLAMListKensyo.csv",
                "True,3,K1,2024/01/01,平板,100,200,20.5,100,200,20.5,0,0,0");
            // Four heights in column Z: 10.001, 10.003, 10.002 and 10.006.
            Record.Write(No, "heights.csv", "X,Y,Z\r\n1,1,10.001\r\n2,2,10.003\r\n3,3,10.002\r\n4,4,10.006\r\n");
        }

        private static DataGridView Grid(Form form)
        {
            return Ui.Get<DataGridView>(form, "dataGridView1");
        }

        private static object Cell(Form form, int row, string point)
        {
            var grid = Grid(form);
            var column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == point);
            return grid.Rows[row].Cells[column.Index].Value;
        }

        /// <summary>点情報追加: first a height that is not a number (refused), then a good one.</summary>
        private static void AddPoint(Form form, string name, string height, string sign)
        {
            Ui.Handler = dialog =>
            {
                // Any other dialog is left for the default answer.
                if (!(dialog is PointEdit edit)) return false;
                Button ok = Ui.All(edit).OfType<Button>().Single(b => b.Text == "OK");
                Ui.Get<TextBox>(edit, "textBox_Name").Text = name;
                Ui.Get<TextBox>(edit, "textBox_Hzhyo").Text = "高い";
                ok.PerformClick();
                // The OK with a height that is not a number keeps the dialog open.
                Assert.True(edit.Visible);
                Ui.Get<TextBox>(edit, "textBox_Hzhyo").Text = height;
                var combo = Ui.Get<ComboBox>(edit, "comboBox_Sign");
                combo.SelectedIndex = combo.FindStringExact(sign);
                ok.PerformClick();
                return true;
            };
            Ui.Click(form, "button_Add");
            // Cleared so later dialogs in the test are not answered by this handler.
            Ui.Handler = null;
        }

        /// <summary>張込 from the right-click menu of a point column: the height file, then its column.</summary>
        private static void PutHeights(Form form, string point)
        {
            var grid = Grid(form);
            int column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == point).Index;
            Ui.MouseDown(grid, column, 0, MouseButtons.Right);
            var menu = Ui.Get<System.ComponentModel.IContainer>(form, "components").Components.OfType<ContextMenuStrip>().Single();
            Ui.Handler = dialog =>
            {
                // The column dialog comes after the file dialog and takes the height column
                // through button1.
                if (dialog is TitleSelZ titleSel)
                {
                    Ui.Get<Button>(titleSel, "button1").PerformClick();
                    return true;
                }
                return Ui.ChooseFile(dialog, Path.Combine(Record.Dir(No), "heights.csv"));
            };
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "張込").PerformClick();
            Ui.Handler = null;
        }

        [Fact]
        public void ImportAddAndPutFillTheItemRowsOfEachPoint()
        {
            PrepareRecord();
            Ui.Run(() =>
            {
                var form = new xlsx01SeidoSeinoKiroku(No, false);
                Assert.Equal("TorviRel Report [一] - LiDAR SLAM 機器精度・性能試験記録(出力制限有り)", form.Text);
                Assert.Equal(7, Grid(form).Rows.Count);
                Ui.Click(form, "button_Hyotei");
                Ui.Click(form, "button_Kensyo");
                Assert.Equal(new[] { "項目", "P1", "K1" }, Grid(form).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal("10.000", Cell(form, 0, "P1"));
                Assert.Equal("球体標識", Cell(form, 1, "P1"));
                Assert.Equal("0.200", Cell(form, 2, "P1"));
                // Cell 2 is the K1 column; its sign 平板 carries the shape 平面 from the sign list.
                Assert.Equal("平面", Grid(form).Rows[1].Cells[2].Tag);

                AddPoint(form, "N1", "7.25", "平板");
                Assert.Contains(Ui.Messages, m => m.Contains("点名称と標高（数値）"));
                Assert.Equal("7.250", Cell(form, 0, "N1"));
                Assert.Equal("0.500", Cell(form, 2, "N1"));

                PutHeights(form, "P1");
                PutHeights(form, "N1");
                // Putting heights grows the table from its 7 item rows to 11.
                Assert.Equal(11, Grid(form).Rows.Count);
                Assert.Equal("10.006", Cell(form, 10, "P1"));
                Assert.Equal(4, Cell(form, 3, "P1"));
                Assert.Equal(32d, Cell(form, 4, "P1"));             // sphere: 4 / (4π 0.1²)
                Assert.Equal(16d, Cell(form, 4, "N1"));             // cylinder: 4 / 0.5²
                // The mean of the four heights: 40.012 / 4 = 10.003.
                Assert.Equal("10.003", Cell(form, 5, "P1"));
                // The heights differ from their mean 10.003 by -0.002, 0, -0.001 and 0.003, so the
                // deviation is sqrt(0.000014 / 4) = 0.00187, shown as "0.0019"; dividing by 3
                // would give 0.0022.
                Assert.Equal("0.0019", Cell(form, 6, "P1"));
                Assert.Equal(0, Cell(form, 3, "K1"));
            });
        }

        [Fact]
        public void ImportReportsAListLineItCannotReadAndPutSkipsAShortLine()
        {
            PrepareRecord();
            Record.PointList(No, "SLAMListHyotei.csv", "True,1,P1,2024/01/01,球体標識,100,200,10.000,100.03,200.04,10.01,0.03,0.04,0.01", "True,9,Q");
            Record.PointList(No, "SLAMListKensyo.csv", "True,8,R");
            Record.Write(No, "heights.csv", "X,Y,Z\r\n1,1,10.001\r\n2,2\r\n3,3,10.003\r\n");
            Ui.Run(() =>
            {
                var form = new xlsx01SeidoSeinoKiroku(No, false);
                Ui.Click(form, "button_Hyotei");
                Assert.Contains(Ui.Messages, m => m.Contains("標定点情報を読み込めませんでした"));
                Ui.Click(form, "button_Kensyo");
                Assert.Contains(Ui.Messages, m => m.Contains("検証点情報を読み込めませんでした"));
                PutHeights(form, "P1");
                Assert.Equal(2, Cell(form, 3, "P1"));
                Assert.Equal("10.003", Cell(form, 8, "P1"));
                // The line "2,2" is skipped, so the mean is (10.001 + 10.003) / 2 = 10.002.
                Assert.Equal("10.002", Cell(form, 5, "P1"));
            });
        }

        [Fact]
        public void ClosingKeepsThePointsAndSettingsUntilAllAreDeleted()
        {
            PrepareRecord();
            Ui.Run(() =>
            {
                var form = new xlsx01SeidoSeinoKiroku(No, false);
                Ui.Click(form, "button_Hyotei");
                PutHeights(form, "P1");
                Ui.Get<NumericUpDown>(form, "numericUpDownMin").Value = -0.02M;
                Ui.Get<NumericUpDown>(form, "numericUpDown_KeiroLG").Value = 300;
                Ui.Get<DateTimePicker>(form, "dateTimePicker1").Value = new DateTime(2024, 3, 7);
                form.Close();

                form = new xlsx01SeidoSeinoKiroku(No, false);
                Assert.Equal(new[] { "項目", "P1" }, Grid(form).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal("球体", Grid(form).Rows[1].Cells[1].Tag);
                Assert.Equal("10.003", Cell(form, 5, "P1"));
                Assert.Equal("10.006", Cell(form, 10, "P1"));
                Assert.Equal(-0.02M, Ui.Get<NumericUpDown>(form, "numericUpDownMin").Value);
                Assert.Equal(300, Ui.Get<NumericUpDown>(form, "numericUpDown_KeiroLG").Value);
                // Only the date is compared, as the picker may also carry a time.
                Assert.Equal(new DateTime(2024, 3, 7), Ui.Get<DateTimePicker>(form, "dateTimePicker1").Value.Date);

                // The first confirmation is cancelled, so both columns stay; the second, with no
                // answer queued, goes ahead.
                Ui.Answers.Enqueue("キャンセル");
                Ui.Click(form, "button_Reset");
                Assert.Equal(2, Grid(form).Columns.Count);
                Ui.Click(form, "button_Reset");
                Assert.Contains(Ui.Messages, m => m.Contains("全点情報を削除します"));
                Assert.Single(Grid(form).Columns);
                Assert.Equal(7, Grid(form).Rows.Count);
                form.Close();
                // With every point deleted, closing leaves no height list behind.
                Assert.False(File.Exists(Path.Combine(Record.Dir(No), "SLAMListHyokou.csv")));
            });
        }

        [Fact]
        public void OutputWritesThePointsTheTargetTableAndTheHistogram()
        {
            PrepareRecord();
            Ui.Run(() =>
            {
                var form = new xlsx01SeidoSeinoKiroku(No, false);
                Ui.Click(form, "button_Hyotei");
                PutHeights(form, "P1");
                using (var book = ReportTests.Output(form, "【様式第１】LidarSLAM測量システム精度・性能試験記録_(一).xlsx"))
                {
                    ReportTests.AssertRestricted(book, "様式第１_P1");
                    var sheet = book.Worksheet("様式第１_P1");
                    Assert.Equal("LiDAR SLAM機器", sheet.Cell(6, 4).GetString());
                    Assert.Equal("P1", sheet.Cell(22, 2).GetString());
                    // ΔD of P1 is sqrt(0.03² + 0.04²) = 0.05.
                    Assert.Equal(0.05, sheet.Cell(22, 11).GetDouble(), 3);
                    Assert.Equal(0.05, sheet.Cell(27, 11).GetDouble(), 3);      // RMS of ΔD
                    Assert.Equal("P1", sheet.Cell(21, 14).GetString());
                    Assert.Equal(0.126, sheet.Cell(21, 15).GetDouble(), 3);     // sphere surface
                    Assert.Equal(4, sheet.Cell(21, 16).GetDouble());
                    Assert.Equal(32, sheet.Cell(21, 17).GetDouble());
                    // The heights less P1's 10.000 are 0.001, 0.003, 0.002 and 0.006, so three
                    // fall in 0.000～0.005 and one in the bin after it.
                    Assert.Equal("0.000～0.005", sheet.Cell(4, 41).GetString());
                    Assert.Equal(3, sheet.Cell(4, 42).GetDouble());
                    Assert.Equal(1, sheet.Cell(5, 42).GetDouble());
                    Assert.Equal(0.006, sheet.Cell(5, 31).GetDouble(), 3);       // the fourth difference
                }

                // -0.01 to 0.06 by 0.01 is seven bins, although 0.07 / 0.01 is a hair under 7 in binary.
                Ui.Get<NumericUpDown>(form, "numericUpDownMin").Value = -0.01M;
                Ui.Get<NumericUpDown>(form, "numericUpDownMax").Value = 0.06M;
                Ui.Get<NumericUpDown>(form, "numericUpDownPich").Value = 0.01M;
                using (var book = ReportTests.Output(form, "【様式第１】LidarSLAM測量システム精度・性能試験記録_(一).xlsx"))
                {
                    var sheet = book.Worksheet("様式第１_P1");
                    // The seventh bin must be written even though the division comes out just
                    // under 7.
                    Assert.Equal("0.050～0.060", sheet.Cell(8, 41).GetString());
                    // All four differences, 0.001 to 0.006, fall in 0.000～0.010, the second of the
                    // seven bins.
                    Assert.Equal(4, sheet.Cell(3, 42).GetDouble());
                }

                // A point count beyond the heights in the table stops the output with a message.
                Grid(form).Rows[3].Cells[1].Value = 10;
                Ui.Click(form, "Output");
                Assert.Contains(Ui.Messages, m => m.Contains("データ出力に失敗しました"));
            });
        }
    }
}
