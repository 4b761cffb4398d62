/*
 * Stores an int as two int copies encoded as k1*value+k2 with separate per-instance keys, plus an
 * encoded fallback. CheckEqual decodes both copies and, if they differ, resets both to the
 * fallback; the getter then returns the fallback and the setter ignores the assignment. The keys
 * come from the static Count, which is seeded from the current millisecond and advances by one per
 * constructor call. Unlike Add, Delete changes the copies without running CheckEqual first.
 */
using UnityEngine;

public class SafeInt
{
    int _scaledValue0;
    int _scaledValue1;
    int _defaultValue;
    int k1_0 = 3;
    int k1_1 = 4;
    int k2_0 = 45123;
    int k2_1 = 68547;

    //用于混淆k1的index，防止连续增加会出现相同的情况
    static int Count = 0;

    public SafeInt(int value, int defaultValue = 0)
    {
        if (Count == 0)
        {
            Count = System.DateTime.Now.Millisecond % 1000;
        }
        // Multipliers range from -5 to 5, and a zero becomes 1 for k1_0 and -1 for k1_1. For
        // example, Count 12 gives k1_0 = 1-5 = -4, k1_1 = 20%11-5 = 4, k2_0 = 425279 and k2_1 =
        // 425407, so the value 10 is stored as 425239 and 425447.
        k1_0 = Count % 11 - 5;
        k1_1 = (int)(Count * 1.7f) % 11 - 5;
        if (k1_0 == 0)
        {
            k1_0 = 1;
        }
        if (k1_1 == 0)
        {
            k1_1 = -1;
        }
        if (k1_0 == k1_1)
        {
            k1_1 = Mathf.Max(k1_0 - 1,3);
        }

        k2_0 = Count * 13 % 10000 + 425123;
        k2_1 = Count * 7 % 10000 + 425323;

        _scaledValue0 = k1_0 * value + k2_0;
        _scaledValue1 = k1_1 * value + k2_1;
        _defaultValue = k1_1 * defaultValue + k2_0;
        Count++;
    }

    public int Value
    {
        get
        {
            if (CheckEqual())
            {
                // Integer division decodes exactly here, because scaled minus k2 is a multiple of
                // k1 whenever only the constructor, the setter, Add or Delete wrote it:
                // (425239-425279)/-4 = 10.
                return (_scaledValue0 - k2_0) / k1_0;
            }
            else
            {
                return (_defaultValue - k2_0) / k1_1;
            }
        }
        set
        {
            if (CheckEqual())
            {
                _scaledValue0 = k1_0 * value + k2_0;
                _scaledValue1 = k1_1 * value + k2_1;
            }
        }
    }

    bool CheckEqual()
    {
        int v0 = (_scaledValue0 - k2_0) / k1_0;
        int v1 = (_scaledValue1 - k2_1) / k1_1;
        if (v0 != v1)
        {
            int tRealValue = (_defaultValue - k2_0) / k1_1;
            _scaledValue0 = k1_0 * tRealValue + k2_0;
            _scaledValue1 = k1_1 * tRealValue + k2_1;

            return false;
        }
        return true;
    }

    public void Add(int amount)
    {
        CheckEqual();
        _scaledValue0 += k1_0 * amount;
        _scaledValue1 += k1_1 * amount;
    }

    public void Delete(int amount)
    {
        _scaledValue0 -= k1_0 * amount;
        _scaledValue1 -= k1_1 * amount;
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

	public override string ToString()
	{
		return "VA:" + _scaledValue0 + ",VB:" + _scaledValue1 + ", DV:" + _defaultValue+",k1:" + k1_0 +",k1_1:"+k1_1 + ",k2:" + k2_0 +",k2_1:"+k2_1;
	}

    //test
    public static void Test()
    {
        SafeInt sn = new SafeInt(1023);
        sn.Add(100);
        Debug.Log(sn.Value);
        sn.Delete(100);
        Debug.Log(sn.Value);
        sn.Value = -123;
        Debug.Log(sn.Value);
        sn.Value = -1234;
        Debug.Log(sn.Value);

        SafeInt sn1 = new SafeInt(88888);
        SafeInt sn2 = sn + sn1;

        Debug.Log(sn2.Value);
        Debug.Log("--------------test mock------------");

        // After ValueBError the second copy decodes far from 19998, so the CheckEqual inside
        // Add(-9999) resets both copies to the fallback -1, and the next log shows -10000.
        SafeInt sn3 = new SafeInt(9999,-1);
        Debug.Log(sn3.Value);
        sn3.Add(9999);
        Debug.Log(sn3.Value);
        sn3.ValueBError();
        sn3.Add(-9999);
        Debug.Log(sn3.Value);
    }

    public static SafeInt operator +(SafeInt a, SafeInt b)
    {
        return new SafeInt(a.Value + b.Value);
    }
}
