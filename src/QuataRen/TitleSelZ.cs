namespace QuataRen
{
    /// <summary>
    /// The column-selection dialog for a point-cloud height file: TitleSel, writing [TitleSelZ] to
    /// TitleSelZ.ini in the record folder.
    /// </summary>
    public class TitleSelZ : TitleSel
    {
        public TitleSelZ(string filePath, int RecordNo) : base(filePath, RecordNo)
        {
        }
    }
}
