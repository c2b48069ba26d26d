/*
 * Defines managed ad classes that a native bridge reaches through static Abi entry points, plus
 * two helpers that serve data from embedded assembly resources. Each Abi method takes a GC handle
 * for the target instance and a pointer to 64-bit argument slots, then resolves the handle to the
 * object through GCHandledObjects. Getters return a handle made from the result, and setters
 * return -1. ResourceStrings and ResourceData each load one manifest resource once in their static
 * constructor and pass it through ResourceLoader.DecodeResourceStream, then answer reads by byte
 * offset into that shared array. Creating an AdRequest reads from ResourceData, so it triggers
 * that resource's load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WinRTBridge;

using Object = System.Object;

namespace AdReporting {

/// <summary>
/// The constructor accepts a string and stores nothing, so applying this attribute records no value
/// on the instance.
/// </summary>
internal class AssemblyInfoAttribute : Attribute {
    public AssemblyInfoAttribute(string str) {
    }
}
}

namespace GoogleAds
{
    /// <summary>
    /// Carries no data, and the nuint overload ignores its argument.
    /// </summary>
    public sealed class AdEventArgs {
        public AdEventArgs()
        {
        }

        internal AdEventArgs(nuint dummy)
        {
        }
    }
}

namespace AdReporting
{
    class ResourceStrings
    {
/// <summary>
/// Decoded bytes of the embedded string table. The static constructor fills this once, and
/// ReadString indexes it by byte offset.
/// </summary>
internal static byte[] data;
static ResourceStrings() {
if (data == null) {
// The manifest resource name is stored Base64-encoded and is turned back into text as UTF-8 before
// the lookup.
string resourceName = "R29vZ2xlQWRzJA==";
byte[] nameBytes = System.Convert.FromBase64String(resourceName);
resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
// A static constructor runs once per app domain, so every later ReadString call sees this same
// array.
data = ResourceLoader.DecodeResourceStream(0x61, resourceStream);
}
}
public ResourceStrings() {}
        /// <summary>
        /// Reads a length-prefixed record at offset: the prefix gives a byte count, and those bytes
        /// are decoded as UTF-16 little-endian, so a count of 10 yields 5 characters. The top two
        /// bits of the first byte decide whether the prefix is one, two or four bytes wide.
        /// </summary>
        internal static string ReadString(Int32 offset)
        {
            Int32 length = 0;
            // Top bit clear means a one-byte prefix holding 0 to 127; for example, 0x0A gives
            // length 10, and the text starts at offset+1.
            if ((data[offset] & 0x80) == 0)
            {

            length = data[offset];
            offset += 1;

            }
            else if ((data[offset] & 0x40) == 0)
            {

            // Top bits 10 mean a big-endian two-byte prefix with 14 usable bits; for example, 0x81
            // 0x02 gives (0x01 << 8) | 0x02 = 258.
            length = (data[offset] & 0x7F) << 8;
            length |= data[offset + 1];
            offset += 2;

            }
            else
            {

            // Top bits 11 mean a big-endian four-byte prefix with 30 usable bits, so the length
            // can reach 1,073,741,823.
            length = (data[offset] & 0x3F) << 24;
            length |= data[offset + 1] << 16;
            length |= data[offset + 2] << 8;
            length |= data[offset + 3];
            offset += 4;
            }
            // A zero length returns the empty string without reading any bytes after the prefix.
            if (length < 1)
            {
                return String.Empty;
            }
        return System.Text.Encoding.Unicode.GetString(data, offset, length);
            }
        protected internal ResourceStrings(nuint dummy) {
            }
        /// <summary>
        /// The offset is read as an Int32 from the first argument slot, and the caller receives a
        /// GC handle to the resulting string rather than the string itself.
        /// </summary>
        public static unsafe Int64 ReadStringAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(ReadString(*((Int32*)args)));
            }
    }
internal class ResourceLoader
    {
    public ResourceLoader() {}
        /// <summary>
        /// Strips a three-byte header and returns the rest of the stream as a byte array,
        /// complementing every byte when the header asks for it.
        /// </summary>
        internal static byte[] DecodeResourceStream(Int64 key, System.IO.Stream stream)
        {
            Byte flags = (Byte) stream.ReadByte();
            // The flag byte is stored inverted; after this NOT, a set 0x20 bit turns on payload
            // inversion. For example, a stored 0xDF becomes 0x20.
            flags = (Byte) ~(flags);
            // Indices 1 and 2 consume the other two header bytes, so the payload starts at stream
            // position 3.
            for (Int32 index = 1; index < 3; index++) {
                stream.ReadByte();
            }
            // The buffer is sized from what remains after the header, which relies on the stream
            // reporting Length and Position.
            byte[] buffer = ByteArrayFactory.CreateByteArray((Int32) (stream.Length - stream.Position));
            stream.Read(buffer, 0, (Int32) ByteArrayLength.GetLength(buffer));
            if ((flags & 0x20) != 0)
            {
                Int32 by = 0;
                while (by < (Int32) ByteArrayLength.GetLength(buffer))
                {
                    // Complementing restores each stored byte; for example, 0x9E becomes 0x61.
                    buffer[by] = (Byte) ~(buffer[by]);
                    by++;
                }
            }
            return buffer;
        }
        protected internal ResourceLoader(nuint dummy) {
        }
    }
}

namespace GoogleAds
{
    public sealed class AdErrorEventArgs
    {
        AdErrorCode errorCode;
        public AdErrorEventArgs()
        {
        }

        public AdErrorCode ErrorCode
        {
            get {
                return errorCode;
            }
            set {
                errorCode = value;
            }
        }

        internal AdErrorEventArgs(nuint dummy)
        {
        }
        /// <summary>
        /// Returns a handle made from the AdErrorCode of the instance behind the handle.
        /// </summary>
        public static unsafe Int64 GetErrorCodeAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdErrorEventArgs) GCHandledObjects.GCHandleToObject(instance)).ErrorCode);
            }
        /// <summary>
        /// The new code arrives as a 32-bit integer and is cast to AdErrorCode with no range check,
        /// so undefined numeric values are stored as they are.
        /// </summary>
        public static unsafe Int64 SetErrorCodeAbi(Int64 instance, Int64* args) {
            ((AdErrorEventArgs) GCHandledObjects.GCHandleToObject(instance)).ErrorCode = (AdErrorCode) (*((Int32*) args));
            return -1;
            }
    }
}

namespace AdReporting
{
    class ResourceData
    {
/// <summary>
/// Decoded bytes of a second embedded resource, read either as fixed-width numbers or as
/// length-prefixed byte runs.
/// </summary>
internal static byte[] data;
static ResourceData() {
if (data == null) {
// Uses the same loading scheme as ResourceStrings with a different encoded resource name, so the
// two tables are independent arrays.
string resourceName = "R29vZ2xlQWRzJQ==";
byte[] nameBytes = System.Convert.FromBase64String(resourceName);
resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
data = ResourceLoader.DecodeResourceStream(0x61, resourceStream);
}
}
public ResourceData() {}
        /// <summary>
        /// The fixed-width readers use BitConverter, so byte order follows the machine, and offset
        /// must leave room for 4 or 8 bytes before the end of data.
        /// </summary>
        internal static Int32 ReadInt32(Int32 offset)
        {
        return BitConverter.ToInt32(data, offset);
            }

        internal static Int64 ReadInt64(Int32 offset)
        {
        return BitConverter.ToInt64(data, offset);
            }

        internal static float ReadSingle(Int32 offset)
        {
        return BitConverter.ToSingle(data, offset);
            }

        internal static double ReadDouble(Int32 offset)
        {
        return BitConverter.ToDouble(data, offset);
            }

        /// <summary>
        /// Uses the same one-, two- or four-byte prefix as ResourceStrings.ReadString, then copies
        /// that many bytes to the start of destination. Buffer.BlockCopy counts bytes, so filling a
        /// three-element Int32 array needs a length of 12.
        /// </summary>
        internal static void CopyPrefixedBytes(System.Array destination, Int32 offset)
        {
            Int32 length = 0;
            if ((data[offset] & 0x80) == 0)
            {

            length = data[offset];
            offset += 1;

            }
            else if ((data[offset] & 0x40) == 0)
            {

            length = (data[offset] & 0x7F) << 8;
            length |= data[offset + 1];
            offset += 2;

            }
            else
            {

            length = (data[offset] & 0x3F) << 24;
            length |= data[offset + 1] << 16;
            length |= data[offset + 2] << 8;
            length |= data[offset + 3];
            offset += 4;
            }
            // A zero length leaves destination untouched.
            if (length < 1)
            {
                return;
            }
            Buffer.BlockCopy(data, offset, destination, 0, length);
            }
        protected internal ResourceData(nuint dummy) {
            }
        /// <summary>
        /// Reads the offset from the first slot as an Int32 and returns a handle made from the
        /// number; ReadInt32Abi works the same way.
        /// </summary>
        public static unsafe Int64 ReadSingleAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(ReadSingle(*((Int32*)args)));
            }

        public static unsafe Int64 ReadInt32Abi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(ReadInt32(*((Int32*)args)));
            }

        /// <summary>
        /// Uses two slots: args[0] holds the handle of the destination array, and args[1] holds the
        /// offset, read as an Int32 from the start of that slot.
        /// </summary>
        public static unsafe Int64 CopyPrefixedBytesAbi(Int64 instance, Int64* args) {
            CopyPrefixedBytes((System.Array) GCHandledObjects.GCHandleToObject(*((Int64*)args)), *((Int32*) (args+1)));
            return -1;
            }
    }
}

namespace GoogleAds
{
    public sealed class AdRequest
    {
        /// <summary>
        /// Starts with an empty Extras dictionary and a Keywords array whose length is the Int32 at
        /// offset 0 of ResourceData.
        /// </summary>
        public AdRequest()
        {
            Extras = new Dictionary<string, Object>();
            Keywords = AdReporting.StringArrayFactory.CreateArray(AdReporting.ResourceData.ReadInt32(0));
        }
        /// <summary>
        /// Backing fields for the properties below. Each property reads and writes its field
        /// directly with no validation, so null Extras or Keywords can be assigned.
        /// </summary>
        DateTimeOffset? birthday;
        IDictionary<string, Object> extras;
        String[] keywords;
        Boolean forceTesting;
        UserGender gender;
        Windows.Devices.Geolocation.Geocoordinate location;
        IAdFormat format;
        String adUnitId;
        public DateTimeOffset? Birthday
        {
            get {
                return birthday;
            }
            set {
                birthday = value;
            }
        }

        public IDictionary<string, Object> Extras
        {
            get {
                return extras;
            }
            set {
                extras = value;
            }
        }

        public String[] Keywords
        {
            get {
                return keywords;
            }
            set {
                keywords = value;
            }
        }

        public Boolean ForceTesting
        {
            get {
                return forceTesting;
            }
            set {
                forceTesting = value;
            }
        }

        public UserGender Gender
        {
            get {
                return gender;
            }
            set {
                gender = value;
            }
        }

        public Windows.Devices.Geolocation.Geocoordinate Location
        {
            get {
                return location;
            }
            set {
                location = value;
            }
        }

        /// <summary>
        /// Format and AdUnitId are internal, so code outside the assembly reaches them only through
        /// the Abi methods.
        /// </summary>
        internal IAdFormat Format
        {
            get {
                return format;
            }
            set {
                format = value;
            }
        }

        internal String AdUnitId
        {
            get {
                return adUnitId;
            }
            set {
                adUnitId = value;
            }
        }

        internal AdRequest(nuint dummy)
        {
        }
        /// <summary>
        /// Each getter entry point below resolves instance to an AdRequest and returns a GC handle
        /// made from the property value.
        /// </summary>
        public static unsafe Int64 GetAdUnitIdAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).AdUnitId);
            }
        public static unsafe Int64 GetExtrasAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Extras);
            }
        public static unsafe Int64 GetForceTestingAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).ForceTesting);
            }
        public static unsafe Int64 GetFormatAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Format);
            }
        public static unsafe Int64 GetGenderAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Gender);
            }
        public static unsafe Int64 GetKeywordsAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Keywords);
            }
        public static unsafe Int64 GetLocationAbi(Int64 instance, Int64* args) {
            return GCHandledObjects.ObjectToGCHandle(((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Location);
            }
        /// <summary>
        /// The slot holds a pointer to a null-terminated UTF-16 string, which
        /// Marshal.PtrToStringUni copies into a managed string; a zero pointer yields null.
        /// </summary>
        public static unsafe Int64 SetAdUnitIdAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).AdUnitId = Marshal.PtrToStringUni(*((IntPtr*)args));
            return -1;
            }
        /// <summary>
        /// Birthday arrives as a handle to an object. If the handle resolves to null, the cast
        /// produces an empty nullable and clears the birthday.
        /// </summary>
        public static unsafe Int64 SetBirthdayAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Birthday = (System.Nullable<System.DateTimeOffset>) GCHandledObjects.GCHandleToObject(*((Int64*)args));
            return -1;
            }
        public static unsafe Int64 SetExtrasAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Extras = (System.Collections.Generic.IDictionary<System.String, System.Object>) GCHandledObjects.GCHandleToObject(*((Int64*)args));
            return -1;
            }
        /// <summary>
        /// Only the first byte of the slot is read, and any nonzero byte, such as 0x01 or 0xFF,
        /// sets true.
        /// </summary>
        public static unsafe Int64 SetForceTestingAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).ForceTesting = *((SByte*)args) != 0;
            return -1;
            }
        public static unsafe Int64 SetFormatAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Format = (IAdFormat) GCHandledObjects.GCHandleToObject(*((Int64*)args));
            return -1;
            }
        /// <summary>
        /// Gender is cast from the 32-bit slot value with no range check.
        /// </summary>
        public static unsafe Int64 SetGenderAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Gender = (UserGender) (*((Int32*)args));
            return -1;
            }
        /// <summary>
        /// Keywords are resolved through the pinned-array handle lookup; no other setter in this
        /// class uses it.
        /// </summary>
        public static unsafe Int64 SetKeywordsAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Keywords = (System.String[]) GCHandledObjects.GCHandleToPinnedArrayObject(*((Int64*)args));
            return -1;
            }
        public static unsafe Int64 SetLocationAbi(Int64 instance, Int64* args) {
            ((AdRequest) GCHandledObjects.GCHandleToObject(instance)).Location = (Windows.Devices.Geolocation.Geocoordinate) GCHandledObjects.GCHandleToObject(*((Int64*)args));
            return -1;
            }
    }
}
