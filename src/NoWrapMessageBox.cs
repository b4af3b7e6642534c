/*
 * Shows text in a fixed-size form as a single unwrapped label inside a scrollable top panel, with
 * one button that closes the form. Long lines scroll sideways instead of wrapping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Common;

internal class NoWrapMessageBox : Form
{
    public NoWrapMessageBox(string text, string title)
    {
        this.Text = title;
        this.Width = 1000;
        this.Height = 180;

        Label label = new Label
        {
            Text = text,
            AutoSize = true, // 折り返しせず表示
            Location = new Point(10, 10)
        };

        this.Font = new Font("MS UI Gothic", 10, FontStyle.Regular, GraphicsUnit.Point);
        Button okButton = new Button();
        okButton.Text = "戻る";
        okButton.Size = new Size(145, 45);
        // Centres the button horizontally and puts it 10 pixels above the bottom edge. It uses the
        // client size that follows from the 1000×180 window size set above.
        okButton.Location = new Point((this.ClientSize.Width - okButton.Width) / 2, this.ClientSize.Height - okButton.Height - 10);
        okButton.BackColor = Color.LightBlue;
        okButton.Click += OkButton_Click;

        this.Controls.Add(okButton);

        // スクロール可能なパネルを作成し、その中にラベルを追加
        Panel scrollablePanel = new Panel
        {
            Dock = DockStyle.Top,
            Height = 70, // スクロール領域の高さを設定
            AutoScroll = true

        };
        // The auto-sized label sits in an AutoScroll panel 70 pixels high, so text larger than
        // that area gets scroll bars instead of being cut off.
        scrollablePanel.Controls.Add(label);

        // このフォームの開始位置と表示位置を設定
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Controls.Add(scrollablePanel);
    }
    private void OkButton_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    // デザイナの InitializeComponent メソッドを空にしてエラーを回避
    private void InitializeComponent()
    {
        // 何もしない
    }
}
