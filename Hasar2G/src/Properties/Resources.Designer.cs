namespace InterfazDispositivos.Properties
{
    /// <summary>
    /// Recursos de la aplicacion (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("InterfazDispositivos.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Impresora
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Impresora"); }
        }
    }
}
