/*
 * Tests the 基本設定 form (QuataRenBasic), the column-selection dialog TitleSel, and IniFile and
 * IniFileReader, which store what those forms set. QuataRenBasic reads the record's QuataRen.ini
 * and falls back to DefTorviRel.ini in the shared folder for empty values. On OK it writes back to
 * both files. TitleSel guesses roles for the columns of a CSV or SIMA file and writes the chosen
 * column indexes to TitleSel.ini in the record folder. The INI checks run after Ui.Run returns,
 * once the forms have written their files.
 */
using System.Reflection;
using System.Text;
using ClosedXML.Excel;
using Common;
using Xunit;

namespace QuataRen.Tests
{
    /// <summary>基本設定, the column-selection dialog and the INI files that keep what they set.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// This is the same file Record.Prepare deletes, so each test can write its own defaults
        /// without meeting another test's.
        /// </summary>
        private static readonly string Defaults = Path.Combine(Record.Documents, "TPHD", "QuataRen", "DefTorviRel.ini");

        private static string Ini(int no, string file = "QuataRen.ini")
        {
            return Path.Combine(Record.Dir(no), file);
        }

        [Fact]
        public void BasicSettingsLoadWithTheirDefaultsSaveToBothFilesAndLockTheZoneOnceAListExists()
        {
            Record.Prepare(21);
            // Code page 932 is used for the device list, as the form reads it.
            File.WriteAllText(Path.Combine(Record.Dir(21), "SLAMDevice.csv"), "No,機器名\r\n1,機器A\r\n2,機器B\r\n", Encoding.GetEncoding(932));
            File.WriteAllText(Defaults, "[QuataRen]\r\nCOMPANY=本社測量\r\nSyunin=既定主任\r\nDevice=機器B\r\n", new UTF8Encoding(false));
            // Syunin is present but empty here. The form still shows 既定主任, so an empty record
            // value falls back to the default.
            Record.Write(21, "QuataRen.ini", "[QuataRen]\r\nSagyo=基本\r\nSyunin=\r\n");
            Ui.Run(() =>
            {
                var form = new QuataRenBasic(21, false);
                Assert.Equal("TorviRel Report [基本] - 基本設定(出力制限有り)", form.Text);
                // The defaults key COMPANY feeds 作業機関. After OK it is saved in the record under
                // SagyoKikan.
                Assert.Equal("本社測量", Ui.Get<TextBox>(form, "textBox_Skikan").Text);
                Assert.Equal("既定主任", Ui.Get<TextBox>(form, "textBox_Syunin").Text);
                Assert.Equal("機器B", Ui.Get<ComboBox>(form, "comboBox_Device").Text);
                Ui.Get<TextBox>(form, "textBox_Chiku").Text = "南地区";
                Ui.Get<TextBox>(form, "textBox_Syunin").Text = "新主任";
                Ui.Get<ComboBox>(form, "comboBox_Zahyokei").SelectedIndex = 4;
                Ui.Click(form, "button_OK");
                // OK closes and disposes the form after saving.
                Assert.True(form.IsDisposed);

                form = new QuataRenBasic(21, false);
                Assert.Equal("南地区", Ui.Get<TextBox>(form, "textBox_Chiku").Text);
                Assert.Equal("新主任", Ui.Get<TextBox>(form, "textBox_Syunin").Text);
                Assert.Equal(4, Ui.Get<ComboBox>(form, "comboBox_Zahyokei").SelectedIndex);
                Assert.True(Ui.Get<ComboBox>(form, "comboBox_Zahyokei").Enabled);
                form.Close();

                // A header-only SLAMListHyokou.csv is enough to lock the zone and the
                // radioButton_NM choice.
                Record.PointList(21, "SLAMListHyokou.csv");
                form = new QuataRenBasic(21, false);
                Assert.False(Ui.Get<ComboBox>(form, "comboBox_Zahyokei").Enabled);
                Assert.False(Ui.Get<RadioButton>(form, "radioButton_NM").Enabled);
            });
            Assert.Equal("本社測量", IniFileReader.ReadValue("QuataRen", "SagyoKikan", "", Ini(21)));
            // Syunin is carried into the shared defaults.
            Assert.Equal("新主任", IniFileReader.ReadValue("QuataRen", "Syunin", "", Defaults));
            // Chiku stays out of the shared defaults, so 南地区 remains in the record only.
            Assert.Equal("", IniFileReader.ReadValue("QuataRen", "Chiku", "", Defaults));
        }

