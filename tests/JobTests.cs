/*
 * Checks the program's helpers by running each one as a job inside a single shared Site, started
 * once by the static field. Each job joins its results with '|' so one string comes back for the
 * assertion. Tests that change static settings restore them in finally, because later jobs in the
 * same site read the same values.
 */
using System;
using System.Web;
using Xunit;

// Each job runs inside one real ASP.NET application whose Web.config is src/Web.config
// (jinbibili 100, IDRule -1, BanktransferMin 50), in the time zone that Tests.runsettings sets.
public class JobTests
{
    private static readonly Site site = Site.Start();

    private static string Run(Func<string[], string> job, string forwardedFor = null, string remoteAddress = null)
    {
        return site.Run(job, remoteAddress, forwardedFor);
    }

    [Fact]
    public void GoldUnitConversion()
    {
        Assert.Equal("1250.0|1250|12.5|12.34|12.5|125000", Run(a => string.Join("|",
            12.5m.ToInDecimal(), 12.5m.ToInLong(), 1250m.ToOutDecimal(), 1234m.ToOutDecimalStr(), 1250L.ToOutDecimal(), 1250L.ToInDecimal())));
    }

    [Fact]
    public void UnixSecondsConversion()
    {
        // ToLongTime(1) is expected to give one day more than the plain call: 172800 against
        // 86400.
        Assert.Equal("1970-01-02 00:00:00|86400|172800|86400|1970-01-02 00:00:00", Run(a => string.Join("|",
            86400L.ToDateStr(), "1970-01-02".ToLongTime(), "1970-01-02".ToLongTime(1), new DateTime(1970, 1, 2).ToLongTime(), 86400L.ToDate().ToString("yyyy-MM-dd HH:mm:ss"))));
    }

    [Fact]
    public void OrderNumber()
    {
        string order = Run(a => CreateOrder.GetOrderIDByPrefix("P"));
        // Expects the prefix, today's date as yyyyMMdd and then 15 digits.
        Assert.Matches("^P" + DateTime.Now.ToString("yyyyMMdd") + "[0-9]{15}$", order);
    }

    [Fact]
    public void SecondLevelDomainPrefix()
    {
        Assert.Equal("shop", Run(a => DomainManage.GetDomain("shop.example.com")));
    }

    [Fact]
    public void PlayerTimeDisplay()
    {
        // 3725 seconds is 3600 + 120 + 5, hence 1 hour, 2 minutes, 5 seconds.
        Assert.Equal("1小时2分5秒", Run(a => ProcessManage.GetPlayerTimeStr(3725)));
    }

