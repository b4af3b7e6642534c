using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuataRen
{
    public class ImageViewerForm : Form
    {
        public ImageViewerForm(Image image)
        {
            this.Text = "画像ビューア";
            this.Width = 800;
            this.Height = 600;

            // クリックしたら画像を閉じるイベントを追加
            PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, Image = image, SizeMode = PictureBoxSizeMode.Zoom };
            pictureBox.Click += PictureBox_Click; ;
            this.Controls.Add(pictureBox);

            // 画像ビューアを画面中央で開く
            this.StartPosition = FormStartPosition.CenterScreen;

            // The icon path is relative to the process's current directory, so a missing file
            // makes this constructor throw and the window is never shown.
            this.Icon = new Icon("QuataRen.ico");
        }

        // 画像をクリックしたら閉じる処理
        private void PictureBox_Click(object? sender, EventArgs e)
        {
            this.Close();
        }
    }
}
