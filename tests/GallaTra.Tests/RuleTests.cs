/*
 * Unit tests that run without the phone or the server. They pin the Shamsi date conversion and
 * validation, and the mobile and email checks in PublicTools. They also pin how
 * StudentClassWorksViewModel and ClassInfoViewModel update dependent properties and raise
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using GallaTra.Models;
using Xunit;

namespace GallaTra.Tests
{
    public class PublicToolsTests
    {
        [Fact]
        public void HashPasswordPicksItsDigitsFromTheMd5()
        {
            // MD5("123456") = E10ADC3949BA59ABBE56E057F20F883E
            Assert.Equal("E1139A58EFBA01E942C4", PublicTools.HashPassword("123456"));
        }

        [Fact]
        public void MiladiDatesTurnShamsiWithDayNamesAndBack()
        {
            // 21 March 2021 is Nowruz, the first day of Shamsi year 1400, so the expected date is
            // 1400/01/01.
            var nowruz = new DateTime(2021, 3, 21, 9, 5, 0);
            Assert.Equal("1400/01/01", PublicTools.MiladiToShamsi(nowruz));
            Assert.Equal("1400/01/01 09:05", PublicTools.MiladiToShamsiTime(nowruz));
            // A null date gives an empty string rather than an exception.
            Assert.Equal("", PublicTools.MiladiToShamsi(null));
            Assert.Equal("", PublicTools.MiladiToShamsiTime(null));
            Assert.Equal("یکشنبه", PublicTools.ShamsiDayOfWeek(nowruz.DayOfWeek));
            Assert.Equal("شنبه", PublicTools.ShamsiDayOfWeek(DayOfWeek.Saturday));
            Assert.Equal("جمعه", PublicTools.ShamsiDayOfWeek(DayOfWeek.Friday));
            Assert.Equal(new DateTime(2021, 3, 21), PublicTools.ShamsiToMiladi("1400/01/01"));
            // An invalid Shamsi date converts to the current date.
            Assert.Equal(DateTime.Now.Date, PublicTools.ShamsiToMiladi("1400/07/31").Date);
        }

        /// <summary>
        /// The cases show that months 1 to 6 have 31 days and month 7 does not, month 13 and day 00
        /// are refused, years before 1390 are refused, and parts must be zero-padded digits.
        /// </summary>
        [Theory]
        [InlineData("1400/01/01", true)]
        [InlineData("1400/06/31", true)]
        [InlineData("1400/07/31", false)]
        [InlineData("1400/13/01", false)]
        [InlineData("1400/01/00", false)]
        [InlineData("1389/01/01", false)]
        [InlineData("1400/1/1", false)]
        [InlineData("1400/01/0a", false)]
        public void IsShamsiDateKeepsToTheCalendarSince1390(string input, bool expected)
        {
            Assert.Equal(expected, PublicTools.IsShamsiDate(input));
        }

        [Fact]
        public void IsShamsiDateRefusesNextYear()
        {
            // The year after the current Shamsi year is refused even with a valid month and day.
            var next = new System.Globalization.PersianCalendar().GetYear(DateTime.Now) + 1;
            Assert.False(PublicTools.IsShamsiDate(next + "/01/01"));
        }

        [Theory]
        [InlineData("09121234567", true)]
        [InlineData("0912123456", false)]
        [InlineData("091212345678", false)]
        [InlineData("0912123456a", false)]
        [InlineData("19121234567", false)]
        public void IsMobileNumberWantsElevenDigitsFrom09(string input, bool expected)
        {
            Assert.Equal(expected, PublicTools.IsMobileNumber(input));
        }

        [Theory]
        [InlineData("ali@site.com", true)]
        [InlineData("al@site.com", false)]
        [InlineData("abc@d.com", false)]
        [InlineData("a.b", false)]
        public void IsEmailWantsANameAnAtAndALateDot(string input, bool expected)
        {
            Assert.Equal(expected, PublicTools.IsEmail(input));
        }
    }

    public class ModelRuleTests
    {
        [Fact]
        public void AnAbsenceClearsRatingAndNoteButPresenceKeepsThem()
        {
            var row = new StudentClassWorksViewModel { AbsentStatus = 1, WorkStatus = 3, Note = "خوب" };
            Assert.True(row.IsPresent);
            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Setting the same present status again keeps the rating and the note.
            row.AbsentStatus = 1;
            Assert.Equal(3, row.WorkStatus);
            Assert.Equal("خوب", row.Note);

            // Changing to an absence resets the rating to 0 and the note to empty, and raises
            // change events for both and for IsPresent.
            row.AbsentStatus = 2;
            Assert.False(row.IsPresent);
            Assert.Equal(0, row.WorkStatus);
            Assert.Equal("", row.Note);
            Assert.Contains("WorkStatus", changed);
            Assert.Contains("Note", changed);
            Assert.Contains("IsPresent", changed);
        }

        [Fact]
        public void StatusLabelsFollowThePickers()
        {
            var row = new StudentClassWorksViewModel();
            var absent = new List<string>();
            var work = new List<string>();
            // Values 0 to 5 are tried; absence labels are empty from 4 up and work labels only at
            // 5.
            for (byte i = 0; i <= 5; i++)
            {
                row.AbsentStatus = i;
                absent.Add(row.AbsentStatusStr);
                row.WorkStatus = i;
                work.Add(row.WorkStatusStr);
            }
            Assert.Equal(new[] { "نامشخص", "حاضر", "غیبت موجه", "غیبت غیرموجه", "", "" }, absent);
            Assert.Equal(new[] { "نامشخص", "ضعیف", "متوسط", "خوب", "عالی", "" }, work);
        }

        [Fact]
        public void TheBadgeSumsBothCountersAndHidesZero()
        {
            var info = new ClassInfoViewModel();
            var changed = new List<string>();
            info.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.Equal("", info.StrAllNewItems);

            // Each counter set raises StrAllNewItems, giving 2 events, and the badge shows 200 +
            // 100 = 300; at zero it is empty.
            info.NewReceivedMails = 200;
            info.NewChatMsgs = 100;
            Assert.Equal("300", info.StrAllNewItems);
            Assert.Equal(2, changed.FindAll(n => n == "StrAllNewItems").Count);
        }
    }
}
