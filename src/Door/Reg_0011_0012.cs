/*
 * Holds the seven states of ClientCheckPsm and moves between them. Initial clears the final flag
 * and sends ENTER to the initial pseudo-state. After that, ExecuteTransition maps each transition
 * number to a Tra_ method. That method may first call a numbered function on the owning
 * Cla_0005_0009, then makes the target the current state and passes it the handler. Those owner
 * functions reset or raise requestId and send Open or Close through its Port.
 */
using System;
using TsmRTE;

namespace Door {
 public class  Reg_0011_0012 : TsmRegion {
 
 
   private Ini_0012_0013 oIni_0012_0013;
  private Cho_0012_0014 oCho_0012_0014;
  private Cho_0012_0015 oCho_0012_0015;
  private Lea_0012_0016 oLea_0012_0016;
  private Lea_0012_0017 oLea_0012_0017;
  private Lea_0012_0018 oLea_0012_0018;
  private Lea_0012_0019 oLea_0012_0019;
  public Reg_0011_0012 ( TsmBase oParent ){
    TsmName = ""; TsmParent = oParent;
    oIni_0012_0013 = new Ini_0012_0013 ( this );
oCho_0012_0014 = new Cho_0012_0014 ( this );
oCho_0012_0015 = new Cho_0012_0015 ( this );
oLea_0012_0016 = new Lea_0012_0016 ( this );
oLea_0012_0017 = new Lea_0012_0017 ( this );
oLea_0012_0018 = new Lea_0012_0018 ( this );
oLea_0012_0019 = new Lea_0012_0019 ( this );
   
    // mStates holds exactly these seven, in the order they were created.
    mNrStates = 7;
    mStates = new TsmState[ mNrStates ];
    mStates[0] = oIni_0012_0013 ;
mStates[1] = oCho_0012_0014 ;
mStates[2] = oCho_0012_0015 ;
mStates[3] = oLea_0012_0016 ;
mStates[4] = oLea_0012_0017 ;
mStates[5] = oLea_0012_0018 ;
mStates[6] = oLea_0012_0019 ;

  }
  
  
   
   public override void Initial ( TsmHandler oHandler ){
    mbFinal = false;
    oHandler.Action = TsmHandlerAction.ENTER;
    oIni_0012_0013.ExecuteHandler ( oHandler );
   }
   
    /// <summary>
    /// The owner call runs before the target gets the handler, so requestId is already 0 when
    /// oLea_0012_0016 is entered.
    /// </summary>
    public void Tra_0012_0020 ( TsmHandler oHandler ){
    ((Cla_0005_0009) oHandler.Owner).Function_1001 ( oHandler );
    mCurrentState = oLea_0012_0016;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0028 ( TsmHandler oHandler ){ 
    mCurrentState = oLea_0012_0018;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0029 ( TsmHandler oHandler ){ 
    mCurrentState = oLea_0012_0017;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0031 ( TsmHandler oHandler ){ 
    mCurrentState = oLea_0012_0016;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0032 ( TsmHandler oHandler ){ 
    mCurrentState = oLea_0012_0019;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    /// <summary>
    /// Function_1004 sends Open with requestId raised by one (0 to 1 after a reset) before
    /// oLea_0012_0017 becomes current.
    /// </summary>
    public void Tra_0012_0021 ( TsmHandler oHandler ){ 
    ((Cla_0005_0009) oHandler.Owner).Function_1004 ( oHandler );
    mCurrentState = oLea_0012_0017;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    /// <summary>
    /// Both 23 and 22 send Close and end in the Closing leaf, which enters on those same indices.
    /// </summary>
    public void Tra_0012_0023 ( TsmHandler oHandler ){ 
    ((Cla_0005_0009) oHandler.Owner).Function_1005 ( oHandler );
    mCurrentState = oLea_0012_0019;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0022 ( TsmHandler oHandler ){ 
    ((Cla_0005_0009) oHandler.Owner).Function_1006 ( oHandler );
    mCurrentState = oLea_0012_0019;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    /// <summary>
    /// Reached from the Closing leaf on 24. The Open sent here carries the next id, for example 3
    /// after Close went out with 2.
    /// </summary>
    public void Tra_0012_0024 ( TsmHandler oHandler ){ 
    ((Cla_0005_0009) oHandler.Owner).Function_1007 ( oHandler );
    mCurrentState = oLea_0012_0017;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    /// <summary>
    /// Transitions 27 and 30 lead into choice states, and 30 is the one the Closing leaf takes on
    /// CbClosed.
    /// </summary>
    public void Tra_0012_0027 ( TsmHandler oHandler ){ 
    mCurrentState = oCho_0012_0014;
    mCurrentState.ExecuteHandler ( oHandler );
   }
    public void Tra_0012_0030 ( TsmHandler oHandler ){ 
    mCurrentState = oCho_0012_0015;
    mCurrentState.ExecuteHandler ( oHandler );
   }
   
   /// <summary>
   /// OK for the port -1 commands that match the four transitions calling the owner's Open or Close
   /// functions, and for the two callbacks on port 10.
   /// </summary>
   public override TsmProspect GetProspect ( int PortId, int Command ){
    switch ( PortId ){
     case -1 :
     switch ( Command ){
      case 21 :
      return TsmProspect.OK;
case 23 :
      return TsmProspect.OK;
case 22 :
      return TsmProspect.OK;
case 24 :
      return TsmProspect.OK;
     }
    break ;
    
    case 10 :
     switch ( Command ){
      case 1 :
      return TsmProspect.OK;
case 2 :
      return TsmProspect.OK;
     }
    break ;
    
   }
   return TsmProspect.NOK;
  }
  
  
   
   public override Boolean ExecuteTransition ( TsmHandler oHandler ){
    Boolean bLeft = false;
    switch ( oHandler.Index ){

     case 20 :
     Tra_0012_0020( oHandler ); break;
case 28 :
     Tra_0012_0028( oHandler ); break;
case 29 :
     Tra_0012_0029( oHandler ); break;
case 31 :
     Tra_0012_0031( oHandler ); break;
case 32 :
     Tra_0012_0032( oHandler ); break;
case 21 :
     Tra_0012_0021( oHandler ); break;
case 23 :
     Tra_0012_0023( oHandler ); break;
case 22 :
     Tra_0012_0022( oHandler ); break;
case 24 :
     Tra_0012_0024( oHandler ); break;
case 27 :
     Tra_0012_0027( oHandler ); break;
case 30 :
     Tra_0012_0030( oHandler ); break;

     // bLeft is never set, so the region returns false for every known index, and unknown ones
     // throw.
     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  
  }
}
