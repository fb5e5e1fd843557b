/*
 * Captures a run of keys reported through custom window messages, then shows how many were pressed
 * and which ones. Loading the form registers its handle with Launcher.Tracker, and closing the
 * form unregisters it. WndProc fills a ten-slot buffer between the tracker's start and end
 * messages, then passes the result to ShowResult. ShowResult unregisters while its dialogs are
 * open, then either closes the form or registers again for another round.
 */
using System;
using System.Windows.Forms;

public sealed class KeyCaptureForm : Form
{
    /// <summary>
    /// Key codes are indexed by the slot number in each key message. Keys.None marks the first
    /// unused slot, and the result stops there.
    /// </summary>
    private Keys[] pressedKeys;
    private bool capturing;
    private System.ComponentModel.IContainer components;
    private Label statusLabel;
    private Button closeButton;
    public KeyCaptureForm()
    {
        InitializeComponent();
    }

    private void KeyCaptureForm_Load(object sender, EventArgs e)
    {
        // The buffer is allocated before the handle is attached on the next line, so no tracker
        // message can arrive while it is still null.
        pressedKeys = new System.Windows.Forms.Keys[10];

        Launcher.Tracker.AttachChk6TenHandle(this.Handle);
    }
    private void KeyCaptureForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        Launcher.Tracker.DetachChk6TenHandle();
    }

    private void ClearKeys()
    {
        for (int i = 0; i < 10; i++)
        {
            pressedKeys[i] = Keys.None;
        }
    }
    protected override void WndProc(ref Message m)
    {
        int i;
        int j;
        string strBuffer;
        int KeyIndex = 0;
        int Key = m.LParam.ToInt32();
        KeyIndex = m.WParam.ToInt32();

        try
        {
            if (m.Msg == Launcher.Tracker.Chk6TenStartId)
            {
                statusLabel.Text = string.Empty;

                ClearKeys();

                capturing = true;
            }

            if (capturing)
            {
                if (m.Msg == Launcher.Tracker.Chk6TenEndId)
                {
                    capturing = false;

                    j = 0;
                    strBuffer = string.Empty;

                    for (i = 0; i < 10; i++)
                    {
                        if (pressedKeys[i] == Keys.None)
                        {
                            break;
                        }

                        strBuffer += pressedKeys[i].ToString();

                        j += 1;
                    }

                    ShowResult(j.ToString() + "キー　" + strBuffer);

                    ClearKeys();
                }

                if (m.Msg == Launcher.Tracker.Chk6TenKeyId)
                {
                    pressedKeys[KeyIndex] = (Keys)Key;
                }
            }
        }
        catch
        {
        }

        base.WndProc(ref m);
    }

    private void CloseForm(object sender, EventArgs e)
    {
        Close();
    }
    public void ShowResult(String result)
    {
        Launcher.Tracker.DetachChk6TenHandle();

        MessageBox.Show(result);

        statusLabel.Text = result;

        if (MessageBox.Show("再度入力しますか", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
        {
            Close();
        }
        else
        {
            Launcher.Tracker.AttachChk6TenHandle(this.Handle);
        }
    }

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
        statusLabel = new System.Windows.Forms.Label();
        closeButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // statusLabel
        // 
        statusLabel.AutoSize = true;
        statusLabel.Location = new System.Drawing.Point(12, 30);
        statusLabel.Name = "statusLabel";
        statusLabel.Size = new System.Drawing.Size(354, 12);
        statusLabel.TabIndex = 103;
        statusLabel.Text = "待機中です。入力してください。";
        // 
        // closeButton
        // 
        closeButton.Location = new System.Drawing.Point(295, 55);
        closeButton.Name = "closeButton";
        closeButton.Size = new System.Drawing.Size(75, 23);
        closeButton.TabIndex = 102;
        closeButton.Text = "閉じる";
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Click += new System.EventHandler(this.CloseForm);
        // 
        // KeyCaptureForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(382, 87);
        ControlBox = false;
        this.Controls.Add(this.closeButton);
        this.Controls.Add(this.statusLabel);
        this.Name = "KeyCaptureForm";
        Text = "入力状況";
        FormClosed += new FormClosedEventHandler(this.KeyCaptureForm_FormClosed);
        Load += new System.EventHandler(this.KeyCaptureForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
