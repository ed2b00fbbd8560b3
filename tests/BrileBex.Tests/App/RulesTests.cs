/*
 * Unit checks for the app's display rules, with no device or server involved. They cover the two
 * date converters that turn server date strings into screen text, the mapping from job state codes
 * to words and bed tile colours, and the row fields a JobDto fills in from its own properties.
 */
using System;
using System.Globalization;
using BrileBex.Common.Helpers;
using BrileBex.Common.Models;
using BrileBex.Converters;
using BrileBex.Helpers;
using Xamarin.Forms;
using Xunit;

namespace BrileBex.Tests.App
{
    public class ConverterTests
    {
        [Fact]
        public void DateConverter_ShowsDay_UnknownForEmpty_BlankForUnparseable()
        {
            var converter = new DateConverter();
            // With the invariant culture, a 14:05 input shows that the day-only converter drops
            // the time and writes the day first, then a three-letter month, then the year.
            Assert.Equal("05-Mar-2024", converter.Convert("2024-03-05T14:05:00", typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("UNKNOWN", converter.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("UNKNOWN", converter.Convert("", typeof(string), null, CultureInfo.InvariantCulture));
            // Null and empty mean no date and give UNKNOWN, but text that does not parse gives
            // null, so a caller can tell the two cases apart.
            Assert.Null(converter.Convert("not a date", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DateTimeConverter_UsesTwentyFourHourClock_AndPassesNullThrough()
        {
            var converter = new DateTimeConverter();
            Assert.Equal("05-Mar-2024 14:05", converter.Convert("2024-03-05T14:05:00", typeof(string), null, CultureInfo.InvariantCulture));
            // Unlike DateConverter, a missing date here gives null rather than UNKNOWN.
            Assert.Null(converter.Convert(null, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Null(converter.Convert("garbage", typeof(string), null, CultureInfo.InvariantCulture));
        }
    }

    public class JobRulesTests
    {
        [Theory]
        [InlineData("ASGN", "Assigned")]
        [InlineData("IPRG", "In Progress")]
        [InlineData("DLAY", "Delayed")]
        [InlineData("CMPL", "Complete")]
        [InlineData("CNCL", "Cancelled")]
        [InlineData("XXXX", "XXXX")]
        public void JobStateHelper_DescribesEachState(string code, string text)
        {
            // A code with no description comes back unchanged (XXXX gives XXXX), so an unexpected
            // state still shows something.
            Assert.Equal(text, JobStateHelper.GetJobStatusDescription(code));
        }

        [Fact]
        public void SetBedTileColor_FollowsTheJobState()
        {
            var job = new JobDto { WkflowStatCd = "ASGN" };
            job.SetBedTileColor();
            Assert.Equal(Color.Red, job.BedTileColor);
            job.WkflowStatCd = "IPRG";
            job.SetBedTileColor();
            Assert.Equal(Color.Gold, job.BedTileColor);
            Assert.Equal(Color.Black, job.BedTileTextColor);
            job.WkflowStatCd = "CMPL";
            job.SetBedTileColor();
            Assert.Equal(Color.Green, job.BedTileColor);
        }

        [Fact]
        public void CreateJobFromMobileJob_FillsTheRowFields()
        {
            // The job was assigned 12.5 minutes ago, plus the time the test itself takes, yet the
            // timer reads 12 min, so the fraction is dropped rather than rounded up. A patient
            // name makes it a patient job, and a null transport mode hides that field.
            var job = new JobDto { WkflowStatCd = "DLAY", PatientName = "Doe, Jane", ModeOfTransportDescript = null, JobAssignedDateTime = DateTime.Now.AddMinutes(-12.5) };
            job.CreateJobFromMobileJob();
            Assert.Equal("Delayed", job.WkflowStatDescript);
            Assert.True(job.IsJobForPatient);
            Assert.False(job.MOTVisibility);
            Assert.Equal("12 min", job.BedInfoCleanTimer);

            var bed = new JobDto { WkflowStatCd = "ASGN", ModeOfTransportDescript = "Wheelchair" };
            bed.CreateJobFromMobileJob();
            Assert.False(bed.IsJobForPatient);
            Assert.True(bed.MOTVisibility);
            // With no assigned time given, the timer is an empty string rather than a minute
            // count.
            Assert.Equal(string.Empty, bed.BedInfoCleanTimer);
        }
    }
}
