/*
 * Runs the whole task on the seeded alerts and checks the watermark it returns, what it posts and
 * how it fails. Each test builds its own PluginHost, so no two tests share a file or recorded
 * requests.
 */
using System.Net;
using System.Text.Json;
using Ixtalor.Plugins.Abstractions.Exceptions;
using Ixtalor.Plugins.ScomEventsDataFlow;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ScomEventsDataFlow.Tests;

/// <summary>
/// The task, run through PluginTaskBootstrap's wiring on scom.sql's alerts: ENU ones last modified
/// at 08:00:05, 10:15:00 and 12:00:00 on 2026-12-01 (UTC), and a DEU one at 13:00:01.
/// </summary>
public class PluginTaskTests
{
    /// <summary>
    /// Unix seconds of the three ENU alerts' LastModified: 2026-12-01 00:00 UTC is 1796083200, plus
    /// 28805, 36900 and 43200 seconds.
    /// </summary>
    private const long FirstEnu = 1796112005;
    private const long SecondEnu = 1796120100;
    private const long NewestEnu = 1796126400;

    [Fact]
    public void Registration_NamesTheTaskAndResolvesItsStrategy()
    {
        var task = new PluginTaskBootstrap().PluginTask;
        Assert.Equal(("Scom - Events Data Flow", "scomEventsDataFlow"), (task.Name, task.Command));

        using var host = new PluginHost();
        using var scope = host.Services.CreateScope();
        Assert.IsType<PluginTaskStrategy>(scope.ServiceProvider.GetRequiredService(task.StrategyType));
    }

    [Fact]
    public async Task FirstRun_ReturnsNewestEnuLastModified_AndPostsNothing()
    {
        using var host = new PluginHost();
        // With no watermark nothing is posted; the run only records the newest ENU time and passes
        // over the newer DEU alert.
        Assert.Equal(NewestEnu, await host.Run());
        Assert.Empty(host.Handler.Requests);

        using var noEnu = new PluginHost("DELETE FROM vAlert WHERE LanguageCode = 'ENU';");
        Assert.Null(await noEnu.Run());
    }

    [Fact]
    public async Task LaterRun_PostsOldestEnuAlertsAfterWatermark_UpToEventsCount()
    {
        using var host = new PluginHost();

        // With the watermark at the first alert and a count of 1, only the 10:15 alert is posted:
        // the watermark's own alert is skipped, and the oldest newer alert wins over the 12:00
        // one. The returned value is the posted alert's time.
        Assert.Equal(SecondEnu, await host.Run(lastModified: FirstEnu, eventsCount: 1));

        var (request, body) = Assert.Single(host.Handler.Requests);
        Assert.Equal($"{PluginHost.BaseUri}api/public/cl/v1/stream-data?streamKey=scom-alerts",
            request.RequestUri!.ToString());
        // UserspaceId goes in as the int 42 and arrives as header text.
        Assert.Equal("42", Assert.Single(request.Headers.GetValues(Constants.UserspaceHeader)));
        var posted = Assert.Single(JsonDocument.Parse(body).RootElement.EnumerateArray());
        Assert.Equal("3f1c2a10-0000-4000-8000-000000000002", posted.GetProperty("id").GetString());
        Assert.Equal("Medium", posted.GetProperty("priority").GetString());
        Assert.Equal("a0000000-0000-4000-8000-000000000002", posted.GetProperty("objectId").GetString());
        // Since the local zone is New York, a view time read as local would show here shifted away
        // from 10:15 UTC.
        Assert.Equal("2026-12-01T10:15:00+00:00", posted.GetProperty("@timestamp").GetString());
    }

    [Fact]
    public async Task LaterRun_WithNoNewerEnuAlert_PostsNothing_AndKeepsWatermark()
    {
        using var host = new PluginHost();
        // A watermark equal to the newest alert's time finds nothing newer, so the same value
        // comes back.
        Assert.Equal(NewestEnu, await host.Run(lastModified: NewestEnu));
        Assert.Empty(host.Handler.Requests);
    }

    [Fact]
    public async Task LaterRun_WhenThePostFails_Throws()
    {
        using var host = new PluginHost();
        host.Handler.Status = HttpStatusCode.InternalServerError;
        // The collector's 500 surfaces from Run as HttpRequestException.
        await Assert.ThrowsAsync<HttpRequestException>(() => host.Run(lastModified: FirstEnu));
    }

    [Fact]
    public async Task Run_WithoutStreamKey_ThrowsPluginNotConfigured()
    {
        using var host = new PluginHost();
        await Assert.ThrowsAsync<PluginNotConfiguredException>(() => host.Run(streamKey: ""));
    }

    [Theory]
    [InlineData("Europe/Moscow", 3 * 3600)]
    [InlineData("Not/A_Zone", 0)]
    public async Task Runs_ShiftWatermarkByTheTimeZone_AndUndoTheShiftToRead_UnknownOnesRunAsUtc(string timeZone, long shift)
    {
        using var host = new PluginHost();
        // Moscow's offset is three hours; an unknown zone id gives no shift.
        Assert.Equal(NewestEnu + shift, await host.Run(timeZone: timeZone));

        // The shifted watermark is shifted back before reading, so the run posts the two alerts
        // after 08:00:05. The first run posted nothing, hence a single request.
        Assert.Equal(NewestEnu + shift, await host.Run(lastModified: FirstEnu + shift, timeZone: timeZone));
        var (_, body) = Assert.Single(host.Handler.Requests);
        Assert.Equal(2, JsonDocument.Parse(body).RootElement.GetArrayLength());
    }
}
