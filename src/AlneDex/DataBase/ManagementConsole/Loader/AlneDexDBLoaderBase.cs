using Fenlalio.CommonLibrary.DBLoaderBase;

namespace AlneDex.DataBase.ManagementConsole.Loader
{
    /// <summary>
    /// Base of the AlneDex database loaders: names the ManagementConsole schema script that ships
    /// beside the program and creates an empty database.
    /// </summary>
    public abstract class AlneDexDBLoaderBase : DBLoaderBase
    {
        protected override string SchemaScriptFileName
        {
            get { return "ManagementConsole.sql"; }
        }
    }
}
