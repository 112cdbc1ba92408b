/*
 * About box that fills its two labels from the assembly's product name and version when it is
 * built, and closes when the Aceptar tile is clicked.
 */
using System;
using System.Windows.Forms;

namespace Hasar2G
{
    /// <summary>
    /// Acerca de: nombre y version del programa.
    /// </summary>
    public partial class frmAcercaDeIntDis : MetroFramework.Forms.MetroForm
    {
        public frmAcercaDeIntDis()
        {
            InitializeComponent();
            mlblNombre.Text = Application.ProductName;
            mlblVersion.Text = "Version " + Application.ProductVersion;
        }

        private void mtileAceptar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
