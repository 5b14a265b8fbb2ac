/*
 * Holds one schedule's settings: a recurrence type, start and end dates with an end type, an
 * interval, a flag for each weekday and a day of the month. It also carries the company, success
 * and error email addresses, a configuration id and a server path. Every value arrives through the
 * constructor, which copies each argument into its property without checks.
 */
using System;
using SBO;

namespace Shared.Model
{
    public class ScheduleModel
    {
        public int Interval { get; private set; }
        /// <summary>
        /// Id is nullable, so a schedule can be built without one.
        /// </summary>
        public int? Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// ComponentName and ServerPath have public setters and can change after construction;
        /// every other property is set only inside this class.
        /// </summary>
        public string ComponentName { get; set; }
        public RecuringTypeEnum RecuringType { get; private set; }
        public EndTypeEnum EndType { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public bool Monday { get; private set; }
        public bool Tuesday { get; private set; }
        public bool Wednesday { get; private set; }
        public bool Thursday { get; private set; }
        public bool Friday { get; private set; }
        public bool Saturday { get; private set; }
        public bool Sunday { get; private set; }
        public int DayInMonth { get; private set; }
        public int CompanyId { get; private set; }
        public string SuccessEmail { get; private set; }
        public string ErrorEmail { get; private set; }
        public string ConfigurationId { get; private set; }
        public string ServerPath { get; set; }

        public ScheduleModel(int? id, string name, string componentName, RecuringTypeEnum recuringType, EndTypeEnum endType, DateTime startDate, DateTime endDate, int interval, bool monday, bool tuesday, bool wednesday, bool thursday, bool friday, bool saturday, bool sunday, int dayInMonth, int companyId, string successEmail, string errorEmail, string configurationId, string serverPath)
        {
            Interval = interval;
            Id = id;
            Name = name;
            ComponentName = componentName;
            RecuringType = recuringType;
            EndType = endType;
            StartDate = startDate;
            EndDate = endDate;
            Monday = monday;
            Tuesday = tuesday;
            Wednesday = wednesday;
            Thursday = thursday;
            Friday = friday;
            Saturday = saturday;
            Sunday = sunday;
            DayInMonth = dayInMonth;
            CompanyId = companyId;
            SuccessEmail = successEmail;
            ErrorEmail = errorEmail;
            ConfigurationId = configurationId;
            ServerPath = serverPath;
        }
    }
}
