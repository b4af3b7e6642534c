/*
 * Builds each report through its form and checks the workbook it writes. Each test uses Record to
 * prepare a record folder, writes a QuataRen.ini and a point list, and creates the form. The form
 * is built either directly or by name through Open, using the (record, false) constructor. The
 * test then clicks its Output button and opens the saved file with ClosedXML to check sheet names,
 * cells, protection and pictures. Ui.Messages gathers the texts the forms report, so success and
 * failure are checked after Ui.Run returns. Record.Prepare deletes the record folder first, so
 * tests that share a record number still start clean.
 */
using ClosedXML.Excel;
using Xunit;

namespace QuataRen.Tests
{
    /// <summary>Each output form, as the start creates it, writes its report with ファイル出力.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Returns an open workbook that the caller must dispose; every caller wraps it in using.
        /// </summary>
        internal static XLWorkbook Output(Form form, string report)
        {
            // The report is written to MyDocuments itself, not to the record folder.
            string path = Record.Report(report);
            // Removing an earlier report makes the File.Exists check pass only when this click
            // wrote the file.
            if (File.Exists(path)) File.Delete(path);
            Ui.Click(form, "Output");
            Assert.True(File.Exists(path), report);
            return new XLWorkbook(path);
        }

        /// <summary>The form of that name on the record, restricted, as the start creates it.</summary>
        internal static Form Open(string form, int no)
        {
            // The name must match a type in the QuataRen namespace of the assembly that holds
            // TitleSel. The type must have a constructor taking the record number and the flag.
            return (Form)Activator.CreateInstance(typeof(TitleSel).Assembly.GetType("QuataRen." + form), no, false);
        }

        /// <summary>
        /// Sheet names must match in order and in number, not just be present.
        /// </summary>
        internal static void AssertRestricted(XLWorkbook book, params string[] pages)
        {
            Assert.Equal(pages, book.Worksheets.Select(s => s.Name).ToArray());
            foreach (var sheet in book.Worksheets)
            {
                Assert.True(sheet.IsPasswordProtected, sheet.Name);
                // A restricted sheet carries exactly one picture. The detail forms, which add a
                // photo, reach two and are checked separately.
                Assert.Single(sheet.Pictures);
            }
            Assert.True(book.IsPasswordProtected);
        }

        [Fact]
        public void ControlPointAccuracyWritesResidualsAndTheirStatisticsOnTheLastPage()
        {
            // Sagyo 八一 is what the title, the header cell and the report file name must show.
            Record.Prepare(81, "八一");
            // Points 1 to 8 have ΔX 0.03 and ΔY 0.04, so ΔD is √(0.0009+0.0016) = 0.05.
            var points = Enumerable.Range(1, 9).Select(i => "True," + i + ",P" + i + ",2024/01/01,球体,100,200,10,100.03,200.04,10.01,0.03,0.04,0.01").ToList();
            // Point 9 has ΔX -0.06 and ΔY 0.08, so ΔD is 0.1. Its negative ΔX separates the signed
            // maximum from the absolute one.
            points[8] = "True,9,P9,2024/01/01,球体,100,200,10,100,200,10,-0.06,0.08,-0.02";
            // An unselected row with residuals of 9 is placed second. If it were counted, the
            // maximum ΔD would be about 12.7 and P8 would not land on row 22.
            points.Insert(1, "False,0,X,2024/01/01,球体,1,2,3,1,2,3,9,9,9");
            Record.PointList(81, "SLAMListHyotei.csv", points.ToArray());
            Ui.Run(() =>
            {
                var form = new ControlPointAccuracyForm(81, false);
                Assert.StartsWith("TorviRel Report [八一] - ", form.Text);
                using (var book = Output(form, "【様式第８－１】平面直角座標系への変換精度管理表_(八一).xlsx"))
                {
                    AssertRestricted(book, "様式第８－１_P1", "様式第８－１_P2");
                    var p1 = book.Worksheet("様式第８－１_P1");
                    Assert.Equal("八一", p1.Cell(3, 6).GetString());
                    // Page 1 holds eight points on rows 15 to 22, so P9 starts page 2 on row 15.
                    Assert.Equal("P1", p1.Cell(15, 2).GetString());
                    // Column 31 is ΔD, 0.05 for each of the first eight points.
                    Assert.Equal(0.05, p1.Cell(15, 31).GetDouble(), 3);
                    Assert.Equal("P8", p1.Cell(22, 2).GetString());
                    var p2 = book.Worksheet("様式第８－１_P2");
                    Assert.Equal("P9", p2.Cell(15, 2).GetString());
                    Assert.Equal(0.1, p2.Cell(15, 31).GetDouble(), 3);
                    Assert.Equal(0.1, p2.Cell(23, 31).GetDouble(), 3);          // ΔD maximum
                    // The signed maximum of 0.03 and -0.06 is 0.03, whereas by absolute value it
                    // would be -0.06.
                    Assert.Equal(0.03, p2.Cell(23, 27).GetDouble(), 3);         // ΔX maximum, signed
                    // Mean ΔX is (8·0.03 − 0.06)/9 = 0.18/9 = 0.02.
                    Assert.Equal((8 * 0.03 - 0.06) / 9, p2.Cell(24, 27).GetDouble(), 3);
                    // RMS of ΔD is √((8·0.0025 + 0.01)/9) = √(0.03/9) ≈ 0.058.
                    Assert.Equal(Math.Sqrt((8 * 0.0025 + 0.01) / 9), p2.Cell(25, 31).GetDouble(), 3);
                    Assert.Equal(0.071, p2.Cell(26, 31).GetDouble(), 3);
                    // The statistics rows are filled only on the last page, so page 1 row 23 stays
                    // empty.
                    Assert.True(p1.Cell(23, 31).IsEmpty());
                }
            });
            Assert.Contains(Ui.Messages, m => m.Contains("データ出力完了"));
        }

