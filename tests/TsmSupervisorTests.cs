/*
 * Builds small systems in code and runs the supervisor on them, each run in its own AppDomain with
 * a parameter passed through TsmRunner.Argument. One system puts the door client and server in two
 * active components, one runs a simulation, and one is a hand-built state machine whose only step
 * asks for a two-way choice. Each test then reads the sequence and log files the run wrote in its
 * folder.
 */
using TsmRTE;
using Xunit;

namespace Door.Tests
{
    /// <summary>
    /// The door client and server, each in an active component of its own; the server's provided
    /// port is called through the server component's thread.
    /// </summary>
    public class TsmActiveSystem : TsmExecComponent
    {
        private Cla_0005_0009 mClient;
        private Cla_0005_0033 mServer;
        private TsmAComponent mServerComponent;
        private bool mbSync;

        public TsmActiveSystem(bool bSync)
        {
            TsmAComponent oClientComponent = new TsmAComponent();
            oClientComponent.TsmName = "ClientComponent";
            mClient = new Cla_0005_0009(oClientComponent, "InsClient");
            mClient.IsMock = true;
            // mNrClasses is kept equal to the length of mClasses, here and for the server
            // component and the two components below.
            oClientComponent.mNrClasses = 1;
            oClientComponent.mClasses = new TsmClass[] { mClient };

            mServerComponent = new TsmAComponent();
            mServerComponent.TsmName = "ServerComponent";
            mServer = new Cla_0005_0033(mServerComponent, "InsServer");
            mServer.IsMock = true;
            mServerComponent.mNrClasses = 1;
            mServerComponent.mClasses = new TsmClass[] { mServer };

            TsmName = "Xmi";
            mbSync = bSync;
            mNrComponents = 2;
            mComponents = new TsmComponent[] { oClientComponent, mServerComponent };
        }

        public override void TsmConnect(object oObject)
        {
            // Both directions are wired first. The server's provided Port then gets an active port
            // aimed at the server and the server component's thread: synchronous for true,
            // asynchronous otherwise.
            DoAssembly(mClient, "Port", mServer, "Port");
            DoAssembly(mServer, "Port", mClient, "Port");

            TsmActivePort oPort = mbSync ? (TsmActivePort)new TsmASPort() : new TsmACPort();
            oPort.Target = mServer;
            oPort.Thread = mServerComponent.Thread;
            mServer.GetProvidedInterface("Port").Messager = oPort;
        }
    }

    /// <summary>
    /// A class whose start state offers server native 1; its step lets the search choose state A
    /// or state B, and neither offers anything.
    /// </summary>
    public class TsmChoiceClass : TsmClass
    {
        public TsmChoiceClass()
        {
            TsmName = "Chooser";
            oFsms = new TsmFsm[] { new TsmChoiceFsm(this) };
        }

        public override void ExecuteTrigger(TsmTrigger oTrigger)
        {
            oFsms[0].ExecuteTriggerFsm(new TsmHandler(this, oTrigger));
            SnapState = null;
        }
    }

    public class TsmChoiceFsm : TsmFsm
    {
        public TsmChoiceFsm(TsmBase oParent)
        {
            TsmName = "ChoicePsm";
            TsmParent = oParent;
            mRegions.Add(new TsmChoiceRegion(this));
        }
    }

    public class TsmChoiceRegion : TsmRegion
    {
        public TsmChoiceRegion(TsmBase oParent)
        {
            TsmParent = oParent;
            mNrStates = 3;
            // The array order gives the indexes ExecuteTransition uses: 0 is Start, 1 is A, 2 is
            // B.
            mStates = new TsmState[] { new TsmChoiceState(this, "Start", 1), new TsmChoiceState(this, "A", 0), new TsmChoiceState(this, "B", 0) };
        }

        public override void Initial(TsmHandler oHandler)
        {
            mCurrentState = mStates[0];
            mCurrentState.AtEntry(oHandler);
            oHandler.Action = TsmHandlerAction.OK;
        }

        public override TsmProspect GetProspect(int PortId, int Command)
        {
            // Only triggers on the native port are accepted; every other port gets NOK.
            return (TsmClass.NativePortId == PortId) ? TsmProspect.OK : TsmProspect.NOK;
        }

        public override bool ExecuteTransition(TsmHandler oHandler)
        {
            // oHandler.Index comes from TsmChoiceState.ExecuteTrigger. It is 1 after choice a, 2
            // after choice b, and 0 when neither holds, which goes back to Start.
            mCurrentState = mStates[oHandler.Index];
            mCurrentState.AtEntry(oHandler);
            oHandler.Action = TsmHandlerAction.OK;
            return true;
        }
    }

    public class TsmChoiceState : TsmLeaf
    {
        private int[] aNatives;

        public TsmChoiceState(TsmBase oParent, string sName, int iNrNatives)
        {
            TsmName = sName;
            TsmParent = oParent;
            // Only the first entry is set, to native 1; with zero natives the array is empty.
            aNatives = new int[iNrNatives];
            if (0 < iNrNatives)
                aNatives[0] = 1;
        }

