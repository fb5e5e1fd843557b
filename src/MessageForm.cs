/*
 * Small dialog that shows one line of text set through SetMessage and closes when its button is
 * pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// メッセージを表示するクラス
/// </summary>
public sealed class MessageForm : Form
{
    private IContainer components;
    private Label label1;
    private Button button1;

    public MessageForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// 表示するメッセージを設定する。
    /// </summary>
    public void SetMessage(string strProcessingMessage)
    {
        // The label sizes itself to the text and does not wrap.
        label1.Text = strProcessingMessage;
    }
    private void button1_Click(object sender, EventArgs e)
    {
        Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        label1 = new Label();
        button1 = new Button();
        this.SuspendLayout();
        //
        // label1
        //
        label1.AutoSize = true;
        label1.Location = new Point(36, 30);
        label1.Name = "label1";
        label1.Size = new Size(33, 12);
        label1.TabIndex = 0;
        label1.Text = "label1";
        //
        // button1
        //
        button1.Location = new Point(38, 121);
        button1.Name = "button1";
        button1.Size = new Size(75, 23);
        button1.TabIndex = 102;
        button1.Text = "閉じる";
        button1.UseVisualStyleBackColor = true;
        button1.Click += new EventHandler(button1_Click);
        //
        // MessageForm
        //
        this.AutoScaleDimensions = new SizeF(6f, 12f);
        this.AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(512, 170);
        this.Controls.Add(button1);
        this.Controls.Add(label1);
        this.Name = "MessageForm";
        this.Text = "メッセージ";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
