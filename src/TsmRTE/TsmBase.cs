/*
 * Defines the shared naming base for runtime elements, which is a parent link plus a name from
 * which hierarchical display names are built. It also defines an empty package type and an
 * exception type that logs its message when constructed.
 */
using System;

namespace TsmRTE {
    public class TsmBase {

        public TsmBase TsmParent = null;
        public string TsmName = "";

        public virtual string TotalName() {
            string RetVal = "";
            if (null != TsmParent) {
                RetVal = TsmParent.TotalName();
                // For example, a parent "A" and name "B" give "A > B"; under a TsmSubFsm parent
                // the name is braced, giving "A > {B}".
                string LastChar = RetVal.Substring(RetVal.Length - 1, 1);
                if (LastChar != ">") { RetVal += " "; }
                RetVal += ">";
                if (false == string.IsNullOrEmpty(TsmName)) { RetVal += " "; }
            }

            if (TsmParent is TsmSubFsm) {
                return (RetVal + "{" + TsmName + "}");
            }
            else { return (RetVal + TsmName); }
        }

        public virtual string FullName() {
            return "( " + TotalName() + " )";
        }

        public TsmBase() {
        }
    }

    public class TsmPackage: TsmBase {

    }

    public class TsmException: Exception {

        public TsmException() {
        }

        public TsmException(string s) : base(s) {
            Tsm.Log(s);
        }
    }

}
