/*
 * Converts raw database field values to .NET types, substituting a default for DBNull, and parses
 * date text with one exact format chosen once per process. The static constructor finds that
 * format by formatting the current time with the current culture and testing candidate patterns
 * until one parses it back. If none fits, it logs and rethrows, so the type cannot be initialised
 * and each later use fails. DateTimeOr relies on the chosen format; the other helpers use Convert
 * or plain casts.
 */
using System;
using System.Globalization;

namespace Quavilor.Shared.Apps.Tools
{
    public static class TypeMappingsHelper
    {
        /// <summary>
        /// Set as each candidate is tried, so after a successful search it holds the pattern that
        /// matched.
        /// </summary>
        private static string _dateTimeParseExactFormat;

        static TypeMappingsHelper()
        {
            try
            {
                FindDateTimeParseExactFormat(DateTime.Now);
            }
            catch (Exception ex)
            {
                Log.Perserve(ex);
                throw (ex);
            }
        }


        /// <summary>
        /// Parses with the invariant culture and accepts the pattern only if the result matches
        /// compareDate to the second. A pattern that parses but swaps day and month, or drops the
        /// time, is rejected this way. Parse errors are logged and count as no match.
        /// </summary>
        private static bool TryDateTimeParseExactFormat(string value, string format, ref DateTime dt, DateTime compareDate)
        {
            try
            {
                dt = DateTime.ParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None);

                if (dt.Day == compareDate.Day &&
                   dt.Month == compareDate.Month &&
                   dt.Year == compareDate.Year &&
                   dt.Hour == compareDate.Hour &&
                   dt.Minute == compareDate.Minute &&
                   dt.Second == compareDate.Second)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Perserve(ex);
            }

            return false;
        }

        private static bool FindDateTimeParseExactFormat(object compareField)
        {
            // Milliseconds are cut because DateTime.ToString() does not print them, and the
            // comparison stops at seconds.
            DateTime dtx = Convert.ToDateTime(compareField);
            DateTime ydto = new DateTime(dtx.Year, dtx.Month, dtx.Day, dtx.Hour, dtx.Minute, dtx.Second);
            string refDate = ydto.ToString();
            DateTime newdto = DateTime.MinValue;

            // UI culture patterns are tried first, then the formatting culture's, then fixed
            // patterns, and the first that round-trips refDate wins. Short patterns without a time
            // part fail because ParseExact must consume the whole string.
            var formatsUI = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.GetAllDateTimePatterns();
            var formats = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns();

            foreach (var format in formatsUI)
            {
                _dateTimeParseExactFormat = format;
                if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
                {
                    return true;
                }
            }

            foreach (var format in formats)
            {
                _dateTimeParseExactFormat = format;
                if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
                {
                    return true;
                }
            }

            _dateTimeParseExactFormat = "yyyy-MM-dd HH:mm:ss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            _dateTimeParseExactFormat = "yyyy-dd-MM HH:mm:ss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            _dateTimeParseExactFormat = "yyyyMMddHHmmss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            _dateTimeParseExactFormat = "yyyyddMMHHmmss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            _dateTimeParseExactFormat = "dd.MM.yyyy HH:mm:ss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            _dateTimeParseExactFormat = "MM.dd.yyyy HH:mm:ss";
            if (TryDateTimeParseExactFormat(refDate, _dateTimeParseExactFormat, ref newdto, dtx))
            {
                return true;
            }

            // No candidate matched; the message holds the formatted time and the last pattern
            // tried.
            throw new Exception($"DateConvertor  [{refDate}] {_dateTimeParseExactFormat}");
        }

        /// <summary>
        /// Each ...Or pair returns false, zero or an empty value (or def_value) for DBNull, and
        /// otherwise calls Convert, which parses strings with the current culture.
        /// </summary>
        public static bool BoolOr(object field)
        {
            bool value = Convert.IsDBNull(field) ? false : Convert.ToBoolean(field);
            return value;
        }

        public static bool BoolOr(object field, bool def_value)
        {
            bool value = Convert.IsDBNull(field) ? def_value : Convert.ToBoolean(field);
            return value;
        }

        public static byte ByteOr(object field)
        {
            byte value = Convert.IsDBNull(field) ? (byte)0 : Convert.ToByte(field);
            return value;
        }

        public static byte ByteOr(object field, byte def_value)
        {
            byte value = Convert.IsDBNull(field) ? def_value : Convert.ToByte(field);
            return value;
        }

        /// <summary>
        /// Blank or whitespace text is treated as DBNull, so "  " gives 0 instead of reaching
        /// Convert.ToInt16; the def_value overload below has no such step.
        /// </summary>
        public static Int16 Int16Or(object field)
        {
            if (field != null && string.IsNullOrWhiteSpace(field.ToString()))
            {
                field = DBNull.Value;
            }

            Int16 value = Convert.IsDBNull(field) ? (Int16)0 : Convert.ToInt16(field);
            return value;
        }

        public static Int16 Int16Or(object field, Int16 def_value)
        {
            Int16 value = Convert.IsDBNull(field) ? def_value : Convert.ToInt16(field);
            return value;
        }

