/*
 * The tests check ResourceEnumConverter and ResourceConverter on DataSetResultProgress. Member
 * text must come from the resource table and convert back to the same member. GetValues must list
 * every member in declaration order. Eight threads must each get the right text when they reach a
 * new converter's first lookup together.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataSetResultProgress = Pelrobex.InternalServices.DataService.Model.DataSetResultProgress;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Resources;
using Xunit;

namespace Resources.Tests
{
    public class EnumConverterTests
    {
        [Fact]
        public void EnumDisplayTextComesFromTheResourceTableAndReadsBack()
        {
            string text = ResourceEnumConverter.ConvertToString(DataSetResultProgress.UpdateAvailable);

            Assert.Equal("Update available", text);
            // Converting the text back must give the same member.
            Assert.Equal(DataSetResultProgress.UpdateAvailable, ResourceEnumConverter.ConvertDescriptionToEnum(typeof(DataSetResultProgress), text));
        }

        [Fact]
        public void GetValuesListsEveryMemberInOrderWithItsText()
        {
            var values = ResourceEnumConverter.GetValues(typeof(DataSetResultProgress));

            // The keys must match Enum.GetValues one for one and in the same order.
            Assert.Equal(Enum.GetValues(typeof(DataSetResultProgress)).Cast<Enum>(), values.Select(v => v.Key));
            Assert.Equal("Not started", values.Single(v => v.Key.Equals(DataSetResultProgress.NotStarted)).Value);
        }

        [Fact]
        public void ConvertersUsedByParallelJobsAtOnceGiveEachTheText()
        {
            // The scheduler runs jobs side by side, and every job names its transforms through the
            // one converter of an enum type, so its first lookups can come from several threads at once.
            for (int round = 0; round < 200; round++)
            {
                // A new converter each round makes every round race on a first lookup.
                var converter = new ResourceConverter(typeof(DataSetResultProgress));
                // The barrier releases all eight tasks at the same moment.
                using var start = new Barrier(8);
                // LongRunning gives each task its own thread, so all eight can wait at the barrier
                // at once without waiting for pool threads.
                var texts = Enumerable.Range(0, 8).Select(_ => Task.Factory.StartNew(() =>
                {
                    start.SignalAndWait();
                    return converter.ConvertToString((object)DataSetResultProgress.UpdateAvailable);
                }, TaskCreationOptions.LongRunning)).ToArray();

                // Result waits for each task; every one of the eight must return the same text, in
                // each of the 200 rounds.
                Assert.All(texts, t => Assert.Equal("Update available", t.Result));
            }
        }
    }
}
