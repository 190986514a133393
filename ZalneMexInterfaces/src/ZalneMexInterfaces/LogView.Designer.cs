namespace ZalneMex
{
    partial class LogView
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
            this.myExtRichTextBox1 = new MyExtRichTextBox.MyExtRichTextBox();
            this.SuspendLayout();
            // 
            // myExtRichTextBox1
            // 
            this.myExtRichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myExtRichTextBox1.Location = new System.Drawing.Point(0, 0);
            this.myExtRichTextBox1.Name = "myExtRichTextBox1";
            this.myExtRichTextBox1.Size = new System.Drawing.Size(391, 357);
            this.myExtRichTextBox1.TabIndex = 0;
            this.myExtRichTextBox1.Text = "";
            // 
            // LogView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.myExtRichTextBox1);
            this.Name = "LogView";
            this.Size = new System.Drawing.Size(391, 357);
            this.ResumeLayout(false);
        }

        private MyExtRichTextBox.MyExtRichTextBox myExtRichTextBox1;
    }
}
