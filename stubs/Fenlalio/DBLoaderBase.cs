// Stand-in for the maker's database loader base: chooses the initial or the incremental load by
// whether the ManagementConsole database has tables yet.
using System;
using System.IO;
using Fenlalio.CommonLibrary.Entities;
using Npgsql;

namespace Fenlalio.CommonLibrary.DBLoaderBase
{
    public abstract class DBLoaderBase : IDisposable
    {
        private NpgsqlConnection connection;

        /// <summary>
        /// The schema script, beside the program, that an empty database is created with.
        /// </summary>
        protected abstract string SchemaScriptFileName { get; }

        public abstract void LoadStaticData();

        public abstract void LoadTestData();

        public abstract void LoadEvolutiveData();

        public void Execute()
        {
            connection = ManagementConsoleDatabase.Open();
            long tables;
            using (var command = new NpgsqlCommand("SELECT count(*) FROM information_schema.tables WHERE table_schema = current_schema()", connection))
            {
                tables = (long)command.ExecuteScalar();
            }
            if (tables == 0)
            {
                var script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SchemaScriptFileName));
                using (var command = new NpgsqlCommand(script, connection))
                {
                    command.ExecuteNonQuery();
                }
                LoadStaticData();
                LoadTestData();
            }
            else
            {
                LoadEvolutiveData();
            }
        }

        public void Dispose()
        {
            connection?.Dispose();
        }
    }
}
