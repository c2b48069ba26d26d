namespace AdReporting
{
    using System;
    using Windows.Devices.Geolocation;

    /// <summary>Basic device location provider</summary>
    internal class LocationQueryFormatter : IGeocoordinateFormatter
    {
        #region Methods

        /// <summary>Gets the location of the device.</summary>
        /// <param name="location">The location in the cordinates oflat and long.</param>
        /// <returns>The location of the device.</returns>
        public virtual string FormatCoordinate(Geocoordinate location)
        {
            var data = this.BuildQuery(location);
            return data;
        }

        /// <summary>Gets the location in the specified format.</summary>
        /// <param name="location">The location in the cordinates of lat and long.</param>
        /// <returns>The location in the specified format.</returns>
        protected virtual string BuildQuery(Geocoordinate location)
        {
            // The field values are fixed constants. Only the timestamp, coordinates and radius
            // vary per call.
            const string LocationFormat = @"role: 6 producer: 24 historical_role: 1 historical_producer: 12 timestamp: {0} latlng < latitude_e7: {1} longitude_e7: {2}> radius: {3}";
            long utc_epoch_milliseconds;

            var timestamp = location.Timestamp;
            // The timestamp's offset from the Unix epoch. For example, one second after 1970-01-01
            // UTC gives 10,000,000 ticks, which is 1000 ms.
            var timeSpan = timestamp.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            utc_epoch_milliseconds = (timeSpan.Ticks / TimeSpan.TicksPerMillisecond);
            // Whole milliseconds times 1000, so the value is in microseconds but the last three
            // digits are always 0. For example, 1000 ms becomes 1000000.
            var microseconds = utc_epoch_milliseconds * 1000;

            // Coordinates are scaled by 1e7 and truncated toward zero, for example 37.4219999
            // becomes 374219999 and -122.0840575 becomes -1220840575. Accuracy in metres times
            // 1000 becomes millimetres, for example 12.5 becomes 12500.
            string formattedString = string.Format(
                LocationFormat,
                microseconds, //time stamp
                (long)(location.Latitude * 1e7), //Latitude
                (long)(location.Longitude * 1e7), //Longitude
                (long)(location.Accuracy * 1e3)); //Gps Accuracy
            return formattedString;
        }

        #endregion Methods
    }
}
