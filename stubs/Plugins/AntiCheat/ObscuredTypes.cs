// Stand-in for CodeStage.AntiCheat's obscured types: they keep the plain value (no memory
// obfuscation) and serialize it, as the saves need.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        [SerializeField] int hiddenValue;

        public ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        /// <summary>
        /// Reading the value here returns the stored field without any tamper check, unlike the
        /// real ObscuredInt, which can report a mismatch to ObscuredCheatingDetector while that
        /// detector is running.
        /// </summary>
        public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }
        public static ObscuredInt operator ++(ObscuredInt a) { return new ObscuredInt(a.hiddenValue + 1); }
        public static ObscuredInt operator --(ObscuredInt a) { return new ObscuredInt(a.hiddenValue - 1); }

        public bool Equals(ObscuredInt other) { return hiddenValue == other.hiddenValue; }
        public int CompareTo(ObscuredInt other) { return hiddenValue.CompareTo(other.hiddenValue); }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
        public override int GetHashCode() { return hiddenValue.GetHashCode(); }
        public override string ToString() { return hiddenValue.ToString(); }
        public string ToString(string format) { return hiddenValue.ToString(format); }
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        [SerializeField] string hiddenValue;

        ObscuredString(string value) { hiddenValue = value; }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value is null ? null : value.hiddenValue; }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }
        public bool Equals(ObscuredString other) { return other != null && hiddenValue == other.hiddenValue; }
        public override bool Equals(object obj) { return obj is ObscuredString o && Equals(o); }
        public override int GetHashCode() { return hiddenValue == null ? 0 : hiddenValue.GetHashCode(); }
        public override string ToString() { return hiddenValue; }
    }
}
