using System.Text;

namespace QuataRen.Tests
{
    /// <summary>A record folder as the host program prepares it, under the tests' own MyDocuments,
    /// with no shared defaults (DefTorviRel.ini) left from another test.</summary>
    internal static class Record
    {
        public static readonly string Documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static string Dir(int no)
        {
            return Path.Combine(Documents, "TPHD", "QuataRen", no.ToString("D5"));
        }

        public static string Prepare(int no, string sagyo = "")
        {
            string dir = Dir(no);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            File.Delete(Path.Combine(Documents, "TPHD", "QuataRen", "DefTorviRel.ini"));
            Directory.CreateDirectory(Path.Combine(dir, "Style_03"));
            Directory.CreateDirectory(Path.Combine(dir, "Style_04"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "SLAMDevice.csv"), Path.Combine(dir, "SLAMDevice.csv"));
            if (sagyo != "") Write(no, "QuataRen.ini", "[QuataRen]\r\nSagyo=" + sagyo + "\r\nZahyoFileKi=8\r\n");
            return dir;
        }

        public static void Write(int no, string file, string text)
        {
            File.WriteAllText(Path.Combine(Dir(no), file), text, new UTF8Encoding(false));
        }

        /// <summary>A point list: the header line, then one line a point
        /// (selected, number, name, date, sign, X1, Y1, H1, X2, Y2, H2, ΔX, ΔY, ΔH).</summary>
        public static void PointList(int no, string file, params string[] points)
        {
            Write(no, file, "選択,点番号,点名,日付,標識,X1,Y1,H1,X2,Y2,H2,DX,DY,DH\r\n" + string.Join("\r\n", points) + "\r\n");
        }

        public static string Report(string name)
        {
            return Path.Combine(Documents, name);
        }
    }
}