    [Fact]
    public void MD5OfText()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Run(a => ProcessManage.MD5("abc")));
    }

    [Fact]
    public void ClientIP()
    {
        Assert.Equal("127.0.0.1", Run(a => ProcessManage.UIP()));
    }

    [Fact]
    public void IdObfuscationAndBack()
    {
        Assert.Equal("88093|12345|12345", Run(a => string.Join("|", 12345.RandomId(), "88093".RandomIdBack(), 88093.RandomIdBack())));
    }

    [Fact]
    public void PaymentParameterString()
    {
        Assert.Equal("OrderId=P1&Amount=2.50&Note=n", Run(a => Common.PayBuilder.CreateTransferParms(new Pay { OrderId = "P1", Amount = "2.50", Note = "n" })));
    }

    [Fact]
    public void SiteSettings()
    {
        Assert.Equal("50|127.0.0.1", Run(a => ProcessManage.BanktransferMin + "|" + ProcessManage.WebsitHost));
    }

    [Fact]
    public void RatioOfZeroCountsAsOne()
    {
        Assert.Equal("5|5|5.00|5|5|5", Run(a =>
        {
            int ratio = ProcessManage.JBBILI;
            // With the ratio at zero every conversion is expected to return 5 unchanged; finally
            // puts the configured ratio back for other tests.
            ProcessManage.JBBILI = 0;
            try { return string.Join("|", 5m.ToOutDecimal(), 5m.ToInDecimal(), 5m.ToOutDecimalStr(), 5m.ToInLong(), 5L.ToOutDecimal(), 5L.ToInDecimal()); }
            finally { ProcessManage.JBBILI = ratio; }
        }));
    }

    [Fact]
    public void SettingsReadOutsideARequest()
    {
        // Uses its own Site so clearing HttpContext.Current leaves the shared one alone; the
        // conversion must still give 1250 without a request.
        Assert.Equal("1250", Site.Start().Run(a => { HttpContext.Current = null; return 12.5m.ToInLong().ToString(); }, null, null));
    }

    [Fact]
    public void ZeroTimeIsEmptyAndNoDateIsNow()
    {
        string[] results = Run(a => string.Join("|", 0L.ToDateStr(), "no date".ToLongTime(), "no date".ToLongTime(3), DateTime.Now.ToLongTime())).Split('|');
        long now = long.Parse(results[3]);
        Assert.Equal("", results[0]);
        Assert.InRange(long.Parse(results[1]), now - 5, now);
        Assert.InRange(long.Parse(results[2]), now - 5, now);
    }

    [Fact]
    public void LongPrefixTakesFewerRandomDigits()
    {
        Assert.Matches("^PREFIX1234567[0-9]{19}$", Run(a => CreateOrder.GetOrderIDByPrefix("PREFIX1234567")));
    }

    [Fact]
    public void NoPrefixForWwwLocalhostOrOneDot()
    {
        // Covers a www host, a host containing localhost, one dot and no dot; each is expected to
        // give an empty prefix.
        Assert.Equal("|||", Run(a => string.Join("|", DomainManage.GetDomain("www.example.com"), DomainManage.GetDomain("shop.localhost.test"), DomainManage.GetDomain("example.com"), DomainManage.GetDomain("localhost"))));
    }

    [Fact]
    public void PlayerTimePastADayAndNegative()
    {
        // 90000 seconds is exactly 25 hours, so hours are not wrapped at a day; a negative count
        // is expected to show zeros.
        Assert.Equal("25小时0分0秒|0小时0分0秒", Run(a => ProcessManage.GetPlayerTimeStr(90000) + "|" + ProcessManage.GetPlayerTimeStr(-5)));
    }

    [Fact]
    public void MD5OfEmptyOrNullIsEmpty()
    {
        Assert.Equal("|", Run(a => ProcessManage.MD5("") + "|" + ProcessManage.MD5(null)));
    }

    [Fact]
    public void ClientIPIsForwardedOnlyByALocalProxy()
    {
        Assert.Equal("198.51.100.1", Run(a => ProcessManage.UIP(), "203.0.113.7, 198.51.100.1"));
        Assert.Equal("198.51.100.1", Run(a => ProcessManage.UIP(), "203.0.113.7", "198.51.100.1"));
    }

    [Fact]
    public void IdRulesRoundTrip()
    {
        Assert.Equal("7|123456|7|123456|0|1005|5|5", Run(a =>
        {
            int shortId = 7.RandomId(), longId = "123456".RandomId(), broken = 0;
            string digitTables = string.Join("|", shortId.RandomIdBack(), longId.RandomIdBack(), shortId.ToString().RandomIdBack(), longId.ToString().RandomIdBack());
            for (int id = 1; id < 100000; id++)
                if (id.RandomId().RandomIdBack() != id) broken++;
            int rule = ProcessManage.IDRULE;
            // With IDRULE at 1000, 5 is expected to map to 1005 and back; finally restores the
            // configured rule.
            ProcessManage.IDRULE = 1000;
            try { return string.Join("|", digitTables, broken, 5.RandomId(), "1005".RandomIdBack(), 1005.RandomIdBack()); }
            finally { ProcessManage.IDRULE = rule; }
        }));
    }

    [Fact]
    public void PayParametersAreUrlEncodedAndNullIsEmpty()
    {
        // Expects a space as +, reserved characters and the UTF-8 bytes of é as lowercase %xx, and
        // the unset Amount as an empty value.
        Assert.Equal("OrderId=a+b%26c%3dd%2f%c3%a9&Amount=&Note=n", Run(a => Common.PayBuilder.CreateTransferParms(new Pay { OrderId = "a b&c=d/é", Note = "n" })));
    }
}
