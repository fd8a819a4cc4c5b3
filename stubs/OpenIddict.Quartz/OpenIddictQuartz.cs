// Stand-in for OpenIddict.Quartz (not served): UseQuartz() on the OpenIddict core builder adds a Quartz job that
// prunes the tokens and authorizations the OpenIddict stores keep, once an hour, through OpenIddict's own managers.
using Microsoft.Extensions.DependencyInjection;
using OpenIddict.Abstractions;
using Quartz;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class OpenIddictQuartzExtensions
    {
        public static OpenIddictCoreBuilder UseQuartz(this OpenIddictCoreBuilder builder)
        {
            builder.Services.AddQuartz(options =>
            {
                options.AddJob<OpenIddict.Quartz.OpenIddictQuartzJob>(job => job.WithIdentity(OpenIddict.Quartz.OpenIddictQuartzJob.Identity).StoreDurably());
                options.AddTrigger(trigger => trigger.ForJob(OpenIddict.Quartz.OpenIddictQuartzJob.Identity)
                                                     .WithSimpleSchedule(schedule => schedule.WithInterval(TimeSpan.FromHours(1)).RepeatForever())
                                                     .StartAt(DateTimeOffset.UtcNow.AddMinutes(2)));
            });
            return builder;
        }
    }
}

namespace OpenIddict.Quartz
{
    /// <summary>
    /// Removes the tokens and authorizations that are older than <see cref="MinimumLifespan"/> and no longer valid.
    /// </summary>
    [DisallowConcurrentExecution]
    public sealed class OpenIddictQuartzJob(IServiceProvider provider) : IJob
    {
        public static readonly JobKey Identity = new("OpenIddict.Quartz.OpenIddictQuartzJob", "OpenIddict");

        public static readonly TimeSpan MinimumLifespan = TimeSpan.FromDays(14);

        public async ValueTask Execute(IJobExecutionContext context, CancellationToken cancellationToken)
        {
            using var scope = provider.CreateScope();
            var threshold = DateTimeOffset.UtcNow - MinimumLifespan;

            // A store that is not registered (client-only setups have no authorization store) is skipped.
            if (scope.ServiceProvider.GetService<IOpenIddictTokenManager>() is { } tokens)
                await tokens.PruneAsync(threshold, cancellationToken);
            if (scope.ServiceProvider.GetService<IOpenIddictAuthorizationManager>() is { } authorizations)
                await authorizations.PruneAsync(threshold, cancellationToken);
        }
    }
}
