/*
 * Checks the pieces the task rests on one at a time: the AutoMapper profile taken from
 * PluginHost's container, the static connection-string builder and the collector service's push.
 */
using System.Collections;
using AutoMapper;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Ixtalor.Plugins.ScomEventsDataFlow.Helpers;
using Ixtalor.Plugins.ScomEventsDataFlow.HttpServices;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ScomEventsDataFlow.Tests;

/// <summary>
/// What the task rests on: the mapper profile, the connection string and the push.
/// </summary>
public class RulesTests
{
    [Fact]
    public void Mapper_TurnsCodesIntoNames_TimesIntoUnixSeconds_AndFillsRenamedMembers()
    {
        using var host = new PluginHost();
        var mapper = host.Services.GetRequiredService<IMapper>();
        var alert = new Alert
        {
            Id = Guid.NewGuid(), Priority = 2, Severity = 1, ResolutionState = 249, MonitoringObjectHealthState = 3,
            MonitoringObjectId = Guid.NewGuid(), MonitoringClassId = Guid.NewGuid(), MonitoringRuleId = Guid.NewGuid(),
            MonitoringObjectDisplayName = "C:", MonitoringObjectPath = "web01", MonitoringObjectInMaintenanceMode = true,
            TimeRaised = new DateTime(2026, 12, 1, 12, 0, 0), LastModified = new DateTime(2026, 12, 1, 12, 0, 0)
        };

        var moscow = TimeZoneInfo.FindSystemTimeZoneById("Europe/Moscow");
        // The zone reaches the profile through the mapping's Items, under
        // Constants.AutoMapper.TzInfo.
        var mapped = mapper.Map<ScomAlert>(alert, opt => opt.Items[Constants.AutoMapper.TzInfo] = moscow);

        // Each byte code comes back as the name of its enum member.
        Assert.Equal(("High", "Warning", "Acknowledged", "Critical"),
            (mapped.Priority, mapped.Severity, mapped.ResolutionState, mapped.ObjectHealthState));
        // 12:00 on 2026-12-01 is 1796126400 when taken as UTC, whereas a reading in the local New
        // York zone would give 17:00 UTC. These two values stay unshifted even though Moscow is
        // given.
        Assert.Equal((1796126400L, 1796126400L), (mapped.TimeRaised!.Value, mapped.LastModified!.Value));
        // Only Timestamp carries Moscow's three-hour shift.
        Assert.Equal(1796126400L + 3 * 3600, mapped.Timestamp!.Value.ToUnixTimeSeconds());
        Assert.Equal((alert.MonitoringObjectId, alert.MonitoringClassId, alert.MonitoringRuleId),
            (mapped.ObjectId, mapped.ClassId, mapped.RuleId));
        Assert.Equal(("C:", "web01", true), (mapped.ObjectDisplayName, mapped.ObjectPath, mapped.ObjectInMaintenanceMode));

        var empty = mapper.Map<ScomAlert>(new Alert(), opt => opt.Items[Constants.AutoMapper.TzInfo] = moscow);
        // A default Alert has null codes and times, and each of them maps to null rather than to a
        // default name or time.
        Assert.True(empty is { Priority: null, ObjectHealthState: null, TimeRaised: null, Timestamp: null });
    }

    [Fact]
    public void ConnectionString_AddsThePortToTheHost_OnlyWhenOneIsGiven()
    {
        // The port follows the host after a comma in Data Source; Contains leaves room for any
        // further keys the builder adds.
        Assert.Contains("Data Source=db,1433;Initial Catalog=Ops;User ID=u;Password=p",
            ConnectionStringBuilder.Create("db", 1433, "u", "p", "Ops"));
        Assert.Contains("Data Source=db;", ConnectionStringBuilder.Create("db", null, "u", "p", "Ops"));
    }

    [Fact]
    public async Task PushEvents_PostsNothingForAnEmptyBatch()
    {
        using var host = new PluginHost();
        using var scope = host.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<IStreamDataCollectorApiHttpService>();

        // An empty batch makes no request at all.
        await service.PushEvents("scom-alerts", new ArrayList(), 42);

        Assert.Empty(host.Handler.Requests);
    }
}
