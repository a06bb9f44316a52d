using System;
public static class MyExtend
{
    //默认的Utc时间 
    private static DateTime DefaultTime = new DateTime(1970, 1, 1, 0, 0, 0);
    #region Decimal
    /// <summary>
    /// 由转入单位到实际单位
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static decimal ToOutDecimal(this decimal inDecimal)
    {
        return inDecimal / (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI);
    }
    /// <summary>
    /// 由转入单位到实际单位
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static string ToOutDecimalStr(this decimal inDecimal)
    {
        return (inDecimal / (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI)).ToString("f2");
    }
    /// <summary>
    /// 转入金比
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static decimal ToInDecimal(this decimal inDecimal)
    {
        return inDecimal * (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI);
    }
    /// <summary>
    /// 转入金比
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static long ToInLong(this decimal inDecimal)
    {
        return (long)(inDecimal * (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI));
    }
    #endregion

    #region Long
    /// <summary>
    /// 由转入单位到实际单位
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static decimal ToOutDecimal(this long inDecimal)
    {
        return (decimal)inDecimal / (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI);
    }
    /// <summary>
    /// 转入金比
    /// </summary>
    /// <param name="inDecimal"></param>
    /// <returns></returns>
    public static decimal ToInDecimal(this long inDecimal)
    {
        return (decimal)inDecimal * (ProcessManage.JBBILI == 0 ? 1 : ProcessManage.JBBILI);
    }
    /// <summary>
    /// 根据utc时间转换成字符
    /// </summary>
    /// <param name="ldate"></param>
    /// <returns></returns>
    public static string ToDateStr(this long ldate)
    {
        if (ldate == 0)
        {
            return string.Empty;
        }
        return DefaultTime.AddSeconds(ldate).ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 返回时间
    /// </summary>
    /// <param name="ldate"></param>
    /// <returns></returns>
    public static DateTime ToDate(this long ldate)
    {
        return DefaultTime.AddSeconds(ldate);
    }
    #endregion

    #region String
    /// <summary>
    /// 转换成utc时间
    /// </summary>
    /// <param name="dateStr"></param>
    /// <returns></returns>
    public static long ToLongTime(this string dateStr)
    {
        DateTime date;
        try
        {
            date = Convert.ToDateTime(dateStr);//当地时间
        }
        catch
        {
            date = DateTime.Now;
        }
        return (long)(date - DefaultTime).TotalSeconds;
    }
    /// <summary>
    /// 转换成utc时间
    /// </summary>
    /// <param name="dateStr"></param>
    /// <param name="days">+天数</param>
    /// <returns></returns>
    public static long ToLongTime(this string dateStr, int days)
    {
        DateTime date;
        try
        {
            date = Convert.ToDateTime(dateStr).AddDays(days);//当地时间
        }
        catch
        {
            date = DateTime.Now;
        }
        return (long)(date - DefaultTime).TotalSeconds;
    }
    #endregion

    #region DateTime
    /// <summary>
    /// 转换成utc时间
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static long ToLongTime(this DateTime date)
    {
        return (long)(date - DefaultTime).TotalSeconds;
    }
    #endregion
}
