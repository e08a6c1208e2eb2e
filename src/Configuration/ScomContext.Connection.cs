/*
 * Points this EF Core context at SQL Server through a connection string held on the instance.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

using Microsoft.EntityFrameworkCore;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;

public partial class ScomContext : DbContext
{
    private string _connectionString = null!;

    public ScomContext(DbContextOptions<ScomContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// Call before the context is first used, because that is when EF Core reads the string in
    /// OnConfiguring.
    /// </summary>
    public void SetConnectionString(string connectionString)
    {
        _connectionString = connectionString;
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlServer(_connectionString);
    }
}
