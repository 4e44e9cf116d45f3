/*
 * Names a package "Sequence Diagrams" under the given parent; it holds no other state.
 */
namespace Door {
    
    
    public class Pac_0051_0052 : TsmRTE.TsmPackage {
        
        public Pac_0051_0052(TsmRTE.TsmBase oParent) {
            this.TsmName = "Sequence Diagrams";
            this.TsmParent = oParent;
        }
    }
}
