/*
 * Returns the first dot-separated label of a host, so "shop.example.com" gives "shop". It returns
 * empty for "www", any localhost host, a leading dot or fewer than two dots.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
public class DomainManage
{
    /// <summary>
    /// 获取二级域名前缀
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public static string GetDomain(string uri)
    {
        int count = Regex.Matches(uri, "\\.").Count;//count>=2
        string username = string.Empty;
        if (count > 1 && uri.IndexOf("localhost") == -1 &&uri.IndexOf('.')>0)
        {
            username = uri.Split('.')[0];
            if (username == "www")
                username = string.Empty;
        }
        return username;
    }
}
