/*
 * Builds an order id from the caller's prefix, a 17-digit local timestamp to the millisecond and
 * random digits, trimmed so the whole stays within 32 characters.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class CreateOrder
{
    public static string GetOrderIDByPrefix(string prefix)
    {
        int maxSize = 32;
        int order_randNum = 6;
        System.Text.StringBuilder strOrderID = new System.Text.StringBuilder();
        strOrderID.Append(prefix);
        strOrderID.Append(GetDateTimeLongString());

        // The random part shrinks to fit within 32 characters: a 12-character prefix plus 17
        // timestamp digits is 29, so 3 digits are added instead of 6.
        if (strOrderID.Length + order_randNum > maxSize)
        {
            order_randNum = maxSize - strOrderID.Length;
        }
        strOrderID.Append(CreateRandom(order_randNum, 1, 0, 0, 0, ""));
        return strOrderID.ToString();
    }
    /// <summary>
    /// 生成随机数
    /// </summary>
    /// <param name="length">要生成的随机数的长度</param>
    /// <param name="useNum">是否包含数字，1=包含</param>
    /// <param name="useLow">是否包含小写字母，1=包含</param>
    /// <param name="useUpp">是否包含大写字母，1=包含</param>
    /// <param name="useSpe">是否包含特殊字符，1=包含</param>
    /// <param name="custom">要包含的自定义字符，直接输入要包含的字符列表</param>
    /// <returns>指定长度的随机数</returns>
    private static string CreateRandom(int length, int useNum, int useLow, int useUpp, int useSpe, string custom)
    {
        byte[] b = new byte[4];
        // Seeding Random from cryptographic bytes rather than the clock gives calls in the same
        // tick different seeds, so they do not repeat the same digits.
        new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(b);
        Random r = new Random(BitConverter.ToInt32(b, 0));
        // s stays null when length is zero or less.
        string s = null, str = custom;
        if (useNum == 1) { str += "0123456789"; }
        if (useLow == 1) { str += "abcdefghijklmnopqrstuvwxyz"; }
        if (useUpp == 1) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
        if (useSpe == 1) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
        for (int i = 0; i < length; i++)
        {
            s += str.Substring(r.Next(0, str.Length), 1);
        }
        return s;
    }

    /// <summary>
    /// 取得时间长字符串(精确到毫秒)
    /// </summary>
    /// <returns></returns>
    private static string GetDateTimeLongString()
    {
        System.DateTime d = DateTime.Now;
        // 14 date-time digits plus zero-padded milliseconds give a fixed 17 characters.
        return d.ToString("yyyyMMddHHmmss") + d.Millisecond.ToString("000");
       
    }    
}
