/*
 * Shows a fixed dialog where eight key bindings are picked from drop-down lists, and stores them
 * in a small binary file. On Load, DlgLoad lets LoadSetting overwrite the default key codes from
 * the file. SelectSetting then fills each list with the same 44 entries and selects the entry
 * whose code matches the field. OK pulls each selection back through GetValue, and SaveSetting
 * writes eight bytes in the order LoadSetting reads them, keyGet0 through keyGet7, so the two
 * methods must be changed together. Cancel closes without touching the file.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

//AIオプション設定画面クラス
public sealed class SettingsForm : Form
{
	//コントロール
	private System.ComponentModel.IContainer components;
	private ComboBox comboBoxKeyGet0;
	private Button buttonCancel;
	private Button buttonOk;
	private Label labelKeyGet0;
	private Label labelKeyGet1;
	private ComboBox comboBoxKeyGet1;
	private Label labelKeyGet2;
	private ComboBox comboBoxKeyGet2;
	private Label labelKeyGet5;
	private ComboBox comboBoxKeyGet5;
	private Label labelKeyGet4;
	private ComboBox comboBoxKeyGet4;
	private Label labelKeyGet3;
	private ComboBox comboBoxKeyGet3;
	private Label labelNega;
	private ComboBox comboBoxIMESpaceKey;
	private Label labelBaitaiou;
	private ComboBox comboBoxKeyGetKeybd;

	//変数
	private Byte keyGet0 = (Byte)Keys.F;
	private Byte keyGet1 = (Byte)Keys.D;
	private Byte keyGet2 = (Byte)Keys.S;
	private Byte keyGet3 = (Byte)Keys.J;
	private Byte keyGet4 = (Byte)Keys.K;
	private Byte keyGet5 = (Byte)Keys.L;

	/// <summary>
	/// keyGet6 backs comboBoxKeyGetKeybd and keyGet7 backs comboBoxIMESpaceKey. Each key code is
	/// held in one byte, which fits every code offered in the lists; the highest is Keys.Divide at
	/// 111.
	/// </summary>
	private Byte keyGet6 = (Byte)Keys.IMENonconvert;
	private Byte keyGet7 = (Byte)Keys.Space;		//IME変更キー

	//コンストラクタ
	public SettingsForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// LoadSetting's result is not checked. If the file is missing, empty or short, the lists show
	/// the defaults above, or whatever was read before the failure.
	/// </summary>
	private void DlgLoad(object sender, EventArgs e)
	{
		//設定ファイルの読込み
		LoadSetting(0);
		//選択項目の反映（コンボボックス）
		SelectSetting(comboBoxKeyGet0, keyGet0);
		SelectSetting(comboBoxKeyGet1, keyGet1);
		SelectSetting(comboBoxKeyGet2, keyGet2);
		SelectSetting(comboBoxKeyGet3, keyGet3);
		SelectSetting(comboBoxKeyGet4, keyGet4);
		SelectSetting(comboBoxKeyGet5, keyGet5);
		SelectSetting(comboBoxKeyGetKeybd, keyGet6);
		SelectSetting(comboBoxIMESpaceKey, keyGet7);

		// InitializeComponent creates these four controls hidden, and they are shown only here,
		// after their lists have been filled.
		labelBaitaiou.Visible = true;
		labelNega.Visible = true;
		comboBoxKeyGetKeybd.Visible = true;
		comboBoxIMESpaceKey.Visible = true;
	}
	//項目設定
	private KeyEntry MakeItems(string name, Keys key)
	{
		KeyEntry keyEntry = new KeyEntry();
		keyEntry.Label = name;
		keyEntry.KeyCode = (Byte)key;
		return keyEntry;
	}

	//項目のセッティング
	private void SelectSetting(ComboBox comboBox, byte keyvalue)
	{
		// Each call appends the full 44-entry list, so it must run only once per combo box; a
		// second call would double the entries.
		comboBox.Items.Add(MakeItems("A", Keys.A));
		comboBox.Items.Add(MakeItems("B", Keys.B));
		comboBox.Items.Add(MakeItems("C", Keys.C));
		comboBox.Items.Add(MakeItems("D", Keys.D));
		comboBox.Items.Add(MakeItems("E", Keys.E));
		comboBox.Items.Add(MakeItems("F", Keys.F));
		comboBox.Items.Add(MakeItems("G", Keys.G));
		comboBox.Items.Add(MakeItems("H", Keys.H));
		comboBox.Items.Add(MakeItems("I", Keys.I));
		comboBox.Items.Add(MakeItems("J", Keys.J));
		comboBox.Items.Add(MakeItems("K", Keys.K));
		comboBox.Items.Add(MakeItems("L", Keys.L));
		comboBox.Items.Add(MakeItems("M", Keys.M));
		comboBox.Items.Add(MakeItems("N", Keys.N));
		comboBox.Items.Add(MakeItems("O", Keys.O));
		comboBox.Items.Add(MakeItems("P", Keys.P));
		comboBox.Items.Add(MakeItems("Q", Keys.Q));
		comboBox.Items.Add(MakeItems("R", Keys.R));
		comboBox.Items.Add(MakeItems("S", Keys.S));
		comboBox.Items.Add(MakeItems("T", Keys.T));
		comboBox.Items.Add(MakeItems("U", Keys.U));
		comboBox.Items.Add(MakeItems("V", Keys.V));
		comboBox.Items.Add(MakeItems("W", Keys.W));
		comboBox.Items.Add(MakeItems("X", Keys.X));
		comboBox.Items.Add(MakeItems("Y", Keys.Y));
		comboBox.Items.Add(MakeItems("Z", Keys.Z));
		comboBox.Items.Add(MakeItems("変換", Keys.IMEConvert));
		comboBox.Items.Add(MakeItems("無変換", Keys.IMENonconvert));
		comboBox.Items.Add(MakeItems("SPACE", Keys.Space));
		comboBox.Items.Add(MakeItems("テンキー0", Keys.NumPad0));
		comboBox.Items.Add(MakeItems("テンキー1", Keys.NumPad1));
		comboBox.Items.Add(MakeItems("テンキー2", Keys.NumPad2));
		comboBox.Items.Add(MakeItems("テンキー3", Keys.NumPad3));
		comboBox.Items.Add(MakeItems("テンキー4", Keys.NumPad4));
		comboBox.Items.Add(MakeItems("テンキー5", Keys.NumPad5));
		comboBox.Items.Add(MakeItems("テンキー6", Keys.NumPad6));
		comboBox.Items.Add(MakeItems("テンキー7", Keys.NumPad7));
		comboBox.Items.Add(MakeItems("テンキー8", Keys.NumPad8));
		comboBox.Items.Add(MakeItems("テンキー9", Keys.NumPad9));
		comboBox.Items.Add(MakeItems("テンキー.", Keys.Decimal));
		comboBox.Items.Add(MakeItems("テンキー/", Keys.Divide));
		comboBox.Items.Add(MakeItems("テンキー*", Keys.Multiply));
		comboBox.Items.Add(MakeItems("テンキー-", Keys.Subtract));
		comboBox.Items.Add(MakeItems("テンキー+", Keys.Add));

		// Selects the first entry whose code equals keyvalue. With no match, such as a saved 0,
		// SelectedIndex stays -1 and the list shows blank.
		for (int i = 0; i < comboBox.Items.Count; i++)
		{
			if (((KeyEntry)comboBox.Items[i]).KeyCode == keyvalue)
			{
				comboBox.SelectedIndex = i;
				break;
			}
		}
	}

	//コンボボックスの値を取得する
	private Byte GetValue(ref ComboBox comboBox)
	{
		int index = comboBox.SelectedIndex;
		// An empty selection becomes 0, which no entry uses, so saving it leaves that list
		// unselected again on the next load.
		if (index < 0)
		{
			return 0;
		}
		return ((KeyEntry)comboBox.Items[index]).KeyCode;
	}

	//キャンセルボタンで閉じる
	private void ButtonCancel(object sender, EventArgs e)
	{
		Close();
	}
	//OKボタンで値を変数に設定しファイルに保存し閉じる
	private void OkButton(object sender, EventArgs e)
	{
		keyGet0 = GetValue(ref comboBoxKeyGet0);
		keyGet1 = GetValue(ref comboBoxKeyGet1);
		keyGet2 = GetValue(ref comboBoxKeyGet2);
		keyGet3 = GetValue(ref comboBoxKeyGet3);
		keyGet4 = GetValue(ref comboBoxKeyGet4);
		keyGet5 = GetValue(ref comboBoxKeyGet5);
		keyGet6 = GetValue(ref comboBoxKeyGetKeybd);
		keyGet7 = GetValue(ref comboBoxIMESpaceKey);
		// The file is written before the dialog closes; after a failed write the dialog says so and
		// stays open.
		if (!SaveSetting(0))
		{
			MessageBox.Show("設定を保存できませんでした。");
			return;
		}
		Close();
	}
	//設定ファイル名の取得
	private String GetSetInfoFile(int iMode)
	{
		// For iMode 0 this joins Launcher.DataPath, then "6ten_AI_0", then the suffix from
		// ResourceLookup.
		return Launcher.DataPath + "6ten_AI_" + iMode.ToString() + ResourceLookup.qu(-2108976014);
	}
	//設定ファイルのロード
	private bool LoadSetting(int iMode)
	{
		FileStream fs = null;
		try
		{
			//ファイルのオープン
			fs = new FileStream(GetSetInfoFile(iMode), FileMode.Open, FileAccess.Read);
			//ファイルが空だったら抜ける
			if (fs.Length == 0)
			{
				// An empty file counts as a failure and leaves every field at its current value.
				fs.Close();
				return false;
			}
			//読込み開始
			BinaryReader br = new BinaryReader(fs);
			//ファイルの読込み
			keyGet0 = br.ReadByte();
			// ReadByte throws EndOfStreamException past the end of the file, which the catch below
			// handles. With a three-byte file, keyGet0 to keyGet2 take the file's values and
			// keyGet3 to keyGet7 keep theirs.
			keyGet1 = br.ReadByte();
			keyGet2 = br.ReadByte();
			keyGet3 = br.ReadByte();
			keyGet4 = br.ReadByte();
			keyGet5 = br.ReadByte();
			keyGet6 = br.ReadByte();
			keyGet7 = br.ReadByte();
			//ファイルを閉じる
			br.Close();
			fs.Close();
		}
		catch (Exception e)
		{
			if (fs != null)
			{
				fs.Close();
			}
			// Any failure, including a missing file, is reported only on the console and as a
			// false result.
			Console.WriteLine(e.Message);
			return false;
		}
		return true;
	}
	//設定ファイルの保存
	private bool SaveSetting(int iMode)
	{
		try
		{
			//ファイルの作成
			FileStream fs = new FileStream(GetSetInfoFile(iMode), FileMode.Create, FileAccess.Write);
			//書込み開始
			BinaryWriter bw = new BinaryWriter(fs, Encoding.Unicode);
			//ファイルの保存
			bw.Write(keyGet0);
			// The Unicode encoding affects only strings and chars; Write(byte) emits one raw byte,
			// so the file is exactly eight bytes long.
			bw.Write(keyGet1);
			bw.Write(keyGet2);
			bw.Write(keyGet3);
			bw.Write(keyGet4);
			bw.Write(keyGet5);
			bw.Write(keyGet6);
			bw.Write(keyGet7);
			//ファイルを閉じる
			bw.Close();
			fs.Close();
		}
		catch (Exception e)
		{
			// A failed create or write returns false, which keeps the dialog open in OkButton.
			Console.WriteLine(e.Message);
			return false;
		}

		return true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls while layout is suspended. Every Name and Text set here comes from
	/// ResourceLookup.qu, and the four top-row controls start hidden until DlgLoad shows them.
	/// </summary>
	private void InitializeComponent()
	{
		comboBoxKeyGet0 = new ComboBox();
		buttonCancel = new Button();
		buttonOk = new Button();
		labelKeyGet0 = new Label();
		labelKeyGet1 = new Label();
		comboBoxKeyGet1 = new ComboBox();
		labelKeyGet2 = new Label();
		comboBoxKeyGet2 = new ComboBox();
		labelKeyGet5 = new Label();
		comboBoxKeyGet5 = new ComboBox();
		labelKeyGet4 = new Label();
		comboBoxKeyGet4 = new ComboBox();
		labelKeyGet3 = new Label();
		comboBoxKeyGet3 = new ComboBox();
		labelNega = new Label();
		comboBoxIMESpaceKey = new ComboBox();
		labelBaitaiou = new Label();
		comboBoxKeyGetKeybd = new ComboBox();
		this.SuspendLayout();
		// 
		// comboBoxKeyGet0
		// 
		comboBoxKeyGet0.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet0.FormattingEnabled = true;
		comboBoxKeyGet0.Location = new Point(79, 76);
		comboBoxKeyGet0.Name = ResourceLookup.qu(-2108978946);
		comboBoxKeyGet0.Size = new Size(121, 20);
		comboBoxKeyGet0.TabIndex = 1;
		// 
		// buttonCancel
		// 
		buttonCancel.Location = new Point(258, 200);
		buttonCancel.Name = ResourceLookup.qu(-2108978438);
		buttonCancel.Size = new Size(75, 23);
		buttonCancel.TabIndex = 17;
		buttonCancel.Text = ResourceLookup.qu(-2108975611);
		buttonCancel.UseVisualStyleBackColor = true;
		buttonCancel.Click += new EventHandler(ButtonCancel);
		// 
		// buttonOk
		// 
		buttonOk.Location = new Point(131, 200);
		buttonOk.Name = ResourceLookup.qu(-2108978475);
		buttonOk.Size = new Size(75, 23);
		buttonOk.TabIndex = 16;
		buttonOk.Text = ResourceLookup.qu(-2108978495);
		buttonOk.UseVisualStyleBackColor = true;
		buttonOk.Click += new EventHandler(OkButton);
		// 
		// labelKeyGet0
		// 
		labelKeyGet0.AutoSize = true;
		labelKeyGet0.Location = new Point(21, 79);
		labelKeyGet0.Name = ResourceLookup.qu(-2108975333);
		labelKeyGet0.Size = new Size(25, 12);
		labelKeyGet0.TabIndex = 0;
		labelKeyGet0.Text = ResourceLookup.qu(-2108978961);
		// 
		// labelKeyGet1
		// 
		labelKeyGet1.AutoSize = true;
		labelKeyGet1.Location = new Point(21, 108);
		labelKeyGet1.Name = ResourceLookup.qu(-2108975491);
		labelKeyGet1.Size = new Size(25, 12);
		labelKeyGet1.TabIndex = 2;
		labelKeyGet1.Text = ResourceLookup.qu(-2108979176);
		// 
		// comboBoxKeyGet1
		// 
		comboBoxKeyGet1.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet1.FormattingEnabled = true;
		comboBoxKeyGet1.ItemHeight = 12;
		comboBoxKeyGet1.Location = new Point(79, 105);
		comboBoxKeyGet1.Name = ResourceLookup.qu(-2108979179);
		comboBoxKeyGet1.Size = new Size(121, 20);
		comboBoxKeyGet1.TabIndex = 3;
		// 
		// labelKeyGet2
		// 
		labelKeyGet2.AutoSize = true;
		labelKeyGet2.Location = new Point(21, 140);
		labelKeyGet2.Name = ResourceLookup.qu(-2108975727);
		labelKeyGet2.Size = new Size(25, 12);
		labelKeyGet2.TabIndex = 4;
		labelKeyGet2.Text = ResourceLookup.qu(-2108979198);
		// 
		// comboBoxKeyGet2
		// 
		comboBoxKeyGet2.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet2.FormattingEnabled = true;
		comboBoxKeyGet2.Location = new Point(79, 137);
		comboBoxKeyGet2.Name = ResourceLookup.qu(-2108979137);
		comboBoxKeyGet2.Size = new Size(121, 20);
		comboBoxKeyGet2.TabIndex = 5;
		// 
		// labelKeyGet5
		// 
		labelKeyGet5.AutoSize = true;
		labelKeyGet5.Location = new Point(224, 140);
		labelKeyGet5.Name = ResourceLookup.qu(-2108979156);
		labelKeyGet5.Size = new Size(25, 12);
		labelKeyGet5.TabIndex = 10;
		labelKeyGet5.Text = ResourceLookup.qu(-2108979109);
		// 
		// comboBoxKeyGet5
		// 
		comboBoxKeyGet5.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet5.FormattingEnabled = true;
		comboBoxKeyGet5.Location = new Point(282, 137);
		comboBoxKeyGet5.Name = ResourceLookup.qu(-2108979116);
		comboBoxKeyGet5.Size = new Size(121, 20);
		comboBoxKeyGet5.TabIndex = 11;
		// 
		// labelKeyGet4
		// 
		labelKeyGet4.AutoSize = true;
		labelKeyGet4.Location = new Point(224, 108);
		labelKeyGet4.Name = ResourceLookup.qu(-2108975631);
		labelKeyGet4.Size = new Size(25, 12);
		labelKeyGet4.TabIndex = 8;
		labelKeyGet4.Text = ResourceLookup.qu(-2108979131);
		// 
		// comboBoxKeyGet4
		// 
		comboBoxKeyGet4.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet4.FormattingEnabled = true;
		comboBoxKeyGet4.Location = new Point(282, 105);
		comboBoxKeyGet4.Name = ResourceLookup.qu(-2108979074);
		comboBoxKeyGet4.Size = new Size(121, 20);
		comboBoxKeyGet4.TabIndex = 9;
		// 
		// labelKeyGet3
		// 
		labelKeyGet3.AutoSize = true;
		labelKeyGet3.Location = new Point(224, 79);
		labelKeyGet3.Name = ResourceLookup.qu(-2108979089);
		labelKeyGet3.Size = new Size(25, 12);
		labelKeyGet3.TabIndex = 6;
		labelKeyGet3.Text = ResourceLookup.qu(-2108977254);
		// 
		// comboBoxKeyGet3
		// 
		comboBoxKeyGet3.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGet3.FormattingEnabled = true;
		comboBoxKeyGet3.Location = new Point(282, 76);
		comboBoxKeyGet3.Name = ResourceLookup.qu(-2108977257);
		comboBoxKeyGet3.Size = new Size(121, 20);
		comboBoxKeyGet3.TabIndex = 7;
		// 
		// labelNega
		// 
		labelNega.AutoSize = true;
		labelNega.Location = new Point(224, 15);
		labelNega.Name = ResourceLookup.qu(-2108977276);
		labelNega.Size = new Size(25, 12);
		labelNega.TabIndex = 14;
		labelNega.Text = ResourceLookup.qu(-2108977229);
		labelNega.Visible = false;
		// 
		// comboBoxIMESpaceKey
		// 
		comboBoxIMESpaceKey.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxIMESpaceKey.FormattingEnabled = true;
		comboBoxIMESpaceKey.Location = new Point(282, 12);
		comboBoxIMESpaceKey.Name = ResourceLookup.qu(-2108977236);
		comboBoxIMESpaceKey.Size = new Size(121, 20);
		comboBoxIMESpaceKey.TabIndex = 15;
		comboBoxIMESpaceKey.Visible = false;
		// 
		// labelBaitaiou
		// 
		labelBaitaiou.AutoSize = true;
		labelBaitaiou.Location = new Point(21, 15);
		labelBaitaiou.Name = ResourceLookup.qu(-2108977187);
		labelBaitaiou.Size = new Size(25, 12);
		labelBaitaiou.TabIndex = 12;
		labelBaitaiou.Text = ResourceLookup.qu(-2108977208);
		labelBaitaiou.Visible = false;
		// 
		// comboBoxKeyGetKeybd
		// 
		comboBoxKeyGetKeybd.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxKeyGetKeybd.FormattingEnabled = true;
		comboBoxKeyGetKeybd.Location = new Point(79, 12);
		comboBoxKeyGetKeybd.Name = ResourceLookup.qu(-2108977211);
		comboBoxKeyGetKeybd.Size = new Size(121, 20);
		comboBoxKeyGetKeybd.TabIndex = 13;
		comboBoxKeyGetKeybd.Visible = false;
		// 
		// SettingsForm
		// 
		this.AutoScaleDimensions = new SizeF(6f, 12f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(455, 249);
		this.ControlBox = false;
		this.Controls.Add(labelNega);
		this.Controls.Add(comboBoxIMESpaceKey);
		this.Controls.Add(labelBaitaiou);
		this.Controls.Add(comboBoxKeyGetKeybd);
		this.Controls.Add(labelKeyGet5);
		this.Controls.Add(comboBoxKeyGet5);
		this.Controls.Add(labelKeyGet4);
		this.Controls.Add(comboBoxKeyGet4);
		this.Controls.Add(labelKeyGet3);
		this.Controls.Add(comboBoxKeyGet3);
		this.Controls.Add(labelKeyGet2);
		this.Controls.Add(comboBoxKeyGet2);
		this.Controls.Add(labelKeyGet1);
		this.Controls.Add(comboBoxKeyGet1);
		this.Controls.Add(labelKeyGet0);
		this.Controls.Add(buttonCancel);
		this.Controls.Add(buttonOk);
		this.Controls.Add(comboBoxKeyGet0);
		this.FormBorderStyle = FormBorderStyle.Fixed3D;
		this.Name = ResourceLookup.qu(-2108977166);
		this.Text = ResourceLookup.qu(-2108977177);
		this.Load += new EventHandler(DlgLoad);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	//構造体（コンボボックスに値と名前をセットするため）
	public struct KeyEntry
	{
		/// <summary>
		/// KeyEntry is a struct, so each list item is boxed, and the casts in SelectSetting and
		/// GetValue unbox a copy.
		/// </summary>
		public string Label;		//名称
		public byte KeyCode;		//キーコード

		//コンボボックスに値をセットする際にLabelを使用する
		public override string ToString()
		{
			// The ComboBox shows each item's ToString result because no DisplayMember is set, so
			// Label is the text the user sees.
			return Label;
		}
	}
}
