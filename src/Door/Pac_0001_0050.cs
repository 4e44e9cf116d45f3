/*
 * Names a package "TismStereotypes" under the given parent; it holds no other state.
 */
namespace Door {
    
    
    public class Pac_0001_0050 : TsmRTE.TsmPackage {
        
        public Pac_0001_0050(TsmRTE.TsmBase oParent) {
            this.TsmName = "TismStereotypes";
            this.TsmParent = oParent;
        }
    }
}
