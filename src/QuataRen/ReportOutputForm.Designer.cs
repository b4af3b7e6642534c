namespace QuataRen
{
  partial class ReportOutputForm
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button Output;
    private System.Windows.Forms.Button Cancel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportOutputForm));
      this.Output = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // Output
      // 
      this.Output.Location = new System.Drawing.Point(15, 17);
      this.Output.Margin = new System.Windows.Forms.Padding(4);
      this.Output.Name = "Output";
      this.Output.Size = new System.Drawing.Size(186, 56);
      this.Output.TabIndex = 1;
      this.Output.Text = "ファイル出力";
      this.Output.UseVisualStyleBackColor = true;
      this.Output.Click += new System.EventHandler(this.Output_Click);
      // 
      // Cancel
      // 
      this.Cancel.Location = new System.Drawing.Point(279, 17);
      this.Cancel.Margin = new System.Windows.Forms.Padding(4);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(186, 56);
      this.Cancel.TabIndex = 2;
      this.Cancel.Text = "戻る";
      this.Cancel.UseVisualStyleBackColor = true;
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // ReportOutputForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(486, 91);
      this.Controls.Add(this.Cancel);
      this.Controls.Add(this.Output);
      this.Font = new System.Drawing.Font("Yu Gothic UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ReportOutputForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "点密度検証精度管理表出力";
      this.ResumeLayout(false);
    }
  }
}
