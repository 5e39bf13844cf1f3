/*
 * Holds one crown rush window, serialized to prefs as JSON by CrownRushManager. The constructor
 * sets EndTime to the manager's Now plus the event span, and NextStartTime to EndTime plus the
 * gap. With 1440 and 1400, the window ends 24 hours after creation and the next may start 1400
 * minutes later. Both checks compare against the manager's Now.
 */
using System;

namespace Welrinor.CrownRush
{
    public class CrownRushModel
    {
        public bool IsIntroShown;
        public int CurrentStreak;
        public DateTime EndTime;
        public DateTime NextStartTime;
        public CrownRushModel(double eventTimeSpanMin, double timeBetweenTwoEventsMin)
        {
            CurrentStreak = 0;
            EndTime = WelrinorSingleton<CrownRushManager>.Instance.Now.Add(TimeSpan.FromMinutes(eventTimeSpanMin));
            NextStartTime = EndTime.Add(TimeSpan.FromMinutes(timeBetweenTwoEventsMin));
        }

        public bool IsLive()
        {
            return WelrinorSingleton<CrownRushManager>.Instance.Now < EndTime;
        }

        public TimeSpan GetRemainingTime()
        {
            return EndTime - WelrinorSingleton<CrownRushManager>.Instance.Now;
        }
    }
}
