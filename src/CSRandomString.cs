using System;
using System.Security.Cryptography;

public class CSRandomString
{

    RNGCryptoServiceProvider rngp = new RNGCryptoServiceProvider();
    byte[] rb = new byte[4];

    public CSRandomString()
    {
    }


    // Returns an random Integer number.
    int Next()
    {
        rngp.GetBytes(rb);
        int value = BitConverter.ToInt32(rb, 0);
        if (value < 0) value = -value;
        return value;
    }

    //Returns a random Integer from 0 to Max value
    int Next(int max)
    {
        rngp.GetBytes(rb);
        int value = BitConverter.ToInt32(rb, 0);
        // Result lies in 0..max; for the 62-character set, Next(61) gives an index 0..61.
        value = value % (max + 1);
        if (value < 0) value = -value;
        return value;
    }

    //Returns a random Integer between Min and Max valuesl
    int Next(int min, int max)
    {
        // Range is min..max inclusive.
        return Next(max - min) + min;
    }

    public string GetRandomPassword(int length)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        //Char set used in password
        char[] chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        // A length of zero or below gives an empty string.
        for (int i = 0; i < length; i++)
        {
            //Add Char into Password
            builder.Append(chars[Next(chars.Length - 1)]);
        }
        return builder.ToString();
    }


}
