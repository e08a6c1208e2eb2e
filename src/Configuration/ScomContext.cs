using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Alert = Ixtalor.Plugins.ScomEventsDataFlow.Models.Alert;
using Object = Ixtalor.Plugins.ScomEventsDataFlow.Models.Object;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

/// <summary>
/// Read-only context over monitoring views; the provider is chosen per call by connection string.
/// </summary>
public class ScomContext: DbContext
{
	public DbSet<Alert> Alerts { get; set; }
    	public DbSet<Class> Classes { get; set; }
    	public DbSet<Object> Objects { get; set; }

    	public ScomContext() { }
    
    	/// <summary>
    	/// Runs the base configuration with a fresh options builder; the builder holding the
    	/// connection string is not kept by the context.
    	/// </summary>
    	public void SetConnectionString(string connectionString)
    	{
    		var optionsBuilder = new DbContextOptionsBuilder();

    		optionsBuilder.UseSqlServer(connectionString);

    		base.OnConfiguring(optionsBuilder);
    	}

    	protected override void OnModelCreating(ModelBuilder modelBuilder)
    	{
    		// Views are keyless, so rows are read without tracking and cannot be saved.
    		modelBuilder.Entity<Alert>()
    			.HasNoKey()
    			.ToView("vAlert", "Monitoring");
    		
    		modelBuilder.Entity<Class>()
    			.HasNoKey()
    			.ToView("vLocalizedMonitoringClass", "Monitoring");
    		
    		modelBuilder.Entity<Object>()
    			.HasNoKey()
    			.ToView("vMonitoringObject", "Monitoring");
    	}
}
