using System.Linq;

namespace QuataRen
{
    /// <summary>
    /// The message box of every form. mode 0: OK only, 1: OK and キャンセル, 2: キャンセル only; OK
    /// returns DialogResult.OK, キャンセル or closing the window DialogResult.Cancel. type 0:
    /// information, 1: warning. The text is shown whole, unwrapped and scrollable.
    /// </summary>
    internal class TorviRelMessageBox : NoWrapMessageBox
    {
        public TorviRelMessageBox(int mode, int type, string text, string title) : base(text, title)
        {
            Panel panel = Controls.OfType<Panel>().First();
            Label label = panel.Controls.OfType<Label>().First();
            label.Left = 52;
            panel.Controls.Add(new PictureBox
            {
                Image = (type == 1 ? SystemIcons.Warning : SystemIcons.Information).ToBitmap(),
                Location = new Point(10, 10),
                Size = new Size(32, 32)
            });

            // NoWrapMessageBox's one button closes the box: it serves as キャンセル, or as OK alone.
            Button close = Controls.OfType<Button>().First();
            if (mode == 0)
            {
                close.Text = "OK";
                close.DialogResult = DialogResult.OK;
                return;
            }
            close.Text = "キャンセル";
            if (mode == 1)
            {
                Button ok = new Button { Text = "OK", Size = close.Size, BackColor = close.BackColor };
                ok.Location = new Point(close.Left - close.Width / 2 - 10, close.Top);
                close.Left += close.Width / 2 + 10;
                ok.DialogResult = DialogResult.OK;
                Controls.Add(ok);
                AcceptButton = ok;
            }
        }
    }

    internal class TorviRelMessageBox2 : TorviRelMessageBox
    {
        public TorviRelMessageBox2(int mode, int type, string text, string title) : base(mode, type, text, title)
        {
        }
    }

    /// <summary>
    /// The box that reports a written file: the title is the output file's path.
    /// </summary>
    internal class TorviRelMessageBox3 : TorviRelMessageBox
    {
        public TorviRelMessageBox3(int mode, int type, string text, string filePath) : base(mode, type, text, filePath)
        {
        }
    }
}
