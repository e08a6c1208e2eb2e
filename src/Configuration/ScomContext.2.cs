namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

using Microsoft.EntityFrameworkCore;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class ScomContext : DbContext
{
    private string _connectionString = null!;

    public virtual DbSet<Alert> Alerts => Set<Alert>();

    public virtual DbSet<Class> Classes => Set<Class>();

    public virtual DbSet<Object> Objects => Set<Object>();

    public ScomContext(DbContextOptions<ScomContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// Takes effect only if called before the context's first database access.
    /// </summary>
    public void SetConnectionString(string connectionString)
    {
        _connectionString = connectionString;
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // OnConfiguring runs on first use of the context, so SetConnectionString must be called
        // before any query; otherwise the null-forgiven field reaches UseSqlServer.
        optionsBuilder.UseSqlServer(_connectionString);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Entities map to views, not tables, so migrations create nothing for them.
        modelBuilder.Entity<Alert>().ToView("AlertView");
        modelBuilder.Entity<Class>().ToView("ManagedTypeView");
        modelBuilder.Entity<Object>().ToView("ManagedEntityGenericView");
    }
}
