/*
 * Extracts text captured by a regex. The list form gathers the captures of every numbered group
 * across all matches. The ref overloads accept that list only when it holds exactly one, two or
 * three items, and ParseString returns only the first capture found.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRALAREN.Tools
{
    public class RegExp
    {
        static public bool RegExParse(string str, string strRegExp, ref string s1)
        {
            // For example, "a=1" with "(\w)=(\d)" yields two items, so this one-item overload
            // returns false and leaves s1 unchanged.
            List<string> strList = RegExParse(str, strRegExp);
            if ((strList != null) && (strList.Count == 1))
            {
                s1 = strList[0];
                return true;
            }
            return false;
        }

        static public bool RegExParse(string str, string strRegExp, ref string s1, ref string s2)
        {
            List<string> strList = RegExParse(str, strRegExp);
            if ((strList != null) && (strList.Count == 2))
            {
                s1 = strList[0];
                s2 = strList[1];
                return true;
            }
            return false;
        }

        static public bool RegExParse(string str, string strRegExp, ref string s1, ref string s2, ref string s3)
        {
            List<string> strList = RegExParse(str, strRegExp);
            if ((strList != null) && (strList.Count == 3))
            {
                s1 = strList[0];
                s2 = strList[1];
                s3 = strList[2];
                return true;
            }
            return false;
        }

        static public List<string> RegExParse(string str, string strRegExp)
        {
            if (str != null && strRegExp != null)
            {
                List<string> strList = new List<string>();
                Regex expr = new Regex(strRegExp);
                Match matchExpr = expr.Match(str);
                if (matchExpr.Success)
                {
                    while (matchExpr.Success)
                    {
                        GroupCollection gc = matchExpr.Groups;
                        // Group 0 is the whole match and is skipped, and a group repeated by a
                        // quantifier adds each of its captures; "a=1;b=2" with "(\w)=(\d)" gives
                        // a, 1, b, 2.
                        for (int j = 1; j < matchExpr.Groups.Count; j++)
                        {
                            CaptureCollection cc = gc[j].Captures;
                            for (int k = 0; k < cc.Count; k++)
                            {
                                strList.Add(cc[k].ToString());
                            }
                        }
                        matchExpr = matchExpr.NextMatch();
                    }
                    return strList;
                }
            }
            // Null input or no match gives null, while a match from a pattern with no groups gives
            // an empty list.
            return null;
        }

        static public string ParseString(string str, string strRegExp)
        {
            if (str != null && strRegExp != null)
            {
                Regex expr = new Regex(strRegExp);
                Match matchExpr = expr.Match(str);
                if (matchExpr.Success)
                {
                    while (matchExpr.Success)
                    {
                        GroupCollection gc = matchExpr.Groups;
                        for (int j = 1; j < matchExpr.Groups.Count; j++)
                        {
                            CaptureCollection cc = gc[j].Captures;
                            // Groups that took no part in the match have no captures, so the first
                            // group that did take part, in the first match, supplies the result.
                            if (cc.Count > 0)
                                return cc[0].ToString();
                        }
                        matchExpr = matchExpr.NextMatch();
                    }
                }
            }
            // The empty string covers null input, no match and matches without captured groups.
            return "";
        }
    }
}
