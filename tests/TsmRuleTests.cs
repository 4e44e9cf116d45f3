/*
 * Checks the runtime's building blocks directly: scenario trees, cycle detection, snapshot
 * equality, queue overflow, a client's answer handling, rendez-vous readiness and choice replay.
 * Where supervisor state is involved, the queue test runs in its own AppDomain, and the choice
 * test sets the current scenario and item index itself.
 */
using System.IO;
using TsmRTE;
using Xunit;

namespace Door.Tests
{
    /// <summary>
    /// The rules that the supervisor's runs rest on.
    /// </summary>
    public class TsmRuleTests
    {
        [Fact]
        public void ScenarioExtendsToChildrenAndChoicesToSiblings()
        {
            TsmScenItem oItem = new TsmScenItem();
            TsmScenItem oChoice = new TsmScenItem();
            TsmScenario oRoot = new TsmScenario();

            TsmScenario oChild = oRoot.Extend(oItem);
            TsmScenario oSibling = oChild.ExtendChoice(oChoice);

            // Extend copies the items into a new list, so the root stays empty. ExtendChoice
            // passes the child's own parent on, so the sibling's ParentId is the root's. The
            // static counter gives each new scenario a higher Id.
            Assert.Empty(oRoot.Items);
            Assert.Equal(new[] { oItem }, oChild.Items);
            Assert.Equal(new[] { oItem, oChoice }, oSibling.Items);
            Assert.Equal(oRoot.Id, oChild.ParentId);
            Assert.Equal(oRoot.Id, oSibling.ParentId);
            Assert.True(oRoot.Id < oChild.Id && oChild.Id < oSibling.Id);
        }

        [Fact]
        public void CycleNeedsAnAncestorInTheSameState()
        {
            TsmScenario oRoot = new TsmScenario();
            oRoot.Update(new TsmSnapshot("A", "", ""));
            TsmScenario oChild = oRoot.Extend(new TsmScenItem());
            oChild.Update(new TsmSnapshot("B", "", ""));
            TsmScenario oBack = oChild.Extend(new TsmScenItem());
            oBack.Update(new TsmSnapshot("A", "", ""));
            TsmScenario oSibling = oChild.ExtendChoice(new TsmScenItem());
            oSibling.Update(new TsmSnapshot("B", "", ""));

            // HasCycle walks only up the mParent chain. For oBack that chain is oChild (B), then
            // oRoot (A), which matches A. oSibling's parent is oRoot (A), so its state B finds no
            // match even though oChild is also B.
            Assert.False(oChild.HasCycle());
            Assert.True(oBack.HasCycle());
            Assert.False(oSibling.HasCycle());
        }

        [Fact]
        public void SnapshotsAreEqualOnlyInAllParts()
        {
            TsmSnapshot oSnapshot = new TsmSnapshot("1{C}", "[ | 10.1 ]", " T_1: [ | ]");

            // Each NotEqual case changes exactly one of the three parts, so every part must count
            // in Equals.
            Assert.Equal(oSnapshot, new TsmSnapshot("1{C}", "[ | 10.1 ]", " T_1: [ | ]"));
            Assert.Equal(oSnapshot.GetHashCode(), new TsmSnapshot("1{C}", "[ | 10.1 ]", " T_1: [ | ]").GetHashCode());
            Assert.NotEqual(oSnapshot, new TsmSnapshot("1{D}", "[ | 10.1 ]", " T_1: [ | ]"));
            Assert.NotEqual(oSnapshot, new TsmSnapshot("1{C}", "[ 10.1 | ]", " T_1: [ | ]"));
            Assert.NotEqual(oSnapshot, new TsmSnapshot("1{C}", "[ | 10.1 ]", " T_1: [ 34.3 | ]"));
        }

