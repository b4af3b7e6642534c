using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuataRen {
  public partial class xlsx01SeidoSeinoKiroku : Form {
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(xlsx01SeidoSeinoKiroku));
      label1 = new Label();
      dateTimePicker1 = new DateTimePicker();
      StartTimePicker = new DateTimePicker();
      EndTimePicker = new DateTimePicker();
      label2 = new Label();
      label3 = new Label();
      Output = new Button();
      Cancel = new Button();
      dataGridView1 = new DataGridView();
      button_Hyotei = new Button();
      button_Kensyo = new Button();
      button_Reset = new Button();
      button_Add = new Button();
      groupBox1 = new GroupBox();
      label_Message = new Label();
      groupBox2 = new GroupBox();
      numericUpDownPich = new NumericUpDown();
      label7 = new Label();
      numericUpDownMin = new NumericUpDown();
      label6 = new Label();
      numericUpDownMax = new NumericUpDown();
      label5 = new Label();
      label8 = new Label();
      label_M = new Label();
      numericUpDown_KeiroLG = new NumericUpDown();
      label_KeiroLG = new Label();
      numericUpDown_KeisokuHR = new NumericUpDown();
      label_KeisokuHR = new Label();
      label4 = new Label();
      ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
      groupBox1.SuspendLayout();
      groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)numericUpDownPich).BeginInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDownMin).BeginInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDownMax).BeginInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDown_KeiroLG).BeginInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDown_KeisokuHR).BeginInit();
      SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      label1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label1.Location = new System.Drawing.Point(10, 30);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(106, 21);
      label1.TabIndex = 1;
      label1.Text = "試験実施日時";
      // 
      // dateTimePicker1
      // 
      dateTimePicker1.Location = new System.Drawing.Point(124, 24);
      dateTimePicker1.Name = "dateTimePicker1";
      dateTimePicker1.Size = new System.Drawing.Size(200, 29);
      dateTimePicker1.TabIndex = 2;
      // 
      // StartTimePicker
      // 
      StartTimePicker.Format = DateTimePickerFormat.Time;
      StartTimePicker.Location = new System.Drawing.Point(423, 24);
      StartTimePicker.Name = "StartTimePicker";
      StartTimePicker.ShowUpDown = true;
      StartTimePicker.Size = new System.Drawing.Size(105, 29);
      StartTimePicker.TabIndex = 4;
      // 
      // EndTimePicker
      // 
      EndTimePicker.Format = DateTimePickerFormat.Time;
      EndTimePicker.Location = new System.Drawing.Point(615, 24);
      EndTimePicker.Name = "EndTimePicker";
      EndTimePicker.ShowUpDown = true;
      EndTimePicker.Size = new System.Drawing.Size(105, 29);
      EndTimePicker.TabIndex = 6;
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label2.Location = new System.Drawing.Point(343, 30);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(74, 21);
      label2.TabIndex = 3;
      label2.Text = "開始時刻";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label3.Location = new System.Drawing.Point(534, 30);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(74, 21);
      label3.TabIndex = 5;
      label3.Text = "終了時刻";
      // 
      // Output
      // 
      Output.Location = new System.Drawing.Point(874, 8);
      Output.Name = "Output";
      Output.Size = new System.Drawing.Size(186, 56);
      Output.TabIndex = 19;
      Output.Text = "ファイル出力";
      Output.UseVisualStyleBackColor = true;
      Output.Click += Output_Click;
      // 
      // Cancel
      // 
      Cancel.Location = new System.Drawing.Point(1066, 8);
      Cancel.Name = "Cancel";
      Cancel.Size = new System.Drawing.Size(186, 56);
      Cancel.TabIndex = 0;
      Cancel.Text = "戻る";
      Cancel.UseVisualStyleBackColor = true;
      Cancel.Click += Cancel_Click;
      // 
      // dataGridView1
      // 
      dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridView1.Location = new System.Drawing.Point(0, 299);
      dataGridView1.Name = "dataGridView1";
      dataGridView1.Size = new System.Drawing.Size(1264, 356);
      dataGridView1.TabIndex = 18;
      // 
      // button_Hyotei
      // 
      button_Hyotei.Location = new System.Drawing.Point(220, 198);
      button_Hyotei.Name = "button_Hyotei";
      button_Hyotei.Size = new System.Drawing.Size(186, 56);
      button_Hyotei.TabIndex = 15;
      button_Hyotei.Text = "標定点参照";
      button_Hyotei.UseVisualStyleBackColor = true;
      button_Hyotei.Click += button_Hyotei_Click;
      // 
      // button_Kensyo
      // 
      button_Kensyo.Location = new System.Drawing.Point(412, 198);
      button_Kensyo.Name = "button_Kensyo";
      button_Kensyo.Size = new System.Drawing.Size(186, 56);
      button_Kensyo.TabIndex = 16;
      button_Kensyo.Text = "検証点参照";
      button_Kensyo.UseVisualStyleBackColor = true;
      button_Kensyo.Click += button_Kensyo_Click;
      // 
      // button_Reset
      // 
      button_Reset.Location = new System.Drawing.Point(604, 198);
      button_Reset.Name = "button_Reset";
      button_Reset.Size = new System.Drawing.Size(186, 56);
      button_Reset.TabIndex = 17;
      button_Reset.Text = "全削除";
      button_Reset.UseVisualStyleBackColor = true;
      button_Reset.Click += button_Reset_Click;
      // 
      // button_Add
      // 
      button_Add.Location = new System.Drawing.Point(28, 198);
      button_Add.Name = "button_Add";
      button_Add.Size = new System.Drawing.Size(186, 56);
      button_Add.TabIndex = 14;
      button_Add.Text = "点情報追加";
      button_Add.UseVisualStyleBackColor = true;
      button_Add.Click += button_Add_Click;
      // 
      // groupBox1
      // 
      groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      groupBox1.Controls.Add(label_Message);
      groupBox1.Controls.Add(groupBox2);
      groupBox1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      groupBox1.Location = new System.Drawing.Point(12, 92);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new System.Drawing.Size(1240, 170);
      groupBox1.TabIndex = 8;
      groupBox1.TabStop = false;
      groupBox1.Text = "点密度及び計測点の標高のバラつき";
      // 
      // label_Message
      // 
      label_Message.AutoSize = true;
      label_Message.Font = new System.Drawing.Font("Yu Gothic UI", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
      label_Message.Location = new System.Drawing.Point(845, 107);
      label_Message.Name = "label_Message";
      label_Message.Size = new System.Drawing.Size(0, 47);
      label_Message.TabIndex = 11;
      label_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // groupBox2
      // 
      groupBox2.Controls.Add(numericUpDownPich);
      groupBox2.Controls.Add(label7);
      groupBox2.Controls.Add(numericUpDownMin);
      groupBox2.Controls.Add(label6);
      groupBox2.Controls.Add(numericUpDownMax);
      groupBox2.Controls.Add(label5);
      groupBox2.Location = new System.Drawing.Point(17, 26);
      groupBox2.Name = "groupBox2";
      groupBox2.Size = new System.Drawing.Size(671, 73);
      groupBox2.TabIndex = 10;
      groupBox2.TabStop = false;
      groupBox2.Text = "集計範囲";
      // 
      // numericUpDownPich
      // 
      numericUpDownPich.DecimalPlaces = 3;
      numericUpDownPich.Font = new System.Drawing.Font("Yu Gothic UI", 12F);
      numericUpDownPich.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      numericUpDownPich.Location = new System.Drawing.Point(503, 29);
      numericUpDownPich.Margin = new Padding(4);
      numericUpDownPich.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      numericUpDownPich.Name = "numericUpDownPich";
      numericUpDownPich.Size = new System.Drawing.Size(141, 29);
      numericUpDownPich.TabIndex = 13;
      // 
      // label7
      // 
      label7.AutoSize = true;
      label7.Location = new System.Drawing.Point(440, 34);
      label7.Name = "label7";
      label7.Size = new System.Drawing.Size(45, 21);
      label7.TabIndex = 13;
      label7.Text = "ピッチ";
      // 
      // numericUpDownMin
      // 
      numericUpDownMin.DecimalPlaces = 3;
      numericUpDownMin.Font = new System.Drawing.Font("Yu Gothic UI", 12F);
      numericUpDownMin.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      numericUpDownMin.Location = new System.Drawing.Point(83, 29);
      numericUpDownMin.Margin = new Padding(4);
      numericUpDownMin.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      numericUpDownMin.Name = "numericUpDownMin";
      numericUpDownMin.Size = new System.Drawing.Size(141, 29);
      numericUpDownMin.TabIndex = 11;
      // 
      // label6
      // 
      label6.AutoSize = true;
      label6.Location = new System.Drawing.Point(230, 34);
      label6.Name = "label6";
      label6.Size = new System.Drawing.Size(58, 21);
      label6.TabIndex = 12;
      label6.Text = "最大値";
      // 
      // numericUpDownMax
      // 
      numericUpDownMax.DecimalPlaces = 3;
      numericUpDownMax.Font = new System.Drawing.Font("Yu Gothic UI", 12F);
      numericUpDownMax.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      numericUpDownMax.Location = new System.Drawing.Point(293, 29);
      numericUpDownMax.Margin = new Padding(4);
      numericUpDownMax.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      numericUpDownMax.Name = "numericUpDownMax";
      numericUpDownMax.Size = new System.Drawing.Size(141, 29);
      numericUpDownMax.TabIndex = 12;
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.Location = new System.Drawing.Point(20, 34);
      label5.Name = "label5";
      label5.Size = new System.Drawing.Size(58, 21);
      label5.TabIndex = 11;
      label5.Text = "最小値";
      // 
      // label8
      // 
      label8.AutoSize = true;
      label8.Font = new System.Drawing.Font("Yu Gothic UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 128);
      label8.ForeColor = Color.DarkBlue;
      label8.Location = new System.Drawing.Point(2, 265);
      label8.Name = "label8";
      label8.Size = new System.Drawing.Size(191, 30);
      label8.TabIndex = 20;
      label8.Text = "点密度用 標高リスト";
      // 
      // label_M
      // 
      label_M.AutoSize = true;
      label_M.Location = new System.Drawing.Point(725, 68);
      label_M.Name = "label_M";
      label_M.Size = new System.Drawing.Size(26, 21);
      label_M.TabIndex = 25;
      label_M.Text = "ｍ";
      // 
      // numericUpDown_KeiroLG
      // 
      numericUpDown_KeiroLG.Location = new System.Drawing.Point(615, 62);
      numericUpDown_KeiroLG.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
      numericUpDown_KeiroLG.Name = "numericUpDown_KeiroLG";
      numericUpDown_KeiroLG.Size = new System.Drawing.Size(105, 29);
      numericUpDown_KeiroLG.TabIndex = 8;
      // 
      // label_KeiroLG
      // 
      label_KeiroLG.AutoSize = true;
      label_KeiroLG.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label_KeiroLG.Location = new System.Drawing.Point(496, 68);
      label_KeiroLG.Name = "label_KeiroLG";
      label_KeiroLG.Size = new System.Drawing.Size(26, 21);
      label_KeiroLG.TabIndex = 24;
      label_KeiroLG.Text = "分";
      // 
      // numericUpDown_KeisokuHR
      // 
      numericUpDown_KeisokuHR.Location = new System.Drawing.Point(423, 62);
      numericUpDown_KeisokuHR.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
      numericUpDown_KeisokuHR.Name = "numericUpDown_KeisokuHR";
      numericUpDown_KeisokuHR.Size = new System.Drawing.Size(68, 29);
      numericUpDown_KeisokuHR.TabIndex = 7;
      // 
      // label_KeisokuHR
      // 
      label_KeisokuHR.AutoSize = true;
      label_KeisokuHR.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label_KeisokuHR.Location = new System.Drawing.Point(343, 68);
      label_KeisokuHR.Name = "label_KeisokuHR";
      label_KeisokuHR.Size = new System.Drawing.Size(74, 21);
      label_KeisokuHR.TabIndex = 21;
      label_KeisokuHR.Text = "計測時間";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
      label4.Location = new System.Drawing.Point(534, 68);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(66, 21);
      label4.TabIndex = 26;
      label4.Text = "経 路 長";
      // 
      // xlsx01SeidoSeinoKiroku
      // 
      AutoScaleDimensions = new SizeF(9F, 21F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(1264, 662);
      Controls.Add(label4);
      Controls.Add(label_M);
      Controls.Add(label8);
      Controls.Add(button_Add);
      Controls.Add(numericUpDown_KeiroLG);
      Controls.Add(button_Reset);
      Controls.Add(button_Kensyo);
      Controls.Add(label_KeiroLG);
      Controls.Add(button_Hyotei);
      Controls.Add(label_KeisokuHR);
      Controls.Add(numericUpDown_KeisokuHR);
      Controls.Add(dataGridView1);
      Controls.Add(Cancel);
      Controls.Add(Output);
      Controls.Add(label3);
      Controls.Add(label2);
      Controls.Add(EndTimePicker);
      Controls.Add(StartTimePicker);
      Controls.Add(dateTimePicker1);
      Controls.Add(label1);
      Controls.Add(groupBox1);
      Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
      Icon = (Icon)resources.GetObject("$this.Icon");
      Margin = new Padding(3, 4, 3, 4);
      Name = "xlsx01SeidoSeinoKiroku";
      StartPosition = FormStartPosition.CenterScreen;
      Text = "LiDER SLAM 機器精度・性能試験記録";
      ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)numericUpDownPich).EndInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDownMin).EndInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDownMax).EndInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDown_KeiroLG).EndInit();
      ((System.ComponentModel.ISupportInitialize)numericUpDown_KeisokuHR).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    const int HYOKEN_H2 = 10;
    const int HYOKEN_DX = 11;
    const int HYOKEN_DY = 12;
    const int HYOKEN_DH = 13;
    private Label label1;
    private DateTimePicker dateTimePicker1;
    private DateTimePicker StartTimePicker;
    private DateTimePicker EndTimePicker;
    private Label label2;
    private Label label3;
    private Button Output;
    private Button Cancel;
    private DataGridView dataGridView1;
    private Button button_Hyotei;
    private Button button_Kensyo;
    private Button button_Reset;
    private Button button_Add;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    private NumericUpDown numericUpDownMax;
    private Label label5;
    private NumericUpDown numericUpDownPich;
    private Label label7;
    private NumericUpDown numericUpDownMin;
    private Label label6;
    private Label label_Message;
    private Label label8;
    private Label label_M;
    private NumericUpDown numericUpDown_KeiroLG;
    private Label label_KeiroLG;
    private NumericUpDown numericUpDown_KeisokuHR;
    private Label label_KeisokuHR;
    private Label label4;
  }
}
