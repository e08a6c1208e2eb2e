// Stand-in for the SCOM SQL Server database. No SQL Server connection is opened: each query that
// EF Core's SQL Server provider writes runs on SQLite instead, against a file attached as schema
// Monitoring, so [Monitoring].[vAlert] resolves to that file's vAlert table.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace ScomDatabase;

public class ScomDatabaseInterceptor(string databaseFile) : DbCommandInterceptor, IDbConnectionInterceptor
{
    public InterceptionResult ConnectionOpening(DbConnection connection, ConnectionEventData eventData,
        InterceptionResult result) => InterceptionResult.Suppress();

    public ValueTask<InterceptionResult> ConnectionOpeningAsync(DbConnection connection,
        ConnectionEventData eventData, InterceptionResult result, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(InterceptionResult.Suppress());

    public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command,
        CommandEventData eventData, InterceptionResult<DbDataReader> result)
        => InterceptionResult<DbDataReader>.SuppressWithResult(ExecuteReader(command));

    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command,
        CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        => ValueTask.FromResult(InterceptionResult<DbDataReader>.SuppressWithResult(ExecuteReader(command)));

    private DbDataReader ExecuteReader(DbCommand command)
    {
        var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();

        var attach = connection.CreateCommand();
        attach.CommandText = "ATTACH DATABASE $file AS Monitoring";
        attach.Parameters.AddWithValue("$file", databaseFile);
        attach.ExecuteNonQuery();

        // SQLite has no N'..' literals and no TOP: the row limit moves to a trailing LIMIT.
        var sql = Regex.Replace(command.CommandText, @"\bN'", "'");
        var top = Regex.Match(sql, @"TOP\((@\w+)\)\s*");
        if (top.Success)
        {
            sql = sql.Remove(top.Index, top.Length) + $" LIMIT {top.Groups[1].Value}";
        }

        var sqliteCommand = connection.CreateCommand();
        sqliteCommand.CommandText = sql;
        foreach (DbParameter parameter in command.Parameters)
        {
            sqliteCommand.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
        }

        return sqliteCommand.ExecuteReader(CommandBehavior.CloseConnection);
    }
}
