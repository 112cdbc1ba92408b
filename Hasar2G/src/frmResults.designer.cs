namespace Hasar2G
{
    partial class frmResults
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
            this.lvwResults = new System.Windows.Forms.ListView();
            this.colDato = new System.Windows.Forms.ColumnHeader();
            this.colValor = new System.Windows.Forms.ColumnHeader();
            this.mtileAceptar = new MetroFramework.Controls.MetroTile();
            this.SuspendLayout();
            // 
            // lvwResults
            // 
            this.lvwResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colDato, this.colValor });
            this.lvwResults.Location = new System.Drawing.Point(12, 12);
            this.lvwResults.Name = "lvwResults";
            this.lvwResults.Size = new System.Drawing.Size(456, 240);
            this.lvwResults.TabIndex = 0;
            this.lvwResults.View = System.Windows.Forms.View.Details;
            // 
            // colDato
            // 
            this.colDato.Text = "Dato";
            this.colDato.Width = 200;
            // 
            // colValor
            // 
            this.colValor.Text = "Valor";
            this.colValor.Width = 250;
            // 
            // mtileAceptar
            // 
            this.mtileAceptar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileAceptar.Location = new System.Drawing.Point(187, 262);
            this.mtileAceptar.Name = "mtileAceptar";
            this.mtileAceptar.Size = new System.Drawing.Size(105, 33);
            this.mtileAceptar.TabIndex = 1;
            this.mtileAceptar.Text = "Aceptar";
            this.mtileAceptar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileAceptar.Click += new System.EventHandler(this.mtileAceptar_Click);
            // 
            // frmResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 307);
            this.Controls.Add(this.lvwResults);
            this.Controls.Add(this.mtileAceptar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmResults";
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvwResults;
        private System.Windows.Forms.ColumnHeader colDato;
        private System.Windows.Forms.ColumnHeader colValor;
        private MetroFramework.Controls.MetroTile mtileAceptar;
    }
}