        [Fact]
        public void BasicSettingsOpenWhenTheDeviceListIsEmptyOrShorterThanTheStoredDevice()
        {
            Record.Prepare(24);
            File.WriteAllText(Path.Combine(Record.Dir(24), "SLAMDevice.csv"), "No,機器名\r\n", Encoding.GetEncoding(932));
            // With a header-only device list, nothing is selected and the form still opens.
            Ui.Run(() => Assert.Equal(-1, Ui.Get<ComboBox>(new QuataRenBasic(24, false), "comboBox_Device").SelectedIndex));

            File.WriteAllText(Path.Combine(Record.Dir(24), "SLAMDevice.csv"), "No,機器名\r\n1,機器A\r\n2,機器B\r\n", Encoding.GetEncoding(932));
            // Device_Int=5 points past the two listed devices. The stored name 機器B is what the
            // combo shows.
            Record.Write(24, "QuataRen.ini", "[QuataRen]\r\nDevice_Int=5\r\nDevice=機器B\r\n");
            Ui.Run(() => Assert.Equal("機器B", Ui.Get<ComboBox>(new QuataRenBasic(24, false), "comboBox_Device").Text));
        }

        [Fact]
        public void BasicSettingsReachTheReportsTitleHeaderFileNameAndZone()
        {
            Record.Prepare(22);
            Record.PointList(22, "SLAMListHyotei.csv", "True,1,P1,2024/01/01,球体,0,0,5,0,0,5,0,0,0");
            Ui.Run(() =>
            {
                var basic = new QuataRenBasic(22, false);
                Ui.Get<TextBox>(basic, "textBox_Sagyo").Text = "川沿い";
                // Index 0 is zone 1, whose origin 33°N 129°30′E is checked below.
                Ui.Get<ComboBox>(basic, "comboBox_Zahyokei").SelectedIndex = 0;
                basic.Show();
                Ui.Click(basic, "button_OK");

                var accuracy = new ControlPointAccuracyForm(22, false);
                // The new Sagyo appears in the report form's title, its header cell and its file
                // name.
                Assert.StartsWith("TorviRel Report [川沿い]", accuracy.Text);
                using (var book = ReportTests.Output(accuracy, "【様式第８－１】平面直角座標系への変換精度管理表_(川沿い).xlsx"))
                    Assert.Equal("川沿い", book.Worksheet("様式第８－１_P1").Cell(3, 6).GetString());

                // Zone 1's origin is 33°N 129°30'E.
                using (var book = ReportTests.Output(new xlsx05HyoteiLst(22, false), "【様式第５】標定点成果表_(川沿い).xlsx"))
                {
                    var sheet = book.Worksheet("様式第５_P1");
                    Assert.Equal("第１系", sheet.Cell(7, 5).GetString());
                    Assert.Equal(33.0, ReportTests.Degrees(sheet.Cell(12, 4).GetString()), 6);
                    // The origin point at X 0, Y 0 converts to the zone 1 origin, 129.5° east.
                    Assert.Equal(129.5, ReportTests.Degrees(sheet.Cell(12, 10).GetString()), 6);
                }
            });
        }

