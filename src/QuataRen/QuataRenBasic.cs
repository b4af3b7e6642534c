/*
 * Shows and stores the basic settings of one numbered job, such as site, staff, coordinate zone
 * and measuring device. The constructor fills the controls from the job's own ini file, falling
 * back to the shared ini for most keys. It also fills the device list from the job's CSV file and
 * locks the zone and read-key controls once any of the job's three list CSV files exists. The OK
 * handler writes the controls back to the job ini and to the shared ini, so the shared file
 * carries the latest values into the next job; Cancel writes nothing.
 */
using System.ComponentModel;
using Common;

namespace QuataRen
{
    /// <summary>
    /// Settings dialog for one job. Values load from the job's QuataRen.ini, or from the shared
    /// DefTorviRel.ini when the job value is empty. On OK they are saved to both files.
    /// </summary>
    public class QuataRenBasic : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private TextBox textBox_Sagyo;
        private Label label2;
        private TextBox textBox_Chiku;
        private Label label1;
        private TextBox textBox_TestSite;
        private Label label5;
        private TextBox textBox_Skikan;
        private Label label3;
        private TextBox textBox_Kkikan;
        private Label label4;
        private TextBox textBox_Geoid;
        private Label label11;
        private TextBox textBox_Sokuchikei;
        private Label label10;
        private ComboBox comboBox_Zahyokei;
        private Label label9;
        private TextBox textBox_SagyoSya;
        private Label label8;
        private TextBox textBox_Tenken;
        private Label label7;
        private TextBox textBox_Syunin;
        private Label label6;
        private GroupBox groupBox2;
        private ComboBox comboBox_Device;
        private TextBox textBox_Software;
        private Label label19;
        private TextBox textBox_DevSN;
        private Label label21;
        private Label label22;
        private Button button_OK;
        private Button button_Cancel;
        private TextBox textBox_Keiro;
        private Label label12;
        private Label label13;
        private RadioButton radioButton_NM;
        private RadioButton radioButton_NO;
        /// <summary>
        /// Both values are static, so every instance of the dialog shares whatever the most recent
        /// constructor passed; the OK handler builds its paths from this shared job number.
        /// </summary>
        private static int RecordNo;
        private static bool LisenceOK_Flg;

