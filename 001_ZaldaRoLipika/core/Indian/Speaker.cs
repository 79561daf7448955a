using System;
using System.Globalization;
using System.Linq;

namespace ZaldaRo.Indian
{
    public static class Speaker
    {
        public static class Bengali
        {
            /// <summary>
            /// The date as dd-MM-yyyy in Bengali digits, whatever the culture of the machine.
            /// </summary>
            public static string ToSafeDateString(DateTime date)
            {
                return new string(date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)
                    .Select(x => char.IsDigit(x) ? (char)('০' + (x - '0')) : x).ToArray());
            }
        }
    }
}
