namespace TaldeLio
{
  partial class CodeForm
  {
    private System.ComponentModel.IContainer components = null;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeForm));
      this.rtbCode = new System.Windows.Forms.RichTextBox();
      this.codeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.codeMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // rtbCode
      // 
      this.rtbCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
        | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.rtbCode.BackColor = System.Drawing.SystemColors.Window;
      this.rtbCode.ContextMenuStrip = this.codeMenu;
      this.rtbCode.Font = new System.Drawing.Font("Courier New", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
      this.rtbCode.Location = new System.Drawing.Point(0, 0);
      this.rtbCode.Name = "rtbCode";
      this.rtbCode.ReadOnly = true;
      this.rtbCode.Size = new System.Drawing.Size(673, 524);
      this.rtbCode.TabIndex = 0;
      this.rtbCode.Text = "";
      this.rtbCode.WordWrap = false;
      this.rtbCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtbCode_MouseDown);
      this.rtbCode.TextChanged += new System.EventHandler(this.rtbCode_TextChanged);
      // 
      // codeMenu
      // 
      this.codeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.cutToolStripMenuItem,
        this.copyToolStripMenuItem,
        this.pasteToolStripMenuItem,
        this.selectAllToolStripMenuItem});
      this.codeMenu.Name = "codeMenu";
      this.codeMenu.Size = new System.Drawing.Size(129, 92);
      // 
      // cutToolStripMenuItem
      // 
      this.cutToolStripMenuItem.Enabled = false;
      this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
      this.cutToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
      this.cutToolStripMenuItem.Text = "Cut";
      this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
      // 
      // copyToolStripMenuItem
      // 
      this.copyToolStripMenuItem.Enabled = false;
      this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
      this.copyToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
      this.copyToolStripMenuItem.Text = "Copy";
      this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
      // 
      // pasteToolStripMenuItem
      // 
      this.pasteToolStripMenuItem.Enabled = false;
      this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
      this.pasteToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
      this.pasteToolStripMenuItem.Text = "Paste";
      this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
      // 
      // selectAllToolStripMenuItem
      // 
      this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
      this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
      this.selectAllToolStripMenuItem.Text = "Select All";
      this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
      // 
      // CodeForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(672, 523);
      this.Controls.Add(this.rtbCode);
      this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
      this.Name = "CodeForm";
      this.Text = "Code";
      this.codeMenu.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.RichTextBox rtbCode;
    private System.Windows.Forms.ContextMenuStrip codeMenu;
    private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
  }
}
