namespace MELVINO
{
    partial class NewPlatForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewPlatForm));
            this.Button_Office = new System.Windows.Forms.Button();
            this.TextBox_UserName = new System.Windows.Forms.TextBox();
            this.TextBox_YZM = new System.Windows.Forms.TextBox();
            this.Label_TiShi = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Button_Windows = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // Button_Office
            // 
            this.Button_Office.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.Button_Office.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Button_Office.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.Button_Office.ForeColor = System.Drawing.SystemColors.Window;
            this.Button_Office.Location = new System.Drawing.Point(25, 280);
            this.Button_Office.Name = "Button_Office";
            this.Button_Office.Size = new System.Drawing.Size(376, 39);
            this.Button_Office.TabIndex = 1;
            this.Button_Office.Text = "激活Office";
            this.Button_Office.UseVisualStyleBackColor = false;
            this.Button_Office.Click += new System.EventHandler(this.Button_Office_Click);
            this.Button_Office.Paint += new System.Windows.Forms.PaintEventHandler(this.Button_Office_Paint);
            this.Button_Office.MouseEnter += new System.EventHandler(this.Button_Office_MouseEnter);
            this.Button_Office.MouseLeave += new System.EventHandler(this.Button_Office_MouseLeave);
            // 
            // TextBox_UserName
            // 
            this.TextBox_UserName.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.TextBox_UserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_UserName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.TextBox_UserName.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.TextBox_UserName.Location = new System.Drawing.Point(34, 176);
            this.TextBox_UserName.Name = "TextBox_UserName";
            this.TextBox_UserName.Size = new System.Drawing.Size(150, 19);
            this.TextBox_UserName.TabIndex = 3;
            this.TextBox_UserName.Text = "请输入学工号";
            this.TextBox_UserName.Enter += new System.EventHandler(this.txtUserName_Enter);
            this.TextBox_UserName.Leave += new System.EventHandler(this.txtUserName_Leave);
            // 
            // TextBox_YZM
            // 
            this.TextBox_YZM.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.TextBox_YZM.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_YZM.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.TextBox_YZM.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
            this.TextBox_YZM.Location = new System.Drawing.Point(247, 177);
            this.TextBox_YZM.Name = "TextBox_YZM";
            this.TextBox_YZM.Size = new System.Drawing.Size(147, 19);
            this.TextBox_YZM.TabIndex = 5;
            this.TextBox_YZM.Text = "请输入验证码";
            this.TextBox_YZM.Enter += new System.EventHandler(this.txtBox_YZM_Enter);
            this.TextBox_YZM.Leave += new System.EventHandler(this.txtBox_YZM_Leave);
            // 
            // Label_TiShi
            // 
            this.Label_TiShi.AutoSize = true;
            this.Label_TiShi.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.Label_TiShi.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.Label_TiShi.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (192)))), ((int) (((byte) (0)))));
            this.Label_TiShi.Location = new System.Drawing.Point(22, 339);
            this.Label_TiShi.Name = "Label_TiShi";
            this.Label_TiShi.Size = new System.Drawing.Size(28, 14);
            this.Label_TiShi.TabIndex = 8;
            this.Label_TiShi.Text = "Lab";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (192)))), ((int) (((byte) (255)))), ((int) (((byte) (255)))));
            this.label1.Location = new System.Drawing.Point(22, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(231, 14);
            this.label1.TabIndex = 9;
            this.label1.Text = "注：登录正版化平台首页获取验证码";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.pictureBox1.Location = new System.Drawing.Point(25, 280);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(376, 40);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (93)))), ((int) (((byte) (99)))), ((int) (((byte) (115)))));
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (192)))), ((int) (((byte) (255)))), ((int) (((byte) (255)))));
            this.label2.Location = new System.Drawing.Point(22, 322);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(273, 14);
            this.label2.TabIndex = 12;
            this.label2.Text = "技术支持电话：13800000000、13800000001";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Button_Windows
            // 
            this.Button_Windows.BackColor = System.Drawing.SystemColors.Control;
            this.Button_Windows.FlatAppearance.BorderSize = 0;
            this.Button_Windows.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Button_Windows.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (134)));
            this.Button_Windows.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (64)))), ((int) (((byte) (0)))), ((int) (((byte) (0)))));
            this.Button_Windows.Location = new System.Drawing.Point(25, 230);
            this.Button_Windows.Name = "Button_Windows";
            this.Button_Windows.Size = new System.Drawing.Size(376, 44);
            this.Button_Windows.TabIndex = 0;
            this.Button_Windows.Text = "激活Windows";
            this.Button_Windows.UseVisualStyleBackColor = false;
            this.Button_Windows.Click += new System.EventHandler(this.Button_Windows_Click);
            this.Button_Windows.Paint += new System.Windows.Forms.PaintEventHandler(this.Button_Windows_Paint);
            this.Button_Windows.MouseEnter += new System.EventHandler(this.Button_Windows_MouseEnter);
            this.Button_Windows.MouseLeave += new System.EventHandler(this.Button_Windows_MouseLeave);
            // 
            // NewPlatForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::MELVINO.Properties.Resources.page_1_激活工具1_noyzm;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(428, 387);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Button_Windows);
            this.Controls.Add(this.Label_TiShi);
            this.Controls.Add(this.TextBox_YZM);
            this.Controls.Add(this.TextBox_UserName);
            this.Controls.Add(this.Button_Office);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = (System.Drawing.Icon) (resources.GetObject("$this.Icon"));
            this.Name = "NewPlatForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize) (this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button Button_Office;
        private System.Windows.Forms.TextBox TextBox_UserName;
        private System.Windows.Forms.TextBox TextBox_YZM;
        private System.Windows.Forms.Label Label_TiShi;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Button_Windows;
    }
}
