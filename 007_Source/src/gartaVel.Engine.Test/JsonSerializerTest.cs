/*
 * Round-trip tests for the engine's JSON serializer. Typed objects are serialized to text and then
 * read back in three ways: as the typed object, as an untyped JsonData tree converted whole with
 * ParseJsonData, and field by field from that tree. The cases cover numeric extremes, Korean
 * strings, nested objects and arrays, nulls, dates, time spans, long-keyed dictionaries and
 * embedded JsonData values, so a change to the serializer's type handling shows up here. The
 * second test checks that JsonData held as a property can be written out and turned back into a
 * typed object.
 */
using gartaVel.Engine.Messages;
using gartaVel.Engine.Serialize;
using gartaVel.Engine.Time;
using LitJson;
using NUnit.Framework;
using System;
using System.Collections.Generic;

namespace gartaVel.Engine.Test
{
    [TestFixture]
    public class JsonSerializerTest
    {
        /// <summary>
        /// Holds one property per case the round trip must preserve. The min and max values sit at
        /// the edges of each numeric and time range, where any loss in the text form would show up.
        /// </summary>
        public class TestData1
        {
            public string StringValue { get; set; }
            public int IntMinValue { get; set; }
            public int IntMaxValue { get; set; }
            public long LongMinValue { get; set; }
            public long LongMaxValue { get; set; }
            public float FloatMaxValue { get; set; }
            public float FloatMinValue { get; set; }
            public double DoubleMinValue { get; set; }
            public double DoubleMaxValue { get; set; }
            public TestData2 ObjectValue { get; set; }
            public int? NullValue { get; set; }
            public TestData2[] ArrayValue { get; set; }

            public DateTime DateTimeMinValue { get; set; }
            public DateTime DateTimeMaxValue { get; set; }
            public DateTime DateTimeCurrentValue { get; set; }
            public DateTime DateTimeUTCCurrentValue { get; set; }
            public UTCDateTime UTCDateTimeCurrentValue { get; set; }
            public UTCDateTime UTCDateTimeUTCCurrentValue { get; set; }
            public TimeSpan TimeSpanMinValue { get; set; }
            public TimeSpan TimeSpanMaxValue { get; set; }
            /// <summary>
            /// These hold already-parsed JsonData trees, so the serializer must write a JsonData
            /// value out as nested JSON and read it back into JsonData.
            /// </summary>
            public JsonData ArrayJsonData { get; set; }
            public JsonData ObjectJsonData { get; set; }
        }

        public class TestData2
        {
            public string TestValue { get; set; }
        }

