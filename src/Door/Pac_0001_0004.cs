/*
 * Names a package "Protocols" under the given parent; it holds no other state.
 */
namespace Door {
    
    
    public class Pac_0001_0004 : TsmRTE.TsmPackage {
        
        public Pac_0001_0004(TsmRTE.TsmBase oParent) {
            this.TsmName = "Protocols";
            this.TsmParent = oParent;
        }
    }
}
