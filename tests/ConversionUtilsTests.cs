/*
 * Checks the static conversions in ConversionUtils between .NET dictionaries, lists and DateTime
 * values and their java.util counterparts, and the mapping of UCP exceptions to UCI exceptions.
 * Most tests convert one way and back and assert that the values come out equal. Others assert
 * that input which cannot be converted throws ArgumentException. The tests share no state.
 */
using System;
using System.Collections.Generic;
using de.cyteren.integration.uci.net.v210;
using de.cyteren.integration.uci.net.v21.client.ucp;
using de.cyteren.integration.uci.net.v21.client.ucp.utils;
using de.cyteren.integration.uci.ucp.v20;
using de.cyteren.integration.uci.v21.client;
using java.util;
using log4net;
using Xunit;

namespace Tests {
    public class ConversionUtilsTests {

        [Fact]
        public void MapRoundTripKeepsEveryValueType() {
            // The time carries 123 milliseconds, so the round trip must keep sub-second precision
            // for Assert.Equal to pass.
            DateTime time = new DateTime(2026, 12, 13, 17, 30, 5, 123, DateTimeKind.Utc);
            var nested = new Dictionary<string, object> { { "name", "inner" } };
            // The entries cover string, bool, int, double, DateTime, a nested dictionary and a
            // list of dictionaries, so one round trip exercises each value type the converter is
            // expected to accept.
            var dictionary = new Dictionary<string, object> {
                { "text", "a" }, { "flag", true }, { "count", 7 }, { "ratio", 0.5 }, { "time", time }, { "nested", nested },
                { "entries", new List<IDictionary<string, object>> { nested } } };

            IDictionary<string, object> back = ConversionUtils.ConvertMapToIDictionary(ConversionUtils.ConvertIDictionaryToMap(dictionary));

            Assert.Equal("a", back["text"]);
            Assert.Equal(true, back["flag"]);
            Assert.Equal(7, back["count"]);
            Assert.Equal(0.5, back["ratio"]);
            Assert.Equal(time, back["time"]);
            Assert.Equal(nested, back["nested"]);
            // The value must come back as an IList of dictionaries for the cast to succeed, and
            // Assert.Single also checks that it holds exactly one entry.
            Assert.Equal(nested, Assert.Single((IList<IDictionary<string, object>>) back["entries"]));
        }

        [Fact]
        public void DateCountsMillisecondsSince1970() {
            // This is one and a half seconds after the Unix epoch in UTC, so the expected Java
            // time is 1000 + 500 = 1500 milliseconds.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 1, 500, DateTimeKind.Utc);

            Date date = ConversionUtils.ConvertDateTimeToDate(time);

            Assert.Equal(1500, date.getTime());
            Assert.Equal(time, ConversionUtils.ConvertDateToDateTime(date));
            // The same instant expressed as local time must still give 1500, so the conversion has
            // to respect the DateTime's kind rather than read its fields as UTC.
            Assert.Equal(1500, ConversionUtils.ConvertDateTimeToDate(time.ToLocalTime()).getTime());
        }

        [Fact]
        public void ListRoundTrips() {
            var strings = new List<string> { "x", "y" };
            Assert.Equal(strings, ConversionUtils.ConvertListToIListStr(ConversionUtils.ConvertIListToListStr(strings)));

            var maps = new List<IDictionary<string, object>> { new Dictionary<string, object> { { "id", "1" } } };
            Assert.Equal(maps, ConversionUtils.ConvertListToIListDict(ConversionUtils.ConvertIListToListDict(maps)));
        }

        [Fact]
        public void WhatCannotBeConvertedGivesArgumentException() {
            // A long value (1L) is rejected, unlike the int 7 that the round-trip test accepts.
            Assert.Throws<ArgumentException>(() => ConversionUtils.ConvertIDictionaryToMap(new Dictionary<string, object> { { "big", 1L } }));

            // A Java map with a non-string key cannot become an IDictionary<string, object>.
            Map integerKey = new HashMap();
            integerKey.put(new java.lang.Integer(1), "one");
            Assert.Throws<ArgumentException>(() => ConversionUtils.ConvertMapToIDictionary(integerKey));

            // A list whose element is a string rather than a map cannot become a list of
            // dictionaries.
            List strings = new ArrayList();
            strings.add("not a map");
            Assert.Throws<ArgumentException>(() => ConversionUtils.ConvertListToIListDict(strings));
        }

        [Fact]
        public void UcpExceptionsBecomeTheirUciCounterparts() {
            ILog log = LogManager.GetLogger(typeof(ConversionUtilsTests));
            Exception cause = new InvalidOperationException("cause");

            // The code, message and cause of the connection-failed exception are expected to carry
            // over to the UCI exception.
            var failed = Assert.IsType<UciConnectionFailedException>(ConversionUtils.ConvertUcpException(new UcpConnectionFailedException(3, "failed", cause), log));
            Assert.Equal(3, failed.Code);
            Assert.Equal("failed", failed.Message);
            Assert.Same(cause, failed.InnerException);

            Assert.IsType<UciNotConnectedException>(ConversionUtils.ConvertUcpException(new UcpNotConnectedException("closed", cause), log));

            // A plain UcpException maps to the base UciException and still wraps the cause.
            UciException plain = ConversionUtils.ConvertUcpException(new UcpException("plain", cause), log);
            Assert.IsType<UciException>(plain);
            Assert.Same(cause, plain.InnerException);
        }
    }
}