        private static void FillQueue()
        {
            TsmIntQueue oQueue = new TsmIntQueue(null);

            // A fresh current scenario is set, so its printed items afterwards show only what this
            // fill adds. The file lands in the folder that InDomain made the working directory.
            TsmSupervisor.CurrentScenario = new TsmScenario();
            for (int i = 1; i <= 4; i++)
            {
                oQueue.Put(new TsmEnvelope(new TsmTrigger(i), null));
            }
            File.WriteAllText("queue.txt", oQueue.Count + ":" + oQueue.Snap() + ":" + TsmSupervisor.CurrentScenario);
        }

        [Fact]
        public void QueueDropsWhatComesAtItsLimit()
        {
            string sFolder = TsmRunner.InDomain(FillQueue, null);

            // Three of the four puts are kept, and the current scenario gains one item that prints
            // as QO 0 in TsmScenItem's Kind-then-Index format.
            Assert.Equal("3: 0.1 0.2 0.3:QO 0\n", TsmRunner.Read(sFolder, "queue.txt"));
        }

        [Fact]
        public void ClientTakesOnlyTheAnswerToItsLastRequest()
        {
            Cla_0005_0009 oClient = new Cla_0005_0009(null, "InsClient");
            Cla_0005_0033 oServer = new Cla_0005_0033(null, "InsServer");
            // The server is initialised, connected and prepared before the client is wired to its
            // provided Port and prepared.
            oServer.TsmInitialise(null);
            oServer.TsmConnect(null);
            oServer.TsmPrepare(null);
            oClient.SetRequiredInterface("Port", oServer.GetProvidedInterface("Port"));
            oClient.TsmPrepare(null);
            oClient.ExecuteNative(21);

            // The answer built with 0 leaves the client in Opening; the one built with 1 moves it
            // to Opened.
            oClient.ExecuteTrigger(new TsmTrigger_ICbDoor___CbOpened(0) { PortId = 10 });
            Assert.Equal("{InsClient/:[ClientCheckPsm:|Opening]}", oClient.TsmSnap());

            oClient.ExecuteTrigger(new TsmTrigger_ICbDoor___CbOpened(1) { PortId = 10 });
            Assert.Equal("{InsClient/:[ClientCheckPsm:|Opened]}", oClient.TsmSnap());
        }

        [Fact]
        public void ReadyCountsAnErrorUnlessWaiting()
        {
            // The error counter is static and keeps counting across tests, so the test compares
            // against its value at the start.
            int iErrors = TsmRecorder.NumberOfSyncReturnErrors;
            TsmTrigger oTrigger = new TsmTrigger(1);

            // A fresh trigger is not waiting, so Ready counts one error. After WAIT it turns READY
            // without one, and a second Ready on the now READY trigger counts again.
            oTrigger.Ready();
            Assert.Equal(iErrors + 1, TsmRecorder.NumberOfSyncReturnErrors);

            oTrigger.RvState = TsmRvState.WAIT;
            oTrigger.Ready();
            Assert.Equal(TsmRvState.READY, oTrigger.RvState);
            Assert.Equal(iErrors + 1, TsmRecorder.NumberOfSyncReturnErrors);

            oTrigger.Ready();
            Assert.Equal(iErrors + 2, TsmRecorder.NumberOfSyncReturnErrors);
        }

        [Fact]
        public void ReplayedChoiceAnswersOnlyItsOwnIndex()
        {
            TsmScenItem oChoice = new TsmScenItem();
            oChoice.Kind = TsmScenItemKind.CHOICE;
            oChoice.Index = 2;
            TsmSupervisor.CurrentScenario = new TsmScenario();
            TsmSupervisor.CurrentScenario.Add(oChoice);
            // One CHOICE item at index 0 stands for a recorded choice being replayed. ChoiceOK
            // answers true only for its index 2, and after that call the item index has moved to
            // 1.
            TsmSupervisor.CurrentScenItemIndex = 0;

            Assert.False(TsmSupervisor.ChoiceOK(2, 1, "a"));
            Assert.True(TsmSupervisor.ChoiceOK(2, 2, "b"));
            Assert.Equal(1, TsmSupervisor.CurrentScenItemIndex);
        }
    }
}
