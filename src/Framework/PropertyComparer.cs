using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace SyncLibrary.Framework
{
    /// <summary>
    /// Treats two objects as equal when one named public instance property holds equal values.
    /// </summary>
    public class PropertyComparer<T> : IEqualityComparer<T>
    {
        private PropertyInfo _PropertyInfo;

        /// <summary>
        /// Creates a new property comparer for the given property name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        public PropertyComparer(string propertyName)
        {
            // store a reflected copy of the property
            _PropertyInfo = typeof(T).GetProperty(propertyName,
               BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);

            // error out if it doesn't exist
            if (_PropertyInfo == null)
            {
                // Fails at construction, so a misspelt property name never reaches a comparison.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} is not a property of type {1}.", propertyName, typeof(T)));
            }
        }

        /// <summary>
        /// Compares to objects by the stored property.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>True if they are equal.</returns>
        public bool Equals(T x, T y)
        {
            object xValue = _PropertyInfo.GetValue(x, null);
            object yValue = _PropertyInfo.GetValue(y, null);

            // Two null values count as equal; a null and a non-null value do not.
            if (xValue == null)
            {
                return yValue == null;
            }

            return xValue.Equals(yValue);
        }

        public int GetHashCode(T obj)
        {
            object propertyValue = _PropertyInfo.GetValue(obj, null);
            // Null maps to 0 so that objects Equals treats as equal also hash alike.
            if (propertyValue == null)
            {
                return 0;
            }
            else
            {
                return propertyValue.GetHashCode();
            }
        }
    }
}
