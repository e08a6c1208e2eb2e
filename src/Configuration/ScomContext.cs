/*
 * Read-only EF Core context over three views in the Monitoring schema; each entity is keyless, so
 * rows can be queried but are never tracked or saved.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Alert = Ixtalor.Plugins.ScomEventsDataFlow.Models.Alert;
using Object = Ixtalor.Plugins.ScomEventsDataFlow.Models.Object;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

public partial class ScomContext: DbContext
{
	public DbSet<Alert> Alerts { get; set; }
    	public DbSet<Class> Classes { get; set; }
    	public DbSet<Object> Objects { get; set; }

    	public ScomContext() { }

    	protected override void OnModelCreating(ModelBuilder modelBuilder)
    	{
    		// Without a key, EF Core cannot track or update these rows. ScomProvider also adds
    		// AsNoTracking and sets the connection string before each query.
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
