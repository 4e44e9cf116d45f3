/*
 * Holds the ClientCheckPsm machine: a single region and no transitions of its own, marked visited
 * on entry.
 */
using TsmRTE;

namespace Door {
 public class  Fsm_0009_0011 : TsmFsm {
 
 
  private Reg_0011_0012 oReg_0011_0012;
  public Fsm_0009_0011 ( TsmBase oParent ){
   TsmName = "ClientCheckPsm" ;
   TsmParent = oParent;
  
   oReg_0011_0012 = new Reg_0011_0012( this );
   mRegions.Add ( oReg_0011_0012 );
  
   mNrTransitions = 0;
  }
  
  public override void AtEntry ( TsmHandler oHandler ){
   bVisit = true ;
  }
  
  
 }
}
