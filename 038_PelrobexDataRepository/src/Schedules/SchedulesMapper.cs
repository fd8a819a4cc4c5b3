/*
 * Converts job schedules between the stored JobSchedule entity and the SchedulesDto transfer form.
 * It works three ways: entity to DTO, DTO to a new entity for insert, and DTO written onto a
 * loaded entity for update. A null JobId, Description, LogonUser or UniqueClientId becomes an
 * empty string. The password is encrypted on the way into the entity and decrypted on the way out.
 * Insert stamps both LastEdit and LastRunDate with the current time, while update stamps only
 * LastEdit.
 */
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Integration;
using System;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Schedules
{
    public static class SchedulesMapper
    {
        /// <summary>
        /// LastEdit and LastRunDate are copied from the row, so callers see the stored values.
        /// </summary>
        public static SchedulesDto Build(JobSchedule jobSchedule)
        {
            // The four plain string fields are null-coalesced to empty, so callers never get null
            // for them; the password goes through DecryptString with an empty second argument.
            return new SchedulesDto
            {
                Id = jobSchedule.Id,
                Frequency = jobSchedule.Frequency,
                SecondInterval = jobSchedule.SecondInterval,
                MinuteInterval = jobSchedule.MinuteInterval,
                HourInterval = jobSchedule.HourInterval,
                DayInterval = jobSchedule.DayInterval,
                WeekInterval = jobSchedule.WeekInterval,
                MonthInterval = jobSchedule.MonthInterval,
                YearInterval = jobSchedule.YearInterval,
                JobId = jobSchedule.JobId ?? string.Empty,
                Description = jobSchedule.Description ?? string.Empty,
                LogonUser = jobSchedule.LogonUser ?? string.Empty,
                Password = Encryption.DecryptString(jobSchedule.Password, string.Empty),
                UniqueClientId = jobSchedule.UniqueClientId ?? string.Empty,
                StartDate = jobSchedule.StartDate,
                EndDate = jobSchedule.EndDate,
                LastEdit = jobSchedule.LastEdit,
                LastRunDate = jobSchedule.LastRunDate
            };
        }

        /// <summary>
        /// Builds an unsaved entity for insert. Every field is copied from the DTO except the two
        /// dates, which are both set to the current time whatever the DTO held, each from its own
        /// DateTime.Now read.
        /// </summary>
        public static JobSchedule Build(SchedulesDto scheduleDto)
        {
            // A null password is stored as an empty string rather than encrypted; any other value,
            // even an empty one, is passed to EncryptString.
            return new JobSchedule
            {
                Id = scheduleDto.Id,
                Frequency = scheduleDto.Frequency,
                SecondInterval = scheduleDto.SecondInterval,
                MinuteInterval = scheduleDto.MinuteInterval,
                HourInterval = scheduleDto.HourInterval,
                DayInterval = scheduleDto.DayInterval,
                WeekInterval = scheduleDto.WeekInterval,
                MonthInterval = scheduleDto.MonthInterval,
                YearInterval = scheduleDto.YearInterval,
                JobId = scheduleDto.JobId ?? string.Empty,
                Description = scheduleDto.Description ?? string.Empty,
                LogonUser = scheduleDto.LogonUser ?? string.Empty,
                Password = scheduleDto.Password != null
                    ? Encryption.EncryptString(scheduleDto.Password)
                    : string.Empty,
                UniqueClientId = scheduleDto.UniqueClientId ?? string.Empty,
                StartDate = scheduleDto.StartDate,
                EndDate = scheduleDto.EndDate,
                LastEdit = DateTime.Now,
                LastRunDate = DateTime.Now
            };
        }

        /// <summary>
        /// Overwrites the tracked row in place; the last-run date is taken from the transfer form,
        /// and LastEdit is stamped now, so the scheduler sees the schedule changed.
        /// </summary>
        public static JobSchedule Build(SchedulesDto scheduleDto, JobSchedule scheduleDb)
        {
            // The Id is overwritten from the DTO too; because the save handler looked the row up
            // by that same Id, the value stays the same on that path.
            scheduleDb.Id = scheduleDto.Id;
            scheduleDb.Frequency = scheduleDto.Frequency;
            scheduleDb.SecondInterval = scheduleDto.SecondInterval;
            scheduleDb.MinuteInterval = scheduleDto.MinuteInterval;
            scheduleDb.HourInterval = scheduleDto.HourInterval;
            scheduleDb.DayInterval = scheduleDto.DayInterval;
            scheduleDb.WeekInterval = scheduleDto.WeekInterval;
            scheduleDb.MonthInterval = scheduleDto.MonthInterval;
            scheduleDb.YearInterval = scheduleDto.YearInterval;
            scheduleDb.JobId = scheduleDto.JobId ?? string.Empty;
            scheduleDb.Description = scheduleDto.Description ?? string.Empty;
            scheduleDb.LogonUser = scheduleDto.LogonUser ?? string.Empty;
            // The same password rule as for a new entity applies: null becomes empty and anything
            // else is encrypted again. The DTO must therefore hold the plain text, such as the
            // decrypted value it was read with.
            scheduleDb.Password = scheduleDto.Password != null
                ? Encryption.EncryptString(scheduleDto.Password)
                : string.Empty;
            scheduleDb.UniqueClientId = scheduleDto.UniqueClientId ?? string.Empty;
            scheduleDb.StartDate = scheduleDto.StartDate;
            scheduleDb.EndDate = scheduleDto.EndDate;
            scheduleDb.LastEdit = DateTime.Now;
            scheduleDb.LastRunDate = scheduleDto.LastRunDate;

            return scheduleDb;
        }
    }
}
