using System;
using System.Linq;
using DataSetResultProgress = Pelrobex.InternalServices.DataService.Model.DataSetResultProgress;
using Pelrobex.Resources;
using Xunit;

namespace Resources.Tests
{
    public class EnumConverterTests
    {
        [Fact]
        public void EnumDisplayTextComesFromTheResourceTableAndReadsBack()
        {
            // The text comes from the resource table, not from the member name, and converting it
            // back must give the same member.
            string text = ResourceEnumConverter.ConvertToString(DataSetResultProgress.UpdateAvailable);

            Assert.Equal("Update available", text);
            Assert.Equal(DataSetResultProgress.UpdateAvailable, ResourceEnumConverter.ConvertDescriptionToEnum(typeof(DataSetResultProgress), text));
        }

        [Fact]
        public void GetValuesListsEveryMemberInOrderWithItsText()
        {
            var values = ResourceEnumConverter.GetValues(typeof(DataSetResultProgress));

            // The keys follow Enum.GetValues, which orders members by their underlying value.
            Assert.Equal(Enum.GetValues(typeof(DataSetResultProgress)).Cast<Enum>(), values.Select(v => v.Key));
            Assert.Equal("Not started", values.Single(v => v.Key.Equals(DataSetResultProgress.NotStarted)).Value);
        }
    }
}
