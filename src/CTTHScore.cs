/*
 * Shows hole data on UnityNumberCounter widgets: SetInfo writes par, three yard values and a hole
 * number, and SetTotalText writes a string into the hole counter. The nested Info class carries
 * the values. NoInfo marks a field to leave untouched, and int.MaxValue marks a yard to show as
 * "-". Its + operator adds two Info objects into one that SetInfo can display.
 */
using UnityEngine;

public class CTTHScore : MonoBehaviour
{
    [SerializeField]
    UnityNumberCounter yardNum0;
    [SerializeField]
    UnityNumberCounter yardNum1;
    [SerializeField]
    UnityNumberCounter yardNum2;
    [SerializeField]
    UnityNumberCounter parNum;
    [SerializeField]
    UnityNumberCounter holeNum;

    public void SetTotalText(string text)
    {
        holeNum.SetText(text);
    }

    /// <summary>
    /// A field equal to NoInfo is skipped, so its counter keeps whatever it showed before.
    /// </summary>
    public void SetInfo(Info info, int no)
    {
        if (info.par != Info.NoInfo)
        {
            parNum.SetNum(info.par);
        }
        if (info.yard0 != Info.NoInfo)
        {
            yardNum0.SetNum(info.yard0);
        }
        if (info.yard1 != Info.NoInfo)
        {
            yardNum1.SetNum(info.yard1);
        }
        if (info.yard2 != Info.NoInfo)
        {
            yardNum2.SetNum(info.yard2);
        }

        // A yard value is shown divided by 100. For example, 12345 becomes 123.45 with digit 2,
        // while a value of 100000 or more, such as 123456, becomes 1234.56 with digit 1.
        if (info.yard0 != Info.NoInfo)
        {
            if (info.yard0 == int.MaxValue)
            {
                yardNum0.SetText("-");
            }
            else
            {
                int digit = 2;
                if (info.yard0 >= 100000)
                {
                    digit = 1;
                }
                yardNum0.SetNum(info.yard0 / 100.0f, digit);
            }
        }
        if (info.yard1 != Info.NoInfo)
        {
            if (info.yard1 == int.MaxValue)
            {
                yardNum1.SetText("-");
            }
            else
            {
                int digit = 2;
                if (info.yard1 >= 100000)
                {
                    digit = 1;
                }
                yardNum1.SetNum(info.yard1 / 100.0f, digit);
            }
        }
        if (info.yard2 != Info.NoInfo)
        {
            if (info.yard2 == int.MaxValue)
            {
                yardNum2.SetText("-");
            }
            else
            {
                int digit = 2;
                if (info.yard2 >= 100000)
                {
                    digit = 1;
                }
                yardNum2.SetNum(info.yard2 / 100.0f, digit);
            }
        }

        // holeNum may be unassigned; when it is, the number no is not shown.
        if (holeNum != null)
        {
            holeNum.SetNum(no);
        }
    }

    public class Info
    {
        /// <summary>
        /// Init sets every field to this value, so a new Info shows nothing until fields are
        /// assigned.
        /// </summary>
        public static readonly int NoInfo = -9999;

        public int yard0;
        public int yard1;
        public int yard2;
        public int par;
        public int hole;

        public Info()
        {
            Init();
        }

        public void Init()
        {
            par = NoInfo;
            yard0 = NoInfo;
            yard1 = NoInfo;
            yard2 = NoInfo;
            hole = NoInfo;
        }

        public static Info operator +(Info l, Info r)
        {
            Info newInfo = new Info();

            newInfo.par = l.par + r.par;

            // Yard totals start at 0, so a yard that is NoInfo on both sides gives 0 rather than
            // NoInfo, and SetInfo will display it. The hole field of the result stays NoInfo.
            newInfo.yard0 = 0;
            newInfo.yard1 = 0;
            newInfo.yard2 = 0;
            // An int.MaxValue operand makes the total int.MaxValue, so it still shows "-".
            if (l.yard0 != NoInfo)
            {
                newInfo.yard0 = AddYard(newInfo.yard0, l.yard0);
            }
            if (r.yard0 != NoInfo)
            {
                newInfo.yard0 = AddYard(newInfo.yard0, r.yard0);
            }
            if (l.yard1 != NoInfo)
            {
                newInfo.yard1 = AddYard(newInfo.yard1, l.yard1);
            }
            if (r.yard1 != NoInfo)
            {
                newInfo.yard1 = AddYard(newInfo.yard1, r.yard1);
            }
            if (l.yard2 != NoInfo)
            {
                newInfo.yard2 = AddYard(newInfo.yard2, l.yard2);
            }
            if (r.yard2 != NoInfo)
            {
                newInfo.yard2 = AddYard(newInfo.yard2, r.yard2);
            }

            return newInfo;
        }

        /// <summary>
        /// int.MaxValue absorbs any sum: AddYard(500, int.MaxValue) returns int.MaxValue. Otherwise
        /// it is a plain sum, so 300 and 450 give 750.
        /// </summary>
        private static int AddYard(int total, int value)
        {
            if (total == int.MaxValue || value == int.MaxValue)
            {
                return int.MaxValue;
            }
            return total + value;
        }
    }
}
