using System;
using TsmRTE;

namespace Door {
 /// <summary>
 /// Choice state reached after a CbOpened, listing branches 33 and 34. Initial always takes
 /// transition 37.
 /// </summary>
 public class  Cho_0012_0015 : TsmChoice {
 
 
    public Cho_0012_0015 ( TsmBase oParent ){
     TsmName = "ChoiceState1" ;
     TsmParent = oParent;
    
     mNrTransitions = 3; mTransitions = new TsmTransition[ mNrTransitions ];
    
     // Branches 33 and 34 are guarded on responseId against requestId, and 37 is the default.
     mTransitions[0] = new TsmTransition ( 33, "( ClientCheckPsm >> ChoiceState1 ) => ( ClientCheckPsm >> Opened ) [ CbOpened.responseId == requestId ]");
mTransitions[1] = new TsmTransition ( 34, "( ClientCheckPsm >> ChoiceState1 ) => ( ClientCheckPsm >> Closing ) [ CbOpened.responseId != requestId ]");
mTransitions[2] = new TsmTransition ( 37, "( ClientCheckPsm >> ChoiceState1 ) => ( ClientCheckPsm >> Closing )");
    }
    
    
   
   
   /// <summary>
   /// The choice resolves at once. Transition 37, with no guard, is always loaded.
   /// </summary>
   public override void Initial ( TsmHandler oHandler ){
    oHandler.Action = TsmHandlerAction.TRANSITION; 
    oHandler.Index = 37;
    mTransitions[ 2 ].bVisit = true ;
   }

   /// <summary>
   /// Entering the choice then resolving it straight away means the machine never stops in it.
   /// </summary>
   public void Tra_0012_0033 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0034 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0036 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
    public void Tra_0012_0037 ( TsmHandler oHandler ){ 
    AtEntry ( oHandler );
    Initial ( oHandler );
    }
   
   
   public override void AtEntry ( TsmHandler oHandler ){
    bVisit = true ;
   }
  
   
   public override Boolean ExecuteTransition ( TsmHandler oHandler ){
    Boolean bLeft = false;
    switch ( oHandler.Index ){

     case 33 :
     Tra_0012_0033( oHandler );
 break;
case 34 :
     Tra_0012_0034( oHandler );
 break;
case 36 :
     Tra_0012_0036( oHandler );
 break;
case 37 :
     Tra_0012_0037( oHandler );
 break;

     default : throw new TsmException ( "Unknown Index " + oHandler.Index );
    }
    return bLeft;
   }
  
 }
}
