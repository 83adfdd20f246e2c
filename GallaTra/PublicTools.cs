using GallaTra.Codes;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

public static class PublicTools
{
    /// <summary>
    /// برگرداندن مقدار گذرواژه ایجاد شده 
    /// </summary>
    /// <param name="InputStr"></param>
    /// <returns></returns>
    public static string HashPassword(string InputStr)
    {
        try
        {
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] plainBytes = System.Text.Encoding.ASCII.GetBytes(InputStr);
            byte[] hashBytes = md5.ComputeHash(plainBytes);

            StringBuilder s = new StringBuilder(hashBytes.Length * 2 + hashBytes.Length / 8);
            for (int i = 0; i <= hashBytes.Length - 1; i++)
            {
                // Formatting a single byte yields two uppercase hex digits with no dash.
                s.Append(System.BitConverter.ToString(hashBytes, i, 1));
            }
            var hexString = "{" + s.ToString().TrimEnd(' ') + "}";
            // The result is 20 characters taken at fixed offsets from the 32 hex digits between
            // the braces. Any change to the offsets gives a different output for the same input.
            string s2 = hexString.Substring(1, 2) + hexString.Substring(30, 2) + hexString.Substring(18, 2) + hexString.Substring(5, 2) + hexString.Substring(11, 2) + hexString.Substring(27, 5) + hexString.Substring(21, 5);
            return s2;
        }
        catch
        {
            // Any failure, such as a null input, yields "0" instead of a hash.
            return "0";
        }
    }

    /// <summary>
    /// برگرداندن نتیجه درخواست سرور
    /// دکمه تا پایان درخواست غیرفعال است و خطا مقدار پیش فرض برمیگرداند
    /// </summary>
    /// <param name="button"></param>
    /// <param name="call"></param>
    /// <returns></returns>
    public static async Task<T> CallServerAsync<T>(Button button, Func<Task<T>> call)
    {
        button.IsEnabled = false;
        try
        {
            return await call();
        }
        catch
        {
            // Exceptions are swallowed, so callers cannot tell a failed call from one that
            // returned the default, which is null or zero.
            return default(T);
        }
        finally
        {
            // The button is re-enabled even when the call throws.
            button.IsEnabled = true;
        }
    }

    /// <summary>
    /// برگرداندن تاریخ به شمسی
    /// </summary>
    /// <param name="Miladi"></param>
    /// <returns></returns>
    public static string MiladiToShamsi(DateTime? Miladi)
    {
        if (!Miladi.HasValue)
            return "";

        DateTime Temp = Miladi.Value;

        System.Globalization.PersianCalendar P = new System.Globalization.PersianCalendar();
        // Month and day are zero-padded, so four-digit years give the 10-character form that
        // IsShamsiDate parses.
        return P.GetYear(Temp) + "/" + P.GetMonth(Temp).ToString("00") + "/" + P.GetDayOfMonth(Temp).ToString("00");
    }

    /// <summary>
    /// برگرداندن تاریخ شمسی به همراه ساعت
    /// </summary>
    /// <param name="Miladi"></param>
    /// <returns></returns>
    public static string MiladiToShamsiTime(DateTime? Miladi)
    {
        if (!Miladi.HasValue)
            return "";

        // HH gives a 24-hour clock.
        return MiladiToShamsi(Miladi) + " " + string.Format("{0:HH:mm}", Miladi);
    }



    /// <summary>
    /// برگرداندن نوع روز هفته به شمسی
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    public static string ShamsiDayOfWeek(DayOfWeek day)
    {
        switch (day)
        {
            case DayOfWeek.Saturday:
                return "شنبه";

            case DayOfWeek.Sunday:
                return "یکشنبه";

            case DayOfWeek.Monday:
                return "دوشنبه";

            case DayOfWeek.Tuesday:
                return "سه شنبه";

            case DayOfWeek.Wednesday:
                return "چهارشنبه";

            case DayOfWeek.Thursday:
                return "پنجشنبه";

            case DayOfWeek.Friday:
                return "جمعه";

            default:
                return "";
        }
    }


    /// <summary>
    /// برگرداندن معتبر بودن شماره موبایل
    /// </summary>
    /// <param name="MobileNumber"></param>
    /// <returns></returns>
    public static bool IsMobileNumber(string MobileNumber)
    {
        // The input must not be null. char.IsNumber also accepts non-ASCII digits.
        if (MobileNumber.StartsWith("09") && MobileNumber.Length == 11)
        {
            for (int i = 2; i < 11; i++)
                if (!char.IsNumber(MobileNumber, i))
                    return false;

            return true;
        }

        return false;
    }

    /// <summary>
    /// برگرداندن معتبر بودن ایمیل
    /// </summary>
    /// <param name="Input"></param>
    /// <returns></returns>
    public static bool IsEmail(string Input)
    {
        // The rule needs more than 6 characters, an '@' at index 3 or later, and a last '.' at
        // index 7 or later.
        if (Input.Length > 6 && Input.IndexOf("@") > 2 && Input.LastIndexOf(".") > 6)
            return true;

        return false;
    }

    /// <summary>
    /// برگرداندن نوع تاریخ شمسی
    /// سال از 1390 به بالا
    /// </summary>
    /// <param name="Input"></param>
    /// <returns></returns>
    public static bool IsShamsiDate(string Input)
    {
        if (Input.Length == 10)
        {
            // Only positions 0-3, 5-6 and 8-9 are parsed, and the separator characters are not
            // checked.
            if (!int.TryParse(Input.Substring(0, 4), out int Year) || !int.TryParse(Input.Substring(5, 2), out int Month) || !int.TryParse(Input.Substring(8, 2), out int Day))
                return false;

            System.Globalization.PersianCalendar P = new System.Globalization.PersianCalendar();

            // The accepted years run from 1390 through the current Persian year.
            if (Year < 1390 || Year > P.GetYear(DateTime.Now))
                return false;

            if (Month < 1 || Month > 12)
                return false;

            if (Day < 1 || Day > 31)
                return false;

            // Months 7 to 11 have at most 30 days, and month 12 reaches this rule too.
            if (Month > 6 && Day > 30)
                return false;

            // The 30th of the twelfth month exists only in leap years.
            if (Month == 12 && Day == 30 && !P.IsLeapYear(Year))
                return false;

            return true;
        }

        return false;
    }


    /// <summary>
    /// برگرداندن تاریخ میلادی 
    /// از روی تاریخ شمسی
    /// </summary>
    /// <param name="ShamsiDate"></param>
    /// <returns></returns>
    public static DateTime ShamsiToMiladi(string ShamsiDate)
    {
        if (IsShamsiDate(ShamsiDate))
        {
            PersianCalendar P = new System.Globalization.PersianCalendar();
            // Valid input gives midnight of that day.
            return P.ToDateTime(Convert.ToInt32(ShamsiDate.Substring(0, 4)), Convert.ToInt32(ShamsiDate.Substring(5, 2)), Convert.ToInt32(ShamsiDate.Substring(8, 2)), 0, 0, 0, 0);
        }

        // Invalid input gives the current time rather than a failure signal.
        return DateTime.Now;
    }


    /// <summary>
    /// تغییر سایز تصویر با سرویس های پلتفرم
    /// </summary>
    /// <param name="imageData"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="imagePath"></param>
    /// <returns></returns>
    public static byte[] ResizeImageByService(byte[] imageData, float width, float height, string imagePath)
    {
        IMediaService mc = DependencyService.Get<IMediaService>();
        return mc.ResizeImage(imageData, width, height, imagePath);
    }


}
