/*
 * Hosts a throwaway ASP.NET application and runs code inside it under a made-up request. Start
 * copies the program's top-level files into bin/ of a new temp folder, adds Web.config at its root
 * and returns a proxy to a Site in the hosted domain. Run installs an HttpContext built from
 * Request and then calls the job, which is how Main prints Print's results.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

/// <summary>
/// Runs jobs inside a real ASP.NET application over a site folder made of Web.config and bin/.
/// </summary>
public class Site : MarshalByRefObject
{
    public static Site Start()
    {
        string here = AppDomain.CurrentDomain.BaseDirectory;
        // The GUID in N format gives each Start its own empty folder, so the copies below never
        // find an existing file.
        string dir = Path.Combine(Path.GetTempPath(), "ProgramSite" + Guid.NewGuid().ToString("N"));
        string bin = Directory.CreateDirectory(Path.Combine(dir, "bin")).FullName;
        foreach (string file in Directory.GetFiles(here))
            File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
        // Web.config must sit beside the program; without it File.Copy throws and no site starts.
        File.Copy(Path.Combine(here, "Web.config"), Path.Combine(dir, "Web.config"));
        return (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", dir);
    }

    /// <summary>
    /// Calls job within a request from remoteAddress (127.0.0.1 when null); forwardedFor, when given, is sent as its X-Forwarded-For header.
    /// </summary>
    public string Run(Func<string[], string> job, string remoteAddress, string forwardedFor, params string[] args)
    {
        // Set on the calling thread and not cleared after the job, so it stays until the next Run
        // replaces it.
        HttpContext.Current = new HttpContext(new Request(remoteAddress, forwardedFor));
        return job(args);
    }

    private class Request : SimpleWorkerRequest
    {
        private readonly string remoteAddress, forwardedFor;

        /// <summary>
        /// Anything written to the response goes to a StringWriter that nothing reads.
        /// </summary>
        public Request(string remoteAddress, string forwardedFor) : base("default.aspx", "", new StringWriter())
        {
            this.remoteAddress = remoteAddress;
            this.forwardedFor = forwardedFor;
        }

        public override string GetRemoteAddress()
        {
            return remoteAddress ?? base.GetRemoteAddress();
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            // Null reports no extra headers; otherwise the request carries exactly one name/value
            // pair.
            return forwardedFor == null ? null : new[] { new[] { "X-Forwarded-For", forwardedFor } };
        }
    }
}

public class Pay
{
    public string OrderId { get; set; }
    public string Amount { get; set; }
    public string Note { get; set; }
}

public static class Example
{
    // Example.exe AMOUNT ID TEXT PREFIX
    public static void Main(string[] args)
    {
        Console.WriteLine(Site.Start().Run(Print, null, null, args));
    }

    private static string Print(string[] args)
    {
        // Needs at least four arguments; the amount is parsed with the current culture.
        decimal amount = decimal.Parse(args[0]);
        int id = args[1].RandomId();
        string order = CreateOrder.GetOrderIDByPrefix(args[3]);
        return string.Join(Environment.NewLine, new[]
        {
            "gold units: " + amount.ToInLong() + " -> " + amount.ToInLong().ToOutDecimal().ToString("f2"),
            "id: " + args[1] + " -> " + id + " -> " + id.RandomIdBack(),
            "md5: " + ProcessManage.MD5(args[2]),
            "order: " + order,
            "client ip: " + ProcessManage.UIP(),
            "site: " + ProcessManage.WebsitHost + ", bank transfer min: " + ProcessManage.BanktransferMin,
            "pay: " + Common.PayBuilder.CreateTransferParms(new Pay { OrderId = order, Amount = amount.ToString(), Note = args[2] }),
        });
    }
}
