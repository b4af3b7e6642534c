/*
 * Shows a given image in a centered window, scaled to fit while keeping its aspect ratio, and
 * closes the window when the image is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuataRen
{
    public class ImageViewerForm2 : Form
    {
        public ImageViewerForm2(Image image)
        {
            // フォームの設定
            Text = "画像ビューア";
            // This is only the starting size; with Zoom and Fill docking, the image rescales
            // whenever the window is resized.
            Width = 800;
            Height = 600;

            // PictureBoxの設定
            PictureBox pictureBox = new PictureBox
            {
                Dock = DockStyle.Fill,
                Image = image,
                SizeMode = PictureBoxSizeMode.Zoom
            };

            // PictureBoxをクリックしたときの処理を追加
            pictureBox.Click += PictureBox_Click;

            // Because the PictureBox fills the whole client area, a click anywhere inside the
            // window closes it.
            Controls.Add(pictureBox);
            StartPosition = FormStartPosition.CenterScreen;
            // The icon file is loaded from the program's folder, not the current directory.
            Icon = new Icon(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "QuataRen.ico"));
        }

        // PictureBoxがクリックされたときの処理
        private void PictureBox_Click(object sender, EventArgs e)
        {
            // ImageViewer画面を閉じる
            Close();
        }
    }
}
