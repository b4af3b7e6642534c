namespace QuataRen
{
    partial class xlsx08_2ZHkanKanKensyo
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xlsx08_2ZHkanKanKensyo));
            label1 = new System.Windows.Forms.Label();
            dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            Output = new System.Windows.Forms.Button();
            Cancel = new System.Windows.Forms.Button();
            numericUpDownDH = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            numericUpDownDY = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            numericUpDownDX = new System.Windows.Forms.NumericUpDown();
            label5 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDH).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDY).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDX).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            label1.Location = new System.Drawing.Point(15, 19);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(58, 21);
            label1.TabIndex = 0;
            label1.Text = "計測日";
            // 
            // dateTimePicker1
            // 
            dateTimePicker1.Location = new System.Drawing.Point(144, 15);
            dateTimePicker1.Margin = new System.Windows.Forms.Padding(4);
            dateTimePicker1.Name = "dateTimePicker1";
            dateTimePicker1.Size = new System.Drawing.Size(320, 29);
            dateTimePicker1.TabIndex = 3;
            // 
            // Output
            // 
            Output.Location = new System.Drawing.Point(15, 127);
            Output.Margin = new System.Windows.Forms.Padding(4);
            Output.Name = "Output";
            Output.Size = new System.Drawing.Size(186, 56);
            Output.TabIndex = 1;
            Output.Text = "ファイル出力";
            Output.UseVisualStyleBackColor = true;
            Output.Click += new System.EventHandler(Output_Click);
            // 
            // Cancel
            // 
            Cancel.Location = new System.Drawing.Point(278, 127);
            Cancel.Margin = new System.Windows.Forms.Padding(4);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(186, 56);
            Cancel.TabIndex = 2;
            Cancel.Text = "戻る";
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += new System.EventHandler(Cancel_Click);
            // 
            // numericUpDownDH
            // 
            numericUpDownDH.DecimalPlaces = 3;
            numericUpDownDH.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            numericUpDownDH.Location = new System.Drawing.Point(377, 71);
            numericUpDownDH.Margin = new System.Windows.Forms.Padding(4);
            numericUpDownDH.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownDH.Name = "numericUpDownDH";
            numericUpDownDH.Size = new System.Drawing.Size(78, 29);
            numericUpDownDH.TabIndex = 23;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            label3.Location = new System.Drawing.Point(342, 76);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(33, 21);
            label3.TabIndex = 24;
            label3.Text = "ΔH";
            // 
            // numericUpDownDY
            // 
            numericUpDownDY.DecimalPlaces = 3;
            numericUpDownDY.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            numericUpDownDY.Location = new System.Drawing.Point(247, 71);
            numericUpDownDY.Margin = new System.Windows.Forms.Padding(4);
            numericUpDownDY.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownDY.Name = "numericUpDownDY";
            numericUpDownDY.Size = new System.Drawing.Size(78, 29);
            numericUpDownDY.TabIndex = 21;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            label2.Location = new System.Drawing.Point(212, 76);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(30, 21);
            label2.TabIndex = 22;
            label2.Text = "ΔY";
            // 
            // numericUpDownDX
            // 
            numericUpDownDX.DecimalPlaces = 3;
            numericUpDownDX.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            numericUpDownDX.Location = new System.Drawing.Point(117, 71);
            numericUpDownDX.Margin = new System.Windows.Forms.Padding(4);
            numericUpDownDX.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownDX.Name = "numericUpDownDX";
            numericUpDownDX.Size = new System.Drawing.Size(78, 29);
            numericUpDownDX.TabIndex = 19;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            label5.Location = new System.Drawing.Point(82, 76);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(31, 21);
            label5.TabIndex = 20;
            label5.Text = "ΔX";
            // 
            // groupBox1
            // 
            groupBox1.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Bold);
            groupBox1.Location = new System.Drawing.Point(15, 45);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(449, 72);
            groupBox1.TabIndex = 25;
            groupBox1.TabStop = false;
            groupBox1.Text = "許容範囲(RMS残差)";
            // 
            // xlsx08_2ZHkanKanKensyo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(480, 195);
            Controls.Add(numericUpDownDH);
            Controls.Add(label3);
            Controls.Add(numericUpDownDY);
            Controls.Add(label2);
            Controls.Add(numericUpDownDX);
            Controls.Add(label5);
            Controls.Add(groupBox1);
            Controls.Add(Cancel);
            Controls.Add(Output);
            Controls.Add(dateTimePicker1);
            Controls.Add(label1);
            Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "xlsx08_2ZHkanKanKensyo";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "座標変換精度管理表（検証点）出力";
            ((System.ComponentModel.ISupportInitialize)numericUpDownDH).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDY).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDX).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button Output;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.NumericUpDown numericUpDownDH;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownDY;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownDX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
