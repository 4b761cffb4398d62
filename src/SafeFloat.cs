/*
 * Keeps a float as two decimal copies, each encoded as k1 times the value plus k2 with its own
 * per-instance key pair, alongside an encoded fallback value. The getter, the setter, Add and
 * Delete all run CheckEqual first, which decodes both copies and rewrites both to the fallback
 * when they disagree. The static Count is seeded from the current millisecond and advances by one
 * per constructor call, and the keys are derived from it.
 */
using UnityEngine;

public class SafeFloat
{
    decimal _scaledValue0;
    decimal _scaledValue1;
    decimal _defaultValue;
    int k1_0 = -9;
    int k1_1 = -9;
    int k2_0 = -199;
    int k2_1 = -199;

    //用于混淆k1的index，防止连续增加会出现相同的情况
    static int Count = 0;

    public SafeFloat(float value,float defaultValue = 0)
    {
        if (Count == 0)
        {
            Count = System.DateTime.Now.Millisecond % 1000;
        }
        // Multipliers are even numbers from -6 to 6, and a zero is replaced by 2; for example,
        // Count 12 gives k1_0 = (5-3)*2 = 4 and k1_1 = ((int)20.4 % 7 - 3)*2 = 6.
        k1_0 = (Count % 7 - 3)*2;
        k1_1 = ((int)(Count * 1.7f) % 7 - 3) * 2;
        if (k1_0 == 0)
        {
            k1_0 = 2;
        }
        if (k1_1 == 0)
        {
            k1_1 = 2;
        }
        // When the two multipliers coincide, k1_1 becomes -4 if k1_0 is 2 and 2 otherwise, so the
        // two copies always use different multipliers.
        if (k1_0 == k1_1)
        {
            k1_1 = k1_0 == 2 ? -4 : 2;
        }

        k2_0 = Count * 3 % 1976  + 721587;
        k2_1 = Count * 5 % 2345  + 721425;

        _scaledValue0 = k1_0 * (decimal)value + k2_0;
        _scaledValue1 = k1_1 * (decimal)value + k2_1;
        // The fallback is encoded with k1_1 and k2_0, and both the getter and CheckEqual decode it
        // with that same pair.
        _defaultValue = k1_1 * (decimal)defaultValue + k2_0;
        Count++;
    }

    public float Value
    {
        get {
            if (CheckEqual())
            {
                return (float)(_scaledValue0 - k2_0) / k1_0;
            }
            else
            {
                return (float)(_defaultValue - k2_0) / k1_1;
            }
        }
        set {
            // If the copies disagree, CheckEqual has already reset them to the fallback and this
            // assignment is dropped.
            if (CheckEqual())
            {
                _scaledValue0 = k1_0 * (decimal)value + k2_0;
                _scaledValue1 = k1_1 * (decimal)value + k2_1;
            }
        }
    }

    public void Add(float amount)
    {
        CheckEqual();
        _scaledValue0 += k1_0 * (decimal)amount;
        _scaledValue1 += k1_1 * (decimal)amount;
    }

    public void Delete(float amount)
    {
        CheckEqual();
        _scaledValue0 -= k1_0 * (decimal)amount;
        _scaledValue1 -= k1_1 * (decimal)amount;
    }

    bool CheckEqual()
    {
        float v0 = (float)((_scaledValue0 - k2_0) / k1_0);
        float v1 = (float)((_scaledValue1 - k2_1) / k1_1);
        if (v0 != v1)
        {
            decimal tRealValue = (_defaultValue - k2_0) / k1_1;
            _scaledValue0 = k1_0 * tRealValue + k2_0;
            _scaledValue1 = k1_1 * tRealValue + k2_1;
            return false;
        }
        return true;
    }

    //test code
    public void ValueAError()
    {
        _scaledValue0 = 858;
    }
    public void ValueBError()
    {
        _scaledValue1 = 445;
    }

    //test
    public static void Test()
    {
        SafeFloat sn = new SafeFloat(1023);
        sn.Add(100);
        Debug.Log(sn.Value);
        sn.Delete(100);
        Debug.Log(sn.Value);
        sn.Value = -123;
        Debug.Log(sn.Value);
        sn.Value = -1234;
        Debug.Log(sn.Value);

        SafeFloat sn1 = new SafeFloat(88888);
        SafeFloat sn2 = sn + sn1;

        Debug.Log(sn2.Value);
        Debug.Log("--------------test mock------------");

        SafeFloat sn3 = new SafeFloat(9999);
        Debug.Log(sn3.Value);
        sn3.ValueAError();
        sn3.Add(9999);
        Debug.Log(sn3.Value);
        sn3.ValueBError();
        Debug.Log(sn3.Value);
        sn3.Add(-9999);
        Debug.Log(sn3.Value);
    }

    public static SafeFloat operator +(SafeFloat a, SafeFloat b)
    {
        return new SafeFloat(a.Value + b.Value);
    }
}
