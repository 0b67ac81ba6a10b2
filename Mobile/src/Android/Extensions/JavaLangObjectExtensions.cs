using Java.Lang;
using System;
using System.Reflection;

namespace Mobile.Android.Extensions
{
    /// <summary>
    /// Helper class to convert java objects to their dotnet wrapper type
    /// </summary>
    public static class JavaLangObjectExtensions
    {
        /// <summary>
        /// Returns the instance value of a wrapped java object
        /// </summary>
        public static T Cast<T>(this Java.Lang.Object obj) where T : class
        {
            var propInfo = obj.GetType().GetProperty("Instance");
            return propInfo == null ? null : propInfo.GetValue(obj, null) as T;
        }
    }

}