        [Test]
        public void ObjectToStringToObjectTest()
        {
            // DateTime min and max are converted to UTC before they are stored, and local now is
            // compared after ToUniversalTime below, because the assertions expect dates to come
            // back as UTC.
            TestData1 testData1 = new TestData1
            {
                StringValue = "자!",
                IntMaxValue = int.MaxValue,
                IntMinValue = int.MinValue,
                LongMaxValue = long.MaxValue,
                LongMinValue = long.MinValue,
                FloatMinValue = float.MinValue,
                FloatMaxValue = float.MaxValue,
                DoubleMaxValue = double.MaxValue,
                DoubleMinValue = double.MinValue,
                DateTimeMinValue = DateTime.MinValue.ToUniversalTime(),
                DateTimeMaxValue = DateTime.MaxValue.ToUniversalTime(),
                DateTimeCurrentValue = DateTime.Now,
                DateTimeUTCCurrentValue = DateTime.UtcNow,
                UTCDateTimeCurrentValue = UTCDateTime.Now,
                TimeSpanMinValue = TimeSpan.MinValue,
                TimeSpanMaxValue = TimeSpan.MaxValue,
                ObjectValue = new TestData2
                {
                    TestValue = "간다!"
                },
                NullValue = null,
                ArrayValue = new TestData2[]
                {
                    new TestData2 { TestValue = "어떠냐!" },
                    new TestData2 { TestValue = "뭐하고 있어?" },
                },
                ArrayJsonData = JsonSerializer.Deserialize(JsonSerializer.Serialize(new TestData2[]
                {
                    new TestData2 { TestValue = "이건" },
                })),
                ObjectJsonData = JsonSerializer.Deserialize(
                    JsonSerializer.Serialize(new TestData2 { TestValue = "어때?" }))
            };

            // Same reference as testData1, not a copy, so the expected values below are exactly
            // the values that were serialized.
            TestData1 targetData = testData1;

            string serialized = JsonSerializer.Serialize(targetData);
            var actual = JsonSerializer.Deserialize<TestData1>(serialized);

            Assert.AreEqual(actual.StringValue, "자!");
            Assert.AreEqual(actual.IntMaxValue, int.MaxValue);
            Assert.AreEqual(actual.IntMinValue, int.MinValue);
            Assert.AreEqual(actual.LongMaxValue, long.MaxValue);
            Assert.AreEqual(actual.LongMinValue, long.MinValue);
            Assert.AreEqual(actual.FloatMaxValue, float.MaxValue);
            Assert.AreEqual(actual.FloatMinValue, float.MinValue);
            Assert.AreEqual(actual.DoubleMaxValue, double.MaxValue);
            Assert.AreEqual(actual.DoubleMinValue, double.MinValue);
            Assert.AreEqual(actual.DateTimeMaxValue, targetData.DateTimeMaxValue);
            Assert.AreEqual(actual.DateTimeMinValue, targetData.DateTimeMinValue);
            // A local DateTime is expected back as its UTC equivalent. For example, a local 18:00
            // at offset +09:00 should read back as 09:00 UTC. DateTime equality compares ticks, so
            // comparing against the raw local value would fail whenever the offset is not zero.
            Assert.AreEqual(actual.DateTimeCurrentValue, targetData.DateTimeCurrentValue.ToUniversalTime());
            Assert.AreEqual(actual.DateTimeUTCCurrentValue, targetData.DateTimeUTCCurrentValue);
            Assert.AreEqual(actual.UTCDateTimeCurrentValue, targetData.UTCDateTimeCurrentValue);
            Assert.AreEqual(actual.TimeSpanMaxValue, TimeSpan.MaxValue);
            Assert.AreEqual(actual.TimeSpanMinValue, TimeSpan.MinValue);
            Assert.NotNull(actual.ObjectValue);
            Assert.AreEqual(actual.ObjectValue.TestValue, "간다!");
            Assert.Null(actual.NullValue);
            Assert.NotNull(actual.ArrayValue);
            Assert.AreEqual(actual.ArrayValue.Length, 2);
            Assert.AreEqual(actual.ArrayValue[0].TestValue, "어떠냐!");
            Assert.AreEqual(actual.ArrayValue[1].TestValue, "뭐하고 있어?");
            // ParseJsonData converts a JsonData node into the requested type, here the nested
            // TestData2 written when the test data was built.
            Assert.AreEqual(actual.ObjectJsonData.ParseJsonData<TestData2>().TestValue, "어때?");

            // JSON object keys are always strings, so this checks that long keys at both extremes
            // are written as text and parsed back into the exact long values.
            Dictionary<long, string> testDic = new Dictionary<long, string>();
            testDic.Add(long.MaxValue, "hahahahaha");
            testDic.Add(long.MinValue, "-hahahahaha");

            var serializedDic = JsonSerializer.Serialize(testDic);
            var actualDic = JsonSerializer.Deserialize<Dictionary<long, string>>(serializedDic);
            // TryGetValue leaves value null on a missing key, so a lost key fails the following
            // assertion instead of throwing.
            actualDic.TryGetValue(long.MaxValue, out string value);
            Assert.AreEqual(value, "hahahahaha");
            actualDic.TryGetValue(long.MinValue, out value);
            Assert.AreEqual(value, "-hahahahaha");

            // Second path: parse into an untyped JsonData tree first, then convert the whole tree,
            // which must give the same results as the typed Deserialize above.
            JsonData jsonData = JsonSerializer.Deserialize(serialized);
            var jsonDataParsed = jsonData.ParseJsonData<TestData1>();

            Assert.AreEqual(jsonDataParsed.StringValue, "자!");
            Assert.AreEqual(jsonDataParsed.IntMaxValue, int.MaxValue);
            Assert.AreEqual(jsonDataParsed.IntMinValue, int.MinValue);
            Assert.AreEqual(jsonDataParsed.LongMaxValue, long.MaxValue);
            Assert.AreEqual(jsonDataParsed.LongMinValue, long.MinValue);
            Assert.AreEqual(jsonDataParsed.FloatMaxValue, float.MaxValue);
            Assert.AreEqual(jsonDataParsed.FloatMinValue, float.MinValue);
            Assert.AreEqual(jsonDataParsed.DoubleMaxValue, double.MaxValue);
            Assert.AreEqual(jsonDataParsed.DoubleMinValue, double.MinValue);
            Assert.AreEqual(jsonDataParsed.DateTimeMaxValue, targetData.DateTimeMaxValue);
            Assert.AreEqual(jsonDataParsed.DateTimeCurrentValue, targetData.DateTimeCurrentValue.ToUniversalTime());
            Assert.AreEqual(jsonDataParsed.DateTimeUTCCurrentValue, targetData.DateTimeUTCCurrentValue);
            Assert.AreEqual(jsonDataParsed.UTCDateTimeCurrentValue, targetData.UTCDateTimeCurrentValue);
            Assert.AreEqual(jsonDataParsed.DateTimeMinValue, targetData.DateTimeMinValue);
            Assert.AreEqual(jsonDataParsed.TimeSpanMaxValue, TimeSpan.MaxValue);
            Assert.AreEqual(jsonDataParsed.TimeSpanMinValue, TimeSpan.MinValue);
            Assert.NotNull(jsonDataParsed.ObjectValue);
            Assert.AreEqual(jsonDataParsed.ObjectValue.TestValue, "간다!");
            Assert.Null(jsonDataParsed.NullValue);
            Assert.NotNull(jsonDataParsed.ArrayValue);
            Assert.AreEqual(jsonDataParsed.ArrayValue.Length, 2);
            Assert.AreEqual(jsonDataParsed.ArrayValue[0].TestValue, "어떠냐!");
            Assert.AreEqual(jsonDataParsed.ArrayValue[1].TestValue, "뭐하고 있어?");

            // Third path: each property is read by name from the tree and converted on its own, so
            // each primitive conversion is checked separately from the whole-object one.
            Assert.AreEqual(jsonData["StringValue"].ParseJsonData<string>(), "자!");
            Assert.AreEqual(jsonData["IntMaxValue"].ParseJsonData<int>(), int.MaxValue);
            Assert.AreEqual(jsonData["IntMinValue"].ParseJsonData<int>(), int.MinValue);
            Assert.AreEqual(jsonData["LongMaxValue"].ParseJsonData<long>(), long.MaxValue);
            Assert.AreEqual(jsonData["LongMinValue"].ParseJsonData<long>(), long.MinValue);
            Assert.AreEqual(jsonData["FloatMaxValue"].ParseJsonData<float>(), float.MaxValue);
            Assert.AreEqual(jsonData["FloatMinValue"].ParseJsonData<float>(), float.MinValue);
            Assert.AreEqual(jsonData["DoubleMaxValue"].ParseJsonData<double>(), double.MaxValue);
            Assert.AreEqual(jsonData["DoubleMinValue"].ParseJsonData<double>(), double.MinValue);
            Assert.AreEqual(jsonData["DateTimeMaxValue"].ParseJsonData<DateTime>(), DateTime.MaxValue.ToUniversalTime());
            Assert.AreEqual(jsonData["DateTimeMinValue"].ParseJsonData<DateTime>(), DateTime.MinValue.ToUniversalTime());
            Assert.AreEqual(jsonData["TimeSpanMaxValue"].ParseJsonData<TimeSpan>(), TimeSpan.MaxValue);
            Assert.AreEqual(jsonData["TimeSpanMinValue"].ParseJsonData<TimeSpan>(), TimeSpan.MinValue);
        }

