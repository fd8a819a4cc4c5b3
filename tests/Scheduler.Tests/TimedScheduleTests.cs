// A schedule (SCHEDULES row of a job) that falls due makes the service run the job through IntManEng.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;
using Pelrobex.Scheduler;
using Pelrobex.Utils.Messaging.RabbitMQ;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// Shares the fixture's database and its one running service with the other classes of the
    /// collection.
    /// </summary>
    [Collection(nameof(SchedulerFixture))]
    public sealed class TimedScheduleTests
    {
        private readonly SchedulerFixture _fixture;

        public TimedScheduleTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void HourlyScheduleRunsTheJobWhenItFallsDue()
        {
            string data = Directory.CreateDirectory(Path.Combine(_fixture.Root, "schedjob")).FullName;
            File.WriteAllLines(Path.Combine(data, "in.csv"), new[] { "S001" });
            // The job copies in.csv to out.csv in the same folder, so out.csv appears only once
            // the schedule has run it.
            _fixture.AddJob(_fixture.CopyJob("SCHEDJOB", data));
            // The schedules are read every three seconds (the first time ten seconds after the start); the first run is
            // at the start date, the next an hour later.
            DateTime start = DateTime.Now.AddSeconds(15);
            // The schedule is valid for one day from start and names the job AddJob saved.
            _fixture.Execute("INSERT INTO SCHEDULES (TENANTID, SCHEDDESC, SCHEDTYPE, HOUR, STARTDATE, ENDDATE, LASTRUNDATE, JOBID, LASTEDIT) " +
                             "VALUES (@tenant, 'hourly', @hourly, 1, @start, @end, @start, 'SCHEDJOB', @now)",
                ("@tenant", SchedulerFixture.TenantId), ("@hourly", (int)JobScheduleFrequency.Hourly), ("@start", start),
                ("@end", start.AddDays(1)), ("@now", DateTime.Now));
            _fixture.StartService();

            // The first wait ends after about 10 seconds, before the start 15 seconds away, so no
            // output may be there yet; the second allows about 30 seconds more, to roughly 40
            // seconds from now, which covers the start and the next reads of SCHEDULES.
            Assert.Null(SchedulerFixture.WaitForFile(Path.Combine(data, "out.csv"), 10));
            Assert.Equal(new[] { "\"S001\"" }, SchedulerFixture.WaitForFile(Path.Combine(data, "out.csv"), 30));
        }

        [Fact]
        public async Task BlackedOutTenantLaunchesOnlyRunNowJobsWhenItsPolicyAllows()
        {
            var launched = new List<string>();
            var activeTimes = new SchedulerTenantActiveTimes();
            // Every one of the GRID_LENGTH slots is '0', the blacked-out state this test uses,
            // with run-now launches allowed during the blackout.
            activeTimes.Update(SchedulerFixture.TenantId, new string('0', SchedulerActiveGrid.GRID_LENGTH), allowRunNowInBlackout: true);
            var messageQueueFactory = new RabbitMqMessageQueueFactory(new RabbitMqConnection(() => RabbitMqSettings.FromConfiguration(new WindowsConfigurationProvider())));
            // The runner only records each job ID it is handed, so the test sees what the
            // scheduler decided to launch without starting IntManEng.
            var scheduler = new TimedScheduler(activeTimes, messageQueueFactory, (job, services) => launched.Add(job.JobId), new SchedulerTenantPause());
            scheduler.RunScheduler();

            // The two calls differ only in job ID and frequency, so the frequency alone decides
            // which one is launched during the blackout.
            await scheduler.RunScheduledJob(new JobScheduleDTO { JobId = "TIMED", TenantId = SchedulerFixture.TenantId, Frequency = JobScheduleFrequency.Hourly });
            await scheduler.RunScheduledJob(new JobScheduleDTO { JobId = "RUNNOW", TenantId = SchedulerFixture.TenantId, Frequency = JobScheduleFrequency.Now });

            Assert.Equal(new[] { "RUNNOW" }, launched);
        }

        [Fact]
        public void WeeklyAndMonthlySchedulesFallOnTheirDayOfThePeriod()
        {
            // Wednesday 14:30 from Sunday; the 15th at 09:00 from the first of the month (as TimedScheduler sets them).
            var weekly = new ScheduledTime(EventTimeBase.Weekly, new TimeSpan(3, 14, 30, 0));
            var monthly = new ScheduledTime(EventTimeBase.Monthly, new TimeSpan(14, 9, 0, 0));
            // 16 January 2025 is a Thursday: the next Wednesday 14:30 is the 22nd, and the 15th of
            // January has already passed, so the monthly run moves to 15 February 09:00.
            var thursday = new DateTime(2025, 1, 16, 8, 0, 0);

            Assert.Equal(new DateTime(2025, 1, 22, 14, 30, 0), weekly.NextRunTime(thursday, true));
            Assert.Equal(new DateTime(2025, 2, 15, 9, 0, 0), monthly.NextRunTime(thursday, true));
            // A time equal to the scheduled one is returned unchanged rather than pushed to the
            // next month when the second argument is true.
            Assert.Equal(new DateTime(2025, 1, 15, 9, 0, 0), monthly.NextRunTime(new DateTime(2025, 1, 15, 9, 0, 0), true));
        }
    }
}
