/*
 * Drives the configuration window from a test without a user. The constructor writes the ini,
 * shows the form and starts a timer that records and closes every other open form each time
 * messages are pumped. Clic selects a tab, clicks a control and returns what those dialogs said,
 * one per line. Control finds controls by name anywhere in the form, and Invocar calls event
 * raisers by reflection where there is no public click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Hasar2G;

namespace Tests
{
    /// <summary>
    /// frmConfig as Program.Main creates it, shown on the test's thread. A timer reads and closes
    /// every dialog the window opens, as a user reading it and pressing Aceptar.
    /// </summary>
    sealed class Ventana : IDisposable
    {
        public readonly frmConfig Form;
        public readonly List<string> Dialogos = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
        /// inside a modal dialog's own loop, so it can close a message box that a click is waiting
        /// on.
        /// </summary>
        readonly Timer lector = new Timer { Interval = 50 };

        public Ventana(string tipoFiscal)
        {
            Servicio.Ini(tipoFiscal);
            Form = new frmConfig();
            lector.Tick += (s, e) => LeerDialogos();
            lector.Start();
            Form.Show();
            Application.DoEvents();
        }

        void LeerDialogos()
        {
            // ToList takes a snapshot because closing a form removes it from OpenForms during the
            // loop.
            foreach (Form dialogo in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
            {
                Dialogos.Add(dialogo.Text + ": " + Textos(dialogo));
                dialogo.Close();
            }
        }

        static string Textos(Control control)
        {
            var lista = control as ListView;
            // A ListView gives each item as text=second column, joined by '; ', such as "DF
            // Total=1", so every item needs a second subitem; other controls give their Text, and
            // children follow depth-first, separated by spaces.
            string propios = lista != null ? string.Join("; ", lista.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text)) : control.Text;
            return string.Join(" ", new[] { propios }.Concat(control.Controls.Cast<Control>().Select(Textos)));
        }

        public T Control<T>(string nombre) where T : Control
        {
            // Searches nested controls too; the first match is returned, and a missing name
            // throws.
            return (T)Form.Controls.Find(nombre, true)[0];
        }

        /// <summary>Opens the tab, clicks the control and answers what the dialogs said.</summary>
        public string Clic(string pagina, string nombre)
        {
            Dialogos.Clear();
            // The tab is selected before the click so that its controls are shown.
            Control<TabControl>("mtabControlOptions").SelectedTab = Control<TabPage>(pagina);
            Application.DoEvents();
            var control = Control<Control>(nombre);
            if (control is IButtonControl)
            {
                ((IButtonControl)control).PerformClick();
            }
            else
            {
                Invocar(control, "OnClick", EventArgs.Empty);
            }
            Application.DoEvents();
            return string.Join("\n", Dialogos);
        }

        public static void Invocar(object objeto, string metodo, object argumento)
        {
            // The overload is chosen by the argument's exact runtime type, e.g. a
            // KeyPressEventArgs selects OnKeyPress(KeyPressEventArgs); if none matches, GetMethod
            // returns null and the call throws.
            objeto.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new[] { argumento.GetType() }, null).Invoke(objeto, new[] { argumento });
        }

        public void Dispose()
        {
            lector.Stop();
            // The form is already disposed when a test has clicked its close tile.
            if (!Form.IsDisposed)
            {
                Form.Close();
            }
            Application.DoEvents();
        }
    }
}
