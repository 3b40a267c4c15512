using System.Text;
using UnityEngine;

public static class RandomUtil
{
    private const string CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// A whole number from min to max, both included: 5 and 20 give any of 5, 6, ... 20.
    /// </summary>
    public static int GetRandomNumber(int min, int max)
    {
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// Letters and digits picked at random, size of them.
    /// </summary>
    public static string RandomStringInSize(int size)
    {
        StringBuilder sb = new StringBuilder(size);
        for (int i = 0; i < size; i++)
        {
            sb.Append(CHARS[Random.Range(0, CHARS.Length)]);
        }
        return sb.ToString();
    }
}