        /// <summary>
        /// Same blank-text rule as Int16Or: "" or " " gives 0.
        /// </summary>
        public static int Int32Or(object field)
        {
            if (field != null && string.IsNullOrWhiteSpace(field.ToString()))
            {
                field = DBNull.Value;
            }

            int value = Convert.IsDBNull(field) ? 0 : Convert.ToInt32(field);
            return value;
        }

        public static int Int32Or(object field, int def_value)
        {
            int value = Convert.IsDBNull(field) ? def_value : Convert.ToInt32(field);
            return value;
        }

        public static Int64 Int64Or(object field)
        {
            Int64 value = Convert.IsDBNull(field) ? 0 : Convert.ToInt64(field);
            return value;
        }

        public static Int64 Int64Or(object field, Int64 def_value)
        {
            Int64 value = Convert.IsDBNull(field) ? def_value : Convert.ToInt64(field);
            return value;
        }

        /// <summary>
        /// Same blank-text rule as Int16Or, giving 0.
        /// </summary>
        public static decimal DecimalOr(object field)
        {
            if (field != null && string.IsNullOrWhiteSpace(field.ToString()))
            {
                field = DBNull.Value;
            }

            decimal value = Convert.IsDBNull(field) ? 0 : Convert.ToDecimal(field);
            return value;
        }

        public static decimal DecimalOr(object field, decimal def_value)
        {
            decimal value = Convert.IsDBNull(field) ? def_value : Convert.ToDecimal(field);
            return value;
        }

        public static float FloatOr(object field)
        {
            float value = Convert.IsDBNull(field) ? 0 : Convert.ToSingle(field);
            return value;
        }

        public static float FloatOr(object field, float def_value)
        {
            float value = Convert.IsDBNull(field) ? def_value : Convert.ToSingle(field);
            return value;
        }

        public static Double DoubleOr(object field)
        {
            Double value = Convert.IsDBNull(field) ? 0 : Convert.ToDouble(field);
            return value;
        }

        public static Double DoubleOr(object field, Double def_value)
        {
            Double value = Convert.IsDBNull(field) ? def_value : Convert.ToDouble(field);
            return value;
        }

        /// <summary>
        /// DBNull.ToString() is empty, so ParseExact fails and the catch returns DateTime.MinValue.
        /// Non-empty text that does not match the detected format is rethrown. field must not be
        /// null, since ToString is called on it.
        /// </summary>
        public static DateTime DateTimeOr(object field)
        {
            var dtx = DateTime.Now;
            try
            {
                // Parsing uses the invariant culture with the detected pattern, so the text must
                // be laid out like the current culture's DateTime.ToString() output.
                dtx = DateTime.ParseExact(field.ToString(), _dateTimeParseExactFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);

                dtx = Convert.IsDBNull(field) ? DateTime.MinValue : dtx;
            }
            catch
            {
                if (string.IsNullOrEmpty(field.ToString()))
                {
                    dtx = DateTime.MinValue;
                }
                else
                {
                    throw;
                }
            }

            return dtx;
        }

        /// <summary>
        /// Same flow as DateTimeOr(object), with def_value in place of DateTime.MinValue.
        /// </summary>
        public static DateTime DateTimeOr(object field, DateTime def_value)
        {
            var dtx = DateTime.Now;
            try
            {
                dtx = DateTime.ParseExact(field.ToString(), _dateTimeParseExactFormat, CultureInfo.InvariantCulture, DateTimeStyles.None);

                dtx = Convert.IsDBNull(field) ? def_value : dtx;
            }
            catch
            {
                if (string.IsNullOrEmpty(field.ToString()))
                {
                    dtx = def_value;
                }
                else
                {
                    throw;
                }
            }

            return dtx;
        }

        /// <summary>
        /// Numbers in invariant notation are read as OLE Automation dates, so "45000.5" is day
        /// 45000 at noon. Other text, such as a comma decimal, goes to Convert.ToDateTime with the
        /// current culture.
        /// </summary>
        public static DateTime DateTimePossibleOADateOr(object field)
        {
            DateTime dtx = DateTime.MinValue;

            if (Convert.IsDBNull(field))
            {
                return dtx;
            }

            Double doubleTryIsDbOle;
            if (Double.TryParse(field.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out doubleTryIsDbOle))
            {
                return DateTime.FromOADate(doubleTryIsDbOle);
            }

            return Convert.ToDateTime(field);
        }

        public static string StringOr(object field)
        {
            string value = Convert.IsDBNull(field) ? string.Empty : Convert.ToString(field);
            return value;
        }

        public static string StringOr(object field, string def_value)
        {
            string value = Convert.IsDBNull(field) ? def_value : Convert.ToString(field);
            return value;
        }

        /// <summary>
        /// Returns the text between the first strStart and the first strEnd after it. It returns ""
        /// when either is missing or strEnd only occurs earlier. Example ("a[b]c", "[", "]"): Start
        /// = 1 + 1 = 2, End = 3, result "b".
        /// </summary>
        public static string StringBetween(string strSource, string strStart, string strEnd)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start = strSource.IndexOf(strStart, 0) + strStart.Length;
                int End = strSource.IndexOf(strEnd, Start);
                return End < 0 ? "" : strSource.Substring(Start, End - Start);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// DBNull gives an empty array; anything else must already be a byte[], or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static byte[] ByteArrayOr(object field)
        {
            return Convert.IsDBNull(field) ? new byte[0] : (byte[])field;
        }
    }
}