        /// <summary>
        /// Rno picks the job folder and Flg only changes the window title. InitializeComponent must
        /// run first, because every later step uses controls it creates.
        /// </summary>
        public QuataRenBasic(int Rno, bool Flg)
        {
            RecordNo = Rno;
            LisenceOK_Flg = Flg;

            InitializeComponent();


            // Nineteen entries, with values 1 to 19 in display order, so the list index is always
            // one less than the entry's value.
            var siteList = new List<ItemSet>
        {
            new ItemSet(1, "第１系：　長崎県,鹿児島県"),
            new ItemSet(2, "第２系：　福岡県,佐賀県,熊本県,大分県,宮崎県,鹿児島県"),
            new ItemSet(3, "第３系：　山口県,島根県,広島県"),
            new ItemSet(4, "第４系：　香川県,愛媛県,徳島県,高知県"),
            new ItemSet(5, "第５系：　兵庫県,鳥取県,岡山県"),
            new ItemSet(6, "第６系：　京都府,大阪府,福井県,滋賀県,三重県,奈良県 和歌山県"),
            new ItemSet(7, "第７系：　石川県,富山県,岐阜県,愛知県"),
            new ItemSet(8, "第８系：　新潟県,長野県,山梨県,静岡県"),
            new ItemSet(9, "第９系：　東京都,福島県,栃木県,茨城県,埼玉県 千葉県,群馬県,神奈川県"),
            new ItemSet(10,"第１０系：　青森県,秋田県,山形県,岩手県,宮城県"),
            new ItemSet(11,"第１１系：　北海道（１）"),
            new ItemSet(12,"第１２系：　北海道（２）"),
            new ItemSet(13,"第１３系：　北海道（３）"),
            new ItemSet(14, "第１４系：　東京都（諸島）"),
            new ItemSet(15, "第１５系：　沖縄県（１）"),
            new ItemSet(16, "第１６系：　沖縄県（２）"),
            new ItemSet(17, "第１７系：　沖縄県（３）"),
            new ItemSet(18, "第１８系：　東京都（沖ノ島）"),
            new ItemSet(19, "第１９系：　東京都（南鳥島）")
        };
            // DropDownList stops the user typing free text, so SelectedIndex always names one of
            // the nineteen entries or none.
            comboBox_Zahyokei.DataSource = siteList;
            comboBox_Zahyokei.DisplayMember = "ItemDisp"; // 表示用プロパティ
            comboBox_Zahyokei.ValueMember = "ItemValue";  // 値用プロパティ
            comboBox_Zahyokei.DropDownStyle = ComboBoxStyle.DropDownList;

            // The device list comes from SLAMDevice.csv in the job folder; with no file the combo
            // stays empty and the saved device settings below find nothing to select.
            List<PointEdit.ComboItem> Items = new List<PointEdit.ComboItem>();
            string DocDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // D5 pads the job number to five digits, so job 42 reads
            // Documents\TPHD\QuataRen\00042\SLAMDevice.csv.
            var CSVfile = DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "SLAMDevice.csv";
            if (File.Exists(CSVfile))
            {
                try
                {
                    int i = 0;
                    // The CSV is read as Shift-JIS through the code-pages provider, which .NET
                    // Core needs for that code page.
                    System.Text.Encoding sjisEnc = System.Text.CodePagesEncodingProvider.Instance.GetEncoding("shift-jis");
                    foreach (string line in File.ReadLines(CSVfile, sjisEnc))
                    {
                        // The first line is taken as a header and never parsed; blank lines after
                        // it are skipped.
                        if (i > 0)
                        {
                            if (string.IsNullOrWhiteSpace(line)) continue; // 空行スキップ

                            var fields = line.Split(',');
                            // Column 0 is the integer value and column 1 the display name. A row
                            // without both is skipped.
                            if (fields.Length < 2 || !int.TryParse(fields[0].Trim(), out _)) continue;
                            // For a row "3,Scanner A" the item shows "Scanner A" and holds value
                            // 3; a later column is ignored.
                            Items.Add(new PointEdit.ComboItem { Display = fields[1].Trim(), Value = int.Parse(fields[0].Trim()) });
                        }
                        i++;
                    }
                    // The list is bound only after the whole file is read, so any exception while
                    // reading leaves the combo with no items at all.
                    comboBox_Device.DataSource = Items;
                    comboBox_Device.DisplayMember = "Display"; // 表示用プロパティ
                    comboBox_Device.ValueMember = "Value";  // 値用プロパティ
                    comboBox_Device.DropDownStyle = ComboBoxStyle.DropDownList;
                }
                catch (System.Exception)
                {
                   
                }
            }
             

            // The shared file sits one level above the job folders; the job file sits inside the
            // D5-padded job folder.
            string DefIniPath = DocDir + "\\TPHD\\QuataRen\\DefTorviRel.ini";
            var iniFile = DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "QuataRen.ini";

            // These three files are only tested for existence, at the end of the constructor.
            var CSVfileK = DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "SLAMListHyotei.csv";
            var CSVfileT = DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "SLAMListKensyo.csv";
            var CSVfileH = DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "SLAMListHyokou.csv";

            // This field only ever comes from the shared file and cannot be edited here.
            textBox_Skikan.Text = IniFileReader.ReadValue("QuataRen", "COMPANY", "", DefIniPath);
            textBox_Skikan.ReadOnly = true;

            textBox_Chiku.Text = IniFileReader.ReadValue("QuataRen", "Chiku", "", iniFile);
            // MaxLength limits typing only; text loaded from the file may be longer than 15
            // characters and is kept as is.
            textBox_Chiku.MaxLength = 15;
            string temp;
            temp = IniFileReader.ReadValue("QuataRen", "Sagyo", "", iniFile);
            string title;
            // For a job whose Sagyo value is "North", the title reads "TorviRel Report [North] -
            // 基本設定", with the restriction suffix added when Flg is false.
            title = "TorviRel Report [" + temp + "] - 基本設定";
            Text = title;

            if (LisenceOK_Flg == false)
            {
                 title = Text;
                Text = title + "(出力制限有り)";
            }
            textBox_Sagyo.Text = temp;
            textBox_Sagyo.MaxLength = 15;

            // Same pattern for most keys below: an empty job value, whether missing or saved
            // blank, is replaced by the shared value.
            temp = IniFileReader.ReadValue("QuataRen", "KeikakuKikan", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "KeikakuKikan", "", DefIniPath);
            }
            textBox_Kkikan.Text = temp;
            textBox_Kkikan.MaxLength = 15;

