/*
 * Builds an encrypted SQL Server connection string with read-only intent from the plugin's
 * database settings.
 */
using Microsoft.Data.SqlClient;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Helpers;

public static class ConnectionStringBuilder
{
     public static string Create(string host, int? port, string login, string password, string dbName)
     {
          var sqlConnectionStringBuilder = new SqlConnectionStringBuilder
          {
               DataSource = port is 0 or null ? host : $"{host},{port}",
               InitialCatalog = dbName,
               Encrypt = true,
               ConnectTimeout = 30,
               TrustServerCertificate = false,
               ApplicationIntent = ApplicationIntent.ReadOnly,
               MultiSubnetFailover = false
          };

          // A null login or password leaves that key out of the string.
          if (login != null) 
	           sqlConnectionStringBuilder.UserID = login;

          if (password != null) 
	           sqlConnectionStringBuilder.Password = password;

          return sqlConnectionStringBuilder.ConnectionString;
     }
}
