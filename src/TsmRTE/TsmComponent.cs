/*
 * Composite node of the component tree that holds classes and sub-components. Each *All method
 * walks one lifecycle phase depth-first: this component's classes, then every sub-component
 * recursively, then this component's own hook, so children finish a phase before their parent.
 * TsmMentionAll instead writes the component's own sequence line before its children, and
 * TsmCheckVisitAll has no step of its own. The object argument passes down unchanged unless an
 * override replaces it.
 */
namespace TsmRTE
{
  public class TsmComponent : TsmClass
  {
    /// <summary>
    /// Loop bounds for the arrays below. With the default counts of zero the null arrays are never
    /// read; otherwise each array needs at least that many entries.
    /// </summary>
    public int mNrClasses = 0;
    public TsmClass[] mClasses = null;
    public int mNrComponents = 0;
    public TsmComponent[] mComponents = null;

    /// <summary>
    /// Binds the client's required interface, by name, to the port the server provides under
    /// sProvided.
    /// </summary>
    protected void DoAssembly( TsmClass Client, string sRequired, TsmClass Server, string sProvided )
    {
      TsmInterfacePort _port = Server.GetProvidedInterface(sProvided);
      Client.SetRequiredInterface(sRequired,_port);
    }

    /// <summary>
    /// TsmAComponent overrides this to return true, together with ThreadId, which adds the thread
    /// number.
    /// </summary>
    public virtual bool IsActive()
    {
      return false;
    }

    public virtual string ThreadId()
    {
      return "";
    }

    public virtual void TsmInitialiseAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmInitialise(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmInitialiseAll(oObject);
      TsmInitialise(oObject);
    }

    public virtual void TsmConnectAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmConnect(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmConnectAll(oObject);
      TsmConnect(oObject);
    }

    public virtual void TsmPrepareAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmPrepare(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmPrepareAll(oObject);
      TsmPrepare(oObject);
    }

    public virtual void TsmRunAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmRun(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmRunAll(oObject);
      TsmRun(oObject);
    }

    public virtual void TsmHaltAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmHalt(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmHaltAll(oObject);
      TsmHalt(oObject);
    }

    public virtual void TsmCeaseAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmCease(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmCeaseAll(oObject);
      TsmCease(oObject);
    }

    public virtual void TsmDisconnectAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmDisconnect(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmDisconnectAll(oObject);
      TsmDisconnect(oObject);
    }

    public virtual void TsmTerminateAll( object oObject )
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmTerminate(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmTerminateAll(oObject);
      TsmTerminate(oObject);
    }

    public virtual void TsmMentionAll( object oObject )
    {
      // Writes "Comp," plus the full name and the thread tag, for example ",3" for an active
      // component whose thread sequence is 3.
      Tsm.Seq("Comp,"+FullName()+ThreadId());

      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmMention(oObject);
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmMentionAll(oObject);
    }

    public virtual void TsmCheckVisitAll()
    {
      for( int nClas=0 ; nClas<mNrClasses ; nClas++ ) mClasses[nClas].TsmCheckVisit();
      for( int nComp=0 ; nComp<mNrComponents ; nComp++ ) mComponents[nComp].TsmCheckVisitAll();
    }
  }
}
