// Stand-in for the MetroFramework controls, which the package registry here does not serve. Only
// the types and members that frmConfig and its designer use, each built on the matching Windows
// Forms control, which does the drawing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle { Green, Red }
}

namespace MetroFramework.Drawing
{
    public enum MetroBorderStyle { FixedSingle }
}

namespace MetroFramework.Forms
{
    public class MetroForm : Form
    {
        public enum MetroFormShadowType { SystemShadow }

        public MetroFramework.Drawing.MetroBorderStyle BorderStyle { get; set; }
        public MetroFormShadowType ShadowType { get; set; }

        public bool Resizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }
}

namespace MetroFramework.Controls
{
    public class MetroTile : Button
    {
        private MetroColorStyle style;

        /// <summary>The tile's colour.</summary>
        public MetroColorStyle Style
        {
            get { return style; }
            set { style = value; BackColor = Color.FromName(value.ToString()); }
        }

        public ContentAlignment TileImageAlign
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }
    }

    public class MetroLabel : Label { }

    public class MetroTextBox : TextBox { }

    public class MetroTabControl : TabControl { }

    public class MetroTabPage : TabPage
    {
        public bool HorizontalScrollbarBarColor { get; set; }
        public bool VerticalScrollbarBarColor { get; set; }
    }

    /// <summary>A check box that reads On or Off.</summary>
    public class MetroToggle : CheckBox
    {
        public MetroColorStyle Style { get; set; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            Text = Checked ? "On" : "Off";
            base.OnCheckedChanged(e);
        }
    }
}
