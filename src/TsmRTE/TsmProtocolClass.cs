/*
 * Adds nothing to TsmClass; it only gives protocol classes their own type.
 */
namespace TsmRTE {
    public class TsmProtocolClass: TsmClass {
    }
}
