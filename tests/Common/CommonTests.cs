/*
 * Unit tests for several standalone parsers and helpers: the METAR_Simulator decoder, Season
 * parsing, comparison and naming, MultiWeek.CalculateRepeatDay, the BGLSection header reader,
 * SceneryDirectory.GetPath and the fltsim key conversion. Each test builds its input inline and
 * checks the decoded fields directly, so the expected values record each format's rules. The METAR
 * tests cover a full report, NIL and CAVOK reports, plain conditions, and reports that stop early.
 * One of them runs with a time limit so that a decoder stuck in a loop fails the test instead of
 * hanging the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GaltaRa.Common.FlightSimualator.SceneryBGL;
using GaltaRa.Common.FlightSimulator.SceneryBGL;
using GaltaRa.Common.FlightSimulator.SimObjects.Enum;
using GaltaRa.Common.FlightSimulator.Times;
using GaltaRa.Common.FlightSimulator.Weather;
using GaltaRa.Common.Flightplans.Enum;
using GaltaRa.Common.Flightplans.Seasons;
using Xunit;

namespace GaltaRa.Tests.Common
{
    public class MetarTests
    {
        [Fact]
        public void DecodesASimulatorReport()
        {
            // Parts joined with & stay whole in their field, except the station and the surface
            // wind, whose text after & goes into the _Extension fields.
            METAR_Simulator metar = new METAR_Simulator("KSEA&A131 METAR 121853Z 22010KT&D980NG 200V250 24020KT&A1500NG 27030KT&A4500NG 20SM&B-131&D3048 R16L/P6000FT -RA VCSH SCT030&CU001FNMN000N BKN080&AS001FNMN000N 12/08 Q1015");
            Assert.Equal("KSEA", metar.StationID);
            Assert.Equal("131", metar.StationID_Extension);
            Assert.Equal("METAR", metar.Type);
            Assert.Equal("121853Z", metar.Time);
            Assert.Equal("22010KT", metar.SurfaceWinds);
            Assert.Equal("980NG", metar.SurfaceWinds_Extension);
            Assert.Equal("200V250", metar.MIN_MAX_WIND_DIR);
            // Wind groups after the variable-direction group are winds aloft, kept in input order.
            Assert.Equal(new[] { "24020KT&A1500NG", "27030KT&A4500NG" }, metar.WindsAloft_Format1);
            Assert.Equal(new[] { "20SM&B-131&D3048" }, metar.Visibility);
            Assert.Equal(new[] { "R16L/P6000FT" }, metar.RVR);
            Assert.Equal(new[] { "-RA", "VCSH" }, metar.Conditions);
            // Of the two cloud layers, PartialObstruction holds the later one, BKN080.
            Assert.Equal("BKN080&AS001FNMN000N", metar.PartialObstruction);
            Assert.False(metar.CAVOK);
        }

        [Fact]
        public void NilAndCavokReports()
        {
            // AUTO and COR are flags set by their presence. After NIL nothing more is decoded, so
            // SurfaceWinds stays null.
            METAR_Simulator nil = new METAR_Simulator("EDDF&A111 SPECI AUTO COR 121850Z NIL");
            Assert.Equal("SPECI", nil.Type);
            Assert.True(nil.AUTO);
            Assert.True(nil.COR);
            Assert.Equal("121850Z", nil.Time);
            Assert.Null(nil.SurfaceWinds);

            // There is no METAR or SPECI word here, so the time may follow the station directly.
            // CAVOK leaves Visibility empty, not null, and with no V group MIN_MAX_WIND_DIR is
            // null.
            METAR_Simulator cavok = new METAR_Simulator("LSZH&A432 121850Z 25005KT&D500NG CAVOK 15/05 Q1020");
            Assert.True(cavok.CAVOK);
            Assert.Equal("25005KT", cavok.SurfaceWinds);
            Assert.Null(cavok.MIN_MAX_WIND_DIR);
            Assert.Empty(cavok.Visibility);
        }

        [Fact]
        public void ModerateWeatherIsAConditionAndNotARunwayVisualRange()
        {
            // RA without an intensity sign must still count as a condition and not be taken for a
            // runway visual range.
            METAR_Simulator rain = new METAR_Simulator("EGLL&A25 METAR 051350Z 24015KT&D900LG 9999&B-25&D3000 RA BKN012&ST001FNMN000N 12/10 Q1005");
            Assert.Empty(rain.RVR);
            Assert.Equal(new[] { "RA" }, rain.Conditions);
            Assert.Equal("BKN012&ST001FNMN000N", rain.PartialObstruction);

            // BR after -RA is a condition too, ahead of the FEW layer.
            METAR_Simulator mist = new METAR_Simulator("LOWI&A579 METAR 051350Z 24015KT&D900LG 9999&B-25&D3000 -RA BR FEW040&CU001FNMN000N 12/10 Q1005");
            Assert.Equal(new[] { "-RA", "BR" }, mist.Conditions);
            Assert.Equal("FEW040&CU001FNMN000N", mist.PartialObstruction);
        }

        [Fact]
        public void AReportEndingAfterItsWindsIsDecoded()
        {
            // The report ends right after the surface wind; decoding must stop there and leave the
            // later fields unset.
            METAR_Simulator calm = new METAR_Simulator("EDDF&A111 METAR 121850Z 27010KT&D975NG");
            Assert.Equal("27010KT", calm.SurfaceWinds);
            Assert.Null(calm.MIN_MAX_WIND_DIR);
        }

        [Fact]
        public async Task AReportEndingInACloudLayerReturns()
        {
            // The decoding runs as a task raced against a ten-second delay, so a decoder that
            // never returns fails the test instead of hanging the run.
            Task<METAR_Simulator> decoding = Task.Run(() => new METAR_Simulator("LOWI&A579 METAR 051350Z 24015KT&D900LG 9999&B-25&D3000 FEW040&CU001FNMN000N"));
            Assert.Same(decoding, await Task.WhenAny(decoding, Task.Delay(TimeSpan.FromSeconds(10))));
            Assert.Equal("FEW040&CU001FNMN000N", (await decoding).PartialObstruction);
        }
    }

    public class SeasonTests
    {
        [Fact]
        public void ParsesComparesAndNames()
        {
            // The text form is the season word and then the year. Winter text carries a two-year
            // span, and Year is its first year.
            Season summer = new Season("Summer 2024");
            Season winter = new Season("Winter 2024-2025");
            Assert.Equal(TimeOfYear.Summer, summer.TimeOfTheYear);
            Assert.Equal(2024, winter.Year);
            // The two-digit year 24 equals 2024, and season words match regardless of case.
            Assert.True(new Season(24, "summer").Equals(summer));
            Assert.True(summer.CompareTo(winter) < 0);
            // Ordering is by year first, so winter 2023 sorts before spring 2024; within 2024,
            // summer sorts before winter.
            Assert.True(new Season(2023, "Winter").CompareTo(new Season(2024, "spring")) < 0);
            // A prefix such as "Su" names the season, and the object overload of CompareTo gives
            // 0.
            Assert.Equal(0, summer.CompareTo((object)new Season(2024, "Su")));
            Assert.Equal("2024 Winter", winter.ToString());
            // Winter file names carry both years, summer names only one.
            Assert.Equal("Winter_2024-2025", winter.toLANVORAFilenaming());
            Assert.Equal("Summer_2024", summer.toLANVORAFilenaming());
            Assert.Equal("Wi24-25", winter.toLANVORAShort());
            // FALL in capitals still gives the Fa short form.
            Assert.Equal("Fa24", new Season(2024, "FALL").toLANVORAShort());
        }

        [Fact]
        public void UnknownSeasonWordsAndYearOnlyText()
        {
            // An unknown word gives TimeOfYear.NONE, and ToString falls back to the year alone; a
            // default Season prints as empty text.
            Season none = new Season(2024, "monsoon");
            Assert.Equal(TimeOfYear.NONE, none.TimeOfTheYear);
            Assert.Equal("2024", none.ToString());
            Assert.Equal("", new Season().ToString());
            // Spring text is read as TimeOfYear.Winter.
            Assert.Equal(TimeOfYear.Winter, new Season("Spring 2024").TimeOfTheYear);
        }
    }

    public class SimulatorFilesTests
    {
        [Fact]
        public void RepeatDayWrapsByThePeriod()
        {
            // The period is in minutes (14 × 24 × 60 = 20160). The first date is day 0. One hour
            // before it is day 13, and 15 days before it is -15 mod 14 = 13, so times before that
            // day wrap to the top of the range instead of going negative.
            Assert.Equal(0, MultiWeek.CalculateRepeatDay(new DateTime(1902, 3, 31), 14 * 24 * 60));
            Assert.Equal(13, MultiWeek.CalculateRepeatDay(new DateTime(1902, 3, 30, 23, 0, 0), 14 * 24 * 60));
            Assert.Equal(13, MultiWeek.CalculateRepeatDay(new DateTime(1902, 3, 16), 14 * 24 * 60));
            Assert.Equal(3, MultiWeek.CalculateRepeatDay(new DateTime(2024, 1, 4), 7 * 24 * 60));
        }

        [Fact]
        public void BglSectionReadsItsHeaderAndSubsectionTable()
        {
            // Builds a buffer with the section header at offset 40, holding the type, a value that
            // is not asserted, the subsection count, the offset and the subsection size.
            byte[] data = new byte[200];
            Action<int, int> put = (offset, value) => BitConverter.GetBytes(value).CopyTo(data, offset);
            put(40, 0x3);
            put(44, 0x7777);
            put(48, 2);
            put(52, 100);
            put(56, 32);
            // The subsection table is read at 108 and 124: 8 and 24 bytes past the Offset of 100,
            // one 16-byte step apart.
            put(108, 500);
            put(124, 700);

            // The second argument is where the header starts within data.
            BGLSection section = new BGLSection(data, 40);

            Assert.Equal(3, section.Type);
            Assert.Equal(2, section.SubsectionCount);
            Assert.Equal(100, section.Offset);
            Assert.Equal(32, section.SubsectionSize);
            Assert.Equal(new[] { 500, 700 }, section.SubsectionOffsets);
            Assert.Equal("Type: 3 Offset: 100", section.ToString());
        }

        [Fact]
        public void SceneryPathPrefersASceneryFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "galtara-scenery-" + Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            // Without a scenery subfolder the root itself is returned; once the subfolder is
            // created, it is returned instead.
            Assert.Equal(root, SceneryDirectory.GetPath(root));
            Directory.CreateDirectory(Path.Combine(root, "scenery"));
            Assert.Equal(Path.Combine(root, "scenery"), SceneryDirectory.GetPath(root));
        }

        [Fact]
        public void FltsimKeysAndTheirNames()
        {
            // Get returns 19 distinct keys, and each key's lowercased name converts back to it, so
            // FromString ignores case. Unknown text throws ArgumentException instead of giving a
            // default.
            Assert.Equal(19, FltsimKeys.Get().Distinct().Count());
            Assert.All(FltsimKeys.Get(), key => Assert.Equal(key, FltsimKeyConverter.FromString(key.ToString().ToLower())));
            Assert.Equal(FltsimKey.UI_VARIATION, FltsimKeyConverter.FromString("Ui_Variation"));
            Assert.Throws<ArgumentException>(() => FltsimKeyConverter.FromString("no_such_key"));
        }
    }
}
