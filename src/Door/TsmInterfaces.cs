/*
 * Declares the door request interface and its callback interface; every call passes an integer id.
 */
namespace Door
{
    // *** Operational and callback interfaces

    public interface ICbDoor
    {
        void CbOpened(int responseId);
        void CbClosed(int responseId);
    }

    public interface IDoor
    {
        void Open(int requestId);
        void Close(int requestId);
    }

}