        /// <summary>
        /// {0} takes the Sagyo name. The other values are the header texts the forms copy into
        /// their sheets. With ZahyoFileKi=8 the result lists print 第９系.
        /// </summary>
        private const string Settings = "[QuataRen]\r\nSagyo={0}\r\nChiku=北地区\r\nKeiro=第一経路\r\nSagyoKikan=測量社\r\nKeikakuKikan=計画局\r\n"
            + "Syunin=主任\r\nTenkenman=点検者\r\nSagyoman=作業者\r\nZahyoFileKi=8\r\nSokuchi=世界測地系\r\nGeoid=ジオイド2024\r\n"
            + "[XLSX03]\r\nradioButton=0\r\n[XLSX04]\r\nradioButton=0\r\n";

        // The origin of zone 9 (X 0, Y 0) is 36°N 139°50'E.
        private const string Origin = "True,1,P1,2024/01/01,球体,0,0,12.345,0.01,0.02,12.35,0.01,0.02,0.005";

        /// <summary>Degrees of a "DD°MM’SS.SSSSS″" text.</summary>
        internal static double Degrees(string dms)
        {
            // Minutes must have two digits and seconds exactly five decimals. Any other form fails
            // the assertion rather than parsing loosely. For example, 139°50’00.00000″ gives 139 +
            // 50/60 ≈ 139.8333.
            var m = System.Text.RegularExpressions.Regex.Match(dms, @"^(\d+)°(\d\d)’(\d\d\.\d{5})″$");
            Assert.True(m.Success, dms);
            return int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value) / 60.0 + double.Parse(m.Groups[3].Value) / 3600;
        }

        /// <summary>
        /// Writes a blank 40×30 JPEG into the given style folder of the record, under the given
        /// name.
        /// </summary>
        private static void Photo(int no, string folder, string name)
        {
            using (var bitmap = new System.Drawing.Bitmap(40, 30))
                bitmap.Save(Path.Combine(Record.Dir(no), folder, name), System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        [Theory]
        [InlineData("xlsx03Hyoteidetail", "SLAMListHyotei.csv", "Style_03", "【様式第３】標定点明細表_(三).xlsx", "様式第３_P1")]
        [InlineData("xlsx04Kensyodetail", "SLAMListKensyo.csv", "Style_04", "【様式第４】検証点明細表_(三).xlsx", "様式第４_P1")]
        public void DetailFormsWriteEachPointWithItsPhotoAndLatitudeLongitude(string form, string list, string folder, string report, string page)
        {
            // No Sagyo argument, because the full Settings text is written right after.
            Record.Prepare(3);
            Record.Write(3, "QuataRen.ini", string.Format(Settings, "三"));
            // Only the origin point is written, so the expected latitude and longitude are exactly
            // the zone 9 origin.
            Record.PointList(3, list, Origin);
            // The photo is named 1.jpg, matching point number 1 in the list.
            Photo(3, folder, "1.jpg");
            Ui.Run(() =>
            {
                var window = Open(form, 3);
                using (var book = Output(window, report))
                {
                    // AssertRestricted is not used, because it demands one picture per sheet and a
                    // detail sheet has two.
                    Assert.Equal(new[] { page }, book.Worksheets.Select(w => w.Name).ToArray());
                    var sheet = book.Worksheet(page);
                    Assert.Equal("P1", sheet.Cell(12, 2).GetString());
                    Assert.Equal(36.0, Degrees(sheet.Cell(12, 11).GetString()), 6);
                    Assert.Equal(139 + 50 / 60.0, Degrees(sheet.Cell(12, 17).GetString()), 6);
                    // The height is H1 (12.345), not H2 (12.35), so the report takes the first set
                    // of coordinates.
                    Assert.Equal(12.345, sheet.Cell(12, 23).GetDouble());
                    Assert.Equal("北地区", sheet.Cell(6, 6).GetString());
                    Assert.Equal(2, sheet.Pictures.Count);     // the photo and the watermark
                    Assert.True(sheet.IsPasswordProtected);
                }
            });
        }

        [Theory]
        [InlineData("xlsx03Hyoteidetail", "SLAMListHyotei.csv", "Style_03")]
        [InlineData("xlsx04Kensyodetail", "SLAMListKensyo.csv", "Style_04")]
        public void DetailFormPhotosKeepTheirTypeOpenFromAnyFolderAndAreKeptWhileOpenOrLeftOutWhenUnreadable(string form, string list, string folder)
        {
            Record.Prepare(4);
            Record.Write(4, "QuataRen.ini", string.Format(Settings, "四"));
            Record.PointList(4, list, Origin);
            // A PNG is used so that the grid's Tag shows the photo keeps its own extension.
            string photo = Path.Combine(Record.Dir(4), folder, "1.png");
            using (var bitmap = new System.Drawing.Bitmap(40, 30))
                bitmap.Save(photo, System.Drawing.Imaging.ImageFormat.Png);
            // A text file with a .jpg name, used later as a photo that cannot be read.
            File.WriteAllText(Path.Combine(Record.Dir(4), "memo.jpg"), "not an image");
            Ui.Run(() =>
            {
                var window = Open(form, 4);
                window.Show();
                var grid = Ui.Get<DataGridView>(window, "dataGridView1");
                var menu = Ui.Get<ContextMenuStrip>(window, "headerMenu");
                // Column 10 holds the photo itself, and its Tag holds the file path.
                Assert.NotNull(grid.Rows[0].Cells[10].Value);
                Assert.EndsWith("1.png", (string)grid.Rows[0].Cells[10].Tag);

                // A left click on the photo opens the viewer, also when the current folder is another.
                bool viewed = false;
                // The && chain sets viewed only for an ImageViewerForm. Close returns true, so the
                // handler closes that dialog and reports it handled.
                Ui.Handler = dialog => dialog is ImageViewerForm && (viewed = true) && Close(dialog);
                string current = Environment.CurrentDirectory;
                // Moving the current directory to the temp folder shows the viewer does not
                // resolve the photo against it. The finally restores it for the tests that follow.
                Environment.CurrentDirectory = Path.GetTempPath();
                try { Ui.MouseDown(grid, 10, 0, MouseButtons.Left); }
                finally { Environment.CurrentDirectory = current; }
                Assert.True(viewed);

                // 削除 while another program holds the photo open keeps it.
                Ui.Handler = null;
                // A right click on row 0 precedes the context menu items, which act on that row.
                Ui.MouseDown(grid, 1, 0, MouseButtons.Right);
                // FileShare.Read lets others read but not delete, so 削除 must fail while this
                // stream is open.
                using (new FileStream(photo, FileMode.Open, FileAccess.Read, FileShare.Read))
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "地上写真/削除").PerformClick();
                Assert.Contains(Ui.Messages, m => m.Contains("地上写真ファイルが開かれています"));
                Assert.True(File.Exists(photo));
                // The cell keeps its photo when deletion fails.
                Assert.NotNull(grid.Rows[0].Cells[10].Value);

                // A file that is no image is refused, and the row is left without a photo.
                Ui.Handler = dialog => Ui.ChooseFile(dialog, Path.Combine(Record.Dir(4), "memo.jpg"));
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "地上写真/追加変更").PerformClick();
                Assert.Contains(Ui.Messages, m => m.Contains("地上写真を読み込めませんでした"));
                // Value and Tag are both cleared, so the row ends with no photo rather than a
                // broken one.
                Assert.Null(grid.Rows[0].Cells[10].Value);
                Assert.Null(grid.Rows[0].Cells[10].Tag);
            });
        }

        /// <summary>
        /// Returns true so it can end an &amp;&amp; chain inside a handler expression.
        /// </summary>
        private static bool Close(Form dialog)
        {
            dialog.Close();
            return true;
        }

        [Theory]
        [InlineData("xlsx05HyoteiLst", "SLAMListHyotei.csv", "【様式第５】標定点成果表_(五).xlsx", "様式第５")]
        [InlineData("xlsx06KensyoLst", "SLAMListKensyo.csv", "【様式第６】検証点成果表_(五).xlsx", "様式第６")]
        public void ResultListsConvertToLatitudeLongitudeInTheChosenZoneAndPageAfter19Points(string form, string list, string report, string page)
        {
            Record.Prepare(5);
            Record.Write(5, "QuataRen.ini", string.Format(Settings, "五"));
            // Twenty identical origin points fill page 1 with 19 and leave the 20th for page 2.
            Record.PointList(5, list, Enumerable.Repeat(Origin, 20).ToArray());
            Ui.Run(() =>
            {
                var window = Open(form, 5);
                using (var book = Output(window, report))
                {
                    AssertRestricted(book, page + "_P1", page + "_P2");
                    var sheet = book.Worksheet(page + "_P1");
                    // ZahyoFileKi=8 in Settings shows as zone 9, whose origin is the latitude and
                    // longitude checked below.
                    Assert.Equal("第９系", sheet.Cell(7, 5).GetString());
                    Assert.Equal(36.0, Degrees(sheet.Cell(12, 4).GetString()), 6);
                    Assert.Equal(139 + 50 / 60.0, Degrees(sheet.Cell(12, 10).GetString()), 6);
                    Assert.Equal(12.345, sheet.Cell(12, 24).GetDouble());
                    Assert.Equal("1", sheet.Cell(30, 2).GetString());
                    // The 20th point on page 2 is the same origin, so it converts to the same 36°.
                    Assert.Equal(36.0, Degrees(book.Worksheet(page + "_P2").Cell(12, 4).GetString()), 6);
                }
            });
        }

        [Fact]
        public void VerificationAccuracyWritesMaximumMeanAndRms()
        {
            Record.Prepare(82);
            Record.Write(82, "QuataRen.ini", string.Format(Settings, "八二"));
            // K1 has ΔD √(0.0009+0.0016) = 0.05. K2 has ΔD √(0.0036+0.0064) = 0.1.
            Record.PointList(82, "SLAMListKensyo.csv",
                "True,1,K1,2024/01/01,球体,10,20,3,10.03,20.04,3.01,0.03,0.04,0.01",
                "True,2,K2,2024/01/01,球体,10,20,3,9.94,20.08,2.97,-0.06,0.08,-0.03");
            Ui.Run(() =>
            {
                using (var book = Output(new xlsx08_2ZHkanKanKensyo(82, false), "【様式第８－２】平面直角座標系への変換精度管理表（検証点）_(八二).xlsx"))
                {
                    AssertRestricted(book, "様式第８－２_P1");
                    var sheet = book.Worksheet("様式第８－２_P1");
                    Assert.Equal("八二", sheet.Cell(3, 6).GetString());
                    // K1 is on row 7, so K2 is on row 8.
                    Assert.Equal("K2", sheet.Cell(8, 2).GetString());
                    Assert.Equal(0.1, sheet.Cell(8, 31).GetDouble(), 3);                 // ΔD
                    Assert.Equal(0.1, sheet.Cell(20, 31).GetDouble(), 3);                // maximum
                    // The mean ΔD is (0.05 + 0.1)/2 = 0.075.
                    Assert.Equal(0.075, sheet.Cell(21, 31).GetDouble(), 3);              // mean
                    // RMS ΔD is √((0.0025 + 0.01)/2) ≈ 0.079.
                    Assert.Equal(Math.Sqrt((0.0025 + 0.01) / 2), sheet.Cell(22, 31).GetDouble(), 3);
                }
            });
        }

        [Fact]
        public void DensityAndInspectionFormsWriteTheJobHeader()
        {
            // No point list is written, so these two forms are checked only for header fields
            // taken from QuataRen.ini.
            Record.Prepare(9);
            Record.Write(9, "QuataRen.ini", string.Format(Settings, "九"));
            Ui.Run(() =>
            {
                using (var book = Output(new ReportOutputForm(9, false), "【様式第９】点密度点検精度管理表(九).xlsx"))
                {
                    AssertRestricted(book, "様式第９_P1");
                    var sheet = book.Worksheet("様式第９_P1");
                    Assert.Equal("北地区", sheet.Cell(5, 6).GetString());
                    Assert.Equal("測量社", sheet.Cell(5, 22).GetString());
                    Assert.Equal("点検者", sheet.Cell(6, 34).GetString());
                }
                using (var book = Output(new xlsx10TenkenKekka(9, false), "【様式第１０】点検測量結果精度管理表_(九).xlsx"))
                {
                    AssertRestricted(book, "様式第１０_P1");
                    var sheet = book.Worksheet("様式第１０_P1");
                    Assert.Equal("北地区", sheet.Cell(7, 7).GetString());
                    Assert.Equal("主任", sheet.Cell(7, 19).GetString());
                    Assert.Equal("第一経路", sheet.Cell(9, 7).GetString());
                }
            });
        }

        [Theory]
        [InlineData("xlsx03Hyoteidetail", "SLAMListHyotei.csv")]
        [InlineData("xlsx04Kensyodetail", "SLAMListKensyo.csv")]
        [InlineData("xlsx05HyoteiLst", "SLAMListHyotei.csv")]
        [InlineData("xlsx06KensyoLst", "SLAMListKensyo.csv")]
        [InlineData("ControlPointAccuracyForm", "SLAMListHyotei.csv")]
        [InlineData("xlsx08_2ZHkanKanKensyo", "SLAMListKensyo.csv")]
        [InlineData("xlsx01SeidoSeinoKiroku", "SLAMListHyotei.csv")]
        [InlineData("xlsx01SeidoSeinoKiroku", "SLAMListKensyo.csv")]
        public void APointThatIsNotANumberStopsTheOutputWithAMessage(string form, string list)
        {
            Record.Prepare(7);
            Record.Write(7, "QuataRen.ini", string.Format(Settings, "誤"));
            // The first point is valid. The second has text in every number field, and that one
            // must abort the whole output.
            Record.PointList(7, list, Origin, "True,2,P2,2024/01/01,球体,abc,abc,abc,abc,abc,abc,abc,abc,abc");
            Ui.Run(() => Ui.Click(Open(form, 7), "Output"));
            Assert.Contains(Ui.Messages, m => m.Contains("データ出力に失敗しました"));
            // No completion message may follow the failure.
            Assert.DoesNotContain(Ui.Messages, m => m.Contains("データ出力完了"));
        }

        [Theory]
        [InlineData("xlsx01SeidoSeinoKiroku", "【様式第１】LidarSLAM測量システム精度・性能試験記録.xlsx")]
        [InlineData("xlsx03Hyoteidetail", "【様式第３】標定点明細表.xlsx")]
        [InlineData("xlsx04Kensyodetail", "【様式第４】検証点明細表.xlsx")]
        [InlineData("xlsx10TenkenKekka", "【様式第１０】点検測量結果精度管理表.xlsx")]
        public void ATemplateWithoutItsFormSheetIsReported(string form, string template)
        {
            Record.Prepare(7);
            Record.Write(7, "QuataRen.ini", string.Format(Settings, "型"));
            // Both lists are written, so each form finds its points whichever list it reads.
            Record.PointList(7, "SLAMListHyotei.csv", Origin);
            Record.PointList(7, "SLAMListKensyo.csv", Origin);
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", template);
            // The real template is moved aside and replaced by a workbook whose only sheet is 表紙.
            // The finally moves it back so later tests get the real template.
            File.Move(path, path + ".kept");
            try
            {
                using (var book = new XLWorkbook())
                {
                    book.AddWorksheet("表紙");
                    book.SaveAs(path);
                }
                Ui.Run(() => Ui.Click(Open(form, 7), "Output"));
            }
            finally
            {
                File.Delete(path);
                File.Move(path + ".kept", path);
            }
            Assert.Contains(Ui.Messages, m => m.Contains("データ出力に失敗しました"));
        }

        [Fact]
        public void AnOpenReportIsNotOverwrittenAndAMissingListDisablesOutput()
        {
            // No point list is written for this record.
            Record.Prepare(6);
            Record.Write(6, "QuataRen.ini", string.Format(Settings, "開"));
            Ui.Run(() =>
            {
                var form = new xlsx06KensyoLst(6, false);
                // The form reports the missing list while it is being constructed, before any
                // click.
                Assert.Contains(Ui.Messages, m => m.Contains("検証点選択がありません"));
                Assert.False(Ui.Get<Button>(form, "Output").Enabled);

                string path = Record.Report("【様式第９】点密度点検精度管理表(開).xlsx");
                // The report name matches what ReportOutputForm writes for Sagyo 開.
                File.WriteAllText(path, "held");
                // The stream is held with FileShare.Read so the form cannot replace the file
                // during the click.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    Ui.Click(new ReportOutputForm(6, false), "Output");
                }
                Assert.Contains(Ui.Messages, m => m.Contains("出力先のファイルが開かれています"));
                // The old content survives, so the form did not write over the open file.
                Assert.Equal("held", File.ReadAllText(path));
            });
        }
    }
}
