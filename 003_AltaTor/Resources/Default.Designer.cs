namespace AltaTor.Res {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Default {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Default() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AltaTor.Res.Default", typeof(Default).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static System.Drawing.Bitmap ControlBu_Close {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlBu_Close", resourceCulture); }
        }
        
        public static System.Drawing.Bitmap ControlBu_CloseHover {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlBu_CloseHover", resourceCulture); }
        }
        
        public static System.Drawing.Bitmap ControlBu_Min {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlBu_Min", resourceCulture); }
        }
        
        public static System.Drawing.Bitmap ControlBu_MinHover {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlBu_MinHover", resourceCulture); }
        }
        
        public static System.Drawing.Icon ICO {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("ICO", resourceCulture); }
        }
    }
}
