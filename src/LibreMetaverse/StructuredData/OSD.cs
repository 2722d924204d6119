/*
 * Models LLSD values as a class tree in which the base OSD stands for an undefined value and each
 * subclass wraps one kind of value and overrides the conversions that apply to it. Callers build
 * values with the static From... factories and read them back through the As... methods, so every
 * value can be read as every type. OSDMap and OSDArray hold other values; vectors and rotations
 * travel as arrays of reals, written by FromVector3 or FromVector3d and read back by the OSDArray
 * overrides.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LibreMetaverse.StructuredData
{
    /// <summary>The kinds of LLSD value</summary>
    public enum OSDType
    {
        /// <summary>
        /// The base OSD reports this, so the undefined value that OSDMap gives for a missing key
        /// has this type.
        /// </summary>
        Unknown,
        Boolean,
        Integer,
        Real,
        String,
        UUID,
        Binary,
        Map,
        Array
    }

    /// <summary>
    /// An LLSD value. Each As... call converts the value to the type asked
    /// for, as LLSD does, and gives that type's default where none applies.
    /// Vectors and rotations are arrays of reals.
    /// </summary>
    public class OSD
    {
        /// <summary>
        /// Every As... here gives a default: false, 0, an empty string, a zero UUID, an empty array
        /// or zero vectors; subclasses override only the conversions they support.
        /// </summary>
        public virtual OSDType Type => OSDType.Unknown;

        public virtual bool AsBoolean() => false;
        public virtual int AsInteger() => 0;
        public virtual double AsReal() => 0d;
        public virtual string AsString() => string.Empty;
        public virtual UUID AsUUID() => new UUID();
        /// <summary>
        /// An empty array rather than null, so callers can read Length without a null check.
        /// </summary>
        public virtual byte[] AsBinary() => Array.Empty<byte>();
        public virtual Vector3 AsVector3() => new Vector3();
        public virtual Vector3d AsVector3d() => new Vector3d();
        public virtual Quaternion AsQuaternion() => new Quaternion();

        public override string ToString() => AsString();

        public static OSD FromBoolean(bool value) => new OSDBoolean(value);
        public static OSD FromInteger(int value) => new OSDInteger(value);
        public static OSD FromReal(double value) => new OSDReal(value);
        public static OSD FromString(string value) => new OSDString(value);
        public static OSD FromUUID(UUID value) => new OSDUUID(value);
        public static OSD FromBinary(byte[] value) => new OSDBinary(value);

        /// <summary>
        /// Writes X, Y and Z as three reals in that order, the layout OSDArray.AsVector3 reads
        /// back; (1, 2, 3) becomes [1.0, 2.0, 3.0].
        /// </summary>
        public static OSD FromVector3(Vector3 value)
        {
            return new OSDArray(3) { FromReal(value.X), FromReal(value.Y), FromReal(value.Z) };
        }

        public static OSD FromVector3d(Vector3d value)
        {
            return new OSDArray(3) { FromReal(value.X), FromReal(value.Y), FromReal(value.Z) };
        }
    }

    public sealed class OSDBoolean : OSD
    {
        private readonly bool value;
        public OSDBoolean(bool value) { this.value = value; }

        public override OSDType Type => OSDType.Boolean;
        public override bool AsBoolean() => value;
        public override int AsInteger() => value ? 1 : 0;
        public override double AsReal() => value ? 1d : 0d;
        /// <summary>
        /// "1" and "0" read back as true and false through OSDString.AsBoolean.
        /// </summary>
        public override string AsString() => value ? "1" : "0";
    }

    public sealed class OSDInteger : OSD
    {
        private readonly int value;
        public OSDInteger(int value) { this.value = value; }

        public override OSDType Type => OSDType.Integer;
        public override bool AsBoolean() => value != 0;
        public override int AsInteger() => value;
        public override double AsReal() => value;
        public override string AsString() => value.ToString();
    }

    public sealed class OSDReal : OSD
    {
        private readonly double value;
        public OSDReal(double value) { this.value = value; }

        public override OSDType Type => OSDType.Real;
        public override bool AsBoolean() => !double.IsNaN(value) && value != 0d;
        /// <summary>
        /// Rounds, then clamps before the cast so out-of-range values do not overflow: 1e12 gives
        /// int.MaxValue and NaN gives 0. Math.Round rounds halves to even, so 2.5 gives 2 and 3.5
        /// gives 4.
        /// </summary>
        public override int AsInteger() => double.IsNaN(value) ? 0 : (int)Math.Clamp(Math.Round(value), int.MinValue, int.MaxValue);
        public override double AsReal() => value;
        /// <summary>
        /// "R" with the invariant culture always writes '.' as the decimal point, and
        /// OSDString.AsReal parses the text back to the same double.
        /// </summary>
        public override string AsString() => value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class OSDString : OSD
    {
        private readonly string value;
        /// <summary>
        /// Null is stored as the empty string, so none of the conversions below has to handle null.
        /// </summary>
        public OSDString(string value) { this.value = value ?? string.Empty; }

        public override OSDType Type => OSDType.String;
        /// <summary>
        /// Empty text, "0" and "false" in any case read as false; any other text, "no" among it,
        /// reads as true.
        /// </summary>
        public override bool AsBoolean() => value.Length > 0 && value != "0" && !value.Equals("false", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Whole numbers parse directly; otherwise the real is truncated by the cast, so "3.7"
        /// gives 3, where OSDReal would round to 4.
        /// </summary>
        public override int AsInteger() => int.TryParse(value, out int i) ? i : (int)AsReal();
        public override double AsReal() => double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0d;
        public override string AsString() => value;
        /// <summary>
        /// Text that is not a GUID gives the zero UUID.
        /// </summary>
        public override UUID AsUUID() => Guid.TryParse(value, out Guid g) ? new UUID { Guid = g } : new UUID();
        /// <summary>
        /// The UTF-8 bytes of the text itself; Base64 text is not decoded back.
        /// </summary>
        public override byte[] AsBinary() => System.Text.Encoding.UTF8.GetBytes(value);
    }

    public sealed class OSDUUID : OSD
    {
        private readonly UUID value;
        public OSDUUID(UUID value) { this.value = value; }

        public override OSDType Type => OSDType.UUID;
        /// <summary>
        /// True for any UUID but the zero one.
        /// </summary>
        public override bool AsBoolean() => value != new UUID();
        public override string AsString() => value.ToString();
        public override UUID AsUUID() => value;
        public override byte[] AsBinary()
        {
            // The binary form is 16 bytes, filled by the UUID's ToBytes from index 0.
            byte[] bytes = new byte[16];
            value.ToBytes(bytes, 0);
            return bytes;
        }
    }

    public sealed class OSDBinary : OSD
    {
        private readonly byte[] value;
        public OSDBinary(byte[] value) { this.value = value ?? Array.Empty<byte>(); }

        public override OSDType Type => OSDType.Binary;
        /// <summary>
        /// Binary data reads as Base64 text.
        /// </summary>
        public override string AsString() => Convert.ToBase64String(value);
        /// <summary>
        /// Returns the stored array itself, so a caller who changes it changes this value.
        /// </summary>
        public override byte[] AsBinary() => value;
    }

    /// <summary>An LLSD map, keyed by string</summary>
    public sealed class OSDMap : OSD, IEnumerable<KeyValuePair<string, OSD>>
    {
        private readonly Dictionary<string, OSD> map = new Dictionary<string, OSD>();

        public override OSDType Type => OSDType.Map;

        public int Count => map.Count;

        /// <summary>The value under a key; an undefined value where there is none</summary>
        public OSD this[string key]
        {
            // A missing key gives a new undefined OSD rather than throwing; it is not stored, so
            // Count stays the same.
            get => map.TryGetValue(key, out OSD value) ? value : new OSD();
            // The setter replaces an existing entry, while Add below throws on a duplicate key.
            set => map[key] = value;
        }

        public void Add(string key, OSD value) => map.Add(key, value);

        public bool TryGetValue(string key, out OSD value) => map.TryGetValue(key, out value);

        public IEnumerator<KeyValuePair<string, OSD>> GetEnumerator() => map.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => map.GetEnumerator();
    }

    /// <summary>An LLSD array</summary>
    public sealed class OSDArray : OSD, IEnumerable<OSD>
    {
        private readonly List<OSD> list;

        public OSDArray() { list = new List<OSD>(); }
        public OSDArray(int capacity) { list = new List<OSD>(capacity); }
        /// <summary>
        /// The given list is kept as is, so later changes to it show in this array; null gives an
        /// empty list.
        /// </summary>
        public OSDArray(List<OSD> list) { this.list = list ?? new List<OSD>(); }

        public override OSDType Type => OSDType.Array;

        public int Count => list.Count;

        public OSD this[int index]
        {
            get => list[index];
            set => list[index] = value;
        }

        public void Add(OSD value) => list.Add(value);

        public override Vector3 AsVector3()
        {
            // Fewer than three elements give the zero vector, and elements past the third are
            // ignored; each goes through AsReal, so a string element such as "1.5" also converts.
            return list.Count < 3 ? new Vector3()
                : new Vector3((float)list[0].AsReal(), (float)list[1].AsReal(), (float)list[2].AsReal());
        }

        public override Vector3d AsVector3d()
        {
            return list.Count < 3 ? new Vector3d()
                : new Vector3d(list[0].AsReal(), list[1].AsReal(), list[2].AsReal());
        }

        public override Quaternion AsQuaternion()
        {
            // Needs four elements, read as X, Y, Z and W; the result is not normalised here.
            return list.Count < 4 ? new Quaternion()
                : new Quaternion((float)list[0].AsReal(), (float)list[1].AsReal(), (float)list[2].AsReal(), (float)list[3].AsReal());
        }

        public IEnumerator<OSD> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
