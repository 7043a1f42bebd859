/*
 * Contract a host application implements so the updater can identify it, find its update XML and
 * use its window.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EvveVan
{
    public interface IVelrelorUpdateable
    {
        string ApplicationName { get; }
        string ApplicationID { get; }
        Assembly ApplicationAssembly { get; }
        Icon ApplicationIcon { get; }
        Uri UpdateXmlLocation { get; }
        IWin32Window Context { get; }
    }
}
