/*
 * Writes an object graph as text into one shared StringBuilder. SerializeValue picks a writer by
 * the value's runtime type. The array, dictionary and plain-object writers call back into it for
 * each element, so nesting is handled by recursion. Delimiters, separators and format patterns are
 * read from ResourceStrings by number, and strings are escaped by JSON string rules. The Invoke
 * methods unpack GC handles and raw values from a pointer and call the matching writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using WinRTBridge;

namespace AdReporting
{
    class JsonSerializer
    {
        /// <summary>
        /// Only bool and double output is formatted with this culture; ints, strings and property
        /// names are appended without it.
        /// </summary>
        private readonly System.IFormatProvider formatProvider = new System.Globalization.CultureInfo(ResourceStrings.ReadString(5132));

        public JsonSerializer()
        {
        }

        public virtual string Serialize(object value)
        {
            // A null top-level value returns resource string 5081 at once. Nulls met inside
            // arrays, dictionaries or objects are written by SerializeValue as resource string
            // 5104 instead.
            if (value == null)
            {
                return ResourceStrings.ReadString(5081);
            }
            StringBuilder builder = new StringBuilder();
            SerializeValue(builder, value);
            return builder.ToString();
        }

        protected virtual void SerializeInt(StringBuilder builder, int value)
        {
            builder.Append(value);
        }

        protected virtual void SerializeBool(StringBuilder builder, bool value)
        {
            // bool.ToString gives True or False, which is lowercased here to true or false before
            // it is placed into format 5086.
            object[] arguments = new object[] {
                value.ToString().ToLowerInvariant()
            };
            builder.AppendFormat(this.formatProvider, ResourceStrings.ReadString(5086), arguments);
        }

        protected virtual void SerializeDouble(StringBuilder builder, double value)
        {
            object[] arguments = new object[] {
                value
            };
            // The double is formatted through formatProvider, so its decimal separator follows
            // that culture, not the current one.
            builder.AppendFormat(this.formatProvider, ResourceStrings.ReadString(5086), arguments);
        }

        protected virtual void SerializeString(StringBuilder builder, string value)
        {
            object[] arguments = new object[] {
                Escape(value)
            };
            builder.AppendFormat(ResourceStrings.ReadString(5093), arguments);
        }

        /// <summary>
        /// Escapes quotes, backslashes and control characters, so that a string or a key stays one
        /// JSON string whatever text it holds.
        /// </summary>
        private static string Escape(string value)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char character in value)
            {
                if (character == '"' || character == '\\')
                {
                    // A quote or backslash gets a backslash in front, so the input a"b becomes
                    // a\"b.
                    escaped.Append('\\').Append(character);
                }
                else if (character < ' ')
                {
                    escaped.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)character);
                }
                else
                {
                    escaped.Append(character);
                }
            }
            return escaped.ToString();
        }

        protected virtual void SerializeArray(StringBuilder builder, object[] items)
        {
            // An empty array writes only the opening and closing strings. Otherwise separator 3216
            // goes before each item but the first, so three items get two separators.
            builder.Append(ResourceStrings.ReadString(3805));
            for (int index = 0; index < items.Length; index += 1)
            {
                if (index > 0)
                {
                    builder.Append(ResourceStrings.ReadString(3216));
                }
                SerializeValue(builder, items[index]);
            }
            builder.Append(ResourceStrings.ReadString(3813));
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins, with null tested first so the
        /// type checks never see it. Through array covariance a string[] also passes the object[]
        /// test. A Dictionary&lt;string, string&gt; fails the IDictionary&lt;string, object&gt;
        /// test and, like long, float or any other unlisted type, falls through to the property
        /// path below.
        /// </summary>
        protected virtual void SerializeValue(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append(ResourceStrings.ReadString(5104));
                return;
            }
            if (value is int)
            {
                SerializeInt(builder, (int)value);
                return;
            }
            if (value is double)
            {
                SerializeDouble(builder, (double)value);
                return;
            }
            if (value is string)
            {
                SerializeString(builder, (string)value);
                return;
            }
            if (value is bool)
            {
                SerializeBool(builder, (bool)value);
                return;
            }
            if (value is object[])
            {
                SerializeArray(builder, (object[])value);
                return;
            }
            if (value is IDictionary<string, object>)
            {
                SerializeDictionary(builder, (IDictionary<string, object>)value);
                return;
            }
            // Any other value is written as an object made of its non-null runtime properties.
            builder.Append(ResourceStrings.ReadString(5113));
            IEnumerable<PropertyInfo> runtimeProperties = RuntimeReflectionExtensions.GetRuntimeProperties(value.GetType());
            // Sorting by name makes the output order follow property names, not the order
            // reflection returns them in.
            PropertyInfo[] properties = runtimeProperties.OrderBy<PropertyInfo, string>(GetPropertyName).ToArray();
            int count = properties.Length;
            bool first = true;
            for (int index = 0; index < count; index += 1)
            {
                PropertyInfo property = properties[index];
                object propertyValue = property.GetValue(value);
                // Properties whose value is null are left out entirely, and first puts separators
                // only between written pairs. With A null, B 1 and C 2, the output is B,
                // separator, C.
                if (propertyValue != null)
                {
                    if (!first)
                    {
                        builder.Append(ResourceStrings.ReadString(3216));
                    }
                    object[] arguments = new object[] {
                        property.Name
                    };
                    // Format 5116 writes the name ahead of the value that SerializeValue appends
                    // next.
                    builder.AppendFormat(ResourceStrings.ReadString(5116), arguments);
                    SerializeValue(builder, propertyValue);
                    first = false;
                }
            }
            builder.Append(ResourceStrings.ReadString(5129));
        }

        /// <summary>
        /// Entries are written in the dictionary's own enumeration order. Null values are written
        /// rather than skipped, unlike object properties.
        /// </summary>
        protected virtual void SerializeDictionary(StringBuilder builder, IDictionary<string, object> dictionary)
        {
            builder.Append(ResourceStrings.ReadString(5113));
            int count = dictionary.Count;
            int written = 0;
            foreach (KeyValuePair<string, object> entry in dictionary)
            {
                written += 1;
                object[] arguments = new object[] {
                    Escape(entry.Key)
                };
                builder.AppendFormat(ResourceStrings.ReadString(5116), arguments);
                SerializeValue(builder, entry.Value);
                // written counts the entries seen so far, so the separator follows every entry
                // except the one that brings written up to Count. An empty dictionary writes only
                // the opening and closing strings.
                if (written != count)
                {
                    builder.Append(ResourceStrings.ReadString(3216));
                }
            }
            builder.Append(ResourceStrings.ReadString(5129));
        }

        /// <summary>
        /// Sort key for the property path in SerializeValue.
        /// </summary>
        private static string GetPropertyName(System.Reflection.PropertyInfo property)
        {
            return property.Name;
        }

        protected internal JsonSerializer(nuint dummy) : 
                this()
        {
        }

        /// <summary>
        /// Each writer's Invoke method takes the serializer from the instance handle and the
        /// StringBuilder from args[0]. args[1] carries the value in the writer's own form: a GC
        /// handle here, a byte read as nonzero for bool, raw double or int bits, a UTF-16 string
        /// pointer, or a pinned array handle.
        /// </summary>
        public unsafe static long InvokeSerializeValue(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeValue((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }

        public unsafe static long InvokeSerializeBool(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeBool((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), *(sbyte*)(args + 1) != 0);
            return -1L;
        }

        public unsafe static long InvokeSerialize(long instance, long* args)
        {
            // Returns a GC handle to the produced string instead of -1.
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).Serialize(WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
        }

        public unsafe static long InvokeSerializeDouble(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeDouble((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), *(double*)(args + 1));
            return -1L;
        }

        public unsafe static long InvokeSerializeInt(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeInt((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), *(int*)(args + 1));
            return -1L;
        }

        public unsafe static long InvokeGetPropertyName(long instance, long* args)
        {
            return WinRTBridge.GCHandledObjects.ObjectToGCHandle(GetPropertyName((System.Reflection.PropertyInfo)WinRTBridge.GCHandledObjects.GCHandleToObject(*args)));
        }

        public unsafe static long InvokeSerializeArray(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeArray((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), (object[])WinRTBridge.GCHandledObjects.GCHandleToPinnedArrayObject(args[1]));
            return -1L;
        }

        public unsafe static long InvokeSerializeString(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeString((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), System.Runtime.InteropServices.Marshal.PtrToStringUni(*(IntPtr*)(args + 1)));
            return -1L;
        }

        public unsafe static long InvokeSerializeDictionary(long instance, long* args)
        {
            ((JsonSerializer)WinRTBridge.GCHandledObjects.GCHandleToObject(instance)).SerializeDictionary((StringBuilder)WinRTBridge.GCHandledObjects.GCHandleToObject(*args), (IDictionary<string, object>)WinRTBridge.GCHandledObjects.GCHandleToObject(args[1]));
            return -1L;
        }
    }
}
