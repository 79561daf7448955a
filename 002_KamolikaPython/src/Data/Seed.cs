/*
 * A GUID's 32 hex digits without dashes, minus the first eight, leave a 24-character ID.
 */
using System;

namespace Kamolika.Python.Data
{
    public static class Seed
    {
        public static string ToID()
        {
            return Guid.NewGuid().ToString().Replace("-", "").Substring(8);
        }
    }
}
