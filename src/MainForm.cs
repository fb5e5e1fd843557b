/*
 * Shows four eight-dot braille cells built from window messages, and lets the user pick modes that
 * are saved to Launcher.Store and, for most of them, passed to Launcher.Tracker. It also hides the
 * window to a tray icon and restores it. WndProc decodes incoming messages into zoneData, label
 * text or mode changes, and DisplayZoneData turns each cell's bits into a bitmap. Text to speak is
 * left in the shared pcReadData, where either the background worker (speech mode 1) or timer3
 * (mode 2) picks it up and passes it to keySender. MainForm_Load relies on the constructor having
 * created the tracker and keySender, and it sets OutputMode before Audio starts speech.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

public sealed class MainForm : Form
{
    /// <summary>
    /// Windows message id for WM_COPYDATA, whose LParam points to a CopyDataStruct sent by another
    /// process.
    /// </summary>
    private const int WM_COPYDATA = 0x004A;
    private const string TrayText = "トレイへ";
    private const string LargeModeText = "大表示";
    private const string SmallModeText = "小表示";

    //キー送信と読み上げ
    static KeySender keySender;
    //点字セルの表示データ。bool[4, 8]
    bool[,] zoneData;
    //ラベル表示
    string baseTitle;
    //トレイ状態。0は通常表示、1はトレイ格納中
    int displayMode;
    //下2点の表示
    bool showDotLine;

    //読み上げ停止フラグ
    private static bool stopReading = false;

    //読み上げ用
    private bool IsNowReading = true;
    /// <summary>
    /// Pending text to speak, written by the UI thread and read by the worker or the timer. A newer
    /// value written before the older one is spoken replaces it, and empty means nothing is
    /// pending.
    /// </summary>
    private static string pcReadData = string.Empty;

    private IContainer components;
    private Timer timer1;
    private Button button6;
    private CheckBox checkBox1;
    private Timer timer3;
    private Button button7;
    private Button button8;
    private Button button9;
    private ComboBox comboBox6;
    private ComboBox comboBox2;
    private ComboBox comboBox4;
    private ComboBox comboBox3;
    private ComboBox comboBox5;
    private PictureBox pictureBox4;
    private PictureBox pictureBox3;
    private PictureBox pictureBox2;
    private Label label2;
    private PictureBox pictureBox1;
    private Button button4;
    private Button button1;
    private ToolStripMenuItem exitToolStripMenuItem;
    private ToolStripMenuItem smallToolStripMenuItem;
    private ToolStripMenuItem largeToolStripMenuItem;
    private ToolStripMenuItem openToolStripMenuItem1;
    private ContextMenuStrip contextMenuStrip1;
    private NotifyIcon notifyIcon1;
    private ComboBox comboBox1;
    private Button button2;
    private Button button3;
    private Button button5;
    private Label label1;
    private TextBox textBox1;
    private BackgroundWorker backgroundWorker1;
    private CheckBox checkBox2;
    private ComboBox comboBox7;

    /// <summary>
    /// MainFormのコンストラクタ。
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
        // Load calls Start, AttachHandle and the mode setters on this instance, so it has to exist
        // before the form loads.
        Launcher.Tracker = new ImeBridge();
        // Four cells of eight dots each: the first index is the cell, the second the dot. WndProc
        // fills a cell's row and DisplayZoneData reads it.
        zoneData = new bool[4, 8];
        keySender = new KeySender();
    }

    private void MainForm_Load(object sender, EventArgs e)
    {
        baseTitle = this.Text;
        string title = string.Empty;
        RegistryHelper registry = new RegistryHelper();
        // When the registry lookup succeeds and reports a newer version, the title gets a notice.
        // If update checking is on and the user answers Yes, ApplyUpdate runs and the rest of Load
        // is skipped.
        if (registry.FetchAndLoad(RegistryHelper.PrimaryHost, Launcher.StartupPath))
        {
            if (registry.IsUpdateNeeded(0) == true)
                title = "(新しいバージョンがあります)";
            if (title != string.Empty && Launcher.Store.UpdateCheck == 1 && MessageBox.Show("新しいバージョンに更新しますか？", "本ソフトウェア起動時の注意", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
                Launcher.ApplyUpdate();
                return;
            }
        }
        // checkBox2 mirrors UpdateCheck: 0 leaves it clear and any other value checks it.
        // FormClosed writes it back as 0 or 1.
        if (Launcher.Store.UpdateCheck == 0)
            checkBox2.Checked = false;
        else
            checkBox2.Checked = true;
        baseTitle = baseTitle + " " + Launcher.ApplicationName + " " + title;
        if (Launcher.Tracker.Start() == false)
        {
            MessageBox.Show("初期化に失敗しました。");
        }
        // Setting SelectedIndex raises the matching change handler, which writes the value back to
        // Launcher.Store and, for most boxes, hands it to Launcher.Tracker.
        comboBox1.SelectedIndex = Launcher.Store.InputMode;
        // KeyMode 0 becomes 1 and anything above 2 becomes 2. A value of 1 selects the first
        // comboBox3 entry and any other value the second; comboBox3_change then stores the index
        // plus one.
        if (Launcher.Store.KeyMode == 0)
            Launcher.Store.KeyMode = 1;
        if (Launcher.Store.KeyMode > 2)
            Launcher.Store.KeyMode = 2;
        if (Launcher.Store.KeyMode == 1)
            comboBox3.SelectedIndex = 0;
        else
            comboBox3.SelectedIndex = 1;
        comboBox4.SelectedIndex = Launcher.Store.HitaiouMode;
        comboBox2.SelectedIndex = Launcher.Store.OptionMode;
        comboBox6.SelectedIndex = Launcher.Store.SpeechMode;
        Launcher.Tracker.AttachHandle(this.Handle);
        comboBox5.SelectedIndex = Launcher.Store.KanjiMode;

        //点字セル表示
        DisplayZoneData(0);
        DisplayZoneData(1);
        DisplayZoneData(2);
        DisplayZoneData(3);

        // OutputMode must be set before Audio so the right speech path starts: 0 none, 1 background
        // worker, 2 timer.
        keySender.OutputMode = Launcher.Store.SpeechMode;
        keySender.InitializeDefault();
        //タイマー設定
        timer3.Start();
        // Applies the saved display mode to the title and the pending speech and hands it to the
        // tracker; Audio then starts the speech path chosen above.
        SwitchDisplayMode(Launcher.Store.DisplayMode);
        Launcher.Tracker.ApplyMode(Launcher.Store.DisplayMode);
        Audio();
    }

    /// <summary>
    /// Starts or stops the background speech loop according to keySender.OutputMode. Mode 0 sets
    /// stopReading so a running loop exits, and any other mode clears the flag and starts the
    /// worker if it is idle. In mode 2 the worker sees that OutputMode is not 1, sets stopReading
    /// and returns at once, leaving speech to timer3_Tick.
    /// </summary>
    private void Audio()
    {
        if (keySender.OutputMode == 0)
        {
            //読み上げなし
            stopReading = true;
            return;
        }
        stopReading = false;

        if (!backgroundWorker1.IsBusy)
        {
            // The IsBusy check is needed because BackgroundWorker throws if RunWorkerAsync is
            // called while it is still running.
            backgroundWorker1.RunWorkerAsync(100);
        }
    }

    /// <summary>
    /// Large display is mode 1. The title and speech text are updated first, then the tracker is
    /// told; the tray menu reuses this handler.
    /// </summary>
    private void button3_Click(object sender, EventArgs e)
    {
        SwitchDisplayMode(1);
        Launcher.Tracker.ApplyMode(1);
    }

    /// <summary>
    /// Small display is mode 0, applied the same way as the large one.
    /// </summary>
    private void button5_Click(object sender, EventArgs e)
    {
        SwitchDisplayMode(0);
        Launcher.Tracker.ApplyMode(0);
    }

    /// <summary>
    /// Any answer other than Yes leaves the application running; Stop is called on the tracker
    /// before the form closes.
    /// </summary>
    private void button2_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show("終了しますか？", "終了確認",
                              MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes) return;
        Launcher.Tracker.Stop();
        Close();
    }

    /// <summary>
    /// Setting stopReading ends the worker loop on its next pass, and hiding the tray icon keeps it
    /// from lingering after exit.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        stopReading = true;
        notifyIcon1.Visible = false;
    }

    /// <summary>
    /// Restores the window from the tray. displayMode goes back to 0 so DisplayZoneData draws
    /// again, a minimized window is returned to Normal, and a spoken confirmation is queued. The
    /// open menu item and WndProc call this with null arguments.
    /// </summary>
    private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        displayMode = 0;
        this.Visible = true;
        //最小化された状態からの復帰
        if (WindowState == FormWindowState.Minimized)
        {
            WindowState = FormWindowState.Normal;
        }
        notifyIcon1.Visible = false;
        Activate();
        pcReadData = "ウィンドウを開きました";
    }

    //トレイへ格納
    private void switchTrayMenuClick(object sender, EventArgs e)
    {
        // displayMode 1 makes DisplayZoneData skip drawing while the window is hidden. The tray
        // icon gets the context menu so the window can be reopened, resized or closed from there.
        displayMode = 1;
        this.Hide();
        notifyIcon1.Visible = true;
        notifyIcon1.ContextMenuStrip = contextMenuStrip1;
        pcReadData = TrayText;
    }

    //ウィンドウメッセージをオーバーライドして受信した値を入れる
    protected override void WndProc(ref Message m)
    {
        // Every message reaches base.WndProc at the end, except a cell number above 3, which
        // returns early after passing it on. Any exception thrown while handling is swallowed, so
        // that final call still runs.
        try
        {
            int tgZone;
            int zoneNo;
            int val;
            //点字セルデータ
            if (m.Msg == Launcher.Tracker.MessageId)
            {
                // For the cell message, WParam is the cell index and the low eight bits of LParam
                // are its dots, bit 0 going to dot index 0. Example: LParam 5 (binary 101) sets
                // dots 0 and 2 and clears the other six.
                val = m.LParam.ToInt32();
                zoneNo = m.WParam.ToInt32();
                // Cell numbers above 3 have no picture box, so they are passed on unhandled.
                if (zoneNo > 3)
                {
                    base.WndProc(ref m);
                    return;
                }

                //1セル目に0を受信したら全セルを消去する
                if (zoneNo == 0 && val == 0)
                {
                    // Cell 0 with value 0 first clears and redraws all four cells; cell 0 is then
                    // decoded again below and redrawn with every dot clear.
                    for (tgZone = 0; tgZone < 4; tgZone++)
                    {
                        for (int x = 0; x < 8; x++)
                        {
                            zoneData[tgZone, x] = false;
                        }
                        DisplayZoneData(tgZone);
                    }
                }
                //画素データ初期化
                for (int i = 0; i < 8; i++)
                    zoneData[zoneNo, i] = false;
                //val: LParam
                for (int i = 0; i < 8; i++)
                {
                    // Each pass moves the lowest bit into dot i and halves val to shift right, so
                    // bits above the eighth are ignored.
                    if ((val % 2) == 1)
                        zoneData[zoneNo, i] = true;
                    else
                        zoneData[zoneNo, i] = false;
                    val /= 2;
                }
                DisplayZoneData(zoneNo);
            }
            //キー情報
            if (m.Msg == Launcher.Tracker.MessageId2)
            {
                // LParam is a key code that ConvertKeyCode turns into label text, and the same
                // text is queued for speech.
                label2.Text = ConvertKeyCode(m.LParam.ToInt32());
                pcReadData = label2.Text;
            }
            //制御メッセージ
            if (m.Msg == Launcher.Tracker.MessageId3)
            {
                // WParam selects the command: 2 sets the display mode from LParam, and 3 toggles
                // between tray and window. Other values are ignored.
                switch (m.WParam.ToInt32())
                {
                    case 2:
                        //表示モード変更
                        SwitchDisplayMode(m.LParam.ToInt32());
                        break;
                    case 3:
                        //表示とトレイ格納の切り替え
                        System.Threading.Interlocked.Increment(ref displayMode);
                        if (displayMode > 1)
                            displayMode = 0;
                        if (displayMode == 1)
                            switchTrayMenuClick(null, null);
                        else
                            openToolStripMenuItem1_Click(null, null);
                        break;
                }

            }
            //他プロセスWM_COPYDATA
            if (m.Msg == WM_COPYDATA)
            {
                var cd = (CopyDataStruct)m.GetLParam(typeof(CopyDataStruct));
                // Only tag 10 is read. DataLength is a byte count of UTF-16 text, so 6 bytes give
                // three characters, and a zero length leaves pcReadData unchanged.
                if ((int)cd.DataTag == 10)
                {
                    int count = cd.DataLength;
                    byte[] arr = new byte[count];
                    if (count > 0)
                    {
                        Marshal.Copy(cd.DataBuffer, arr, 0, count);
                        pcReadData = Encoding.Unicode.GetString(arr);
                    }

                }
            }
        }
        catch
        {
        }

        base.WndProc(ref m);
    }
    /// <summary>
    /// バージョン情報表示
    /// </summary>
    private void button4_Click(object sender, EventArgs e)
    {
        // The dialog is shown modally, so each of these handlers returns only after the dialog
        // closes.
        AboutForm2 dialog = new AboutForm2();
        dialog.ShowDialog();
    }

    /// <summary>
    /// キー設定
    /// </summary>
    private void button8_Click(object sender, EventArgs e)
    {
        SettingsForm dialog = new SettingsForm();
        dialog.ShowDialog();
    }

    /// <summary>
    /// 入力状況
    /// </summary>
    private void button9_Click(object sender, EventArgs e)
    {
        KeyCaptureForm dialog = new KeyCaptureForm();
        dialog.ShowDialog();
    }

    /// <summary>
    /// キーコードを表示用の文字列に変換する
    /// </summary>
    /// <param name="keyCode"></param>
    private string ConvertKeyCode(int keyCode)
    {
            // Maps the four known codes 1, 2, 3 and 10 to labels; any other code, including 0 or a
            // negative one, gives the unknown-key text.
            if (keyCode == 1)
                return "キー1";
            if (keyCode == 2)
                return "キー2";
            if (keyCode == 3)
                return "キー3";
            if (keyCode == 10)
                return "キー10";
            return "不明なキー";
    }

    //zoneDataを点字セルとして描画
    private void DisplayZoneData(int ZoneNo)
    {
        // Drawing is skipped while the window is in the tray, but WndProc still updates zoneData.
        if (displayMode == 1) return;

        // Cell 0, and any index outside 1 to 3, draws into pictureBox1.
        PictureBox picture = pictureBox1;
        if (ZoneNo == 1)
            picture = pictureBox2;
        if (ZoneNo == 2)
            picture = pictureBox3;
        if (ZoneNo == 3)
            picture = pictureBox4;
        int x, y, bx, by;
        Graphics g;
        Bitmap bitmap;
        //円の横幅、縦幅バッファ
        int defWv, defHv;
        //pictureと同じ大きさのbitmap
        bitmap = new Bitmap(picture.Width, picture.Height);
        g = Graphics.FromImage(bitmap);
        //デフォルト横幅除数
        defWv = picture.Width / 7;
        defHv = picture.Height / 13;
        //x座標
        x = defWv;
        //上6点
        for (bx = 0; bx < 2; bx++)
        {
            y = defHv + defHv * 3;
            for (by = 0; by < 3; by++)
            {
                // Index bx * 3 + by puts dots 0 to 2 down the left column and 3 to 5 down the
                // right. A set dot is filled black; a clear dot is a white circle with a black
                // outline.
                if (zoneData[ZoneNo, bx * 3 + by] == true)
                {
                    g.FillEllipse(Brushes.Black, x, y, defWv * 2, defHv * 2);
                }
                else
                {
                    g.FillEllipse(Brushes.White, x, y, defWv * 2, defHv * 2);
                    g.DrawEllipse(System.Drawing.Pens.Black, x, y, defWv * 2, defHv * 2);
                }
                y += (defHv * 3);
            }
            x += (defWv * 3);
        }
        // Indices 6 and 7 are drawn only when showDotLine is on, which is when comboBox5 has its
        // second entry selected; index 6 goes in the left column and 7 in the right.
        if (showDotLine == true)
        {
            //x初期化
            x = defWv;
            //7点目と8点目
            for (bx = 0; bx < 2; bx++)
            {
                //最初の列
                // The extra pair (6 and 7) is drawn in the top band at y = defHv, one per column.
                if (zoneData[ZoneNo, bx + 6] == true)
                {
                    g.FillEllipse(Brushes.Black, x, defHv, defWv * 2, defHv * 2);
                }
                else
                {
                    g.DrawEllipse(System.Drawing.Pens.Black, x, defHv, defWv * 2, defHv * 2);
                }
                x += (defWv * 3);
            }
        }
        // The old image is disposed before the new bitmap replaces it, so the box holds only one
        // bitmap after each redraw.
        g.Dispose();
        if (picture.Image != null)
            picture.Image.Dispose();
        //格納
        picture.Image = bitmap;
        System.GC.Collect();
    }

    //モード変更スイッチ
    private void SwitchDisplayMode(int mode)
    {
        // Mode 0 is small, and every other value is shown and spoken as large; the mode is still
        // stored exactly as given.
        if (mode == 0)
        {
            this.Text = baseTitle + " (" + SmallModeText + ")";
            pcReadData = SmallModeText;
        }
        else
        {
            this.Text = baseTitle + " (" + LargeModeText + ")";
            pcReadData = LargeModeText;
        }
        Launcher.Store.DisplayMode = mode;
    }

    /// <summary>
    /// Saves the update-check box as UpdateCheck 1 when checked and 0 otherwise; the next
    /// MainForm_Load reads it back.
    /// </summary>
    private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        Launcher.Tracker.Stop();
        if (checkBox2.Checked)
        {
            Launcher.Store.UpdateCheck = 1;
            return;
        }
        Launcher.Store.UpdateCheck = 0;
    }

    //漢字モード選択
    private void comboBox5_change(object sender, EventArgs e)
    {
        // ApplyKanji receives the index minus one, so the three entries send -1, 0 and 1. Only the
        // second entry turns on the lower dot row, and the change appears on the next cell redraw.
        Launcher.Store.KanjiMode = comboBox5.SelectedIndex;
        Launcher.Tracker.ApplyKanji(Launcher.Store.KanjiMode - 1);
        showDotLine = false;
        if (Launcher.Store.KanjiMode == 1)
            showDotLine = true;
    }

    //キー設定
    private void comboBox3_change(object sender, EventArgs e)
    {
        // The two entries are stored as 1 and 2, and the same value is passed to EnableKeys.
        Launcher.Store.KeyMode = comboBox3.SelectedIndex + 1;
        Launcher.Tracker.EnableKeys(Launcher.Store.KeyMode);
    }

    //入力モード切り替え
    private void comboBox1_change(object sender, EventArgs e)
    {
        Launcher.Store.InputMode = comboBox1.SelectedIndex;
        Launcher.Tracker.SwitchInputMode(Launcher.Store.InputMode);
    }

    private void comboBox4_change(object sender, EventArgs e)
    {
        Launcher.Store.HitaiouMode = comboBox4.SelectedIndex;
        Launcher.Tracker.ApplyHitaiou(Launcher.Store.HitaiouMode);
    }

    private void comboBox2_change(object sender, EventArgs e)
    {
        // This box's value is only stored; no tracker call follows.
        Launcher.Store.OptionMode = comboBox2.SelectedIndex;
    }

    //読み上げモード切り替え
    private void comboBox6_change(object sender, EventArgs e)
    {
        // The new mode is set on keySender before Audio runs, so Audio and the worker act on it:
        // switching to 0 or 2 ends the worker loop, and switching to 1 starts it.
        Launcher.Store.SpeechMode = comboBox6.SelectedIndex;
        keySender.OutputMode = Launcher.Store.SpeechMode;
        Audio();
    }

    private void button6_Click(object sender, EventArgs e)
    {
        System.Diagnostics.Process.Start("http://help.example/");
    }

    //ホームページ
    private void button7_Click(object sender, EventArgs e)
    {
        System.Diagnostics.Process.Start("http://home.example/");
    }

    //チェックボックスON/OFF
    private void checkState_change(object sender, EventArgs e)
    {
        // Changes are ignored until the first timer3 tick clears IsNowReading, so checking the box
        // at startup to match the stored state does not call SetLeftRight.
        if (IsNowReading) return;
        if (checkBox1.Checked == true)
        {
            Launcher.Store.SetLeftRight();
        }
        else
        {
            Launcher.Store.ResetLeftRight();
        }
    }

    //タイマー処理
    private void timer3_Tick(object sender, EventArgs e)
    {
        // On the first tick only, the stored exchange state is copied to checkBox1, and when it is
        // set the window also goes to the tray.
        if (IsNowReading)
        {
            if (Launcher.Store.IsExchanging() == true)
            {//値チェック
                checkBox1.Checked = true;
                switchTrayMenuClick(null, null);
            }
            IsNowReading = false;
        }
        //音声合成
        if (keySender.OutputMode == 2)
        {
            if (pcReadData != string.Empty)
            {
                keySender.SayWithBraille(pcReadData);
            }
            pcReadData = string.Empty;
        }
    }

    /// <summary>
    /// The tray menu items reuse the icon and button handlers, passing null sender and arguments,
    /// which none of those handlers read.
    /// </summary>
    private void openToolStripMenuItem1_Click(object sender, EventArgs e)
    {
        notifyIcon1_MouseDoubleClick(null, null);
    }

    private void smallToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button5_Click(null, null);
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button2_Click(null, null);
    }

    private void largeToolStripMenuItem_Click(object sender, EventArgs e)
    {
        button3_Click(null, null);
    }

    /// <summary>
    /// PC音声合成
    /// </summary>
    private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {
        // Runs on a worker thread until stopReading is set or OutputMode leaves 1, polling every
        // 50 ms. Interlocked.Exchange takes the pending text and empties pcReadData in one step,
        // so text written by the UI thread is spoken once and is not lost between the read and the
        // clear.
        while (true)
        {
            if (stopReading)
                break;
            if (keySender.OutputMode != 1)
            {
                stopReading = true;
                return;
            }
            if (pcReadData == string.Empty)
            {
                System.Threading.Thread.Sleep(50);
            }
            else
            {
                keySender.SayWithBraille(System.Threading.Interlocked.Exchange(ref pcReadData, string.Empty));
            }
        }
    }

    private void comboBox7_change(object sender, EventArgs e)
    {
        // The index is stored and then passed to ClearTarget.
        Launcher.Store.TargetClearMode = comboBox7.SelectedIndex;
        Launcher.Tracker.ClearTarget(Launcher.Store.TargetClearMode);
    }

    /// <summary>
    /// components holds the timers, tray icon and context menu; the child controls are disposed by
    /// base.Dispose.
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
    /// Creates and places the controls and wires their events; comboBox2 and comboBox7 are created
    /// hidden, and the tray icon starts out visible.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
        timer1 = new Timer(components);
        button6 = new Button();
        checkBox1 = new CheckBox();
        timer3 = new Timer(components);
        button7 = new Button();
        button8 = new Button();
        button9 = new Button();
        comboBox6 = new ComboBox();
        comboBox2 = new ComboBox();
        comboBox4 = new ComboBox();
        comboBox3 = new ComboBox();
        comboBox5 = new ComboBox();
        pictureBox4 = new PictureBox();
        pictureBox3 = new PictureBox();
        pictureBox2 = new PictureBox();
        label2 = new Label();
        pictureBox1 = new PictureBox();
        button4 = new Button();
        button1 = new Button();
        exitToolStripMenuItem = new ToolStripMenuItem();
        smallToolStripMenuItem = new ToolStripMenuItem();
        largeToolStripMenuItem = new ToolStripMenuItem();
        openToolStripMenuItem1 = new ToolStripMenuItem();
        contextMenuStrip1 = new ContextMenuStrip(components);
        notifyIcon1 = new NotifyIcon(components);
        comboBox1 = new ComboBox();
        button2 = new Button();
        button3 = new Button();
        button5 = new Button();
        label1 = new Label();
        textBox1 = new TextBox();
        backgroundWorker1 = new BackgroundWorker();
        checkBox2 = new CheckBox();
        comboBox7 = new ComboBox();
        ((ISupportInitialize)pictureBox4).BeginInit();
        ((ISupportInitialize)pictureBox3).BeginInit();
        ((ISupportInitialize)pictureBox2).BeginInit();
        ((ISupportInitialize)pictureBox1).BeginInit();
        contextMenuStrip1.SuspendLayout();
        this.SuspendLayout();
        //
        // button6
        //
        button6.Location = new Point(353, 223);
        button6.Name = "button6";
        button6.Size = new Size(66, 23);
        button6.TabIndex = 33;
        button6.Text = "ヘルプ";
        button6.UseVisualStyleBackColor = true;
        button6.Click += new EventHandler(button6_Click);
        //
        // checkBox1
        //
        checkBox1.AutoSize = true;
        checkBox1.Location = new Point(72, 41);
        checkBox1.Name = "checkBox1";
        checkBox1.Size = new Size(151, 16);
        checkBox1.TabIndex = 23;
        checkBox1.Text = "左右交換";
        checkBox1.UseVisualStyleBackColor = true;
        checkBox1.CheckStateChanged += new EventHandler(checkState_change);
        //
        // timer3
        //
        timer3.Tick += new EventHandler(timer3_Tick);
        //
        // button7
        //
        button7.Location = new Point(425, 197);
        button7.Name = "button7";
        button7.Size = new Size(95, 49);
        button7.TabIndex = 34;
        button7.Text = "ホームページ";
        button7.UseVisualStyleBackColor = true;
        button7.Click += new EventHandler(button7_Click);
        //
        // button8
        //
        button8.Location = new Point(13, 263);
        button8.Name = "button8";
        button8.Size = new Size(66, 23);
        button8.TabIndex = 39;
        button8.Text = "キー設定";
        button8.UseVisualStyleBackColor = true;
        button8.Click += new EventHandler(button8_Click);
        //
        // button9
        //
        button9.Location = new Point(85, 263);
        button9.Name = "button9";
        button9.Size = new Size(66, 23);
        button9.TabIndex = 40;
        button9.Text = "入力状況";
        button9.UseVisualStyleBackColor = true;
        button9.Click += new EventHandler(button9_Click);
        //
        // comboBox6
        //
        comboBox6.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox6.FormattingEnabled = true;
        comboBox6.Items.AddRange(new object[] { "読み上げ1", "読み上げ2", "読み上げ3" });
        comboBox6.Location = new Point(353, 174);
        comboBox6.Name = "comboBox6";
        comboBox6.Size = new Size(167, 20);
        comboBox6.TabIndex = 30;
        comboBox6.SelectedIndexChanged += new EventHandler(comboBox6_change);
        //
        // comboBox2
        //
        comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox2.FormattingEnabled = true;
        comboBox2.Items.AddRange(new object[] { "設定1", "設定2", "設定3" });
        comboBox2.Location = new Point(353, 252);
        comboBox2.Name = "comboBox2";
        comboBox2.Size = new Size(167, 20);
        comboBox2.TabIndex = 29;
        comboBox2.Visible = false;
        comboBox2.SelectedIndexChanged += new EventHandler(comboBox2_change);
        //
        // comboBox4
        //
        comboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox4.FormattingEnabled = true;
        comboBox4.Items.AddRange(new object[] { "非対応1", "非対応2" });
        comboBox4.Location = new Point(353, 122);
        comboBox4.Name = "comboBox4";
        comboBox4.Size = new Size(167, 20);
        comboBox4.TabIndex = 28;
        comboBox4.SelectedIndexChanged += new EventHandler(comboBox4_change);
        //
        // comboBox3
        //
        comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox3.FormattingEnabled = true;
        comboBox3.Items.AddRange(new object[] { "キー設定1", "キー設定2" });
        comboBox3.Location = new Point(353, 67);
        comboBox3.Name = "comboBox3";
        comboBox3.Size = new Size(167, 20);
        comboBox3.TabIndex = 26;
        comboBox3.SelectedIndexChanged += new EventHandler(comboBox3_change);
        //
        // comboBox5
        //
        comboBox5.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox5.FormattingEnabled = true;
        comboBox5.Items.AddRange(new object[] { "漢字1", "漢字2", "漢字3" });
        comboBox5.Location = new Point(353, 41);
        comboBox5.Name = "comboBox5";
        comboBox5.Size = new Size(167, 20);
        comboBox5.TabIndex = 25;
        comboBox5.SelectedIndexChanged += new EventHandler(comboBox5_change);
        //
        // pictureBox4
        //
        pictureBox4.BackColor = Color.White;
        pictureBox4.BorderStyle = BorderStyle.FixedSingle;
        pictureBox4.Location = new Point(268, 151);
        pictureBox4.Name = "pictureBox4";
        pictureBox4.Size = new Size(79, 106);
        pictureBox4.TabIndex = 38;
        pictureBox4.TabStop = false;
        //
        // pictureBox3
        //
        pictureBox3.BackColor = Color.White;
        pictureBox3.BorderStyle = BorderStyle.FixedSingle;
        pictureBox3.Location = new Point(183, 151);
        pictureBox3.Name = "pictureBox3";
        pictureBox3.Size = new Size(79, 106);
        pictureBox3.TabIndex = 37;
        pictureBox3.TabStop = false;
        //
        // pictureBox2
        //
        pictureBox2.BackColor = Color.White;
        pictureBox2.BorderStyle = BorderStyle.FixedSingle;
        pictureBox2.Location = new Point(98, 151);
        pictureBox2.Name = "pictureBox2";
        pictureBox2.Size = new Size(79, 106);
        pictureBox2.TabIndex = 36;
        pictureBox2.TabStop = false;
        //
        // label2
        //
        label2.AutoSize = true;
        label2.Location = new Point(95, 42);
        label2.Name = "label2";
        label2.Size = new Size(0, 12);
        label2.TabIndex = 35;
        //
        // pictureBox1
        //
        pictureBox1.BackColor = Color.White;
        pictureBox1.BorderStyle = BorderStyle.FixedSingle;
        pictureBox1.Location = new Point(13, 151);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new Size(79, 106);
        pictureBox1.TabIndex = 33;
        pictureBox1.TabStop = false;
        //
        // button4
        //
        button4.Location = new Point(353, 197);
        button4.Name = "button4";
        button4.Size = new Size(66, 23);
        button4.TabIndex = 31;
        button4.Text = "バージョン";
        button4.UseVisualStyleBackColor = true;
        button4.Click += new EventHandler(button4_Click);
        //
        // button1
        //
        button1.Location = new Point(218, 12);
        button1.Name = "button1";
        button1.Size = new Size(108, 23);
        button1.TabIndex = 21;
        button1.Text = TrayText;
        button1.UseVisualStyleBackColor = true;
        button1.Click += new EventHandler(switchTrayMenuClick);
        //
        // exitToolStripMenuItem
        //
        exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        exitToolStripMenuItem.Size = new Size(155, 22);
        exitToolStripMenuItem.Text = "終了";
        exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
        //
        // smallToolStripMenuItem
        //
        smallToolStripMenuItem.Name = "smallToolStripMenuItem";
        smallToolStripMenuItem.Size = new Size(155, 22);
        smallToolStripMenuItem.Text = SmallModeText;
        smallToolStripMenuItem.Click += new EventHandler(smallToolStripMenuItem_Click);
        //
        // largeToolStripMenuItem
        //
        largeToolStripMenuItem.Name = "largeToolStripMenuItem";
        largeToolStripMenuItem.Size = new Size(155, 22);
        largeToolStripMenuItem.Text = LargeModeText;
        largeToolStripMenuItem.Click += new EventHandler(largeToolStripMenuItem_Click);
        //
        // openToolStripMenuItem1
        //
        openToolStripMenuItem1.Name = "openToolStripMenuItem1";
        openToolStripMenuItem1.Size = new Size(155, 22);
        openToolStripMenuItem1.Text = "開く";
        openToolStripMenuItem1.Click += new EventHandler(openToolStripMenuItem1_Click);
        //
        // contextMenuStrip1
        //
        contextMenuStrip1.Items.AddRange(new ToolStripItem[] { openToolStripMenuItem1, largeToolStripMenuItem, smallToolStripMenuItem, exitToolStripMenuItem });
        contextMenuStrip1.Name = "contextMenuStrip1";
        contextMenuStrip1.Size = new Size(156, 92);
        //
        // notifyIcon1
        //
        notifyIcon1.ContextMenuStrip = contextMenuStrip1;
        notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
        notifyIcon1.Text = "Yam6Ten";
        notifyIcon1.Visible = true;
        notifyIcon1.MouseDoubleClick += new MouseEventHandler(notifyIcon1_MouseDoubleClick);
        //
        // comboBox1
        //
        comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox1.FormattingEnabled = true;
        comboBox1.Items.AddRange(new object[] { "入力モード1", "入力モード2", "入力モード3" });
        comboBox1.Location = new Point(353, 93);
        comboBox1.Name = "comboBox1";
        comboBox1.Size = new Size(167, 20);
        comboBox1.TabIndex = 27;
        comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_change);
        //
        // button2
        //
        button2.Location = new Point(335, 12);
        button2.Name = "button2";
        button2.Size = new Size(108, 23);
        button2.TabIndex = 22;
        button2.Text = "終了";
        button2.UseVisualStyleBackColor = true;
        button2.Click += new EventHandler(button2_Click);
        //
        // button3
        //
        button3.Location = new Point(10, 12);
        button3.Name = "button3";
        button3.Size = new Size(98, 23);
        button3.TabIndex = 18;
        button3.Text = LargeModeText;
        button3.UseVisualStyleBackColor = true;
        button3.Click += new EventHandler(button3_Click);
        //
        // button5
        //
        button5.Location = new Point(115, 12);
        button5.Name = "button5";
        button5.Size = new Size(98, 23);
        button5.TabIndex = 19;
        button5.Text = SmallModeText;
        button5.UseVisualStyleBackColor = true;
        button5.Click += new EventHandler(button5_Click);
        //
        // label1
        //
        label1.AutoSize = true;
        label1.Location = new Point(11, 41);
        label1.Name = "label1";
        label1.Size = new Size(55, 12);
        label1.TabIndex = 20;
        label1.Text = "入力キー:";
        //
        // textBox1
        //
        textBox1.AccessibleDescription = "入力欄";
        textBox1.AccessibleName = "入力欄";
        textBox1.Location = new Point(13, 60);
        textBox1.Multiline = true;
        textBox1.Name = "textBox1";
        textBox1.Size = new Size(334, 85);
        textBox1.TabIndex = 32;
        //
        // backgroundWorker1
        //
        backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
        //
        // checkBox2
        //
        checkBox2.AutoSize = true;
        checkBox2.Location = new Point(219, 41);
        checkBox2.Name = "checkBox2";
        checkBox2.Size = new Size(134, 16);
        checkBox2.TabIndex = 24;
        checkBox2.Text = "更新を確認";
        checkBox2.UseVisualStyleBackColor = true;
        //
        // comboBox7
        //
        comboBox7.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox7.FormattingEnabled = true;
        comboBox7.Items.AddRange(new object[] { "消去1", "消去2", "消去3" });
        comboBox7.Location = new Point(353, 148);
        comboBox7.Name = "comboBox7";
        comboBox7.Size = new Size(167, 20);
        comboBox7.TabIndex = 29;
        comboBox7.Visible = false;
        comboBox7.SelectedIndexChanged += new EventHandler(comboBox7_change);
        //
        // MainForm
        //
        this.AutoScaleDimensions = new SizeF(6f, 12f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.AutoScroll = true;
        ClientSize = new Size(532, 292);
        ControlBox = false;
        this.Controls.Add(comboBox7);
        this.Controls.Add(checkBox2);
        this.Controls.Add(button6);
        this.Controls.Add(checkBox1);
        this.Controls.Add(button7);
        this.Controls.Add(button8);
        this.Controls.Add(button9);
        this.Controls.Add(comboBox6);
        this.Controls.Add(comboBox2);
        this.Controls.Add(comboBox4);
        this.Controls.Add(comboBox3);
        this.Controls.Add(comboBox5);
        this.Controls.Add(pictureBox4);
        this.Controls.Add(pictureBox3);
        this.Controls.Add(pictureBox2);
        this.Controls.Add(label2);
        this.Controls.Add(pictureBox1);
        this.Controls.Add(button4);
        this.Controls.Add(button1);
        this.Controls.Add(comboBox1);
        this.Controls.Add(button2);
        this.Controls.Add(button3);
        this.Controls.Add(button5);
        this.Controls.Add(label1);
        this.Controls.Add(textBox1);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        Icon = (Icon)resources.GetObject("$this.Icon");
        this.Name = "MainForm";
        this.Text = "Yam6Ten";
        FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
        FormClosed += new FormClosedEventHandler(MainForm_FormClosed);
        Load += new EventHandler(MainForm_Load);
        ((ISupportInitialize)pictureBox4).EndInit();
        ((ISupportInitialize)pictureBox3).EndInit();
        ((ISupportInitialize)pictureBox2).EndInit();
        ((ISupportInitialize)pictureBox1).EndInit();
        contextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Keeps the Win32 COPYDATASTRUCT field order (pointer-sized tag, int byte count, data pointer)
    /// so GetLParam can unmarshal the block that WM_COPYDATA points to.
    /// </summary>
    private struct CopyDataStruct
    {
        public IntPtr DataTag;      // data
        public int DataLength;       // data size
        public IntPtr DataBuffer;      // ~= void *
    }
}
