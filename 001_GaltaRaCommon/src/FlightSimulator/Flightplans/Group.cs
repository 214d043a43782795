/*
 * Groups registrations under a name and reports utilization figures over the scheduled ones,
 * recomputing each figure on every read from the mutable Registrations list.
 */
using System.Collections.Generic;
using System.Linq;

namespace GaltaRa.Common.FlightSimulator.Flightplans
{
    public class Group
    {
        public string Name { get; private set; }

        public List<Registration> Registrations { get; } = new List<Registration>();

        public double MinUtilization
        {
            get
            {
                // Starting at 100 means a group with no scheduled registrations reports 100 as its
                // minimum.
                double min = 100;

                foreach (Registration reg in Registrations)
                {
                    if (reg is Registration_Schedule sch && min >= sch.Utilization)
                        min = sch.Utilization;
                }

                return min;
            }
        }

        public double MaxUtilization
        {
            get
            {
                // Starting at 0 means a group without scheduled registrations reports 0 as its
                // maximum.
                double max = 0;

                foreach (Registration reg in Registrations)
                {
                    if (reg is Registration_Schedule sch && max <= sch.Utilization)
                        max = sch.Utilization;
                }

                return max;
            }
        }

        public double Utilization
        {
            get
            {
                double val = 0;
                foreach (Registration reg in Registrations)
                {
                    if (reg is Registration_Schedule)
                    {
                        val += (reg as Registration_Schedule).Utilization;
                    }
                }

                // Divides by all registrations, not only scheduled ones: schedules at 60 and 80
                // plus one other registration give 140/3 ≈ 46.7, and an empty list gives 0/0,
                // which is NaN.
                return val / Registrations.Count();
            }
        }

        public Group(string name)
        {
            Name = name;
        }
    }
}
