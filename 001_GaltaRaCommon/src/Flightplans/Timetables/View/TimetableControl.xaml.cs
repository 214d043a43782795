/*
 * Shows one Timetable as a grid in a WPF user control, names the hub above it, and exports the
 * timetable on a button click. The constructor stores the timetable, the time zone choice and the
 * two code-system choices (airports and aircraft types) in fields. It then loads the XAML, fills
 * the hub label and calls updateDataGrid. updateDataGrid rebuilds every column from those fields,
 * picking binding paths by ICAO or IATA and by UTC, local summer or local winter time, and binds
 * timetable.Entries last. The export handler passes the same three settings to the save method
 * that isBetaToolBox selects.
 */
using GaltaRa.Common.Aviation.Organisations;
using GaltaRa.Common.Environment.DateTime;
using GaltaRa.Common.Flightplans.AIGFP;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace GaltaRa.Common.Flightplans.Timetables.View
{
    public partial class TimetableControl : UserControl
    {
        

        /// <summary>
        /// These fields are set once in the constructor and read by updateDataGrid and the export
        /// handler; nothing here changes them afterwards.
        /// </summary>
        private Timetable timetable;
        private Timezones timeformat;
        private AVIATION_ORGANISATION aviationCodes_airports, aviationCodes_aircraft;
        /// <summary>
        /// Read only when the export button is clicked, so it may be set after construction; false
        /// selects saveToCSV, true selects saveToSCT.
        /// </summary>
        public bool isBetaToolBox { get; set; } = false;

        public TimetableControl(Timetable timetable, Timezones timeformat, AVIATION_ORGANISATION aviationCodes_airports, AVIATION_ORGANISATION aviationCodes_aircraft)
        {
            this.timetable = timetable;
            this.timeformat = timeformat;
            this.aviationCodes_airports = aviationCodes_airports;
            this.aviationCodes_aircraft = aviationCodes_aircraft;

            // This must run before textBlockHub and dataGrid are touched, because
            // InitializeComponent loads the XAML that creates these named elements. The fields are
            // assigned first because updateDataGrid reads them.
            InitializeComponent();

            // Only IATA and ICAO set the hub label; any other value leaves it as the XAML defines
            // it. The empty catch blocks mean that any exception while reading the hub, such as a
            // null Hub, leaves the label unset instead of failing construction.
            switch (aviationCodes_airports)
            {
                case AVIATION_ORGANISATION.IATA:
                    try
                    {
                        textBlockHub.Text = "Hub: " + timetable.Hub.IATA + " - " + timetable.Hub.Name;
                    }
                    catch { }
                    break;
                case AVIATION_ORGANISATION.ICAO:
                    try
                    {
                        textBlockHub.Text = "Hub: " + timetable.Hub.ICAO + " - " + timetable.Hub.Name;
                    }
                    catch { }
                    break;
                default:
                    break;
            }

            updateDataGrid();
        }

        private void updateDataGrid()
        {
            // Clearing ItemsSource and the columns first lets the method run again without adding
            // duplicate columns; ItemsSource is assigned again only after all columns exist.
            dataGrid.ItemsSource = null;
            dataGrid.Columns.Clear();

            DataGridTextColumn textColumn_AC_NUF = new DataGridTextColumn();
            textColumn_AC_NUF.Header = "AC#";
            // Binding paths are resolved against each entry of timetable.Entries at runtime, so a
            // path the entry type lacks shows an empty cell rather than throwing.
            textColumn_AC_NUF.Binding = new Binding("Aircraft.AC_Number");
            dataGrid.Columns.Add(textColumn_AC_NUF);

            DataGridTextColumn textColumn_ARILINE = new DataGridTextColumn();
            textColumn_ARILINE.Header = "Airline";
            textColumn_ARILINE.Binding = new Binding("Airline");
            dataGrid.Columns.Add(textColumn_ARILINE);

            DataGridTextColumn textColumn_FLIGHT = new DataGridTextColumn();
            textColumn_FLIGHT.Header = "Flight#";
            textColumn_FLIGHT.Binding = new Binding("Flight");
            dataGrid.Columns.Add(textColumn_FLIGHT);

            DataGridTextColumn textColumn_ORIGIN = new DataGridTextColumn();
            textColumn_ORIGIN.Header = "Origin";
            // Any value other than ICAO falls to the IATA path for origin and destination, unlike
            // the hub label, which stays unset for values other than IATA and ICAO.
            if (aviationCodes_airports == AVIATION_ORGANISATION.ICAO)
            {
                textColumn_ORIGIN.Binding = new Binding("Origin.ICAO");
            }
            else
            {
                textColumn_ORIGIN.Binding = new Binding("Origin.IATA");
            }
            dataGrid.Columns.Add(textColumn_ORIGIN);

            DataGridTextColumn textColumn_DESTINATION = new DataGridTextColumn();
            textColumn_DESTINATION.Header = "Destination";
            if (aviationCodes_airports == AVIATION_ORGANISATION.ICAO)
            {
                textColumn_DESTINATION.Binding = new Binding("Destination.ICAO");
            }
            else
            {
                textColumn_DESTINATION.Binding = new Binding("Destination.IATA");
            }
            dataGrid.Columns.Add(textColumn_DESTINATION);

            DataGridTextColumn textColumn_STD = new DataGridTextColumn();
            textColumn_STD.Header = "STD";
            // Hour and minute are bound separately and merged by StringFormat, which a
            // MultiBinding without a converter needs in order to produce text; hour 7 and minute 5
            // show as "07:05". If timeformat is none of the three handled values, the column gets
            // no binding and its cells stay empty, and the same holds for STA and both day
            // columns.
            if (timeformat == Timezones.UTC)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("DepartureTime_UTC.Hour"));
                bindTime.Bindings.Add(new Binding("DepartureTime_UTC.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STD.Binding = bindTime;
            }
            else if (timeformat == Timezones.LOCAL_SUMMER)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("DepartureTime_Summer.Hour"));
                bindTime.Bindings.Add(new Binding("DepartureTime_Summer.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STD.Binding = bindTime;
            }
            else if (timeformat == Timezones.LOCAL_WINTER)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("DepartureTime_Winter.Hour"));
                bindTime.Bindings.Add(new Binding("DepartureTime_Winter.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STD.Binding = bindTime;
            }
            dataGrid.Columns.Add(textColumn_STD);

            DataGridTextColumn textColumn_STA = new DataGridTextColumn();
            textColumn_STA.Header = "STA";
            if (timeformat == Timezones.UTC)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("ArrivalTime_UTC.Hour"));
                bindTime.Bindings.Add(new Binding("ArrivalTime_UTC.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STA.Binding = bindTime;
            }
            else if (timeformat == Timezones.LOCAL_SUMMER)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("ArrivalTime_Summer.Hour"));
                bindTime.Bindings.Add(new Binding("ArrivalTime_Summer.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STA.Binding = bindTime;
            }
            else if (timeformat == Timezones.LOCAL_WINTER)
            {
                MultiBinding bindTime = new MultiBinding();
                bindTime.Bindings.Add(new Binding("ArrivalTime_Winter.Hour"));
                bindTime.Bindings.Add(new Binding("ArrivalTime_Winter.Minute"));
                bindTime.StringFormat = "{0:00}:{1:00}";

                textColumn_STA.Binding = bindTime;
            }
            dataGrid.Columns.Add(textColumn_STA);

            DataGridTextColumn textColumn_DAY_DEP = new DataGridTextColumn();
            textColumn_DAY_DEP.Header = "Day (dep)";
            // Shows the Day member of the same time value the STD column uses, so the departure
            // time and day stay in one time zone.
            if(timeformat == Timezones.UTC)
            {
                textColumn_DAY_DEP.Binding = new Binding("DepartureTime_UTC.Day");
            }
            else if (timeformat == Timezones.LOCAL_SUMMER)
            {
                textColumn_DAY_DEP.Binding = new Binding("DepartureTime_Summer.Day");
            }
            else if (timeformat == Timezones.LOCAL_WINTER)
            {
                textColumn_DAY_DEP.Binding = new Binding("DepartureTime_Winter.Day");
            }
            dataGrid.Columns.Add(textColumn_DAY_DEP);

            DataGridTextColumn textColumn_ACTYPE = new DataGridTextColumn();
            textColumn_ACTYPE.Header = "Aircraft Type";
            // Aircraft type codes follow the separate aircraft setting, so the grid can show ICAO
            // airports alongside IATA type codes; values other than ICAO fall back to IATA.
            if (aviationCodes_aircraft == AVIATION_ORGANISATION.ICAO)
            {
                textColumn_ACTYPE.Binding = new Binding("Aircraft.DBEntry.ICAO");
            }
            else
            {
                textColumn_ACTYPE.Binding = new Binding("Aircraft.DBEntry.IATA");
            }
            dataGrid.Columns.Add(textColumn_ACTYPE);

            DataGridTextColumn textColumn_TAIL = new DataGridTextColumn();
            textColumn_TAIL.Header = "Registration";
            textColumn_TAIL.Binding = new Binding("Registration");
            dataGrid.Columns.Add(textColumn_TAIL);

            DataGridTextColumn textColumn_DAY_ARR = new DataGridTextColumn();
            textColumn_DAY_ARR.Header = "Day (arr)";
            if (timeformat == Timezones.UTC)
            {
                textColumn_DAY_ARR.Binding = new Binding("ArrivalTime_UTC.Day");
            }
            else if (timeformat == Timezones.LOCAL_SUMMER)
            {
                textColumn_DAY_ARR.Binding = new Binding("ArrivalTime_Summer.Day");
            }
            else if (timeformat == Timezones.LOCAL_WINTER)
            {
                textColumn_DAY_ARR.Binding = new Binding("ArrivalTime_Winter.Day");
            }
            dataGrid.Columns.Add(textColumn_DAY_ARR);

            // Assigned last so that rows are generated against the finished column set.
            dataGrid.ItemsSource = timetable.Entries;
        }

        private void buttonExcel_Click(object sender, RoutedEventArgs e)
        {
            // Both exports receive the same three settings that drive the grid columns.
            if (isBetaToolBox)
            {
                timetable.saveToSCT(timeformat, aviationCodes_airports, aviationCodes_aircraft);
            }
            else
            {
                timetable.saveToCSV(timeformat, aviationCodes_airports, aviationCodes_aircraft);
            }
        }
    }
}
