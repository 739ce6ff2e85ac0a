/*
 * Runs the AlneDex database loader once, disposing it when done; on any exception the process
 * exits with code 1 and the error details are printed.
 */
using System;

using Fenlalio.ManagementConsole.Entities.DataBaseManager.Database;

namespace AlneDex.DataBase.ManagementConsole.Loader
{
   class Loader
   {
      static void Main(string[] args)
      {
         try
         {
            using (AlneDexDBLoader loader = new AlneDexDBLoader())
            {
               loader.Execute();
            }            
         }
       catch (Exception ex)
       {
          // A nonzero exit code lets a calling script detect the failure, since the exception is
          // caught here and never reaches the runtime.
          Environment.ExitCode = 1;
          Console.WriteLine(ex.GetAllMessagesAndStackTrace());
       }
      }
   }
}
