/*
 * Builds the root object named "Xmi" with one component, the door check protocol component. That
 * component is given a null parent rather than this system.
 */
namespace Door {
    
    
    public class TsmSystem : TsmRTE.TsmExecComponent {
        
        private Com_0005_0049 DoorCheckProtocol;

        public TsmSystem(TsmRTE.TsmBase oParent) {
            this.TsmName = "Xmi";
            this.TsmParent = oParent;
            this.mNrComponents = 1;
            this.mComponents = new TsmRTE.TsmComponent[this.mNrComponents];
            this.DoorCheckProtocol = new Com_0005_0049(null, "DoorCheckProtocol");
            this.mComponents[0] = this.DoorCheckProtocol;
        }
    }
}
