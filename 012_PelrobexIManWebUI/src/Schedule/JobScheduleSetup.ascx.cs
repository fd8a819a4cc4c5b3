/*
 * User control that shows a JobSchedule for editing and builds a new JobSchedule from the form.
 * The chosen frequency decides which interval fields matter. GetScheduleModel maps each frequency
 * to labels, visibility and min/max ranges for the two numeric boxes. The same table is serialized
 * into the client script at pre-render and read again by GetValues on save, to put the two box
 * values into the right interval fields. JobSchedule must be assigned before data binding, because
 * the selected frequency and the read-only properties come from it.
 */
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.PasswordCtl;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Xml;
using Syncfusion.Web.UI.WebControls.Shared;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Schedule
{
    public class JobScheduleSetup : UserControl
    {
        protected TextBox ScheduleDescTB;
        protected DropDownList FrequencyDD;
        protected NumericTextbox FirstNumTB;
        protected NumericTextbox SecondNumTB;
        protected DropDownCalendarControl StartDropDownCalendarControl;
        protected DropDownCalendarControl EndDropDownCalendarControl;
        protected TextBox LogonUserTB;
        protected RegularExpressionValidator LogonUserTBValidator;
        protected PasswordField PasswordCtl;

        private const string SCRIPT_FILE = "/Schedule/ScheduleSetup.js";

        #region Classes
        /// <summary>
        /// Holds the seven intervals that GetSaved copies into the new JobSchedule. GetValues fills
        /// only the ones the frequency uses and zeroes the rest.
        /// </summary>
        private class SelectedScheduleModel
        {
            public SelectedScheduleModel(int seconds, int mins, int hours, int days, int weeks, int months, int years)
            {
                Seconds = seconds;
                Minutes = mins;
                Hours = hours;
                Days = days;
                Weeks = weeks;
                Months = months;
                Years = years;
            }
            public int Seconds { get; set; }
            public int Minutes { get; set; }
            public int Hours { get; set; }
            public int Days { get; set; }
            public int Weeks { get; set; }
            public int Months { get; set; }
            public int Years { get; set; }

        }
        /// <summary>
        /// One row of the per-frequency table: labels and visibility for the two numeric boxes and
        /// their allowed ranges. It is also sent to the browser as JSON.
        /// </summary>
        protected class UIModel
        {
            public string FirstName { get; set; }
            public string SecondName { get; set; }
            public bool ShowFirstControl { get; set; }
            public bool ShowSecondControl { get; set; }
            public int FirstMinValue { get; set; }
            public int FirstMaxValue { get; set; }
            public int SecondMinValue { get; set; }
            public int SecondMaxValue { get; set; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Source of every value shown, and of the Id that GetSaved keeps.
        /// </summary>
        public JobSchedule JobSchedule { get; set; }

        protected JobScheduleFrequency Frequency
        {
            get { return JobSchedule.Frequency; }
        }

        protected int ScheduleId
        {
            get { return JobSchedule.Id; }
        }
        protected string ScheduleDescription
        {
            get { return JobSchedule.Description; }
        }
        /// <summary>
        /// Value for the first numeric box: the interval that matches the frequency, e.g.
        /// HourInterval for Hourly. Now, or a value not listed, gives 0.
        /// </summary>
        protected int FirstInterval
        {
            get
            {
                switch (Frequency)
                {
                    case JobScheduleFrequency.Now:
                        return 0;
                    case JobScheduleFrequency.BySecond:
                        return JobSchedule.SecondInterval;
                    case JobScheduleFrequency.ByMinute:
                        return JobSchedule.MinuteInterval;
                    case JobScheduleFrequency.Hourly:
                        return JobSchedule.HourInterval;
                    case JobScheduleFrequency.Daily:
                        return JobSchedule.DayInterval;
                    case JobScheduleFrequency.Weekly:
                        return JobSchedule.WeekInterval;
                    case JobScheduleFrequency.Monthly:
                        return JobSchedule.MonthInterval;
                    case JobScheduleFrequency.Yearly:
                        return JobSchedule.YearInterval;
                }
                return 0;
            }
        }
        /// <summary>
        /// Value for the second numeric box, used only by frequencies with a second unit: seconds
        /// under ByMinute, minutes under Hourly, days under Monthly. All others give 0. A Monthly
        /// schedule with MonthInterval 2 and DayInterval 15 shows 2 in the first box and 15 in the
        /// second.
        /// </summary>
        protected int SecondInterval
        {
            get
            {
                switch (Frequency)
                {
                    case JobScheduleFrequency.Now:
                        return 0;
                    case JobScheduleFrequency.BySecond:
                        return 0;
                    case JobScheduleFrequency.ByMinute:
                        return JobSchedule.SecondInterval;
                    case JobScheduleFrequency.Hourly:
                        return JobSchedule.MinuteInterval;
                    case JobScheduleFrequency.Daily:
                        return 0;
                    case JobScheduleFrequency.Weekly:
                        return 0;
                    case JobScheduleFrequency.Monthly:
                        return JobSchedule.DayInterval;
                    case JobScheduleFrequency.Yearly:
                        return 0;
                }
                return 0;
            }
        }

        protected UIModel SelectedModel
        {
            // The table is rebuilt on each access. A Frequency missing from it would make the
            // indexer throw KeyNotFoundException.
            get { return GetScheduleModel()[Frequency]; }
        }

        protected DateTime StartDate
        {
            get { return JobSchedule.StartDate; }
        }
        protected DateTime EndDate
        {
            get { return JobSchedule.EndDate; }
        }
        protected string LogonUser
        {
            get { return JobSchedule.LogonUser; }
        }
        protected string Password
        {
            get { return JobSchedule.Password; }
        }

        protected string GetDateFormat
        {
            // Joins the current culture's short date and short time patterns with a space, e.g.
            // "dd/MM/yyyy HH:mm" under en-GB.
            get { return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern; }
        }
        #endregion


        #region Events
        protected void Page_Init(object sender, EventArgs e)
        {
            // The handler is attached at init, so it runs whenever DataBind is called on this
            // control and selects the saved frequency.
            DataBinding += new EventHandler(JobScheduleSetup_DataBinding);
        }
        void JobScheduleSetup_DataBinding(object sender, EventArgs e)
        {
            BindFrequencyType(Frequency);
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // This is done at pre-render, once the controls' client ids are settled, so the
            // startup script refers to the rendered elements.
            RegisterScript();
        }
        #endregion

        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, SCRIPT_FILE, true);
            //register start scripts
            string script = "var scheduleSetup = new ScheduleSetup('" + FrequencyDD.ClientID + "', '" + FirstNumTB.ClientID + "', '" + SecondNumTB.ClientID + "', '" + JSONConverter.SerializeObject(GetScheduleModel()) + "');";
            // The fixed type and key register the startup script only once per page, even if the
            // control appears more than once.
            ScriptManager.RegisterStartupScript(this, typeof(JobScheduleSetup), "scheduleSetupStartup", script, true);
        }

        #region Helper Methods
        public JobSchedule GetSaved()
        {
            SelectedScheduleModel selValues = GetValues();
            // Id comes from the loaded JobSchedule rather than from the form, so JobSchedule must
            // be set on the postback that saves. Every other value comes from the controls.
            return new JobSchedule()
            {
                Id = ScheduleId,
                Description = ScheduleDescTB.Text,
                Frequency = Converter.ConvertTo<JobScheduleFrequency>(FrequencyDD.SelectedValue),
                SecondInterval = selValues.Seconds,
                MinuteInterval = selValues.Minutes,
                HourInterval = selValues.Hours,
                DayInterval = selValues.Days,
                WeekInterval = selValues.Weeks,
                MonthInterval = selValues.Months,
                YearInterval = selValues.Years,
                LogonUser = LogonUserTB.Text,
                Password = PasswordCtl.Password,
                StartDate = ((DateTimeTextBox)StartDropDownCalendarControl).Value,
                EndDate = ((DateTimeTextBox)EndDropDownCalendarControl).Value
            };
        }

        private SelectedScheduleModel GetValues()
        {
            // The frequency is taken from the posted drop-down value, not from JobSchedule, so a
            // frequency changed in the browser decides which boxes are read.
            JobScheduleFrequency freq = Converter.ConvertTo<JobScheduleFrequency>(FrequencyDD.SelectedValue);
            UIModel freqModel = GetScheduleModel()[freq];
            switch (freq)
            {
                // Constructor order is seconds, minutes, hours, days, weeks, months, years. The
                // first box always feeds the frequency's own unit.
                case JobScheduleFrequency.Now:
                    return new SelectedScheduleModel(0, 0, 0, 0, 0, 0, 0);
                case JobScheduleFrequency.BySecond:
                    return new SelectedScheduleModel(GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0, 0, 0, 0, 0, 0);
                case JobScheduleFrequency.ByMinute:
                    return new SelectedScheduleModel(GetNumericTBValue(SecondNumTB, freqModel.SecondMinValue), GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0, 0, 0, 0, 0);
                case JobScheduleFrequency.Hourly:
                    // With first box 3 and second box 15, the result has HourInterval 3 and
                    // MinuteInterval 15, and every other interval is 0.
                    return new SelectedScheduleModel(0, GetNumericTBValue(SecondNumTB, freqModel.SecondMinValue), GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0, 0, 0, 0);
                case JobScheduleFrequency.Daily:
                    return new SelectedScheduleModel(0, 0, 0, GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0, 0, 0);
                case JobScheduleFrequency.Weekly:
                    return new SelectedScheduleModel(0, 0, 0, 0, GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0, 0);
                case JobScheduleFrequency.Monthly:
                    return new SelectedScheduleModel(0, 0, 0, GetNumericTBValue(SecondNumTB, freqModel.SecondMinValue), 0, GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue), 0);
                case JobScheduleFrequency.Yearly:
                    return new SelectedScheduleModel(0, 0, 0, 0, 0, 0, GetNumericTBValue(FirstNumTB, freqModel.FirstMinValue));
            }
            return null;
        }

        private int GetNumericTBValue(NumericTextbox tb, int defaultVal)
        {
            try
            {
                // If Convert.ToInt32 throws on the box value, the method falls back to that box's
                // minimum from the table, e.g. 1 for the first Hourly box.
                return Convert.ToInt32(tb.Value);
            }
            catch (Exception) { return defaultVal; }
        }

        protected List<KeyValuePair<Enum, string>> FrequencyTypes()
        {
            // Lists each JobScheduleFrequency value together with its resource text.
            return ResourceEnumConverter.GetValues(typeof(JobScheduleFrequency));
        }

        private void BindFrequencyType(JobScheduleFrequency frequencyType)
        {
            // Binding fills the items first; selecting the saved frequency by its enum name works
            // only after that.
            FrequencyDD.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem(FrequencyDD, frequencyType.ToString());
        }

        #endregion

        private Dictionary<JobScheduleFrequency, UIModel> GetScheduleModel()
        {
            // Ranges by frequency: BySecond 5 to 60 seconds; ByMinute 1 to 60 minutes plus 0 to 59
            // seconds; Hourly 1 to 23 hours plus 0 to 59 minutes; Daily 1 to 366; Weekly 1 to 52;
            // Monthly 1 to 60 months plus 0 to 366 days; Yearly 1 to 1. Now shows neither box. The
            // minimums also serve as GetValues' fallbacks.
            return new Dictionary<JobScheduleFrequency, UIModel>()
            {
                {JobScheduleFrequency.Now, new UIModel() { FirstName = string.Empty, SecondName = string.Empty, ShowFirstControl = false, ShowSecondControl = false,
                                                                                                FirstMinValue = 0, FirstMaxValue = 1, 
                                                                            SecondMinValue = 0, SecondMaxValue = 1}},
                {JobScheduleFrequency.BySecond, new UIModel() { FirstName = "Second(s)", SecondName = string.Empty, ShowFirstControl = true, ShowSecondControl = false,
                                                                                                FirstMinValue = 5, FirstMaxValue = 60, 
                                                                            SecondMinValue = 0, SecondMaxValue = 0}},
                {JobScheduleFrequency.ByMinute, new UIModel() { FirstName = "Minute(s)", SecondName = "Second(s)", ShowFirstControl = true, ShowSecondControl = true,
                                                                                                FirstMinValue = 1, FirstMaxValue = 60, 
                                                                            SecondMinValue = 0, SecondMaxValue = 59}},
                {JobScheduleFrequency.Hourly, new UIModel() { FirstName = "Hour(s)", SecondName = "Minute(s)", ShowFirstControl = true, ShowSecondControl = true,
                                                                                                FirstMinValue = 1, FirstMaxValue = 23, 
                                                                            SecondMinValue = 0, SecondMaxValue = 59}},
                {JobScheduleFrequency.Daily, new UIModel() { FirstName = "Day(s)", SecondName = string.Empty, ShowFirstControl = true, ShowSecondControl = false,
                                                                                                FirstMinValue = 1, FirstMaxValue = 366, 
                                                                            SecondMinValue = 0, SecondMaxValue = 0}},
                {JobScheduleFrequency.Weekly, new UIModel() { FirstName = "Week(s)", SecondName = string.Empty, ShowFirstControl = true, ShowSecondControl = false,
                                                                                                FirstMinValue = 1, FirstMaxValue = 52, 
                                                                            SecondMinValue = 0, SecondMaxValue = 0}},
                {JobScheduleFrequency.Monthly, new UIModel() { FirstName = "Month(s)", SecondName = "Day(s)", ShowFirstControl = true, ShowSecondControl = true,
                                                                                                FirstMinValue = 1, FirstMaxValue = 60, 
                                                                            SecondMinValue = 0, SecondMaxValue = 366}},
                {JobScheduleFrequency.Yearly, new UIModel() { FirstName = "Year(s)", SecondName = string.Empty, ShowFirstControl = true, ShowSecondControl = false,
                                                                                                FirstMinValue = 1, FirstMaxValue = 1, 
                                                                            SecondMinValue = 0, SecondMaxValue = 0}}
            };
        }
    }
}
