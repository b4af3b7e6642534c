/*
 * Checks the program's start: each listed form and the title selection form open on a prepared
 * record and close again without raising a message box. The entry point, given no form, an
 * unrecognised one or TitleSel with one argument, returns 2 and writes its usage to standard
 * error.
 */
using Xunit;

namespace QuataRen.Tests
{
    public class StartTests
    {
        [Fact]
        public void EveryFormOfTheStartOpensOnAPreparedRecordAndCloses()
        {
            Record.Prepare(1, "開閉");
            Record.PointList(1, "SLAMListHyotei.csv", "True,1,P1,2024/01/01,球体標識,0,0,10,0.01,0.02,10.03,0.01,0.02,0.03");
            Record.PointList(1, "SLAMListKensyo.csv", "True,2,K1,2024/01/01,球体標識,0,0,10,0.01,0.02,10.03,0.01,0.02,0.03");
            // Record 1 gets both point lists and a points file before the UI runs, because every
            // form below is opened on record 1.
            Record.Write(1, "points.csv", "点番号,点名称,X,Y,H\r\n1,P1,1.0,2.0,3.0\r\n");
            string[] names =
            {
                "QuataRenBasic", "xlsx01SeidoSeinoKiroku", "xlsx03Hyoteidetail", "xlsx04Kensyodetail", "xlsx05HyoteiLst",
                "xlsx06KensyoLst", "ControlPointAccuracyForm", "xlsx08_2ZHkanKanKensyo", "ReportOutputForm", "xlsx10TenkenKekka"
            };
            Ui.Run(() =>
            {
                foreach (string name in names)
                {
                    var form = ReportTests.Open(name, 1);
                    form.Show();
                    // Pumping events lets the shown form finish loading before its icon and title
                    // are checked.
                    Application.DoEvents();
                    Assert.NotNull(form.Icon);
                    Assert.EndsWith("(出力制限有り)", form.Text);
                    form.Close();
                    // The form name in the assertion identifies which form stayed undisposed after
                    // Close.
                    Assert.True(form.IsDisposed, name);
                }
                var titleSel = new TitleSel(Path.Combine(Record.Dir(1), "points.csv"), 1);
                titleSel.Show();
                Application.DoEvents();
                titleSel.Close();
                Assert.True(titleSel.IsDisposed);
            });
            // Ui.Run clears Messages before the action, so an empty list means no box appeared
            // during this run.
            Assert.Empty(Ui.Messages);
        }

        [Theory]
        [InlineData()]
        [InlineData("MainForm")]
        [InlineData("TitleSel", "1")]
        public void TheStartRefusesAMissingOrUnknownFormWithItsUsage(params string[] args)
        {
            var error = new StringWriter();
            var saved = Console.Error;
            // Standard error is swapped out to capture the usage text and is restored in finally,
            // even when the entry point throws.
            Console.SetError(error);
            try
            {
                // The args array is passed as the entry point's single parameter.
                Assert.Equal(2, typeof(TitleSel).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            }
            finally
            {
                Console.SetError(saved);
            }
            Assert.Contains("usage: QuataRen.exe FORM [RECORD] [FILE]", error.ToString());
            Assert.Contains("ControlPointAccuracyForm", error.ToString());
        }
    }
}
