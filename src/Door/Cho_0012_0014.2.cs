using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Choice state reached after a CbClosed. The guarded branches 28 and 29 are listed, but Initial
 /// always picks the default branch 32.
 /// </summary>
 public class  Cho_0012_0014 : TsmChoice {
 
 
    public Cho_0012_0014 ( TsmBase oParent ){
     TsmName = "ChoiceState" ;
     TsmParent = oParent;
    
     mNrTransitions = 3; mTransitions = new TsmTransition[ mNrTransitions ];
    
     // These guards compare the reply's responseId with requestId, and the guard text keeps that
     // rule next to the branch.
     mTransitions[0] = new TsmTransition ( 28, "( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Closed ) [ CbClosed.responseId == requestId ]");
mTransitions[1] = new TsmTransition ( 29, "( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Opening ) [ CbClosed.responseId != requestId ]");
mTransitions[2] = new TsmTransition ( 32, "( ClientCheckPsm >> ChoiceState ) => ( ClientCheckPsm >> Opening )");
    }
    
    
   
   
   /// <summary>
   /// The choice resolves at once, always to transition 32, which goes to Closing.
   /// </summary>
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION; 
    oHandler.Index = 32;
    mTransitions[ 2 ].bVisit = true ;
   }

   /// <summary>
   /// Each of the four incoming transitions enters the choice and then resolves it at once. No
   /// choice state is ever left waiting.
   /// </summary>
   public void Tra_0012_0028 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0029 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0031 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0032 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   public override Boolean ExecuteTransition ( TsmHandler oHandler ){
    Boolean bLeft = false;
    switch ( oHandler.Index ){

     case 28 :
     Tra_0012_0028( oHandler );
 break;
case 29 :
     Tra_0012_0029( oHandler );
 break;
case 31 :
     Tra_0012_0031( oHandler );
 break;
case 32 :
     Tra_0012_0032( oHandler );
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  
 }
}
