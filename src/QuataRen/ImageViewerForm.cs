/*
 * Shows one image in a window that closes when clicked: the constructor fills the form with a
 * zooming PictureBox, and the PictureBox's Click handler closes the form.
 */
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
            // Zoom fits the image while keeping its aspect ratio, so a 1600 by 900 image in an
            // area 800 wide shows at 800 by 450.
            pictureBox.Click += PictureBox_Click;
            this.Controls.Add(pictureBox);

            // 画像ビューアを画面中央で開く
            this.StartPosition = FormStartPosition.CenterScreen;

            // The icon is read from the program's folder, whatever the current directory is.
            this.Icon = new Icon(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "QuataRen.ico"));
        }

        // 画像をクリックしたら閉じる処理
        private void PictureBox_Click(object? sender, EventArgs e)
        {
            this.Close();
        }
    }
}
