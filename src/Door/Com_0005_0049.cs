/*
 * Builds a component with one client and one server instance, both marked as mocks, and lists them
 * in the class array. TsmConnect wires the two "Port" ends both ways: first client to server, then
 * server to client.
 */
namespace Door {
    
    
    public class Com_0005_0049 : TsmRTE.TsmPComponent {
        
        private Cla_0005_0009 InsClient;

        private Cla_0005_0033 InsServer;

        public Com_0005_0049(TsmRTE.TsmBase oParent, string sInstanceName) {
            this.TsmName = sInstanceName;
            this.TsmParent = oParent;
            this.InsClient = new Cla_0005_0009(this, "InsClient");
            this.InsClient.IsMock = true;
            this.InsServer = new Cla_0005_0033(this, "InsServer");
            this.InsServer.IsMock = true;
            this.mNrClasses = 2;
            this.mClasses = new TsmRTE.TsmClass[this.mNrClasses];
            this.mClasses[0] = this.InsClient;
            this.mClasses[1] = this.InsServer;
        }

        public override void TsmConnect(object oObject) {
            this.DoAssembly(this.InsClient, "Port", this.InsServer, "Port");
            this.DoAssembly(this.InsServer, "Port", this.InsClient, "Port");
        }
    }
}
