/*
 * Stores an int split into a random part and a remainder whose sum is the value, so the plain
 * number never sits in a single field. Every assignment picks a new random part, the operators
 * build new instances instead of changing existing ones, and implicit conversions let it stand in
 * for int.
 */
using System;
using UnityEngine;

namespace Secure
{
    public class SecureInt32
    {
        private int randPart_0;
        private int realPart_1;

        public SecureInt32(int value)
        {
            this.value = value;
        }

        private int value
        {
            get
            {
                // Sum and difference wrap in the default unchecked context, so the split always
                // rebuilds the original; e.g. value 5 with random part -7 stores 12 and reads back
                // 12 + (-7) = 5.
                return realPart_1 + randPart_0;
            }
            set
            {
                // The int overload of Random.Range excludes the upper bound, so the random part
                // lies in [int.MinValue, int.MaxValue).
                randPart_0 = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                realPart_1 = value - randPart_0;
            }
        }

        public override bool Equals(object obj)
        {
            // Compares by value against either a boxed int or another SecureInt32; any other type
            // gives false.
            if (obj is int)
            {
                return this.value == (int)obj;
            }
            if (obj is SecureInt32)
            {
                return this.value == ((SecureInt32)obj).value;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.value.ToString();
        }

        public static implicit operator SecureInt32(int value)
        {
            return new SecureInt32(value);
        }

        /// <summary>
        /// Reads secVal.value directly, so a null reference throws instead of converting to 0.
        /// </summary>
        public static implicit operator int(SecureInt32 secVal)
        {
            return secVal.value;
        }

        public static SecureInt32 operator +(SecureInt32 first, SecureInt32 second)
        {
            return new SecureInt32(first.value + second.value);
        }
        public static SecureInt32 operator -(SecureInt32 first, SecureInt32 second)
        {
            return new SecureInt32(first.value - second.value);
        }

        /// <summary>
        /// Returns a new instance, so x-- rebinds x and leaves any other reference to the old
        /// object unchanged.
        /// </summary>
        public static SecureInt32 operator --(SecureInt32 first)
        {
            return new SecureInt32(first.value - 1);
        }

        public static SecureInt32 operator ++(SecureInt32 first)
        {
            return new SecureInt32(first.value + 1);
        }

        public static bool operator <(SecureInt32 s1, int s2)
        {
            return s1.value < s2;
        }

        public static bool operator >(SecureInt32 s1, int s2)
        {
            return s1.value > s2;
        }

        public static bool operator ==(SecureInt32 s1, int s2)
        {
            return s1.value == s2;
        }

        public static bool operator !=(SecureInt32 s1, int s2)
        {
            return !(s1.value == s2);
        }


        public static bool operator >=(SecureInt32 s1, int s2)
        {
            return s1.value >= s2;
        }

        public static bool operator <=(SecureInt32 s1, int s2)
        {
            return s1.value <= s2;
        }

        /// <summary>
        /// The int value is promoted to float for these comparisons, e.g. value 3 &gt;= 2.5f is
        /// true.
        /// </summary>
        public static bool operator >=(SecureInt32 s1, float s2)
        {
            return s1.value >= s2;
        }

        public static bool operator <=(SecureInt32 s1, float s2)
        {
            return s1.value <= s2;
        }


        public static bool operator ==(SecureInt32 s1, float s2)
        {
            return s1.value == s2;
        }

        public static bool operator !=(SecureInt32 s1, float s2)
        {
            return !(s1.value == s2);
        }
    }
}
