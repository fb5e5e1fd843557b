/*
 * Shows a fixed-size about dialog of credit labels and two link labels, with no control box, so
 * its button is the built-in way to close it. On load the application name is added to the title.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class AboutForm2 : Form
{
    private IContainer components;
    private Button closeButton;
    private Label titleLabel;
    private Label siteLabel;
    private Label soundCreditLabel;
    private Label libraryCreditLabel;
    private LinkLabel soundLinkLabel;
    private LinkLabel libraryLinkLabel;
    public AboutForm2()
    {
        InitializeComponent();
    }
    private void closeButton_Click(object sender, EventArgs e)
    {
        Close();
    }
    private void AboutForm2_Load(object sender, EventArgs e)
    {
        // This appends rather than replaces, so the designer title stays first, followed by " / "
        // and the name.
        titleLabel.Text = titleLabel.Text + " / " + Launcher.ApplicationName;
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
        this.closeButton = new System.Windows.Forms.Button();
        this.titleLabel = new System.Windows.Forms.Label();
        this.siteLabel = new System.Windows.Forms.Label();
        this.soundCreditLabel = new System.Windows.Forms.Label();
        this.libraryCreditLabel = new System.Windows.Forms.Label();
        this.soundLinkLabel = new System.Windows.Forms.LinkLabel();
        this.libraryLinkLabel = new System.Windows.Forms.LinkLabel();
        this.SuspendLayout();
        // 
        // closeButton
        // 
        this.closeButton.Location = new System.Drawing.Point(138, 327);
        this.closeButton.Name = "closeButton";
        this.closeButton.Size = new System.Drawing.Size(75, 23);
        this.closeButton.TabIndex = 0;
        this.closeButton.Text = "閉じる";
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
        // 
        // titleLabel
        // 
        this.titleLabel.AutoSize = true;
        this.titleLabel.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.titleLabel.Location = new System.Drawing.Point(37, 25);
        this.titleLabel.Name = "titleLabel";
        this.titleLabel.Size = new System.Drawing.Size(166, 27);
        this.titleLabel.TabIndex = 1;
        this.titleLabel.Text = "さばいばるちゃっと";
        // 
        // siteLabel
        // 
        this.siteLabel.AutoSize = true;
        this.siteLabel.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.siteLabel.Location = new System.Drawing.Point(37, 70);
        this.siteLabel.Name = "siteLabel";
        this.siteLabel.Size = new System.Drawing.Size(192, 27);
        this.siteLabel.TabIndex = 2;
        this.siteLabel.Text = "Sample Audio Studio";
        // 
        // soundCreditLabel
        // 
        this.soundCreditLabel.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.soundCreditLabel.Location = new System.Drawing.Point(22, 137);
        this.soundCreditLabel.Name = "soundCreditLabel";
        this.soundCreditLabel.Size = new System.Drawing.Size(379, 50);
        this.soundCreditLabel.TabIndex = 3;
        this.soundCreditLabel.Text = "サウンド関係のリンクに関しては、「さんぷるおんきょう（見本太郎）さん」のサイトを参照させてもらいました。";
        // 
        // libraryCreditLabel
        // 
        this.libraryCreditLabel.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.libraryCreditLabel.Location = new System.Drawing.Point(22, 238);
        this.libraryCreditLabel.Name = "libraryCreditLabel";
        this.libraryCreditLabel.Size = new System.Drawing.Size(379, 47);
        this.libraryCreditLabel.TabIndex = 5;
        this.libraryCreditLabel.Text = "さばちゃサイトは、「窓の杜公開ライブラリ」さんを参照させてもらっています。";
        // 
        // soundLinkLabel
        // 
        this.soundLinkLabel.AutoSize = true;
        this.soundLinkLabel.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.soundLinkLabel.Location = new System.Drawing.Point(24, 187);
        this.soundLinkLabel.Name = "soundLinkLabel";
        this.soundLinkLabel.Size = new System.Drawing.Size(159, 20);
        this.soundLinkLabel.TabIndex = 4;
        this.soundLinkLabel.TabStop = true;
        this.soundLinkLabel.Text = "www.sound-links.example";
        // 
        // libraryLinkLabel
        // 
        this.libraryLinkLabel.AutoSize = true;
        this.libraryLinkLabel.Font = new System.Drawing.Font("MS UI Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.libraryLinkLabel.Location = new System.Drawing.Point(24, 285);
        this.libraryLinkLabel.Name = "libraryLinkLabel";
        this.libraryLinkLabel.Size = new System.Drawing.Size(331, 20);
        this.libraryLinkLabel.TabIndex = 6;
        this.libraryLinkLabel.TabStop = true;
        this.libraryLinkLabel.Text = "http://www.forest.impress.co.jp/lib/index.html";
        // 
        // AboutForm2
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(409, 359);
        this.ControlBox = false;
        this.Controls.Add(this.libraryLinkLabel);
        this.Controls.Add(this.soundLinkLabel);
        this.Controls.Add(this.libraryCreditLabel);
        this.Controls.Add(this.soundCreditLabel);
        this.Controls.Add(this.siteLabel);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.closeButton);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        this.Name = "AboutForm2";
        this.Text = "さばちゃについて";
        this.Load += new System.EventHandler(this.AboutForm2_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