        public override void AtEntry(TsmHandler oHandler)
        {
            // bVisit marks the state as entered; the run's count of zero unvisited states needs
            // both A and B to be entered.
            bVisit = true;
            TsmSupervisor.NativeEntry(oHandler.Owner, aNatives);
        }

        public override void AtExit(TsmHandler oHandler)
        {
            TsmSupervisor.NativeExit(oHandler.Owner, aNatives);
        }

        public override void ExecuteTrigger(TsmHandler oHandler)
        {
            oHandler.bTaken = true;
            oHandler.Action = TsmHandlerAction.TRANSITION;
            // Asks first for label a, then for label b, each among two alternatives. The test
            // expects both labels as H lines in the sequence file.
            oHandler.Index = TsmSupervisor.ChoiceOK(2, 1, "a") ? 1 : (TsmSupervisor.ChoiceOK(2, 2, "b") ? 2 : 0);
            // The state's natives are withdrawn before the transition returns, so Start's native
            // is gone before ExecuteTransition enters A or B.
            AtExit(oHandler);
        }
    }

    /// <summary>
    /// The supervisor's runs as a model's author starts them, each in its own AppDomain.
    /// </summary>
    public class TsmSupervisorTests
    {
        private static void RunActive()
        {
            TsmActiveSystem oSystem = new TsmActiveSystem((bool)TsmRunner.Argument);

            Tsm.SetLogLevel(3);
            oSystem.Activate();
            oSystem.Execute();
            oSystem.Deactivate();
        }

        [Theory]
        [InlineData(true, "R")]
        [InlineData(false, "E")]
        public void ActiveComponentsAreVerified(bool bSync, string sTag)
        {
            string sFolder = TsmRunner.InDomain(RunActive, bSync);

            string sSeq = TsmRunner.Read(sFolder, "TismSeq_0001.txt");
            string sLog = TsmRunner.Read(sFolder, "TismLog_0001.txt");
            Assert.Contains("\nComp,( ClientComponent ),2\n", sSeq);
            Assert.Contains("\nComp,( ServerComponent ),3\n", sSeq);
            // The tag in the Open line is R for the synchronous port and E for the asynchronous
            // one.
            Assert.Contains("\nC,Open,1,2," + sTag + ",3\n", sSeq);
            Assert.Contains("Number of rendez-vous errors   : 0\n", sLog);
            Assert.Contains("Number of unvisited states     : 0\n", sLog);
            Assert.Contains("  Callback\n", sLog);
            Assert.Contains("  ClientComponent\n", sLog);
            Assert.Contains("  ServerComponent\n", sLog);
            // The release of T_3's message followed by the callback thread's RV2 release must
            // appear for the synchronous port and must not appear for the asynchronous one.
            Assert.Equal(bSync, sLog.Contains("RELEASE_MSG 0 T_3\nRELEASE_CB_RV2 0 T_1\n"));
        }

        private static void RunSimulation()
        {
            TsmSystem oSystem = new TsmSystem(null);

            oSystem.Activate();
            // Classes are mentioned before simulating. The visit check comes after and before
            // Summary, whose log holds the counts the test reads.
            oSystem.TsmMentionAll(TsmSupervisor.Classes);
            // The second argument is the loop count, 500 here, as the log assert shows; it arrives
            // from SetData as an object, hence the cast.
            TsmSupervisor.ConfigureSimulation(7, (int)TsmRunner.Argument);
            TsmSupervisor.Simulate();
            oSystem.TsmCheckVisitAll();
            TsmSupervisor.Summary();
            oSystem.Deactivate();
        }

        [Fact]
        public void SimulationRunsItsLoops()
        {
            string sLog = TsmRunner.Read(TsmRunner.InDomain(RunSimulation, 500), "TismLog_0001.txt");

            Assert.Contains("Number of loops    : 500\n", sLog);
            Assert.Contains("Number of unvisited states     : 0\n", sLog);
        }

        private static void RunChoice()
        {
            TsmExecComponent oSystem = new TsmExecComponent();
            oSystem.TsmName = "Xmi";
            oSystem.mNrClasses = 1;
            oSystem.mClasses = new TsmClass[] { new TsmChoiceClass() };

            oSystem.Activate();
            oSystem.Execute();
            oSystem.Deactivate();
        }

        [Fact]
        public void SearchTakesEveryChoice()
        {
            string sFolder = TsmRunner.InDomain(RunChoice, null);

            string sSeq = TsmRunner.Read(sFolder, "TismSeq_0001.txt");
            string sLog = TsmRunner.Read(sFolder, "TismLog_0001.txt");
            Assert.Contains("\nH,a\n", sSeq);
            Assert.Contains("\nH,b\n", sSeq);
            Assert.Contains("Number of unvisited states     : 0\n", sLog);
            // Both A and B offer nothing, so each branch ends in a deadlock, two in all.
            Assert.Contains("Number of deadlocks: 2\n", sLog);
        }
    }
}
