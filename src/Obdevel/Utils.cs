/*
 * Static helpers for a device size check, number and duration formatting, Unix-epoch timestamps,
 * list shuffling and Unity rich-text tags. The members are independent. The only shared state is a
 * number format that FormatNumber creates on first use and an epoch value that both timestamp
 * methods read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Obdevel
{
    public static class Utils
    {

        /// <summary>
        /// These are seconds in a day (86400) and in an hour, for use with the second-based
        /// timestamps below.
        /// </summary>
        public static readonly int DAY = 3600 * 24;
        public static readonly int HOUR = 3600;
        private static System.Globalization.NumberFormatInfo _numberFormat;
        /// <summary>
        /// On Android and iOS it computes the screen diagonal in inches from pixels and dpi and
        /// counts 6 or more as a tablet; for example, 1536x2048 at 264 dpi gives about 9.7. Every
        /// other platform returns true.
        /// </summary>
        public static bool IsTablet()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                float screenWidth = Screen.width / Screen.dpi;
                float screenHeight = Screen.height / Screen.dpi;
                float sizeInInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

                if (sizeInInches >= 6)
                    return true;
                return false;
            }

            return true;

        }

        public static string FormatNumber(int p_value)
        {

            // The "#,#" pattern prints no digits for zero, so zero is returned directly.
            if (p_value == 0)
                return "0";

            // The format is built once from a copy of the invariant format with a space as group
            // separator, so 1234567 becomes "1 234 567".
            if (_numberFormat == null)
            {
                _numberFormat = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
                _numberFormat.NumberGroupSeparator = " ";
            }

            return p_value.ToString("#,#", _numberFormat);
        }

        /// <summary>
        /// It uses the two largest nonzero units and pads the second: 3725 seconds gives "1h02m",
        /// 125 gives "2m05s", and 42 gives "42s".
        /// </summary>
        public static string FormatTime(int p_seconds)
        {

            System.TimeSpan span = System.TimeSpan.FromSeconds(p_seconds);

            if (span.Hours > 0)
            {
                return string.Format("{0}h{1:D2}m", span.Hours, span.Minutes);
            }
            else if (span.Minutes > 0)
            {
                return string.Format("{0}m{1:D2}s", span.Minutes, span.Seconds);
            }
            return string.Format("{0}s", span.Seconds);
        }

        /// <summary>
        /// It strips "iPhone OS " and parses the text before the first dot, so "iPhone OS 12.1"
        /// gives 12. If parsing fails, TryParse leaves 0, replacing the initial -1.
        /// </summary>
        public static float iOSVersion
        {
            get
            {
                float version = -1f;
                string v = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
                int dot = v.IndexOf('.');
                float.TryParse(dot > 0 ? v.Substring(0, dot) : v, out version);
                return version;
            }
        }

        static System.DateTime _epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        /// <summary>
        /// Timestamp in seconds.
        /// </summary>
        public static int Timestamp()
        {
            // This is whole seconds since the Unix epoch in UTC; the cast drops the fraction.
            double ts = (System.DateTime.UtcNow - _epochStart).TotalSeconds;
            return (int)ts;
        }

        /// <summary>
        /// This is the same epoch difference as Timestamp but keeps the fractional seconds.
        /// </summary>
        public static double TimestampDouble(bool p_useOffset = true)
        {
            double ts = (System.DateTime.UtcNow - _epochStart).TotalSeconds;
            return ts;
        }

        /// <summary>
        /// Randomizes the order of elements in a list.
        /// </summary>
        /// <param name="list">List to randomize</param>
        public static void Shuffle<T>(IList<T> list)
        {

            // A new System.Random is made on each call, so SetRandomSeed has no effect on this
            // shuffle.
            System.Random rnd = new System.Random();
            int n = list.Count;

            // This is a Fisher-Yates shuffle: n walks down from Count-1 to 1, swapping slot n with
            // a random slot from 0 to n. Empty and one-element lists are left unchanged.
            while (n > 1)
            {
                n--;

                int k = rnd.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;

            }
        }

        public static void SetRandomSeed(int seed)
        {
            // Only UnityEngine.Random is seeded, which makes its later sequence repeat for the
            // same seed.
            Random.InitState(seed);
        }

        public static System.DateTime LinuxEpochToDateTime(int p_unixTime)
        {
            // This is the inverse of Timestamp: it returns the UTC moment that many seconds after
            // the epoch.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(p_unixTime);
        }

        public static long DateTimeToTimestamp(System.DateTime p_input)
        {
            // The difference from the epoch is cut toward zero by the cast to long.
            var result = (p_input - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
            return (long)result;
        }

        public static string GetHexStringFromColor(Color p_color)
        {
            // Each channel is scaled to 0 to 255 and truncated, so 0.5 becomes 127 ("7F"). Alpha
            // is dropped.
            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)(p_color.r * 255), (int)(p_color.g * 255), (int)(p_color.b * 255));
        }

        public static string GetColorString(Color p_color, string p_text)
        {
            // The text is wrapped in a rich-text color tag built from the hex string above.
            return "<color=" + Utils.GetHexStringFromColor(p_color) + ">" + p_text + "</color>";
        }

        public static string GetSizeString(int p_size, string p_text)
        {
            // For example, size 40 gives "<size=40>text</size>".
            return "<size=" + p_size.ToString() + ">" + p_text + "</size>";
        }
    }
}
