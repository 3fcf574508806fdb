/*
 * Every frame, in edit mode too, reduces numerator/denominator into the result fields. It divides
 * both by their largest common divisor up to maxModNumber until no divisor above 1 is left.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ModNumbers : MonoBehaviour
{
    public int maxModNumber = 100;
    public int numerator;
    public int denominator;
    public int resultNumerator;
    public int resultDenominator;

    // Update is called once per frame
    void Update()
    {
        CaculeteFraction();
    }
    public int GetMaxMod(ref int a, ref int b, int countLenght)
    {
        for (int i = countLenght; i >= 1; i--)
        {
            if (a % i == 0 && b % i == 0)
            {
                a = a / i;
                b = b / i;

                return i;
            }
        }
        return 1;
    }
    [ContextMenu("CaculeteFraction")]
    public void CaculeteFraction()
    {
        resultNumerator = numerator;
        resultDenominator = denominator;
        // 12/18 reduces to 2/3, while 202/404 with a max of 100 stops at 101/202. The case where
        // both are zero is skipped, because every i divides zero and GetMaxMod would never return
        // 1.
        while ((resultNumerator != 0 || resultDenominator != 0) && GetMaxMod(ref resultNumerator, ref resultDenominator, maxModNumber) != 1)
        {

        }
    }
}
