// Stand-in for System.Data.EntityClient.EntityConnection from System.Data.Entity: it reads an
// entity connection string ("name=X" looks X up in the config) and opens the store connection
// that its provider and provider connection string name, through DbProviderFactories.
using System.Configuration;
using System.Data.Common;

namespace System.Data.EntityClient
{
    public class EntityConnection
    {
        private readonly DbProviderFactory _factory;
        private readonly string _storeConnectionString;

        public EntityConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object name;
            if (builder.TryGetValue("name", out name))
            {
                builder.ConnectionString = ConfigurationManager.ConnectionStrings[(string)name].ConnectionString;
            }
            _factory = DbProviderFactories.GetFactory((string)builder["provider"]);
            _storeConnectionString = (string)builder["provider connection string"];
        }

        internal DbConnection OpenStoreConnection()
        {
            DbConnection connection = _factory.CreateConnection();
            connection.ConnectionString = _storeConnectionString;
            connection.Open();
            return connection;
        }
    }
}
