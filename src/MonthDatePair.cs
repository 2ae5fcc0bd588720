using System;

/// <summary> 해마다 돌아오는 날짜 (월, 일) </summary>
[Serializable]
public class MonthDatePair {
    public int month = 1;
    public int date = 1;

    public DateTime Get_DateTime(int year) {
        // Feb 29 throws ArgumentOutOfRangeException in non-leap years.
        return new DateTime(year, month, date);
    }
}
