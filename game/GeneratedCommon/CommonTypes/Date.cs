/*
 * Represents a calendar date as separate year, month and day fields, with value equality and
 * chronological ordering. The constructors and property setters store values without checking
 * them, so a Date can hold impossible dates such as the default 0/0/0. IsValid is the check, and
 * it uses DayOfMonth for month lengths. Conversion to and from System.DateTime lets AddDays reuse
 * the framework's calendar arithmetic, which requires a valid date.
 */
#pragma warning disable 109

using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;
using GeneratedCommon.CommonTypes;
using Perf = GeneratedCommon.Perf.Serialization;
namespace GeneratedCommon.CommonTypes
{
    /////////////////////////////////////////////////////////////////////////////
    // 要素型: 日付（from 金融共通型）
    /////////////////////////////////////////////////////////////////////////////
    public partial struct Date : System.IEquatable<Date>, System.IComparable, System.IComparable<Date>, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.Perf.Serialization.ISerializable
    {
        const short ValidMinYear = 1;

        const short ValidMaxYear = 9999;

        const byte ValidMinMonth = 1;

        const byte ValidMaxMonth = 12;

        const byte ValidMinDay = 1;

        private short _Year;

        private byte _Month;

        private byte _Day;

        /// <summary>
        /// Returns the number of days in a month, with February following the Gregorian leap rule:
        /// year 2024 gives 29 and 1900 gives 28. Any month not listed below, including out-of-range
        /// values such as 0 or 13, falls through to 30, so the month must be validated first.
        /// </summary>
        static int DayOfMonth(int year, int month)
        {
            if (month == 2)
            {
                if (System.DateTime.IsLeapYear(year))
                {
                    return 29;
                }

                return 28;
            }

            switch (month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
            }

            return 30;
        }


        /// <summary>妥当性チェック</summary>
        public static bool IsValid(short year, byte month, byte day)
        {
            // Year and month are checked before DayOfMonth so that it only ever sees a year in 1
            // to 9999, which DateTime.IsLeapYear accepts, and a month in 1 to 12.
            if (year < 1 || year > 9999)
            {
                return false;
            }

            if (month < 1 || month > 12)
            {
                return false;
            }

            if (day < 1)
            {
                return false;
            }

            // Example: 2023, 2, 29 passes every range check but fails here because
            // DayOfMonth(2023, 2) returns 28.
            if (day > DayOfMonth(year, month))
            {
                return false;
            }

            return true;
        }

        /// <summary>妥当性チェック</summary>
        public bool IsValid()
        {
            return IsValid(Year, Month, Day);
        }

        /// <summary>Convert from .Net DateTime</summary>
        public Date(DateTime dateTime)
            : this((short)dateTime.Year, (byte)dateTime.Month, (byte)dateTime.Day)
        {
        }

        /// <summary>オブジェクトを等値比較.実装</summary>
        /// <param name="other">比較対象</param>
        public bool Equals(Date other)
        {
            if (_Year != other._Year || _Month != other._Month || _Day != other._Day)
            {
                return false;
            }

            return true;
        }

        /// <summary>オブジェクトを等値比較.実装</summary>
        /// <param name="obj">比較対象</param>
        public override bool Equals(object obj)
        {
            // A null or a boxed value of any other type is never equal to a Date.
            if (!(obj is Date))
            {
                return false;
            }

            return Equals((Date)obj);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each step is (hash * 397) ^ next field,
            // mixing the year, month and day in that order.
            int hashCode = _Year.GetHashCode();
            hashCode = hashCode * 397 ^ _Month.GetHashCode();
            hashCode = hashCode * 397 ^ _Day.GetHashCode();
            return hashCode;
        }

        /// <summary>オブジェクトを順序比較.実装</summary>
        /// <param name="other">比較対象</param>
        public int CompareTo(Date other)
        {
            int tmp;
            // Fields are compared in year, month, day order, so for valid dates the result follows
            // calendar order; only the sign of the result is meaningful.
            tmp = _Year.CompareTo(other._Year);
            if (tmp != 0)
            {
                return tmp;
            }

            tmp = _Month.CompareTo(other._Month);
            if (tmp != 0)
            {
                return tmp;
            }

            tmp = _Day.CompareTo(other._Day);
            if (tmp != 0)
            {
                return tmp;
            }

            return 0;
        }

        public int CompareTo(object obj)
        {
            Date other;
            if (obj == null)
            {
                // Null sorts before every Date; any object that is not a Date throws
                // ArgumentException.
                return 1;
            }

            if (!(obj is Date))
            {
                throw new ArgumentException();
            }
            else
            {
                other = (Date)obj;
            }

            return CompareTo(other);
        }

        /// <summary>等値比較演算子.オーバーロード</summary>
        public static bool operator ==(Date a, Date b)
        {
            return a.Equals(b);
        }

        /// <summary>不等値比較演算子.オーバーロード</summary>
        public static bool operator !=(Date a, Date b)
        {
            return !a.Equals(b);
        }

        /// <summary>小なり演算子.オーバーロード</summary>
        public static bool operator <(Date a, Date b)
        {
            return a.CompareTo(b) < 0;
        }

        /// <summary>より大演算子.オーバーロード</summary>
        public static bool operator >(Date a, Date b)
        {
            return a.CompareTo(b) > 0;
        }

        /// <summary>小なりイコール演算子.オーバーロード</summary>
        public static bool operator <=(Date a, Date b)
        {
            return a.CompareTo(b) <= 0;
        }

        /// <summary>より大きいイコール演算子.オーバーロード</summary>
        public static bool operator >=(Date a, Date b)
        {
            return a.CompareTo(b) >= 0;
        }

        /// <summary>Convert to .Net DateTime</summary>
        public DateTime ToDateTime()
        {
            // DateTime throws ArgumentOutOfRangeException when the fields do not form a valid
            // date, including the default 0/0/0.
            return new DateTime(Year, Month, Day);
        }

        /// <summary>
        /// Add days
        /// </summary>
        /// <param name="days">days</param>
        public Date AddDays(int days)
        {
            // Day arithmetic goes through DateTime, so month and year boundaries roll over:
            // 2024-02-28 plus 2 days gives 2024-03-01, and negative values move backwards.
            return new Date(ToDateTime().AddDays(days));
        }

        /// <summary>年</summary>
        public short Year
        {
            get
            {
                return _Year;
            }

            set
            {
                // Setters store any value without validation; call IsValid before relying on the
                // date being real.
                _Year = value;
            }
        }

        /// <summary>月</summary>
        public byte Month
        {
            get
            {
                return _Month;
            }

            set
            {
                _Month = value;
            }
        }

        /// <summary>日</summary>
        public byte Day
        {
            get
            {
                return _Day;
            }

            set
            {
                _Day = value;
            }
        }

        /// <summary>コンストラクタ:初期値指定.自動生成</summary>
        public Date(short year = default(short), byte month = default(byte), byte day = default(byte))
        {
            // There is no validation here either, so new Date() and default(Date) both hold 0/0/0,
            // which IsValid rejects.
            _Year = year;
            _Month = month;
            _Day = day;
        }
    }
}

#pragma warning restore 109
