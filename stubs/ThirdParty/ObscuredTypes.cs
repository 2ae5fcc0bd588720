// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredTypes: plain values with the conversions and
// operators the game uses (nothing is encrypted; SetNewCryptoKey is accepted), and ObscuredPrefs
// kept in the PlayerPrefs file.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IFormattable
    {
        /// <summary>
        /// The value is held as plain data. Unlike the toolkit, which keeps obscured values
        /// encrypted in memory, this stub stores it unencrypted.
        /// </summary>
        int value;
        ObscuredInt(int v) { value = v; }
        /// <summary>
        /// This stub accepts any key and does nothing with it, as do the other SetNewCryptoKey
        /// methods here.
        /// </summary>
        public static void SetNewCryptoKey(int key) { }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);
        public bool Equals(ObscuredInt other) => value == other.value;
        public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
        public override bool Equals(object o) => o is ObscuredInt v ? value == v.value : o is int i && value == i;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IFormattable
    {
        float value;
        ObscuredFloat(float v) { value = v; }
        public static void SetNewCryptoKey(int key) { }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.value;
        public static ObscuredFloat operator ++(ObscuredFloat v) => new ObscuredFloat(v.value + 1);
        public static ObscuredFloat operator --(ObscuredFloat v) => new ObscuredFloat(v.value - 1);
        public bool Equals(ObscuredFloat other) => value.Equals(other.value);
        public int CompareTo(ObscuredFloat other) => value.CompareTo(other.value);
        public override bool Equals(object o) => o is ObscuredFloat v ? value.Equals(v.value) : o is float f && value.Equals(f);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IFormattable
    {
        double value;
        ObscuredDouble(double v) { value = v; }
        public static void SetNewCryptoKey(long key) { }
        public static implicit operator ObscuredDouble(double v) => new ObscuredDouble(v);
        public static implicit operator double(ObscuredDouble v) => v.value;
        public static ObscuredDouble operator ++(ObscuredDouble v) => new ObscuredDouble(v.value + 1);
        public static ObscuredDouble operator --(ObscuredDouble v) => new ObscuredDouble(v.value - 1);
        public bool Equals(ObscuredDouble other) => value.Equals(other.value);
        public int CompareTo(ObscuredDouble other) => value.CompareTo(other.value);
        public override bool Equals(object o) => o is ObscuredDouble v ? value.Equals(v.value) : o is double d && value.Equals(d);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        bool value;
        ObscuredBool(bool v) { value = v; }
        public static void SetNewCryptoKey(byte key) { }
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public static implicit operator bool(ObscuredBool v) => v.value;
        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object o) => o is ObscuredBool v ? value == v.value : o is bool b && value == b;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        readonly string value;
        ObscuredString(string v) { value = v; }
        public static void SetNewCryptoKey(string key) { }
        public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
        public static implicit operator string(ObscuredString v) => v?.value;
        public static bool operator ==(ObscuredString a, ObscuredString b) => a?.value == b?.value;
        public static bool operator !=(ObscuredString a, ObscuredString b) => a?.value != b?.value;
        public int Length => value.Length;
        public bool Equals(ObscuredString other) => other is not null && value == other.value;
        public override bool Equals(object o) => o is ObscuredString s ? value == s.value : o is string str && value == str;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }

    [Serializable]
    public struct ObscuredVector2 : IEquatable<ObscuredVector2>
    {
        Vector2 value;
        ObscuredVector2(Vector2 v) { value = v; }
        public static void SetNewCryptoKey(int key) { }
        public float x { get => value.x; set => this.value.x = value; }
        public float y { get => value.y; set => this.value.y = value; }
        public static implicit operator ObscuredVector2(Vector2 v) => new ObscuredVector2(v);
        public static implicit operator Vector2(ObscuredVector2 v) => v.value;
        public static implicit operator Vector3(ObscuredVector2 v) => v.value;
        public bool Equals(ObscuredVector2 other) => value == other.value;
        public override bool Equals(object o) => o is ObscuredVector2 v && value == v.value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    /// <summary>ObscuredPrefs on the PlayerPrefs file (values kept as they are given).</summary>
    public static class ObscuredPrefs
    {
        /// <summary>
        /// CryptoKey is set but never read here, so keys and values go to PlayerPrefs unencrypted,
        /// whereas ObscuredPrefs in the toolkit encrypts them.
        /// </summary>
        public static string CryptoKey { get; set; }
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
        public static void DeleteAll() => PlayerPrefs.DeleteAll();
        public static void Save() => PlayerPrefs.Save();
    }
}
