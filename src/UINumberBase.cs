/*
 * Digit helpers: GetDigitNumber reads one base-10 digit, and GetDigit counts digits by scanning
 * for the highest nonzero one.
 */
using UnityEngine;

public class UINumberBase : MonoBehaviour
{
    /// <summary>
    /// Scans from 10^max downward and returns one past the first nonzero position. 407 gives 3, and
    /// 0 falls through to 1.
    /// </summary>
    protected int GetDigit(int target_num, int max = 10)
    {
        for (int i = max; i >= 0; i--)
        {
            if (0 < GetDigitNumber(target_num, (int)Mathf.Pow(10, i)))
            {
                return i + 1;
            }
        }
        return 1;
    }
    protected int GetDigitNumber(int target_num, int digit)
    {
        return (target_num / digit) % 10;
    }

}