            temp = IniFileReader.ReadValue("QuataRen", "TestSite", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "TestSite", "", DefIniPath);
            }
            textBox_TestSite.Text = temp;
            textBox_TestSite.MaxLength = 15;

            textBox_Keiro.Text = IniFileReader.ReadValue("QuataRen", "Keiro", "", iniFile);
            textBox_Keiro.MaxLength = 15;

            temp = IniFileReader.ReadValue("QuataRen", "Syunin", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Syunin", "", DefIniPath);
            }
            textBox_Syunin.Text = temp;
            textBox_Syunin.MaxLength = 15;

            temp = IniFileReader.ReadValue("QuataRen", "Tenkenman", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Tenkenman", "", DefIniPath);
            }
            textBox_Tenken.Text = temp;
            textBox_Tenken.MaxLength = 15;

            temp = IniFileReader.ReadValue("QuataRen", "Sagyoman", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Sagyoman", "", DefIniPath);
            }
            textBox_SagyoSya.Text = temp;
            textBox_SagyoSya.MaxLength = 15;

            // The value read from the file is replaced at once by the fixed text, so this field
            // always shows, and OK always saves, that text.
            textBox_Sokuchikei.Text = IniFileReader.ReadValue("QuataRen", "Sokuchi", "世界測地系（測地成果２０２４）", iniFile);
            textBox_Sokuchikei.Text = "世界測地系（測地成果２０２４）";
            textBox_Sokuchikei.MaxLength = 30;
            textBox_Sokuchikei.ReadOnly = true;

            // As above, the stored Geoid value is overwritten by the fixed text.
            textBox_Geoid.Text = IniFileReader.ReadValue("QuataRen", "Geoid", "ジオイド2024 日本とその周辺", iniFile);
            textBox_Geoid.Text = "ジオイド2024 日本とその周辺";
            textBox_Geoid.MaxLength = 30;
            textBox_Geoid.ReadOnly = true;
            
            // Only the exact text "0" selects the point-number button; any other stored value,
            // such as "1", selects the point-name button.
            temp = IniFileReader.ReadValue("QuataRen", "NoNm_SW", "0", iniFile);
            if (temp == "0")
            {
                radioButton_NO.Checked = true;
                radioButton_NM.Checked = false;
            }
            else
            {
                radioButton_NO.Checked= false;
                radioButton_NM.Checked = true;
            }
   
            
            temp = IniFileReader.ReadValue("QuataRen", "Software", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Software", "", DefIniPath);
            }
            textBox_Software.Text = temp;
            textBox_Software.MaxLength = 30;

            temp = IniFileReader.ReadValue("QuataRen", "Device_SN", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Device_SN", "", DefIniPath);
            }
            textBox_DevSN.Text = temp;
            textBox_DevSN.MaxLength = 30;
            
            // The stored value is a list index, not the entry's value, so "8" selects the ninth
            // entry, whose value is 9.
            temp = IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "ZahyoFileKi", "", DefIniPath);
            }
            if (temp == "")
            {
                comboBox_Zahyokei.SelectedIndex = 0;
            }
            else
            {
                comboBox_Zahyokei.SelectedIndex = int.Parse(temp);
            }

            temp = IniFileReader.ReadValue("QuataRen", "Device_Int", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Device_Int", "", DefIniPath);
            }
            // With no stored device index in either file, the first device is selected. An index
            // beyond the device list selects nothing, and the name below may still find the device.
            if (temp == "")
            {
                if (comboBox_Device.Items.Count > 0) comboBox_Device.SelectedIndex = 0;
            }
            else if (int.Parse(temp) < comboBox_Device.Items.Count)
            {
                comboBox_Device.SelectedIndex = int.Parse(temp);
            }

            // A name match overrides the index chosen above, so if the CSV rows were reordered the
            // device is still found by its display text.
            temp = IniFileReader.ReadValue("QuataRen", "Device", "", iniFile);
            if (temp == "")
            {
                temp = IniFileReader.ReadValue("QuataRen", "Device", "", DefIniPath);
            }
            int index = comboBox_Device.FindStringExact(temp);
            if (index != -1)
            {
                comboBox_Device.SelectedIndex = index;
            }
            // Once any list CSV exists, the zone and read-key choice cannot be changed, so OK
            // writes back the values loaded here.
            if (File.Exists(CSVfileK) || File.Exists(CSVfileT) || File.Exists(CSVfileH))
            {
                comboBox_Zahyokei.Enabled = false;
                textBox_Sokuchikei.ReadOnly = true;
                textBox_Geoid.ReadOnly = true;
                radioButton_NO.Enabled = false;
                radioButton_NM.Enabled = false;
            }
        }

        /// <summary>
        /// Every field is written to the job file, then a subset to the shared file; the shared
        /// file does not receive Chiku, Sagyo or Keiro, since those differ per job.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            var DocDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            string DefIniPath = DocDir + "\\TPHD\\QuataRen\\DefTorviRel.ini";
            // The path is rebuilt from the static job number, so it matches the folder the
            // constructor read from.
            IniFile iniFile_a = new IniFile(DocDir + "\\TPHD\\QuataRen\\" + RecordNo.ToString("D5") + "\\" + "QuataRen.ini");
            string temp;
            temp = textBox_Chiku.Text;
            iniFile_a.Write("QuataRen", "Chiku", temp);
            temp = textBox_Sagyo.Text;
            iniFile_a.Write("QuataRen", "Sagyo", temp);
            temp = textBox_Skikan.Text;
            iniFile_a.Write("QuataRen", "SagyoKikan", temp);
            temp = textBox_Kkikan.Text;
            iniFile_a.Write("QuataRen", "KeikakuKikan", temp);
            temp = textBox_TestSite.Text;
            iniFile_a.Write("QuataRen", "TestSite", temp);
            temp = textBox_Keiro.Text;
            iniFile_a.Write("QuataRen", "Keiro", temp);
            temp = textBox_Syunin.Text;
            iniFile_a.Write("QuataRen", "Syunin", temp);
            temp = textBox_Tenken.Text;
            iniFile_a.Write("QuataRen", "Tenkenman", temp);
            temp = textBox_SagyoSya.Text;
            iniFile_a.Write("QuataRen", "Sagyoman", temp);
            temp = textBox_Sokuchikei.Text;
            iniFile_a.Write("QuataRen", "Sokuchi", temp);
            temp = textBox_Geoid.Text;
            iniFile_a.Write("QuataRen", "Geoid", temp);
            temp = textBox_Software.Text;
            iniFile_a.Write("QuataRen", "Software", temp);
            temp = textBox_DevSN.Text;
            iniFile_a.Write("QuataRen", "Device_SN", temp);
            // The index is saved, not the entry's value, matching how the constructor restores it.
            int i = comboBox_Zahyokei.SelectedIndex;
            iniFile_a.Write("QuataRen", "ZahyoFileKi", i.ToString());
            i = comboBox_Device.SelectedIndex;
            // Both the index and the display text of the device are saved; on load the text wins
            // when it matches an item.
            iniFile_a.Write("QuataRen", "Device_Int", i.ToString());
            temp = comboBox_Device.Text;
            iniFile_a.Write("QuataRen", "Device", temp);

            // Exactly one of the two radio buttons is checked after the constructor, so "0" or "1"
            // always matches what the constructor reads back.
            if (radioButton_NO.Checked == true)
            { 
                iniFile_a.Write("QuataRen", "NoNm_SW", "0");
            }
            else
            { 
                iniFile_a.Write("QuataRen", "NoNm_SW", "1");
            }

            // These writes make the current values the defaults that a job with empty keys will
            // pick up on its next load.
            IniFile iniFile_m = new IniFile(DefIniPath);
            temp = textBox_Skikan.Text;
            iniFile_m.Write("QuataRen", "SagyoKikan", temp);
            temp = textBox_Kkikan.Text;
            iniFile_m.Write("QuataRen", "KeikakuKikan", temp);
            temp = textBox_TestSite.Text;
            iniFile_m.Write("QuataRen", "TestSite", temp);
            temp = textBox_Syunin.Text;
            iniFile_m.Write("QuataRen", "Syunin", temp);
            temp = textBox_Tenken.Text;
            iniFile_m.Write("QuataRen", "Tenkenman", temp);
            temp = textBox_SagyoSya.Text;
            iniFile_m.Write("QuataRen", "Sagyoman", temp);
            temp = textBox_Sokuchikei.Text;
            iniFile_m.Write("QuataRen", "Sokuchi", temp);
            temp = textBox_Geoid.Text;
            iniFile_m.Write("QuataRen", "Geoid", temp);
            temp = textBox_Software.Text;
            iniFile_m.Write("QuataRen", "Software", temp);
            temp = textBox_DevSN.Text;
            iniFile_m.Write("QuataRen", "Device_SN", temp);
            i = comboBox_Zahyokei.SelectedIndex;
            iniFile_m.Write("QuataRen", "ZahyoFileKi", i.ToString());
            i = comboBox_Device.SelectedIndex;
            iniFile_m.Write("QuataRen", "Device_Int", i.ToString());
            temp = comboBox_Device.Text;
            iniFile_m.Write("QuataRen", "Device", temp);

            if (radioButton_NO.Checked == true)
            {
                iniFile_m.Write("QuataRen", "NoNm_SW", "0");
            }
            else
            {
                iniFile_m.Write("QuataRen", "NoNm_SW", "1");
            }
            // Closing after both files are written means a failed write leaves the dialog open.
            Close();
        }

        /// <summary>
        /// Closes without writing, so both ini files keep their previous contents.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void textBox_Chiku_TextChanged(object sender, EventArgs e)
        {
        }

        private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ItemSet selected = (ItemSet)comboBox_Zahyokei.SelectedItem;
        }

        /// <summary>
        /// Releases the designer container when the form is disposed, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control; layout is suspended while the controls are added and
        /// resumed at the end, so the form is laid out only once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuataRenBasic));
            groupBox1 = new GroupBox();
            textBox_Keiro = new TextBox();
            label12 = new Label();
            textBox_Geoid = new TextBox();
            label11 = new Label();
            textBox_Sokuchikei = new TextBox();
            label10 = new Label();
            comboBox_Zahyokei = new ComboBox();
            label9 = new Label();
            textBox_SagyoSya = new TextBox();
            label8 = new Label();
            textBox_Tenken = new TextBox();
            label7 = new Label();
            textBox_Syunin = new TextBox();
            label6 = new Label();
            textBox_TestSite = new TextBox();
            label5 = new Label();
            textBox_Skikan = new TextBox();
            label3 = new Label();
            textBox_Kkikan = new TextBox();
            label4 = new Label();
            textBox_Sagyo = new TextBox();
            label2 = new Label();
            textBox_Chiku = new TextBox();
            label1 = new Label();
            groupBox2 = new GroupBox();
            comboBox_Device = new ComboBox();
            textBox_Software = new TextBox();
            label19 = new Label();
            textBox_DevSN = new TextBox();
            label21 = new Label();
            label22 = new Label();
            button_OK = new Button();
            button_Cancel = new Button();
            label13 = new Label();
            radioButton_NO = new RadioButton();
            radioButton_NM = new RadioButton();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(radioButton_NM);
            groupBox1.Controls.Add(radioButton_NO);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(textBox_Keiro);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(textBox_Geoid);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(textBox_Sokuchikei);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(comboBox_Zahyokei);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(textBox_SagyoSya);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(textBox_Tenken);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(textBox_Syunin);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(textBox_TestSite);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(textBox_Skikan);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(textBox_Kkikan);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(textBox_Sagyo);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(textBox_Chiku);
            groupBox1.Controls.Add(label1);
            groupBox1.Font = new Font("Yu Gothic UI", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 128);
            groupBox1.ForeColor = Color.DodgerBlue;
            groupBox1.Location = new Point(14, 3);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new Size(1015, 478);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "現場情報";
            // 
            // textBox_Keiro
            // 
            textBox_Keiro.Font = new Font("Yu Gothic UI", 12F);
            textBox_Keiro.ForeColor = SystemColors.WindowText;
            textBox_Keiro.Location = new Point(652, 133);
            textBox_Keiro.Margin = new Padding(4, 3, 4, 3);
            textBox_Keiro.Name = "textBox_Keiro";
            textBox_Keiro.Size = new Size(344, 29);
            textBox_Keiro.TabIndex = 10;
            // 
            // label12
            // 
            label12.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label12.ForeColor = SystemColors.ControlText;
            label12.Location = new Point(533, 133);
            label12.Margin = new Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new Size(111, 29);
            label12.TabIndex = 10;
            label12.Text = "経路名：";
            label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Geoid
            // 
            textBox_Geoid.Font = new Font("Yu Gothic UI", 12F);
            textBox_Geoid.ForeColor = SystemColors.WindowText;
            textBox_Geoid.Location = new Point(183, 378);
            textBox_Geoid.Margin = new Padding(4, 3, 4, 3);
            textBox_Geoid.Name = "textBox_Geoid";
            textBox_Geoid.Size = new Size(525, 29);
            textBox_Geoid.TabIndex = 21;
            // 
            // label11
            // 
            label11.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label11.ForeColor = SystemColors.ControlText;
            label11.Location = new Point(16, 378);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new Size(159, 29);
            label11.TabIndex = 20;
            label11.Text = "ジオイド・モデル：";
            label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Sokuchikei
            // 
            textBox_Sokuchikei.Font = new Font("Yu Gothic UI", 12F);
            textBox_Sokuchikei.ForeColor = SystemColors.WindowText;
            textBox_Sokuchikei.Location = new Point(183, 330);
            textBox_Sokuchikei.Margin = new Padding(4, 3, 4, 3);
            textBox_Sokuchikei.Name = "textBox_Sokuchikei";
            textBox_Sokuchikei.Size = new Size(525, 29);
            textBox_Sokuchikei.TabIndex = 19;
            // 
            // label10
            // 
            label10.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label10.ForeColor = SystemColors.ControlText;
            label10.Location = new Point(16, 330);
            label10.Margin = new Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new Size(159, 29);
            label10.TabIndex = 18;
            label10.Text = "世界測地系：";
            label10.TextAlign = ContentAlignment.MiddleRight;
            // 
            // comboBox_Zahyokei
            // 
            comboBox_Zahyokei.Font = new Font("Yu Gothic UI", 12F);
            comboBox_Zahyokei.ForeColor = SystemColors.WindowText;
            comboBox_Zahyokei.FormattingEnabled = true;
            comboBox_Zahyokei.Location = new Point(183, 281);
            comboBox_Zahyokei.Margin = new Padding(4, 3, 4, 3);
            comboBox_Zahyokei.Name = "comboBox_Zahyokei";
            comboBox_Zahyokei.Size = new Size(813, 29);
            comboBox_Zahyokei.TabIndex = 17;
            // 
            // label9
            // 
            label9.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label9.ForeColor = SystemColors.ControlText;
            label9.Location = new Point(16, 281);
            label9.Margin = new Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new Size(159, 29);
            label9.TabIndex = 16;
            label9.Text = "座標系：";
            label9.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_SagyoSya
            // 
            textBox_SagyoSya.Font = new Font("Yu Gothic UI", 12F);
            textBox_SagyoSya.ForeColor = SystemColors.WindowText;
            textBox_SagyoSya.Location = new Point(183, 233);
            textBox_SagyoSya.Margin = new Padding(4, 3, 4, 3);
            textBox_SagyoSya.Name = "textBox_SagyoSya";
            textBox_SagyoSya.Size = new Size(344, 29);
            textBox_SagyoSya.TabIndex = 15;
            // 
            // label8
            // 
            label8.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label8.ForeColor = SystemColors.ControlText;
            label8.Location = new Point(16, 233);
            label8.Margin = new Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new Size(159, 29);
            label8.TabIndex = 14;
            label8.Text = "作業者：";
            label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Tenken
            // 
            textBox_Tenken.Font = new Font("Yu Gothic UI", 12F);
            textBox_Tenken.ForeColor = SystemColors.WindowText;
            textBox_Tenken.Location = new Point(652, 183);
            textBox_Tenken.Margin = new Padding(4, 3, 4, 3);
            textBox_Tenken.Name = "textBox_Tenken";
            textBox_Tenken.Size = new Size(344, 29);
            textBox_Tenken.TabIndex = 13;
            // 
            // label7
            // 
            label7.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label7.ForeColor = SystemColors.ControlText;
            label7.Location = new Point(533, 183);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new Size(111, 29);
            label7.TabIndex = 12;
            label7.Text = "点検者：";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Syunin
            // 
            textBox_Syunin.Font = new Font("Yu Gothic UI", 12F);
            textBox_Syunin.ForeColor = SystemColors.WindowText;
            textBox_Syunin.Location = new Point(183, 183);
            textBox_Syunin.Margin = new Padding(4, 3, 4, 3);
            textBox_Syunin.Name = "textBox_Syunin";
            textBox_Syunin.Size = new Size(344, 29);
            textBox_Syunin.TabIndex = 11;
            // 
            // label6
            // 
            label6.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label6.ForeColor = SystemColors.ControlText;
            label6.Location = new Point(16, 183);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new Size(159, 29);
            label6.TabIndex = 11;
            label6.Text = "主任技術者：";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_TestSite
            // 
            textBox_TestSite.Font = new Font("Yu Gothic UI", 12F);
            textBox_TestSite.ForeColor = SystemColors.WindowText;
            textBox_TestSite.Location = new Point(183, 133);
            textBox_TestSite.Margin = new Padding(4, 3, 4, 3);
            textBox_TestSite.Name = "textBox_TestSite";
            textBox_TestSite.Size = new Size(344, 29);
            textBox_TestSite.TabIndex = 9;
            // 
            // label5
            // 
            label5.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label5.ForeColor = SystemColors.ControlText;
            label5.Location = new Point(16, 133);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(159, 29);
            label5.TabIndex = 8;
            label5.Text = "試験サイト名：";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Skikan
            // 
            textBox_Skikan.Font = new Font("Yu Gothic UI", 12F);
            textBox_Skikan.ForeColor = SystemColors.WindowText;
            textBox_Skikan.Location = new Point(183, 87);
            textBox_Skikan.Margin = new Padding(4, 3, 4, 3);
            textBox_Skikan.Name = "textBox_Skikan";
            textBox_Skikan.Size = new Size(344, 29);
            textBox_Skikan.TabIndex = 5;
            // 
            // label3
            // 
            label3.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label3.ForeColor = SystemColors.ControlText;
            label3.Location = new Point(16, 87);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(159, 29);
            label3.TabIndex = 6;
            label3.Text = "作業機関：";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Kkikan
            // 
            textBox_Kkikan.Font = new Font("Yu Gothic UI", 12F);
            textBox_Kkikan.ForeColor = SystemColors.WindowText;
            textBox_Kkikan.Location = new Point(652, 87);
            textBox_Kkikan.Margin = new Padding(4, 3, 4, 3);
            textBox_Kkikan.Name = "textBox_Kkikan";
            textBox_Kkikan.Size = new Size(344, 29);
            textBox_Kkikan.TabIndex = 7;
            // 
            // label4
            // 
            label4.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label4.ForeColor = SystemColors.ControlText;
            label4.Location = new Point(533, 87);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(111, 29);
            label4.TabIndex = 4;
            label4.Text = "計画機関：";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Sagyo
            // 
            textBox_Sagyo.Font = new Font("Yu Gothic UI", 12F);
            textBox_Sagyo.ForeColor = SystemColors.WindowText;
            textBox_Sagyo.Location = new Point(652, 39);
            textBox_Sagyo.Margin = new Padding(4, 3, 4, 3);
            textBox_Sagyo.Name = "textBox_Sagyo";
            textBox_Sagyo.Size = new Size(344, 29);
            textBox_Sagyo.TabIndex = 3;
            // 
            // label2
            // 
            label2.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label2.ForeColor = SystemColors.ControlText;
            label2.Location = new Point(533, 39);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(111, 29);
            label2.TabIndex = 2;
            label2.Text = "作業名：";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_Chiku
            // 
            textBox_Chiku.Font = new Font("Yu Gothic UI", 12F);
            textBox_Chiku.ForeColor = SystemColors.WindowText;
            textBox_Chiku.Location = new Point(183, 39);
            textBox_Chiku.Margin = new Padding(4, 3, 4, 3);
            textBox_Chiku.Name = "textBox_Chiku";
            textBox_Chiku.Size = new Size(344, 29);
            textBox_Chiku.TabIndex = 1;
            textBox_Chiku.TextChanged += textBox_Chiku_TextChanged;
            // 
            // label1
            // 
            label1.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label1.ForeColor = SystemColors.ControlText;
            label1.Location = new Point(16, 39);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(159, 29);
            label1.TabIndex = 0;
            label1.Text = "地区名：";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(comboBox_Device);
            groupBox2.Controls.Add(textBox_Software);
            groupBox2.Controls.Add(label19);
            groupBox2.Controls.Add(textBox_DevSN);
            groupBox2.Controls.Add(label21);
            groupBox2.Controls.Add(label22);
            groupBox2.Font = new Font("Yu Gothic UI", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 128);
            groupBox2.ForeColor = Color.DodgerBlue;
            groupBox2.Location = new Point(14, 487);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(1015, 142);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "計測機器情報";
            // 
            // comboBox_Device
            // 
            comboBox_Device.Font = new Font("Yu Gothic UI", 12F);
            comboBox_Device.FormattingEnabled = true;
            comboBox_Device.Location = new Point(183, 39);
            comboBox_Device.Margin = new Padding(4, 3, 4, 3);
            comboBox_Device.Name = "comboBox_Device";
            comboBox_Device.Size = new Size(344, 29);
            comboBox_Device.TabIndex = 3;
            // 
            // textBox_Software
            // 
            textBox_Software.Font = new Font("Yu Gothic UI", 12F);
            textBox_Software.Location = new Point(183, 87);
            textBox_Software.Margin = new Padding(4, 3, 4, 3);
            textBox_Software.Name = "textBox_Software";
            textBox_Software.Size = new Size(344, 29);
            textBox_Software.TabIndex = 5;
            // 
            // label19
            // 
            label19.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label19.ForeColor = SystemColors.ControlText;
            label19.Location = new Point(16, 87);
            label19.Margin = new Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new Size(159, 29);
            label19.TabIndex = 6;
            label19.Text = "解析ソフトウェア：";
            label19.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox_DevSN
            // 
            textBox_DevSN.Font = new Font("Yu Gothic UI", 12F);
            textBox_DevSN.Location = new Point(652, 39);
            textBox_DevSN.Margin = new Padding(4, 3, 4, 3);
            textBox_DevSN.Name = "textBox_DevSN";
            textBox_DevSN.Size = new Size(344, 29);
            textBox_DevSN.TabIndex = 4;
            // 
            // label21
            // 
            label21.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label21.ForeColor = SystemColors.ControlText;
            label21.Location = new Point(533, 39);
            label21.Margin = new Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new Size(111, 29);
            label21.TabIndex = 2;
            label21.Text = "Ｓ/Ｎ：";
            label21.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            label22.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label22.ForeColor = SystemColors.ControlText;
            label22.Location = new Point(16, 39);
            label22.Margin = new Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new Size(159, 29);
            label22.TabIndex = 0;
            label22.Text = "LiDAR SLAM機器：";
            label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // button_OK
            // 
            button_OK.Location = new Point(680, 639);
            button_OK.Margin = new Padding(4, 3, 4, 3);
            button_OK.Name = "button_OK";
            button_OK.Size = new Size(171, 51);
            button_OK.TabIndex = 0;
            button_OK.Text = "OK";
            button_OK.UseVisualStyleBackColor = true;
            button_OK.Click += button_OK_Click;
            // 
            // button_Cancel
            // 
            button_Cancel.Location = new Point(859, 639);
            button_Cancel.Margin = new Padding(4, 3, 4, 3);
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Size = new Size(171, 51);
            button_Cancel.TabIndex = 1;
            button_Cancel.Text = "キャンセル";
            button_Cancel.UseVisualStyleBackColor = true;
            button_Cancel.Click += button_Cancel_Click;
            // 
            // label13
            // 
            label13.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold);
            label13.ForeColor = SystemColors.ControlText;
            label13.Location = new Point(16, 426);
            label13.Margin = new Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new Size(159, 29);
            label13.TabIndex = 22;
            label13.Text = "読込キー：";
            label13.TextAlign = ContentAlignment.MiddleRight;
            // 
            // radioButton_NO
            // 
            radioButton_NO.AutoSize = true;
            radioButton_NO.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 128);
            radioButton_NO.ForeColor = SystemColors.WindowText;
            radioButton_NO.Location = new Point(183, 426);
            radioButton_NO.Name = "radioButton_NO";
            radioButton_NO.Size = new Size(76, 25);
            radioButton_NO.TabIndex = 23;
            radioButton_NO.TabStop = true;
            radioButton_NO.Text = "点番号";
            radioButton_NO.UseVisualStyleBackColor = true;
            // 
            // radioButton_NM
            // 
            radioButton_NM.AutoSize = true;
            radioButton_NM.Font = new Font("Yu Gothic UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 128);
            radioButton_NM.ForeColor = SystemColors.WindowText;
            radioButton_NM.Location = new Point(266, 426);
            radioButton_NM.Name = "radioButton_NM";
            radioButton_NM.Size = new Size(76, 25);
            radioButton_NM.TabIndex = 24;
            radioButton_NM.TabStop = true;
            radioButton_NM.Text = "点名称";
            radioButton_NM.UseVisualStyleBackColor = true;
            // 
            // QuataRenBasic
            // 
            AutoScaleDimensions = new SizeF(9F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1043, 703);
            Controls.Add(button_Cancel);
            Controls.Add(button_OK);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Font = new Font("Yu Gothic UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "QuataRenBasic";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "基本設定";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
