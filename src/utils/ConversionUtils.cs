namespace de.cyteren.integration.uci.net.v21.client.ucp.utils
{

    using java.util;

    using log4net;

    using Cyteren.Validate;

    using ValidateUtils = Cyteren.Validate.Validate;

    using UcpException = de.cyteren.integration.uci.ucp.v20.UcpException;
    using UcpConnectionFailedException = de.cyteren.integration.uci.v21.client.UcpConnectionFailedException;
    using UcpNotConnectedException = de.cyteren.integration.uci.ucp.v20.UcpNotConnectedException;
    using UciException = de.cyteren.integration.uci.net.v210.UciException;
    using UciNotConnectedException = de.cyteren.integration.uci.net.v210.UciNotConnectedException;
    using UciConnectionFailedException = de.cyteren.integration.uci.net.v21.client.ucp.UciConnectionFailedException;

    /// <summary>
    /// A utility class that converts data structures between .NET and Java.
    /// </summary>
    public static class ConversionUtils
    {

        /// <summary>
        /// .NET ticks (100 ns units) at the Unix epoch. Both date conversions add or subtract it
        /// to move between Java epoch milliseconds and DateTime ticks.
        /// </summary>
        private static readonly long TICKS_1_1_1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).Ticks;

        /// <summary>
        /// Converts a HashMap to an IDictionary.
        /// </summary>
        /// <param name="map"> a HashMap sent from the Java client. </param>
        /// <returns> an IDictionary to return to the .NET client. </returns>
        /// <exception cref="ValidationException"> if map is null. </exception>
        /// <exception cref="ArgumentException"> if the map's key is not a string or the value is
        ///         not in a valid format. </exception>
        public static global::System.Collections.Generic.IDictionary<string, object> ConvertMapToIDictionary(Map map)
        {
            // Throws ValidationException before any entry is read, so a null map never yields an
            // empty dictionary.
            ValidateUtils.NotNull(map, "map");

            global::System.Collections.Generic.IDictionary<string, object> dictionary = new global::System.Collections.Generic.Dictionary<string, object>();
            Iterator it = map.entrySet().iterator();
            while (it.hasNext())
            {

                Map.Entry entry = (Map.Entry)it.next();
                object key = entry.getKey();
                // Keys must be strings because the result is keyed by string. The first non-string
                // key aborts the whole conversion and nothing partial is returned.
                if (!(key is string))
                {

                    throw new System.ArgumentException("This converter supports only String keys", "map");
                }

                object value = entry.getValue();
                // Values are converted recursively, so nested maps, lists and dates become .NET
                // types too. An unsupported value type throws ArgumentException from here.
                value = ConvertValueToNet(value);
                // The indexer is used, so a repeated key overwrites the earlier value instead of
                // throwing.
                dictionary[(string)key] = value;
            }
            return dictionary;
        }
        /// <summary>
        /// Converts an IDictionary to a HashMap.
        /// </summary>
        /// <param name="dictionary"> an IDictionary sent from the .NET client. </param>
        /// <returns> a HashMap to return to the Java client. </returns>
        /// <exception cref="ValidationException"> if the dictionary is null. </exception>
        public static Map ConvertIDictionaryToMap(global::System.Collections.Generic.IDictionary<string, object> dictionary)
        {
            ValidateUtils.NotNull(dictionary, "dictionary");

            Map map = new HashMap();
            foreach (var key in dictionary.Keys)
            {
                object value = dictionary[key];
                // Each value is converted to its Java counterpart before it is stored. An
                // unsupported .NET type throws, and the map built so far is discarded.
                value = ConvertValueToJava(value);
                map.put(key, value);
            }

            return map;
        }

        /// <summary>
        /// Convenience method.<br/>
        /// Directly converts IDictionary to Map instead of manually using for..each (DictionaryEntry <- HashMap.Entry)
        /// </summary>
        public static Map ConvertIDictionaryStrToMap(global::System.Collections.Generic.IDictionary<string, string> dictionary)
        {
            ValidateUtils.NotNull(dictionary, "dictionary");

            Map map = new HashMap();
            // Values are stored as they are, with no conversion, because they are already strings.
            foreach (string key in dictionary.Keys)
            {
                string value = dictionary[key];
                map.put(key, value);
            }

            return map;
        }

        /// <summary>
        /// Converts a Date to a DateTime.
        /// </summary>
        /// <param name="date"> a Date sent from the Java client. </param>
        /// <returns> a DateTime to return to the .NET client. </returns>
        /// <exception cref="ValidationException"> if the date is null. </exception>
        public static System.DateTime ConvertDateToDateTime(Date date)
        {
            ValidateUtils.NotNull(date, "date");

            // One Java millisecond is 10,000 ticks, so getTime() of 1000 (one second after the
            // epoch) gives TICKS_1_1_1970 + 10,000,000 ticks. The result is always marked UTC.
            return new System.DateTime(TICKS_1_1_1970 + (System.TimeSpan.TicksPerMillisecond * date.getTime()), System.DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts a DateTime to a Date.
        /// </summary>
        /// <param name="dateTime"> a DateTime sent from the .NET client. </param>
        /// <returns> a Date to return to the Java client. </returns>
        public static Date ConvertDateTimeToDate(System.DateTime dateTime)
        {
            // DateTime is a value type, so this check boxes the argument and can never see null.
            ValidateUtils.NotNull(dateTime, "dateTime");

            // Integer division drops any sub-millisecond ticks, so a round trip loses precision
            // below 1 ms. A local dateTime is moved to UTC first; other Ticks are taken as UTC.
            return new Date(((dateTime.Kind == System.DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime).Ticks - TICKS_1_1_1970) / System.TimeSpan.TicksPerMillisecond);
        }

        /// <summary>
        /// Converts a List to an IList.
        /// </summary>
        /// <param name="list"> a List sent from the Java client. </param>
        /// <returns> an IList to return to the .NET client. </returns>
        /// <exception cref="ValidationException"> if the list is null. </exception>
        /// <exception cref="ArgumentException"> if an element in the list is not a Map or is not in a valid format. </exception>
        public static global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> ConvertListToIListDict(List list)
        {
            ValidateUtils.NotNull(list, "list");

            global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> outList = new global::System.Collections.Generic.List<global::System.Collections.Generic.IDictionary<string, object>>(list.size());
            Iterator it = list.iterator();
            while (it.hasNext())
            {
                object elem = it.next();
                // Every element must be a Map. Lists of strings must go through
                // ConvertListToIListStr instead.
                if (elem is Map)
                {
                    outList.Add(ConvertMapToIDictionary((Map)elem));
                }
                else
                {
                    throw new System.ArgumentException("The provided list contained values other than Map.", "list");
                }
            }

            return outList;
        }

        /// <summary>
        /// Converts a List to an IList.
        /// </summary>
        /// <param name="list"> a List sent from the Java client. </param>
        /// <returns> an IList to return to the .NET client. </returns>
        /// <exception cref="ValidationException"> if the list is null. </exception>
        /// <exception cref="ArgumentException"> if an element in the list is not a string </exception>
        public static global::System.Collections.Generic.IList<string> ConvertListToIListStr(List list)
        {
            ValidateUtils.NotNull(list, "list");

            global::System.Collections.Generic.IList<string> outList = new global::System.Collections.Generic.List<string>(list.size());
            Iterator it = list.iterator();
            while (it.hasNext())
            {
                object elem = it.next();
                // A null element fails this test too, so it throws rather than being added.
                if (elem is string)
                {
                    outList.Add((string)elem);
                }
                else
                {
                    throw new System.ArgumentException("The provided list contained values other than String.", "list");
                }
            }

            return outList;
        }

        /// <summary>
        /// Converts an IList to a List.
        /// </summary>
        /// <param name="list"> an IList sent from the .NET client. </param>
        /// <returns> a List to return to the Java client. </returns>
        /// <exception cref="ValidationException"> if the list is null. </exception>
        public static List ConvertIListToListStr(global::System.Collections.Generic.IList<string> list)
        {
            ValidateUtils.NotNull(list, "list");

            List outList = new ArrayList(list.Count);
            foreach (string element in list)
            {
                outList.add(element);
            }

            return outList;
        }

        /// <summary>
        /// Converts an IList to a List.
        /// </summary>
        /// <param name="list"> an IList sent from the .NET client. </param>
        /// <returns> a List to return to the Java client. </returns>
        /// <exception cref="ValidationException"> if the list is null. </exception>
        /// <exception cref="ArgumentException"> if an element in the list is not in a valid format. </exception>
        public static List ConvertIListToListDict(global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>> list)
        {
            ValidateUtils.NotNull(list, "list");

            List outList = new ArrayList(list.Count);
            foreach (global::System.Collections.Generic.IDictionary<string, object> dictionary in list)
            {
                outList.add(ConvertIDictionaryToMap(dictionary));
            }

            return outList;
        }

        /// <summary>
        /// Converts a value contained in a Map or List (from the HashMap's values or List's elements)
        /// to a .NET value.
        /// </summary>
        /// <param name="value"> a value sent from the Java client. </param>
        /// <returns> a value to return to the .NET client. </returns>
        /// <exception cref="ArgumentException"> if the value cannot be converted to a valid .NET value. </exception>
        public static object ConvertValueToNet(object value)
        {
            // A null value, which a Java map may hold, stays null.
            if (value == null || value is string)
            {

                return value;
            }
            else if (value is Map)
            {

                return ConvertMapToIDictionary((Map)value);
            }
            else if (value is Date)
            {

                return ConvertDateToDateTime((Date)value);
            }
            else if (value is List)
            {

                // A Java List is always taken to be a list of maps. A list of any other element
                // type throws ArgumentException.
                return ConvertListToIListDict((List)value);
            }
            else if (value is global::java.lang.Boolean)
            {

                // Java boxed primitives are unwrapped to .NET bool, int and double. Long, Float
                // and other Java numbers fall through to the exception.
                return ((global::java.lang.Boolean)value).booleanValue();
            }
            else if (value is global::java.lang.Integer)
            {

                return ((global::java.lang.Integer)value).intValue();
            }
            else if (value is global::java.lang.Double)
            {

                return ((global::java.lang.Double)value).doubleValue();
            }
            else
            {

                throw new System.ArgumentException("The Java type " + value.GetType().Name + " cannot be converted in a .NET type.", "value");
            }
        }

        /// <summary>
        /// Converts a value contained in an IDictionary or IList (from the IDictionary's values or IList's elements)
        /// to a Java value.
        /// </summary>
        /// <param name="value"> a value sent from the .NET client. </param>
        /// <returns> a value to return to the Java client. </returns>
        /// <exception cref="ArgumentException"> if the value cannot be converted to a valid Java value. </exception>
        public static object ConvertValueToJava(object value)
        {
            // A null value in a dictionary is stored as null in the Java map.
            if (value == null || value is string)
            {

                return value;
            }
            else if (value is global::System.Collections.Generic.IDictionary<string, object>)
            {

                return ConvertIDictionaryToMap((global::System.Collections.Generic.IDictionary<string, object>)value);
            }
            else if (value is System.DateTime)
            {

                return ConvertDateTimeToDate((System.DateTime)value);
            }
            else if (value is global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>>)
            {

                return ConvertIListToListDict((global::System.Collections.Generic.IList<global::System.Collections.Generic.IDictionary<string, object>>)value);
            }
            else if (value is bool)
            {

                return new global::java.lang.Boolean((bool)value);
            }
            else if (value is int)
            {

                return new global::java.lang.Integer((int)value);
            }
            else if (value is double)
            {

                return new global::java.lang.Double((double)value);
            }
            else
            {

                throw new System.ArgumentException("The .NET type " + value.GetType().Name + " cannot be converted in a Java type.", "value");
            }
        }

        /// <summary>
        /// Logs an exception that is being converted with log level INFO.
        /// </summary>
        /// <param name="e"> the exception that is being thrown. </param>
        /// <param name="log"> a log4net logger. </param>
        public static void LogExceptionConversion(global::System.Exception e, ILog log)
        {
            log.Info("Converting an exception to .NET", e);
        }

        /// <summary>
        /// Converts a UcpException and any child exceptions to a UciException.
        /// </summary>
        /// <param name="e"> a UcpException from the UCP client. </param>
        /// <param name="log"> a log4net logger. </param>
        /// <returns> a UciException to return to the .NET client. </returns>
        public static UciException ConvertUcpException(UcpException e, ILog log)
        {
            LogExceptionConversion(e, log);

            // The most specific Ucp types are checked first, so each maps to its Uci counterpart.
            // Any other UcpException becomes a plain UciException, with message and cause carried
            // over.
            if (e is UcpConnectionFailedException)
            {
                UcpConnectionFailedException ucpConnectionE = (UcpConnectionFailedException)e;
                // The connection-failure code is kept so .NET callers can tell failure reasons
                // apart.
                return new UciConnectionFailedException(ucpConnectionE.getCode(), ucpConnectionE.getMessage(), ucpConnectionE.getCause());
            }
            else if (e is UcpNotConnectedException)
            {
                return new UciNotConnectedException(e.getMessage(), e.getCause());
            }
            return new UciException(e.getMessage(), e.getCause());
        }
    }
}
