// Stand-in for the maker's entity library: each entity's static Repository writes its scalar
// properties into the PostgreSQL table of the entity's name, and a linked id list into a link table.
using System;
using System.Configuration;
using System.Linq;
using Fenlalio.CommonLibrary.Collections;
using Npgsql;

namespace Fenlalio.CommonLibrary.Entities
{
    internal static class ManagementConsoleDatabase
    {
        internal static NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ManagementConsole"].ConnectionString);
            connection.Open();
            return connection;
        }
    }

    public abstract class Entity<T> where T : Entity<T>
    {
        public static readonly Repository<T> Repository = new Repository<T>();

        public long Id { get; set; }
    }

    public class Repository<T> where T : Entity<T>
    {
        public void Save(T entity)
        {
            Save(new EntityList<T> { entity });
        }

        /// <summary>
        /// Inserts every entity in one transaction and sets the generated Id back on each.
        /// </summary>
        public void Save(EntityList<T> entities)
        {
            using (var connection = ManagementConsoleDatabase.Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var entity in entities)
                {
                    Insert(entity, connection);
                }
                transaction.Commit();
            }
        }

        private static void Insert(T entity, NpgsqlConnection connection)
        {
            var table = typeof(T).Name;
            var properties = typeof(T).GetProperties();
            var columns = properties.Where(p => p.Name != "Id" && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum
                || p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime))).ToList();
            var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING Id", table,
                string.Join(", ", columns.Select(c => c.Name)), string.Join(", ", columns.Select(c => "@" + c.Name)));
            using (var command = new NpgsqlCommand(sql, connection))
            {
                foreach (var column in columns)
                {
                    var value = column.GetValue(entity);
                    command.Parameters.AddWithValue(column.Name, value is Enum ? value.ToString() : value ?? DBNull.Value);
                }
                entity.Id = (long)command.ExecuteScalar();
            }
            // A property XsIds of ids holds the links to X: rows of table <entity>X.
            foreach (var links in properties.Where(p => p.PropertyType == typeof(CustomList<long>)))
            {
                var linked = links.Name.Substring(0, links.Name.Length - "sIds".Length);
                var linkSql = string.Format("INSERT INTO {0}{1} ({0}Id, {1}Id) VALUES (@owner, @linked)", table, linked);
                foreach (var id in (CustomList<long>)links.GetValue(entity) ?? new CustomList<long>())
                {
                    using (var command = new NpgsqlCommand(linkSql, connection))
                    {
                        command.Parameters.AddWithValue("owner", entity.Id);
                        command.Parameters.AddWithValue("linked", id);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    public enum NodeTypeEnum
    {
        Public,
        Marketplace,
        BusinessLine
    }

    public class NodeConfiguration : Entity<NodeConfiguration>
    {
        public string Name { get; set; }
        public string NodeUniqueId { get; set; }
        public string BaseURL { get; set; }
        public string BaseServiceURL { get; set; }
        public string CommonServiceBaseURL { get; set; }
        public string CommonLoggingServiceEndpointName { get; set; }
        public string GlobalSearchServiceEndpointName { get; set; }
        public string CommonCommonServiceEndpointName { get; set; }
        public string CommonCommunicationsServiceEndpointName { get; set; }
        public string CommonQueryBuilderServiceEndpointName { get; set; }
        public string FenlalioReceiverServiceEndpointName { get; set; }
        public string ReceiverServiceEndpointName { get; set; }
        public NodeTypeEnum NodeType { get; set; }
        public string NodePrefix { get; set; }
        public string BusinessLineBaseServiceURL { get; set; }
    }
}

namespace Fenlalio.CommonLibrary.Entities.Configuration
{
    public class DeployedApplicationInfo : Entity<DeployedApplicationInfo>
    {
        public string PortalId { get; set; }
        public string ClusterId { get; set; }
        public string NodeId { get; set; }
        public string ApplicationUrl { get; set; }
        public bool IsFrontEndApplication { get; set; }
        public string CacheInstanceApplication { get; set; }
    }

    public class CacheInstance : Entity<CacheInstance>
    {
        public string FullName { get; set; }
        public string FriendlyName { get; set; }
        public CustomList<long> DeployedApplicationInfosIds { get; set; }
    }
}
