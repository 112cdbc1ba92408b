using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Hasar2G
{
    /// <summary>
    /// Muestra el resultado de una operacion: el titulo y cada dato con su valor.
    /// </summary>
    public partial class frmResults : MetroFramework.Forms.MetroForm
    {
        public frmResults(string title, Dictionary<string, string> results)
        {
            InitializeComponent();
            this.Text = title;
            foreach (KeyValuePair<string, string> result in results)
            {
                lvwResults.Items.Add(new ListViewItem(new string[] { result.Key, result.Value }));
            }
        }

        private void mtileAceptar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
