namespace QuataRen
{
    internal static class ApplicationConfiguration
    {
        /// <summary>
        ///  Application-wide initializations.
        /// </summary>
        public static void Initialize()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // This must run before any window is created, otherwise it throws
            // InvalidOperationException.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
#if NET
            System.Windows.Forms.Application.SetHighDpiMode(System.Windows.Forms.HighDpiMode.SystemAware);
#endif
        }
    }
}

namespace QuataRen
{
    internal static class Program
    {
        private static readonly string[] FormNames =
        {
            "QuataRenBasic", "TitleSel", "xlsx01SeidoSeinoKiroku", "xlsx03Hyoteidetail", "xlsx04Kensyodetail",
            "xlsx05HyoteiLst", "xlsx06KensyoLst", "ControlPointAccuracyForm", "xlsx08_2ZHkanKanKensyo",
            "ReportOutputForm", "xlsx10TenkenKekka"
        };

        /// <summary>
        /// QuataRen.exe FORM [RECORD] [FILE]: opens one form on the record's folder. The licence flag
        /// is decided by the host program's licence check, which is not part of this project, so the
        /// forms always run restricted here.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            int recordNo = 1;
            if (args.Length == 0 || Array.IndexOf(FormNames, args[0]) < 0 || (args.Length > 1 && !int.TryParse(args[1], out recordNo))
                || (args[0] == "TitleSel" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: QuataRen.exe FORM [RECORD] [FILE]\nFORM: " + string.Join(", ", FormNames)
                    + "\nRECORD: the record number (default 1); FILE: the point file that TitleSel opens");
                return 2;
            }

            ApplicationConfiguration.Initialize();
            // The record's folder, its photo folders and its device list, as the host program makes them.
            string recordDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "TPHD", "QuataRen", recordNo.ToString("D5"));
            Directory.CreateDirectory(Path.Combine(recordDir, "Style_03"));
            Directory.CreateDirectory(Path.Combine(recordDir, "Style_04"));
            string deviceList = Path.Combine(recordDir, "SLAMDevice.csv");
            if (!File.Exists(deviceList))
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Data", "SLAMDevice.csv"), deviceList);
            }

            const bool licenceOK = false;
            Form form = args[0] == "TitleSel"
                ? new TitleSel(args[2], recordNo)
                : (Form)Activator.CreateInstance(typeof(Program).Assembly.GetType("QuataRen." + args[0]), recordNo, licenceOK);
            Application.Run(form);
            return 0;
        }
    }
}
