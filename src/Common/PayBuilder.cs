/*
 * Joins each public property of T as a URL-encoded name=value pair, with pairs separated by '&'.
 */
using System;
using System.Text;
using System.Reflection;
namespace Common
{
    public class PayBuilder
    {
        /// <summary>
        /// 创建交互参数
        /// </summary>
        /// <param name="payobj">参数实体对象</param>
        /// <returns>参数字符串</returns>
        public static string CreateTransferParms<T>(T payobj)
        {
            StringBuilder parms = new StringBuilder();
            object value;
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                value = p.GetValue(payobj, null);
                // Null values become empty strings, and encoding goes through HttpContext.Current,
                // so this only runs inside a web request.
                parms.AppendFormat("{0}={1}&", p.Name, System.Web.HttpContext.Current.Server.UrlEncode(value == null ? string.Empty : value.ToString()));
            }
            // Drops the trailing '&'; a type with no properties yields an empty string.
            return parms.ToString().TrimEnd(new char[] {'&'});
        }
    }
}
