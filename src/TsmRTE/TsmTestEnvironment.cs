/*
 * Declares the runtime's enums for handler actions, transition prospects, thread states and types,
 * scenario item kinds and rendezvous states.
 */
namespace TsmRTE
{
    // Handler action identification
    public enum TsmHandlerAction
    {
        /// <summary>
        /// Apart from NONE, each action is a distinct bit, although the enum has no Flags
        /// attribute.
        /// </summary>
        NONE         = 0x00000000,
        NOK          = 0x00000001,
        FINAL        = 0x00000002,
        GUARD        = 0x00000004,
        OK           = 0x00000008,
        TRANSITION   = 0x00000010,
        ENTER        = 0x00000020,
        INITIAL      = 0x00000040,
        ENTRYPOINT   = 0x00000080,
        QUIT         = 0x00000100,
        EXITPOINT    = 0x00000200,
        TACTRANSITION= 0x00000400,
    };

    // Transition prospect identification
    public enum TsmProspect
    {
        /// <summary>
        /// The region's GetProspect returns only OK or NOK; NOK is zero, so the default value of
        /// this enum is NOK.
        /// </summary>
        NOK          = 0x00000000,
        OK           = 0x00000001,
        GUARD        = 0x00000004,
        ANY          = 0x00000010,
    };

    public enum TsmThreadState
    {
        RUNNING = 0,
        WAITING_MSG = 1,
        WAITING_RV = 2,
        WAITING_RV2 = 3,
        INTERRUPTED = 4,
    }

    public enum TsmScenItemKind
    {
        RELEASE_CB_MSG = 0,
        RELEASE_CB_RV2 = 1,
        RELEASE_MSG = 2,
        RELEASE_RV2 = 3,
        NATIVE = 4,
        CHOICE = 5,
        QO = 6,
    }

    public enum TsmRvState
    {
        IDLE = 0,
        WAIT = 1,
        READY = 2,
    }

    public enum TsmThreadType
    {
        SUPERVISOR = 0,
        CB_THREAD = 1,
        THREAD = 2,
    }
}
