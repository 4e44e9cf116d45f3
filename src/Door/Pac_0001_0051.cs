/*
 * Names a package "Architecture" under the given parent; it holds no other state.
 */
namespace Door {
    
    
    public class Pac_0001_0051 : TsmRTE.TsmPackage {
        
        public Pac_0001_0051(TsmRTE.TsmBase oParent) {
            this.TsmName = "Architecture";
            this.TsmParent = oParent;
        }
    }
}
