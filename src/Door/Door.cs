/*
 * Console entry point that first applies logging switches from the arguments. It then builds a
 * TsmSystem with null and calls Activate, Execute and Deactivate in that order, logging the
 * message and stack trace of any exception.
 */
using System;
using TsmRTE;

namespace Door
{
  public class Door
  {
    /// <summary>
    /// Recognises -l=N for the log level, and -C, -L and -S for console, file and sequence logging,
    /// where a following '+' enables and any other character disables; other arguments are skipped.
    /// </summary>
    private static void ArgsHandle( string[] args )
    {
      for( int i=0 ; i<args.Length ; i++ )
      {
        char[] option = args[i].ToCharArray();
        if( option.Length >= 2 && option[0] == '-' ) switch( option[1] )
        {
          case 'l':
            if( option.Length >= 4 && option[2] == '=' )
            {
              // Substring(3) drops the "-l=" prefix, so "-l=3" gives level 3.
              int level = Convert.ToInt32(args[i].Substring(3));
              Tsm.SetLogLevel(level);
            }
            break;
          case 'C':
            if( option.Length >= 3 ) Tsm.SetLogConsole(option[2]=='+');
            break;
          case 'L':
            if( option.Length >= 3 ) Tsm.SetLogFile(option[2]=='+');
            break;
          case 'S':
            if( option.Length >= 3 ) Tsm.SetSeqFile(option[2]=='+');
            break;
        }
      }
    }
  
    static void Main( string[] args )
    {
      ArgsHandle(args);
      
      try
      {
        TsmSystem _system = new TsmSystem(null);

        _system.Activate();
        _system.Execute();
        _system.Deactivate();
      }
      catch( Exception e )
      {
        Tsm.Log("*** TsmSystem Exception ***");
        Tsm.Log(e.Message);
        Tsm.Log(e.StackTrace);
      }
    }
  }
}
