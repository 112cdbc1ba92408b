namespace Hasar2G
{
    partial class frmConfig
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            this.label1 = new System.Windows.Forms.Label();
            this.lblConexion = new System.Windows.Forms.Label();
            this.minIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.mtabControlOptions = new MetroFramework.Controls.MetroTabControl();
            this.mtpInit = new MetroFramework.Controls.MetroTabPage();
            this.mtileConectar = new MetroFramework.Controls.MetroTile();
            this.mlblIp = new MetroFramework.Controls.MetroLabel();
            this.mtxtboxIp = new MetroFramework.Controls.MetroTextBox();
            this.mtbCompTest = new MetroFramework.Controls.MetroTabPage();
            this.mtileCancelar = new MetroFramework.Controls.MetroTile();
            this.mtileCerrarComp = new MetroFramework.Controls.MetroTile();
            this.mtileImprimirItem = new MetroFramework.Controls.MetroTile();
            this.mtileAbrirComp = new MetroFramework.Controls.MetroTile();
            this.mtpCierres = new MetroFramework.Controls.MetroTabPage();
            this.mtileReportZNro = new MetroFramework.Controls.MetroTile();
            this.chkBoxGlobal = new System.Windows.Forms.CheckBox();
            this.mlblHastaFecha = new MetroFramework.Controls.MetroLabel();
            this.txtBoxHstNro = new System.Windows.Forms.TextBox();
            this.mlblDesdeFecha = new MetroFramework.Controls.MetroLabel();
            this.mlblHstNro = new MetroFramework.Controls.MetroLabel();
            this.dtpDsdFecha = new System.Windows.Forms.DateTimePicker();
            this.txtBoxDsdNro = new System.Windows.Forms.TextBox();
            this.mlblDsdNro = new MetroFramework.Controls.MetroLabel();
            this.mtileCierreX = new MetroFramework.Controls.MetroTile();
            this.mtileCierreZ = new MetroFramework.Controls.MetroTile();
            this.mtpVarios = new MetroFramework.Controls.MetroTabPage();
            this.mtileCambiarFecha = new MetroFramework.Controls.MetroTile();
            this.mtileDiagnosticos = new MetroFramework.Controls.MetroTile();
            this.mtileFechaHora = new MetroFramework.Controls.MetroTile();
            this.mtileAbrirGabeta = new MetroFramework.Controls.MetroTile();
            this.mtpComZeus = new MetroFramework.Controls.MetroTabPage();
            this.tipoFiscal = new System.Windows.Forms.GroupBox();
            this.rbtTipoEpson = new System.Windows.Forms.RadioButton();
            this.rbtTipoHasar = new System.Windows.Forms.RadioButton();
            this.mlblNancyhost = new MetroFramework.Controls.MetroLabel();
            this.mtglNancyHost = new MetroFramework.Controls.MetroToggle();
            this.mtileComZeus = new MetroFramework.Controls.MetroTile();
            this.mtileVersionNancy = new MetroFramework.Controls.MetroTile();
            this.wbrResult = new System.Windows.Forms.WebBrowser();
            this.mtileCerrar = new MetroFramework.Controls.MetroTile();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.grpBoxModo = new System.Windows.Forms.GroupBox();
            this.rBtnNumero = new System.Windows.Forms.RadioButton();
            this.dtpHstFecha = new System.Windows.Forms.DateTimePicker();
            this.rBtnFecha = new System.Windows.Forms.RadioButton();
            this.mtabControlOptions.SuspendLayout();
            this.mtpInit.SuspendLayout();
            this.mtbCompTest.SuspendLayout();
            this.mtpCierres.SuspendLayout();
            this.grpBoxModo.SuspendLayout();
            this.mtpVarios.SuspendLayout();
            this.mtpComZeus.SuspendLayout();
            this.tipoFiscal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(14, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Estado Fiscal: ";
            // 
            // lblConexion
            // 
            this.lblConexion.AutoSize = true;
            this.lblConexion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConexion.ForeColor = System.Drawing.Color.Red;
            this.lblConexion.Location = new System.Drawing.Point(102, 63);
            this.lblConexion.Name = "lblConexion";
            this.lblConexion.Size = new System.Drawing.Size(80, 13);
            this.lblConexion.TabIndex = 4;
            this.lblConexion.Text = "Sin conexion";
            this.toolTipInfo.SetToolTip(this.lblConexion, "Estado de conexion con la fiscal");
            // 
            // minIcon
            // 
            this.minIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("minIcon.Icon")));
            this.minIcon.Text = "Interfaz de Dispositivos v2.0";
            this.minIcon.Visible = true;
            this.minIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.minIcon_MouseDoubleClick);
            // 
            // mtabControlOptions
            // 
            this.mtabControlOptions.Controls.Add(this.mtpInit);
            this.mtabControlOptions.Controls.Add(this.mtbCompTest);
            this.mtabControlOptions.Controls.Add(this.mtpCierres);
            this.mtabControlOptions.Controls.Add(this.mtpVarios);
            this.mtabControlOptions.Controls.Add(this.mtpComZeus);
            this.mtabControlOptions.ItemSize = new System.Drawing.Size(110, 31);
            this.mtabControlOptions.Location = new System.Drawing.Point(4, 79);
            this.mtabControlOptions.Name = "mtabControlOptions";
            this.mtabControlOptions.SelectedIndex = 0;
            this.mtabControlOptions.Size = new System.Drawing.Size(620, 237);
            this.mtabControlOptions.TabIndex = 11;
            // 
            // mtpInit
            // 
            this.mtpInit.Controls.Add(this.mtileConectar);
            this.mtpInit.Controls.Add(this.mlblIp);
            this.mtpInit.Controls.Add(this.mtxtboxIp);
            this.mtpInit.HorizontalScrollbarBarColor = true;
            this.mtpInit.Location = new System.Drawing.Point(4, 35);
            this.mtpInit.Name = "mtpInit";
            this.mtpInit.Size = new System.Drawing.Size(612, 198);
            this.mtpInit.TabIndex = 3;
            this.mtpInit.Text = "Conectar";
            this.mtpInit.VerticalScrollbarBarColor = true;
            // 
            // mtileConectar
            // 
            this.mtileConectar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileConectar.Location = new System.Drawing.Point(226, 25);
            this.mtileConectar.Name = "mtileConectar";
            this.mtileConectar.Size = new System.Drawing.Size(133, 34);
            this.mtileConectar.Style = MetroFramework.MetroColorStyle.Green;
            this.mtileConectar.TabIndex = 6;
            this.mtileConectar.Text = "Abrir Conexion";
            this.mtileConectar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileConectar.Click += new System.EventHandler(this.mtileConectar_Click);
            // 
            // mlblIp
            // 
            this.mlblIp.AutoSize = true;
            this.mlblIp.Location = new System.Drawing.Point(37, 30);
            this.mlblIp.Name = "mlblIp";
            this.mlblIp.Size = new System.Drawing.Size(27, 19);
            this.mlblIp.TabIndex = 5;
            this.mlblIp.Text = "IP: ";
            // 
            // mtxtboxIp
            // 
            this.mtxtboxIp.Location = new System.Drawing.Point(87, 30);
            this.mtxtboxIp.Name = "mtxtboxIp";
            this.mtxtboxIp.Size = new System.Drawing.Size(125, 23);
            this.mtxtboxIp.TabIndex = 4;
            this.mtxtboxIp.Text = "192.168.1.1";
            this.mtxtboxIp.TextChanged += new System.EventHandler(this.mtxtboxIp_TextChanged);
            this.mtxtboxIp.Click += new System.EventHandler(this.mtxtboxIp_Click);
            // 
            // mtbCompTest
            // 
            this.mtbCompTest.Controls.Add(this.mtileCancelar);
            this.mtbCompTest.Controls.Add(this.mtileCerrarComp);
            this.mtbCompTest.Controls.Add(this.mtileImprimirItem);
            this.mtbCompTest.Controls.Add(this.mtileAbrirComp);
            this.mtbCompTest.HorizontalScrollbarBarColor = true;
            this.mtbCompTest.Location = new System.Drawing.Point(4, 35);
            this.mtbCompTest.Name = "mtbCompTest";
            this.mtbCompTest.Size = new System.Drawing.Size(612, 198);
            this.mtbCompTest.TabIndex = 1;
            this.mtbCompTest.Text = "Comprobante de Prueba";
            this.mtbCompTest.VerticalScrollbarBarColor = true;
            // 
            // mtileCancelar
            // 
            this.mtileCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCancelar.Location = new System.Drawing.Point(240, 83);
            this.mtileCancelar.Name = "mtileCancelar";
            this.mtileCancelar.Size = new System.Drawing.Size(133, 34);
            this.mtileCancelar.TabIndex = 10;
            this.mtileCancelar.Text = "Cancelar";
            this.mtileCancelar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileCancelar.Click += new System.EventHandler(this.mtileCancelar_Click);
            // 
            // mtileCerrarComp
            // 
            this.mtileCerrarComp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCerrarComp.Location = new System.Drawing.Point(411, 34);
            this.mtileCerrarComp.Name = "mtileCerrarComp";
            this.mtileCerrarComp.Size = new System.Drawing.Size(133, 34);
            this.mtileCerrarComp.TabIndex = 9;
            this.mtileCerrarComp.Text = "Cerrar Comp.";
            this.mtileCerrarComp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileCerrarComp.Click += new System.EventHandler(this.mtileCerrarComp_Click);
            // 
            // mtileImprimirItem
            // 
            this.mtileImprimirItem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileImprimirItem.Location = new System.Drawing.Point(240, 34);
            this.mtileImprimirItem.Name = "mtileImprimirItem";
            this.mtileImprimirItem.Size = new System.Drawing.Size(133, 34);
            this.mtileImprimirItem.TabIndex = 8;
            this.mtileImprimirItem.Text = "Imprimir Item";
            this.mtileImprimirItem.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileImprimirItem.Click += new System.EventHandler(this.mtileImprimirItem_Click);
            // 
            // mtileAbrirComp
            // 
            this.mtileAbrirComp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileAbrirComp.Location = new System.Drawing.Point(78, 34);
            this.mtileAbrirComp.Name = "mtileAbrirComp";
            this.mtileAbrirComp.Size = new System.Drawing.Size(133, 34);
            this.mtileAbrirComp.TabIndex = 7;
            this.mtileAbrirComp.Text = "Abrir Comprobante";
            this.mtileAbrirComp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileAbrirComp.Click += new System.EventHandler(this.mtileAbrirComp_Click);
            // 
            // mtpCierres
            // 
            this.mtpCierres.Controls.Add(this.grpBoxModo);
            this.mtpCierres.Controls.Add(this.mtileCierreX);
            this.mtpCierres.Controls.Add(this.mtileCierreZ);
            this.mtpCierres.HorizontalScrollbarBarColor = true;
            this.mtpCierres.Location = new System.Drawing.Point(4, 35);
            this.mtpCierres.Name = "mtpCierres";
            this.mtpCierres.Size = new System.Drawing.Size(612, 198);
            this.mtpCierres.TabIndex = 0;
            this.mtpCierres.Text = "Cierres fiscales";
            this.mtpCierres.VerticalScrollbarBarColor = true;
            // 
            // mtileReportZNro
            // 
            this.mtileReportZNro.Location = new System.Drawing.Point(445, 102);
            this.mtileReportZNro.Name = "mtileReportZNro";
            this.mtileReportZNro.Size = new System.Drawing.Size(133, 34);
            this.mtileReportZNro.TabIndex = 6;
            this.mtileReportZNro.Text = "Imprimir Reporte";
            this.mtileReportZNro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileReportZNro.Click += new System.EventHandler(this.mtileReportZNro_Click);
            // 
            // chkBoxGlobal
            // 
            this.chkBoxGlobal.AutoSize = true;
            this.chkBoxGlobal.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBoxGlobal.Location = new System.Drawing.Point(7, 106);
            this.chkBoxGlobal.Name = "chkBoxGlobal";
            this.chkBoxGlobal.Size = new System.Drawing.Size(204, 17);
            this.chkBoxGlobal.TabIndex = 12;
            this.chkBoxGlobal.Text = "Emitir reporte Global ?                         ";
            this.chkBoxGlobal.UseVisualStyleBackColor = true;
            // 
            // mlblHastaFecha
            // 
            this.mlblHastaFecha.AutoSize = true;
            this.mlblHastaFecha.Location = new System.Drawing.Point(228, 51);
            this.mlblHastaFecha.Name = "mlblHastaFecha";
            this.mlblHastaFecha.Size = new System.Drawing.Size(86, 19);
            this.mlblHastaFecha.TabIndex = 15;
            this.mlblHastaFecha.Text = "Hasta Fecha: ";
            // 
            // txtBoxHstNro
            // 
            this.txtBoxHstNro.Enabled = false;
            this.txtBoxHstNro.Location = new System.Drawing.Point(348, 81);
            this.txtBoxHstNro.Name = "txtBoxHstNro";
            this.txtBoxHstNro.Size = new System.Drawing.Size(94, 20);
            this.txtBoxHstNro.TabIndex = 11;
            this.txtBoxHstNro.Text = "0";
            this.txtBoxHstNro.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtBoxHstNro.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxHstNro_KeyPress);
            // 
            // mlblDesdeFecha
            // 
            this.mlblDesdeFecha.AutoSize = true;
            this.mlblDesdeFecha.Location = new System.Drawing.Point(6, 51);
            this.mlblDesdeFecha.Name = "mlblDesdeFecha";
            this.mlblDesdeFecha.Size = new System.Drawing.Size(90, 19);
            this.mlblDesdeFecha.TabIndex = 14;
            this.mlblDesdeFecha.Text = "Desde Fecha: ";
            // 
            // mlblHstNro
            // 
            this.mlblHstNro.AutoSize = true;
            this.mlblHstNro.Enabled = false;
            this.mlblHstNro.Location = new System.Drawing.Point(228, 81);
            this.mlblHstNro.Name = "mlblHstNro";
            this.mlblHstNro.Size = new System.Drawing.Size(101, 19);
            this.mlblHstNro.TabIndex = 10;
            this.mlblHstNro.Text = "Hasta Numero: ";
            // 
            // dtpDsdFecha
            // 
            this.dtpDsdFecha.CustomFormat = "";
            this.dtpDsdFecha.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDsdFecha.Location = new System.Drawing.Point(111, 50);
            this.dtpDsdFecha.MaxDate = new System.DateTime(2050, 12, 31, 0, 0, 0, 0);
            this.dtpDsdFecha.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpDsdFecha.Name = "dtpDsdFecha";
            this.dtpDsdFecha.Size = new System.Drawing.Size(100, 20);
            this.dtpDsdFecha.TabIndex = 13;
            // 
            // txtBoxDsdNro
            // 
            this.txtBoxDsdNro.Enabled = false;
            this.txtBoxDsdNro.Location = new System.Drawing.Point(117, 80);
            this.txtBoxDsdNro.Name = "txtBoxDsdNro";
            this.txtBoxDsdNro.Size = new System.Drawing.Size(94, 20);
            this.txtBoxDsdNro.TabIndex = 8;
            this.txtBoxDsdNro.Text = "0";
            this.txtBoxDsdNro.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtBoxDsdNro.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxDsdNro_KeyPress);
            // 
            // mlblDsdNro
            // 
            this.mlblDsdNro.AutoSize = true;
            this.mlblDsdNro.Enabled = false;
            this.mlblDsdNro.Location = new System.Drawing.Point(6, 81);
            this.mlblDsdNro.Name = "mlblDsdNro";
            this.mlblDsdNro.Size = new System.Drawing.Size(105, 19);
            this.mlblDsdNro.TabIndex = 9;
            this.mlblDsdNro.Text = "Desde Numero: ";
            // 
            // mtileCierreX
            // 
            this.mtileCierreX.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCierreX.ForeColor = System.Drawing.Color.Red;
            this.mtileCierreX.Location = new System.Drawing.Point(160, 13);
            this.mtileCierreX.Name = "mtileCierreX";
            this.mtileCierreX.Size = new System.Drawing.Size(133, 34);
            this.mtileCierreX.TabIndex = 5;
            this.mtileCierreX.Text = "Cierre X";
            this.mtileCierreX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileCierreX.Click += new System.EventHandler(this.mtileCierreX_Click);
            // 
            // mtileCierreZ
            // 
            this.mtileCierreZ.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCierreZ.ForeColor = System.Drawing.Color.Red;
            this.mtileCierreZ.Location = new System.Drawing.Point(324, 13);
            this.mtileCierreZ.Name = "mtileCierreZ";
            this.mtileCierreZ.Size = new System.Drawing.Size(133, 34);
            this.mtileCierreZ.TabIndex = 4;
            this.mtileCierreZ.Text = "Cierre Z";
            this.mtileCierreZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileCierreZ.Click += new System.EventHandler(this.mtileCierreZ_Click);
            // 
            // mtpVarios
            // 
            this.mtpVarios.Controls.Add(this.mtileCambiarFecha);
            this.mtpVarios.Controls.Add(this.mtileDiagnosticos);
            this.mtpVarios.Controls.Add(this.mtileFechaHora);
            this.mtpVarios.Controls.Add(this.mtileAbrirGabeta);
            this.mtpVarios.HorizontalScrollbarBarColor = true;
            this.mtpVarios.Location = new System.Drawing.Point(4, 35);
            this.mtpVarios.Name = "mtpVarios";
            this.mtpVarios.Size = new System.Drawing.Size(612, 198);
            this.mtpVarios.TabIndex = 2;
            this.mtpVarios.Text = "Varios";
            this.mtpVarios.VerticalScrollbarBarColor = true;
            // 
            // mtileCambiarFecha
            // 
            this.mtileCambiarFecha.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCambiarFecha.Location = new System.Drawing.Point(240, 83);
            this.mtileCambiarFecha.Name = "mtileCambiarFecha";
            this.mtileCambiarFecha.Size = new System.Drawing.Size(133, 34);
            this.mtileCambiarFecha.TabIndex = 13;
            this.mtileCambiarFecha.Text = "Cambiar Fecha";
            this.mtileCambiarFecha.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mtileDiagnosticos
            // 
            this.mtileDiagnosticos.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileDiagnosticos.Location = new System.Drawing.Point(411, 34);
            this.mtileDiagnosticos.Name = "mtileDiagnosticos";
            this.mtileDiagnosticos.Size = new System.Drawing.Size(133, 34);
            this.mtileDiagnosticos.TabIndex = 12;
            this.mtileDiagnosticos.Text = "Diagnosticos";
            this.mtileDiagnosticos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileDiagnosticos.Click += new System.EventHandler(this.mtileDiagnosticos_Click);
            // 
            // mtileFechaHora
            // 
            this.mtileFechaHora.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileFechaHora.Location = new System.Drawing.Point(240, 34);
            this.mtileFechaHora.Name = "mtileFechaHora";
            this.mtileFechaHora.Size = new System.Drawing.Size(133, 34);
            this.mtileFechaHora.TabIndex = 11;
            this.mtileFechaHora.Text = "Fecha y Hora";
            this.mtileFechaHora.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileFechaHora.Click += new System.EventHandler(this.mtileFechaHora_Click);
            // 
            // mtileAbrirGabeta
            // 
            this.mtileAbrirGabeta.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileAbrirGabeta.Location = new System.Drawing.Point(78, 34);
            this.mtileAbrirGabeta.Name = "mtileAbrirGabeta";
            this.mtileAbrirGabeta.Size = new System.Drawing.Size(133, 34);
            this.mtileAbrirGabeta.TabIndex = 9;
            this.mtileAbrirGabeta.Text = "Abrir Gabeta Nº1";
            this.mtileAbrirGabeta.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mtpComZeus
            // 
            this.mtpComZeus.Controls.Add(this.tipoFiscal);
            this.mtpComZeus.Controls.Add(this.mlblNancyhost);
            this.mtpComZeus.Controls.Add(this.mtglNancyHost);
            this.mtpComZeus.Controls.Add(this.mtileComZeus);
            this.mtpComZeus.Controls.Add(this.mtileVersionNancy);
            this.mtpComZeus.Controls.Add(this.wbrResult);
            this.mtpComZeus.HorizontalScrollbarBarColor = true;
            this.mtpComZeus.Location = new System.Drawing.Point(4, 35);
            this.mtpComZeus.Name = "mtpComZeus";
            this.mtpComZeus.Size = new System.Drawing.Size(612, 198);
            this.mtpComZeus.TabIndex = 4;
            this.mtpComZeus.Text = "Herramientas";
            this.mtpComZeus.VerticalScrollbarBarColor = true;
            // 
            // tipoFiscal
            // 
            this.tipoFiscal.Controls.Add(this.rbtTipoEpson);
            this.tipoFiscal.Controls.Add(this.rbtTipoHasar);
            this.tipoFiscal.Location = new System.Drawing.Point(15, 127);
            this.tipoFiscal.Name = "tipoFiscal";
            this.tipoFiscal.Size = new System.Drawing.Size(205, 50);
            this.tipoFiscal.TabIndex = 17;
            this.tipoFiscal.TabStop = false;
            this.tipoFiscal.Text = "Tipo de controlador fiscal: ";
            // 
            // rbtTipoEpson
            // 
            this.rbtTipoEpson.AutoSize = true;
            this.rbtTipoEpson.Location = new System.Drawing.Point(97, 20);
            this.rbtTipoEpson.Name = "rbtTipoEpson";
            this.rbtTipoEpson.Size = new System.Drawing.Size(55, 17);
            this.rbtTipoEpson.TabIndex = 1;
            this.rbtTipoEpson.Text = "Epson";
            this.rbtTipoEpson.UseVisualStyleBackColor = true;
            this.rbtTipoEpson.CheckedChanged += new System.EventHandler(this.rbtTipoEpson_CheckedChanged);
            this.rbtTipoEpson.Click += new System.EventHandler(this.rbtTipoEpson_Click);
            // 
            // rbtTipoHasar
            // 
            this.rbtTipoHasar.AutoSize = true;
            this.rbtTipoHasar.Checked = true;
            this.rbtTipoHasar.Location = new System.Drawing.Point(16, 20);
            this.rbtTipoHasar.Name = "rbtTipoHasar";
            this.rbtTipoHasar.Size = new System.Drawing.Size(53, 17);
            this.rbtTipoHasar.TabIndex = 0;
            this.rbtTipoHasar.TabStop = true;
            this.rbtTipoHasar.Text = "Hasar";
            this.rbtTipoHasar.UseVisualStyleBackColor = true;
            this.rbtTipoHasar.Click += new System.EventHandler(this.rbtTipoHasar_Click);
            // 
            // mlblNancyhost
            // 
            this.mlblNancyhost.AutoSize = true;
            this.mlblNancyhost.Location = new System.Drawing.Point(15, 102);
            this.mlblNancyhost.Name = "mlblNancyhost";
            this.mlblNancyhost.Size = new System.Drawing.Size(99, 19);
            this.mlblNancyhost.TabIndex = 6;
            this.mlblNancyhost.Text = "Comunicacion: ";
            // 
            // mtglNancyHost
            // 
            this.mtglNancyHost.AutoSize = true;
            this.mtglNancyHost.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtglNancyHost.Location = new System.Drawing.Point(87, 104);
            this.mtglNancyHost.Name = "mtglNancyHost";
            this.mtglNancyHost.Size = new System.Drawing.Size(80, 17);
            this.mtglNancyHost.Style = MetroFramework.MetroColorStyle.Green;
            this.mtglNancyHost.TabIndex = 5;
            this.mtglNancyHost.Text = "Off";
            this.toolTipInfo.SetToolTip(this.mtglNancyHost, "Si esta opcion no esta habilitada la aplicacion no se va a poder comunicar con Zeu" +
        "s aunque si con la fiscal.");
            this.mtglNancyHost.UseVisualStyleBackColor = true;
            this.mtglNancyHost.Click += new System.EventHandler(this.mtglNancyHost_Click);
            // 
            // mtileComZeus
            // 
            this.mtileComZeus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileComZeus.Location = new System.Drawing.Point(15, 15);
            this.mtileComZeus.Name = "mtileComZeus";
            this.mtileComZeus.Size = new System.Drawing.Size(105, 33);
            this.mtileComZeus.TabIndex = 4;
            this.mtileComZeus.Text = "Comunicacion";
            this.mtileComZeus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileComZeus.Click += new System.EventHandler(this.mtileComZeus_Click);
            // 
            // mtileVersionNancy
            // 
            this.mtileVersionNancy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileVersionNancy.Location = new System.Drawing.Point(15, 54);
            this.mtileVersionNancy.Name = "mtileVersionNancy";
            this.mtileVersionNancy.Size = new System.Drawing.Size(105, 33);
            this.mtileVersionNancy.TabIndex = 3;
            this.mtileVersionNancy.Text = "Version";
            this.mtileVersionNancy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileVersionNancy.Click += new System.EventHandler(this.mtileVersionNancy_Click);
            // 
            // wbrResult
            // 
            this.wbrResult.Dock = System.Windows.Forms.DockStyle.Right;
            this.wbrResult.Location = new System.Drawing.Point(181, 0);
            this.wbrResult.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbrResult.Name = "wbrResult";
            this.wbrResult.Size = new System.Drawing.Size(431, 198);
            this.wbrResult.TabIndex = 2;
            this.wbrResult.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbrResult_DocumentCompleted);
            // 
            // mtileCerrar
            // 
            this.mtileCerrar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mtileCerrar.Location = new System.Drawing.Point(265, 322);
            this.mtileCerrar.Name = "mtileCerrar";
            this.mtileCerrar.Size = new System.Drawing.Size(105, 33);
            this.mtileCerrar.Style = MetroFramework.MetroColorStyle.Red;
            this.mtileCerrar.TabIndex = 12;
            this.mtileCerrar.Text = "Cerrar";
            this.mtileCerrar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.mtileCerrar.TileImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mtileCerrar.Click += new System.EventHandler(this.mtileCerrar_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::InterfazDispositivos.Properties.Resources.Impresora;
            this.pictureBox1.Location = new System.Drawing.Point(290, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            this.toolTipInfo.SetToolTip(this.pictureBox1, "Doble clic para ventana de \"Acerca de\"");
            this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
            // 
            // grpBoxModo
            // 
            this.grpBoxModo.Controls.Add(this.rBtnNumero);
            this.grpBoxModo.Controls.Add(this.dtpHstFecha);
            this.grpBoxModo.Controls.Add(this.rBtnFecha);
            this.grpBoxModo.Controls.Add(this.mtileReportZNro);
            this.grpBoxModo.Controls.Add(this.chkBoxGlobal);
            this.grpBoxModo.Controls.Add(this.mlblHastaFecha);
            this.grpBoxModo.Controls.Add(this.txtBoxHstNro);
            this.grpBoxModo.Controls.Add(this.mlblDesdeFecha);
            this.grpBoxModo.Controls.Add(this.mlblHstNro);
            this.grpBoxModo.Controls.Add(this.dtpDsdFecha);
            this.grpBoxModo.Controls.Add(this.txtBoxDsdNro);
            this.grpBoxModo.Controls.Add(this.mlblDsdNro);
            this.grpBoxModo.Location = new System.Drawing.Point(15, 53);
            this.grpBoxModo.Name = "grpBoxModo";
            this.grpBoxModo.Size = new System.Drawing.Size(584, 142);
            this.grpBoxModo.TabIndex = 17;
            this.grpBoxModo.TabStop = false;
            this.grpBoxModo.Text = "Modo Impresion";
            // 
            // rBtnNumero
            // 
            this.rBtnNumero.AutoSize = true;
            this.rBtnNumero.Location = new System.Drawing.Point(80, 19);
            this.rBtnNumero.Name = "rBtnNumero";
            this.rBtnNumero.Size = new System.Drawing.Size(81, 17);
            this.rBtnNumero.TabIndex = 1;
            this.rBtnNumero.Text = "Por Numero";
            this.rBtnNumero.UseVisualStyleBackColor = true;
            // 
            // dtpHstFecha
            // 
            this.dtpHstFecha.CustomFormat = "";
            this.dtpHstFecha.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpHstFecha.Location = new System.Drawing.Point(342, 50);
            this.dtpHstFecha.MaxDate = new System.DateTime(2050, 12, 31, 0, 0, 0, 0);
            this.dtpHstFecha.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtpHstFecha.Name = "dtpHstFecha";
            this.dtpHstFecha.Size = new System.Drawing.Size(100, 20);
            this.dtpHstFecha.TabIndex = 16;
            // 
            // rBtnFecha
            // 
            this.rBtnFecha.AutoSize = true;
            this.rBtnFecha.Checked = true;
            this.rBtnFecha.Location = new System.Drawing.Point(6, 19);
            this.rBtnFecha.Name = "rBtnFecha";
            this.rBtnFecha.Size = new System.Drawing.Size(74, 17);
            this.rBtnFecha.TabIndex = 0;
            this.rBtnFecha.TabStop = true;
            this.rBtnFecha.Text = "Por Fecha";
            this.rBtnFecha.UseVisualStyleBackColor = true;
            this.rBtnFecha.CheckedChanged += new System.EventHandler(this.rBtnFecha_CheckedChanged);
            // 
            // frmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = MetroFramework.Drawing.MetroBorderStyle.FixedSingle;
            this.ClientSize = new System.Drawing.Size(630, 378);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mtileCerrar);
            this.Controls.Add(this.mtabControlOptions);
            this.Controls.Add(this.lblConexion);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmConfig";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroForm.MetroFormShadowType.SystemShadow;
            this.Text = "Interfaz Dispositivos v2.0";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmConfig_FormClosed);
            this.Load += new System.EventHandler(this.frmConfig_Load);
            this.Resize += new System.EventHandler(this.frmConfig_Resize);
            this.mtabControlOptions.ResumeLayout(false);
            this.mtpInit.ResumeLayout(false);
            this.mtpInit.PerformLayout();
            this.mtbCompTest.ResumeLayout(false);
            this.mtpCierres.ResumeLayout(false);
            this.grpBoxModo.ResumeLayout(false);
            this.grpBoxModo.PerformLayout();
            this.mtpVarios.ResumeLayout(false);
            this.mtpComZeus.ResumeLayout(false);
            this.mtpComZeus.PerformLayout();
            this.tipoFiscal.ResumeLayout(false);
            this.tipoFiscal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblConexion;

        private System.Windows.Forms.NotifyIcon minIcon;
        private MetroFramework.Controls.MetroTabControl mtabControlOptions;
        private MetroFramework.Controls.MetroTabPage mtpCierres;
        private MetroFramework.Controls.MetroTabPage mtbCompTest;
        private MetroFramework.Controls.MetroTabPage mtpVarios;
        private MetroFramework.Controls.MetroTabPage mtpInit;
        private MetroFramework.Controls.MetroLabel mlblIp;
        private MetroFramework.Controls.MetroTextBox mtxtboxIp;
        private MetroFramework.Controls.MetroTile mtileCerrar;
        private MetroFramework.Controls.MetroTile mtileConectar;
        private MetroFramework.Controls.MetroTile mtileCierreZ;
        private MetroFramework.Controls.MetroTile mtileCierreX;
        private MetroFramework.Controls.MetroTile mtileCancelar;
        private MetroFramework.Controls.MetroTile mtileCerrarComp;
        private MetroFramework.Controls.MetroTile mtileImprimirItem;
        private MetroFramework.Controls.MetroTile mtileAbrirComp;
        private MetroFramework.Controls.MetroTile mtileCambiarFecha;
        private MetroFramework.Controls.MetroTile mtileDiagnosticos;
        private MetroFramework.Controls.MetroTile mtileFechaHora;
        private MetroFramework.Controls.MetroTile mtileAbrirGabeta;
        private System.Windows.Forms.PictureBox pictureBox1;
        private MetroFramework.Controls.MetroTabPage mtpComZeus;
        private MetroFramework.Controls.MetroTile mtileComZeus;
        private MetroFramework.Controls.MetroTile mtileVersionNancy;
        private System.Windows.Forms.WebBrowser wbrResult;
        private System.Windows.Forms.ToolTip toolTipInfo;
        private MetroFramework.Controls.MetroToggle mtglNancyHost;
        private MetroFramework.Controls.MetroLabel mlblNancyhost;
        private System.Windows.Forms.TextBox txtBoxHstNro;
        private MetroFramework.Controls.MetroLabel mlblHstNro;
        private MetroFramework.Controls.MetroLabel mlblDsdNro;
        private System.Windows.Forms.TextBox txtBoxDsdNro;
        private MetroFramework.Controls.MetroTile mtileReportZNro;
        private System.Windows.Forms.CheckBox chkBoxGlobal;
        private System.Windows.Forms.GroupBox grpBoxModo;
        private System.Windows.Forms.RadioButton rBtnNumero;
        private System.Windows.Forms.DateTimePicker dtpHstFecha;
        private System.Windows.Forms.RadioButton rBtnFecha;
        private MetroFramework.Controls.MetroLabel mlblHastaFecha;
        private MetroFramework.Controls.MetroLabel mlblDesdeFecha;
        private System.Windows.Forms.DateTimePicker dtpDsdFecha;
        private System.Windows.Forms.GroupBox tipoFiscal;
        private System.Windows.Forms.RadioButton rbtTipoEpson;
        private System.Windows.Forms.RadioButton rbtTipoHasar;
    }
}
