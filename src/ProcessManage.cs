/*
 * Holds settings read from AppSettings when the type is first used, plus static helpers for
 * playtime text, lowercase MD5 hex, client IP lookup and a mapping between stored ids and
 * displayed ids. The "jinbibili" and "IDRule" keys must be present, since calling ToString on a
 * missing value throws during type initialization. A missing "BanktransferMin" becomes 0. IDRULE
 * picks the id scheme for both RandomId and RandomIdBack, so a display id must be decoded under
 * the same setting that encoded it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
/// <summary>
/// 通用类
/// </summary>
public static class ProcessManage
{
    /// <summary>
    /// 金比比例
    /// </summary>
    public static int JBBILI = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["jinbibili"].ToString());
    /// <summary>
    /// ID生成规则
    /// </summary>
    public static int IDRULE = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["IDRule"].ToString());
    /// <summary>
    /// 允许银行卡最小金额
    /// </summary>
    public static int BanktransferMin = Convert.ToInt32(ConfigurationManager.AppSettings["BanktransferMin"]);
    /// <summary>
    /// 网站地址标识
    /// </summary>
    public static string WebsitHost { get { return HttpContext.Current.Request.Url.Authority; } }
    /// <summary>
    /// 玩家时长显示
    /// </summary>
    /// <param name="playerTime"></param>
    /// <returns></returns>
    public static string GetPlayerTimeStr(int playerTime)
    {
        // Negative input is clamped to zero seconds.
        TimeSpan playT = new TimeSpan(0, 0, playerTime < 0 ? 0 : playerTime);
        // TotalHours keeps hours past a day: 90061 seconds shows 25 hours, 1 minute, 1 second,
        // where Hours alone would show 1.
        return string.Format(@"{0}小时{1}分{2}秒", (int)playT.TotalHours, playT.Minutes, playT.Seconds);
    }
    
    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="fstr"></param>
    /// <returns></returns>
    public static string MD5(string fstr)
    {
        if (string.IsNullOrEmpty(fstr)) return string.Empty;
        // The framework returns uppercase hex, so lowering gives a 32-character lowercase digest;
        // null or empty input yields empty rather than a hash.
        return FormsAuthentication.HashPasswordForStoringInConfigFile(fstr, "md5").ToLower();
    }
    /// <summary>
    /// 客户端IP
    /// </summary>
    /// <returns></returns>
    public static string UIP()
    {
        string ip = string.Empty;
        // The forwarded header is read only when the request is local, such as from a proxy on the
        // same host; for other requests ip stays empty at this point.
        if (HttpContext.Current.Request.IsLocal)
            ip = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
        if(!string.IsNullOrEmpty(ip)&& ip.IndexOf(',') != -1)
        {
            // A list such as "a, b, c" keeps only its last entry, "c".
            ip = ip.Substring(ip.LastIndexOf(',') + 1).Trim();
        }
        // Falls back to REMOTE_ADDR and then UserHostAddress when no forwarded address was taken.
        if (string.IsNullOrEmpty(ip))
            ip = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
        if (string.IsNullOrEmpty(ip))
            ip = HttpContext.Current.Request.UserHostAddress;
        return ip;
    }

    #region 规则ID
    /// <summary>
    /// 生成规则ID
    /// </summary>
    /// <param name="TrueId"></param>
    /// <returns></returns>
    public static int RandomId(this object TrueId)
    {
        int insertid = 0;
        // -1 selects the digit tables; any other value, including 0, takes the offset path, and 0
        // leaves ids unchanged.
        if (IDRULE==-1)
        {
            // TrueId's text is what gets mapped, so an int and its string form give the same
            // display id; a null TrueId throws before either path.
            insertid = IdConRandom(TrueId.ToString());
        }
        else
        {
            // Offset example: with IDRULE 100000, id 42 displays as 100042; the text must parse as
            // an int or int.Parse throws.
            insertid = IdAddNum(TrueId.ToString());
        }
        return insertid;
    }

    /// <summary>
    /// 生成该规则的可逆实际ID
    /// </summary>
    /// <param name="DisplayId"></param>
    /// <returns></returns>
    public static int RandomIdBack(this string DisplayId)
    {
        int insertid = 0;
        // Must run under the same IDRULE as the RandomId call that produced the display id, or the
        // other scheme is applied.
        if (IDRULE == -1)
        {
            insertid = IdConRandomBack(DisplayId);
        }
        else
        {
            insertid = IdAddNumBack(DisplayId);
        }
        return insertid;
    }

    /// <summary>
    /// 生成该规则的可逆实际ID
    /// </summary>
    /// <param name="DisplayId"></param>
    /// <returns></returns>
    public static int RandomIdBack(this int DisplayId)
    {
        int insertid = 0;
        if (IDRULE == -1)
        {
            // The table decoder works on text, padding it to five digits and reading them one by
            // one.
            insertid = IdConRandomBack(DisplayId.ToString());
        }
        else
        {
            insertid = IdAddNumBack(DisplayId);
        }
        return insertid;
    }

    /// <summary>
    /// 从id转换至ID表现形式
    /// </summary>
    /// <param name="TrueId"></param>
    /// <returns></returns>
    private static int IdConRandom(string TrueId)
    {
        if (string.IsNullOrEmpty(TrueId))
        {
            // Empty text maps to 0 without touching the tables.
            return 0;
        }
        // wz is indexed [position, previous digit, current digit]. The first index is one of the
        // five rightmost positions, the second is the digit written at the position to the right
        // (0 for the first), and the cell is the output digit.
        int[, ,] wz = new[,,]
        {
            {
                {4,0,9,6,1,3,5,7,2,8}, 
                {1,8,0,9,5,3,4,2,7,6}, 
                {6,5,1,2,7,3,0,8,9,4}, 
                {6,3,7,0,4,2,1,9,8,5}, 
                {1,6,8,3,5,0,7,2,4,9}, 
                {8,5,2,4,6,9,3,1,7,0}, 
                {2,9,0,4,6,8,3,5,1,7}, 
                {7,5,9,2,8,4,6,0,3,1}, 
                {9,2,0,8,1,4,7,5,3,6}, 
                {1,3,2,7,8,9,6,5,0,4}
            } //前五
             , {
                {3,5,6,0,8,4,9,2,7,1}, 
                {8,5,0,6,2,7,3,9,4,1}, 
                {9,4,5,0,6,1,3,2,7,8}, 
                {8,7,1,3,9,4,0,5,2,6}, 
                {9,6,2,1,4,8,3,5,7,0}, 
                {9,6,1,5,8,3,7,2,0,4}, 
                {8,6,1,3,9,5,2,0,7,4}, 
                {4,1,7,2,5,3,0,8,9,6}, 
                {2,5,0,6,9,7,1,4,3,8}, 
                {9,7,0,5,1,3,8,2,4,6}
            } //第六位
             , {
                {7,0,8,5,1,3,9,4,6,2}, 
                {5,1,7,2,3,6,8,9,0,4}, 
                {3,6,9,4,8,0,5,2,7,1}, 
                {0,7,5,9,2,4,6,3,1,8}, 
                {9,4,0,8,7,6,2,3,5,1}, 
                {5,1,8,2,6,0,4,3,9,7}, 
                {5,7,8,9,0,6,3,2,4,1}, 
                {0,2,4,5,1,9,6,7,8,3}, 
                {6,4,2,5,3,0,9,7,1,8}, 
                {5,3,6,0,9,2,4,7,8,1}
            } //第七
             , 
            {
                {6,1,8,7,4,9,0,3,5,2}, 
                {8,4,3,5,6,2,9,7,1,0}, 
                {6,2,7,0,8,3,4,5,1,9}, 
                {4,3,2,5,9,7,1,8,6,0}, 
                {8,2,4,9,7,5,1,3,0,6}, 
                {8,4,3,1,7,2,9,0,6,5}, 
                {1,5,4,2,9,0,6,3,7,8}, 
                {5,6,1,0,7,2,9,4,8,3}, 
                {8,3,7,2,0,6,4,1,5,9}, 
                {5,3,6,9,7,0,4,8,2,1}
            } //第八
             , 
            {
                {4,3,2,8,0,1,5,6,7,9}, 
                {7,5,8,2,6,0,3,4,1,9}, 
                {0,9,5,6,2,8,1,3,4,7}, 
                {9,8,0,4,6,7,2,3,1,5}, 
                {8,9,3,0,4,1,2,6,5,7}, 
                {9,3,4,5,2,7,0,1,8,6}, 
                {7,3,4,8,6,9,1,2,0,5}, 
                {0,5,1,8,7,6,9,4,3,2}, 
                {4,8,0,6,1,7,2,5,9,3}, 
                {0,1,4,2,7,3,6,5,9,8}
            } //第九
        };

        int previousId = 0;
        string NowStr = string.Empty;
        string TempStr = string.Empty;
        string[] TempZero = new string[4] { "0", "00", "000", "0000" };
        string prefixstr = string.Empty;
        // Pads to five characters so every table position has a digit: "42" gains "000" in front
        // and becomes "00042", while longer ids are kept whole.
        if (TrueId.Length < 5)
        {
            prefixstr = TempZero[4 - TrueId.Length] + TrueId;
        }
        else
        {
            prefixstr = TrueId;
        }

        // Walks from the rightmost character leftward, with i counting positions from the right,
        // and prepends each result so the output keeps the input's digit order.
        for (int i = 0; i < prefixstr.Length; i++)
        {
            // Positions past the fifth from the right are copied unchanged, so only the last five
            // digits are mapped.
            if (i >= 5)
            {
                NowStr = prefixstr.Substring(prefixstr.Length - i - 1, 1) + NowStr;
            }
            else
            {
                TempStr = wz[i, previousId, int.Parse(prefixstr.Substring(prefixstr.Length - i - 1, 1))].ToString();
                // Chains on the digit just written, so each mapped digit depends on the mapped
                // digits to its right.
                previousId = int.Parse(TempStr);
                NowStr = TempStr + NowStr;
            }

        }

        // Leading zeros in the mapped string are lost here, so a display id can be shorter than
        // five digits; the decoder pads it back.
        return Convert.ToInt32(NowStr);
    }


    /// <summary>
    /// 从ID表现形式转换至id
    /// </summary>
    /// <param name="DisplayId"></param>
    /// <returns></returns>
    private static int IdConRandomBack(string DisplayId)
    {
        // Same layout as the encoder's table, [position, previous digit, current digit], applied
        // to display-form digits.
        int[, ,] wz = new int[,,]{{{1,4,8,5,0,6,3,7,9,2},
                    {2,0,7,5,6,4,9,8,1,3},
                    {6,2,3,5,9,1,0,4,7,8},
                    {3,6,5,1,4,9,0,2,8,7},
                    {5,0,7,3,8,4,1,6,2,9},
                    {9,7,2,6,3,1,4,8,0,5},
                    {2,8,0,6,3,7,4,9,5,1},
                    {7,9,3,8,5,1,6,0,4,2},
                    {2,4,1,8,5,7,9,6,3,0},
                    {8,0,2,1,9,7,6,3,4,5}
                } //前五

                , {
                    {3,9,7,0,5,1,2,8,4,6},

                    {2,9,4,6,8,1,3,5,0,7},
                    {3,5,7,6,1,2,4,8,9,0},
                    {6,2,8,3,5,7,9,1,0,4},
                    {9,3,2,6,4,7,1,8,5,0},
                    {8,2,7,5,9,3,1,6,4,0},
                    {7,2,6,3,9,5,1,8,0,4},
                    {6,1,3,5,0,4,9,2,7,8},
                    {2,6,0,8,7,1,3,5,9,4},
                    {2,4,7,5,8,3,9,1,6,0}
                } //第六位

                , {
                    {1,4,9,5,7,3,8,0,2,6},
                    {8,1,3,4,9,0,5,2,6,7},
                    {5,9,7,0,3,6,1,8,4,2},
                    {0,8,4,7,5,2,6,1,9,3},
                    {2,9,6,7,1,8,5,4,3,0},
                    {5,1,3,7,6,0,4,9,2,8},
                    {4,9,7,6,8,0,5,1,2,3},
                    {0,4,1,9,2,3,6,7,8,5},
                    {5,8,2,4,1,3,0,7,9,6},
                    {3,9,5,1,6,0,2,7,8,4}
                } //第七

                , {
                    {6,1,9,7,4,8,0,3,2,5},
                    {9,8,5,2,1,3,4,7,0,6},
                    {3,8,1,5,6,7,0,2,4,9},
                    {9,6,2,1,0,3,8,5,7,4},
                    {8,6,1,7,2,5,9,4,0,3},
                    {7,3,5,2,1,9,8,4,0,6},
                    {5,0,3,7,2,1,6,8,9,4},
                    {3,2,5,9,7,0,1,4,8,6},
                    {4,7,3,1,6,8,5,2,0,9},
                    {5,9,8,1,6,0,2,4,7,3}
                } //第八

                , {
                    {4,5,2,1,0,6,7,8,3,9},
                    {5,8,3,6,7,1,4,0,2,9},
                    {0,6,4,7,8,2,3,9,5,1},
                    {2,8,6,7,3,9,4,5,1,0},
                    {3,5,6,2,4,8,7,9,0,1},
                    {6,7,4,1,2,3,9,5,8,0},
                    {8,6,7,1,2,9,4,0,3,5},
                    {0,2,9,8,7,1,5,4,3,6},
                    {2,4,6,9,0,7,3,5,1,8},
                    {0,1,3,5,2,7,6,4,9,8}
                } //第九
        };

        int previousId = 0;
        string NowStr = string.Empty;
        string TempStr = string.Empty;
        string[] TempZero = new string[4] { "0", "00", "000", "0000" };
        string prefixstr = string.Empty;
        // Restores zeros the encoder's conversion dropped: "123" takes "00" from TempZero and
        // becomes "00123".
        if (DisplayId.Length < 5)
        {
            prefixstr = TempZero[4 - DisplayId.Length] + DisplayId;
        }
        else
        {
            prefixstr = DisplayId;
        }

        for (int i = 0; i < prefixstr.Length; i++)
        {
            if (i >= 5)
            {
                // Digits beyond the fifth from the right pass through, as in the encoder.
                NowStr = prefixstr.Substring(prefixstr.Length - i - 1, 1) + NowStr;
            }
            else
            {
                TempStr = wz[i, previousId, int.Parse(prefixstr.Substring(prefixstr.Length - i - 1, 1))].ToString();
                // The encoder chains on the digit it wrote and this chains on the digit it read;
                // both are display-form digits, so the chain keys here match the ones used when
                // encoding.
                previousId = int.Parse(prefixstr.Substring(prefixstr.Length - i - 1, 1));
                NowStr = TempStr + NowStr;
            }

        }

        // Leading zeros of the result, such as those from padding, vanish on conversion.
        return Convert.ToInt32(NowStr);
    }

    /// <summary>
    /// 从id转换至ID表现形式 ++
    /// </summary>
    /// <param name="TrueId"></param>
    /// <returns></returns>
    public static int IdAddNum(string TrueId)
    {
        // Plain addition: id 7 with IDRULE 1000 gives 1007.
        return int.Parse(TrueId) + IDRULE;
    }


    /// <summary>
    /// 从ID表现形式转换至id ++
    /// </summary>
    /// <param name="DisplayId"></param>
    /// <returns></returns>
    public static int IdAddNumBack(string DisplayId)
    {
        // Subtracts what IdAddNum added: "1007" with IDRULE 1000 gives 7; non-numeric text makes
        // int.Parse throw.
        return int.Parse(DisplayId) - IDRULE;
    }

    /// <summary>
    /// 从ID表现形式转换至id ++
    /// </summary>
    /// <param name="DisplayId"></param>
    /// <returns></returns>
    public static int IdAddNumBack(int DisplayId)
    {
        return DisplayId - IDRULE;
    }

    #endregion
}