        /// <summary>
        /// Sets the cell and then calls the private handler ComboBox_SelectedIndexChanged through
        /// reflection. A throwaway ComboBox stands in for the grid's editing control, with the role
        /// as its selected item. The test depends on that private method keeping its name and
        /// signature.
        /// </summary>
        private static void Choose(TitleSel form, int column, string role)
        {
            var grid = Ui.Get<DataGridView>(form, "dataGridView1");
            grid.CurrentCell = grid.Rows[0].Cells[column];
            grid.Rows[0].Cells[column].Value = role;
            var combo = new ComboBox();
            combo.Items.Add(role);
            combo.SelectedIndex = 0;
            typeof(TitleSel).GetMethod("ComboBox_SelectedIndexChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { combo, EventArgs.Empty });
        }

        [Fact]
        public void TitleSelGuessesTheColumnsKeepsEachRoleOnOneColumnAndWritesTheChoice()
        {
            Record.Prepare(23);
            File.WriteAllText(Path.Combine(Record.Dir(23), "points.csv"), "点番号,名称,X,Y,標高\r\n1,A,10.5,20.5,3.25\r\n", Encoding.GetEncoding(932));
            // The G00 line and a short A01 line holding only a number and name test that every
            // line of a SIMA file is listed.
            File.WriteAllText(Path.Combine(Record.Dir(23), "points.sim"), "G00,01,test\r\nA01,1,P1,100.0,200.0,10.0,\r\nA01,2,P2,101.0,201.0,11.0,\r\nA01,3,P3\r\n", Encoding.GetEncoding(932));
            Ui.Run(() =>
            {
                var form = new TitleSel(Path.Combine(Record.Dir(23), "points.csv"), 23);
                form.Show();
                var grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Assert.Equal(5, grid.ColumnCount);
                // Column 1 名称 is guessed as 点名称 and X and Y as their coordinates. 標高 gets no role.
                Assert.Equal(new object[] { "点番号", "点名称", "X座標", "Y座標", "Ignore" }, Enumerable.Range(0, 5).Select(i => grid.Rows[0].Cells[i].Value));
                Choose(form, 4, "X座標");
                // Giving X座標 to column 4 moves the earlier X column to Ignore, so each role stays
                // on one column.
                Assert.Equal("Ignore", grid.Rows[0].Cells[2].Value);
                Ui.Get<NumericUpDown>(form, "numericUpDown1").Value = 1;
                // button1 writes the choice to TitleSel.ini, read back after Ui.Run.
                Ui.Click(form, "button1");

                var sima = new TitleSel(Path.Combine(Record.Dir(23), "points.sim"), 23);
                // Four rows, one for each line of the file, including the G00 line.
                Assert.Equal(4, Ui.Get<DataGridView>(sima, "dataGridView1").Rows.Count);
                Assert.Equal("P3", Ui.Get<DataGridView>(sima, "dataGridView1").Rows[3].Cells[2].Value);
                // The header-line count cannot be changed for a SIMA file.
                Assert.False(Ui.Get<NumericUpDown>(sima, "numericUpDown1").Enabled);
            });
            string ini = Ini(23, "TitleSel.ini");
            Assert.Equal(new[] { "0", "1", "4", "3", "-1", "1" },
                new[] { "No", "Nm", "X", "Y", "H", "Line" }.Select(k => IniFileReader.ReadValue("TitleSel", k, "?", ini)));
        }

        [Fact]
        public void IniFilesKeepValuesAsWindowsDoes()
        {
            string dir = Path.Combine(Record.Documents, "ini");
            Directory.CreateDirectory(dir);
            string path = dir + "\\rules.ini";
            File.Delete(Path.Combine(dir, "rules.ini"));
            // A missing file returns the default.
            Assert.Equal("既定", IniFileReader.ReadValue("A", "k", "既定", path));

            var ini = new IniFile(path);
            Assert.True(ini.Write("Section", "Key", "一"));
            // Section and key names match regardless of case. This write replaces the value and
            // keeps the file's original [Section] and Key spelling.
            Assert.True(ini.Write("section", "KEY", "  二 "));
            Assert.True(ini.Write("Other", "Key", "\"三\""));
            Assert.True(ini.Write("Section", "Second", "四"));
            // The stored "  二 " is read back trimmed.
            Assert.Equal("二", IniFileReader.ReadValue("SECTION", "key", "", path));
            // The surrounding quotes are stored as written but removed on reading.
            Assert.Equal("三", IniFileReader.ReadValue("Other", "Key", "", path));
            Assert.Equal("四", IniFileReader.ReadValue("Section", "Second", "", path));
            Assert.Equal("無", IniFileReader.ReadValue("Section", "Missing", "無", path));
            // The file keeps values exactly as written, with sections and keys in first-written
            // order.
            Assert.Equal("[Section]\r\nKey=  二 \r\nSecond=四\r\n[Other]\r\nKey=\"三\"\r\n", File.ReadAllText(Path.Combine(dir, "rules.ini")));

            Assert.True(ini.Write("Long", "Value", new string('長', 2000)));
            // Only the first 341 of the 2000 written characters are read back.
            Assert.Equal(new string('長', 341), IniFileReader.ReadValue("Long", "Value", "", path));
            // A write into a folder that does not exist returns false.
            Assert.False(new IniFile(dir + "\\missing\\rules.ini").Write("A", "k", "v"));
        }
    }
}
