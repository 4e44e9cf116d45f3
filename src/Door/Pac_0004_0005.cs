/*
 * Names a package "DoorCheckProtocol" under the given parent; it holds no other state.
 */
namespace Door {
    
    
    public class Pac_0004_0005 : TsmRTE.TsmPackage {
        
        public Pac_0004_0005(TsmRTE.TsmBase oParent) {
            this.TsmName = "DoorCheckProtocol";
            this.TsmParent = oParent;
        }
    }
}