        public enum TestEnum
        {
            Invalid,
            Gem,
            Gold,
            DungeonPoint,
        }

        public class JsonDataTestTarget
        {
            public TestEnum EnumValue { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Receives the serialized wrapper with its Result member kept as raw JsonData instead of a
        /// typed object, so the payload can be inspected and reparsed later.
        /// </summary>
        public class JsonDataTestTargetParent
        {
            public JsonData Result { get; set; }
        }

        [Test]
        public void JsonDataSerializeDeserializeTest()
        {
            // The wrapper is serialized and read back into JsonDataTestTargetParent. The test
            // expects a Result member whose JsonData holds two entries, matching the two
            // properties EnumValue and Count.
            var test = new l<JsonDataTestTarget>(new JsonDataTestTarget { EnumValue = TestEnum.DungeonPoint, Count = 100 });
            string serialized = JsonSerializer.Serialize(test);
            var list = JsonSerializer.Deserialize<JsonDataTestTargetParent>(serialized);
            Assert.AreEqual(list.Result.Count, 2);

            // Result is written back to JSON text and deserialized as the typed target, checking
            // that the enum value and the count survive passing through an intermediate JsonData.
            string parentListJson = list.Result.ToJson();
            var target = JsonSerializer.Deserialize<JsonDataTestTarget>(parentListJson);
            Assert.AreEqual(target.EnumValue, TestEnum.DungeonPoint);
            Assert.AreEqual(target.Count, 100);
        }
    }
}
