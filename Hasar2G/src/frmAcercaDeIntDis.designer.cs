namespace Hasar2G
{
    partial class frmAcercaDeIntDis
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.mlblNombre = new MetroFramework.Controls.MetroLabel();
            this.mlblVersion = new MetroFramework.Controls.MetroLabel();
            this.mtileAceptar = new MetroFramework.Controls.MetroTile();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::InterfazDispositivos.Properties.Resources.Impresora;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // mlblNombre
            // 
            this.mlblNombre.AutoSize = true;
            this.mlblNombre.Location = new System.Drawing.Point(80, 15);
            this.mlblNombre.Name = "mlblNombre";
            this.mlblNombre.TabIndex = 1;
            // 
            // mlblVersion
            // 
            this.mlblVersion.AutoSize = true;
            this.mlblVersion.Location = new System.Drawing.Point(80, 40);
            this.mlblVersion.Name = "mlblVersion";
            this.mlblVersion.TabIndex = 2;
            // 
            // mtileAceptar
            // 
            this.mtileAceptar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileAceptar.Location = new System.Drawing.Point(97, 80);
            this.mtileAceptar.Name = "mtileAceptar";
            this.mtileAceptar.Size = new System.Drawing.Size(105, 33);
            this.mtileAceptar.TabIndex = 3;
            this.mtileAceptar.Text = "Aceptar";
            this.mtileAceptar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileAceptar.Click += new System.EventHandler(this.mtileAceptar_Click);
            // 
            // frmAcercaDeIntDis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 125);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mlblNombre);
            this.Controls.Add(this.mlblVersion);
            this.Controls.Add(this.mtileAceptar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcercaDeIntDis";
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Acerca de";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private MetroFramework.Controls.MetroLabel mlblNombre;
        private MetroFramework.Controls.MetroLabel mlblVersion;
        private MetroFramework.Controls.MetroTile mtileAceptar;
    }
}
