//------------------------------------------------------------------------------
// Stark typisierte Ressourcenklasse zu Resources.resx (das Logo im Formular).
//------------------------------------------------------------------------------

namespace Thg_Report.Properties {
    
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Thg_Report.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap belravan_healthcare_softwareentwicklung_100mm {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("belravan_healthcare_softwareentwicklung_100mm")));
            }
        }
    }
}
