using System;

namespace Cylavia.CC.EMF.Framework.CustomControls.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// Parses a member name or number into the enum T.
        /// </summary>
        public static T ConvertStringToEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
